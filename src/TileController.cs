/*
 * Collects eight child transforms named "0" to "7" into checkArr, exposes the most recently
 * awakened controller through instance, and moves itself to a given position.
 */
using UnityEngine;

public class TileController : MonoBehaviour
{
    public static TileController instance { get; private set; }

    public Transform[] checkArr;

    void Awake()
    {
        checkArr = new Transform[8];
        instance = this;
        
        for (int i = 0; i < 8; i++)
        {
            // If a child with that name is missing, Find returns null and reading .transform
            // throws.
            checkArr[i] = transform.Find(i+"").transform;
        }
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void moveToSellectedTile(Vector3 pos)
    {
        transform.position = pos;
    }
}
