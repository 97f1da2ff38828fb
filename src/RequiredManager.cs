/*
 * Shows the infinite-mode target count in parentheses and colours it by how close remainingTiles
 * is to preSelectedTiles; in normal mode the object removes itself. Once the target is met, the
 * colour pulses between two greens. When remainingTiles is no more than eight above the target,
 * the colour drifts toward yellow.
 */
using UnityEngine;
using UnityEngine.UI;

public class RequiredManager : MonoBehaviour {
    Text text;
    /// <summary>
    /// Each channel is divided by 256 as a float.
    /// </summary>
    Color green1, green2, yellow;
    bool up;
    float delta;

    void Start () {
        if (!LevelCreator.instance.isInfinite)
        {
            Destroy(gameObject);
            return;
        }
        up = true;
        delta = 0;
        text = GetComponent<Text>();
        text.text = "(" + CreateBoard.instance.preSelectedTiles + ")";

        green1 =new Color(40f/ 256f, 124f/ 256f, 25f/ 256);
        green2 = new Color(40f/ 256f, 174f/ 256f, 25f/ 256);
        yellow = new Color(238f / 256f, 103f / 256f, 60f / 256);
    }

    /// <summary>
    /// Unity returns the fixed timestep for Time.deltaTime inside FixedUpdate. delta ramps from 0
    /// to just past 1 and back again; Color.Lerp clamps any overshoot. For example, with
    /// preSelectedTiles 5, a remainingTiles of 5 or less pulses green, 6 to 13 turns yellow, and 14
    /// or more leaves the colour unchanged.
    /// </summary>
    void FixedUpdate () {
        if (CreateBoard.instance.preSelectedTiles >= CreateBoard.instance.remainingTiles)
        {
            if (up)
            {
                delta += Time.deltaTime;
                if (delta > 1f) up = false;
            }
            else
            {
                delta -= Time.deltaTime;
                if (delta < 0) up = true;
            }
            text.color = Color.Lerp(green1, green2, delta);
        } 
        else if (CreateBoard.instance.remainingTiles <= CreateBoard.instance.preSelectedTiles + 8) { 
            // Each step lerps from the current colour, so the text approaches yellow gradually. It
            // keeps that colour if remainingTiles later rises past the band.
            text.color = Color.Lerp(text.color, yellow, Time.deltaTime);
        }
    }
}
