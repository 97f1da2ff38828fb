/*
 * Holds a tile's state flags and fades its child sprite. Alpha drops at 2 per second, toward 0
 * while isDestroyed is set and down to about 0.3 while isFade is set. isDestroyed is checked
 * first.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
    public GameObject tile;
    

    public bool isTouchable;
    public bool isSellected;
    public bool isActive;
    public bool isDestroyed;
    public bool isFade;

    SpriteRenderer srenderer;
    Color color;

    // Use this for initialization
    void Awake()
    {
        isTouchable = true;
        isSellected = false;
        isActive = false;
        isDestroyed = false;
        isFade = false;

        srenderer = GetComponentInChildren<SpriteRenderer>();

    }

    // Update is called once per frame
    void Update()
    {
        color = srenderer.color;
        if (isDestroyed && color.a > 0.0)
        {
            // The last step can overshoot the limit; at 60 frames per second each step removes
            // about 0.033 alpha.
            color.a -= Time.deltaTime*2f;
            srenderer.color = color;
        }
        else if (isFade && color.a > 0.3)
        {
            color.a -= Time.deltaTime*2f;
            srenderer.color = color;
        }
    }
}
