/*
 * Stores a side length and disabled-square array from the constructor.
 */
using UnityEngine;

public class LevelData : MonoBehaviour {

	public int sideLength;
	public int[] disabledSquares;
    
	public LevelData(int side, int[] disabled) {
		sideLength = side;
		disabledSquares = disabled;
	}
}
