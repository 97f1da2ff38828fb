using UnityEngine;

/// <summary>
/// Moves the board out of view at start, to y = -10.
/// </summary>
public class MoveBoard : MonoBehaviour {
	

	// Use this for initialization
	void Start () {

		transform.position = new Vector3 (0, -10, 0);
	}
}
