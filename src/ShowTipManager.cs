/*
 * Opens the tip canvas that matches the current mode. It does so automatically in Awake while the
 * saved flag says the tips are unseen, and through ShowTip on request.
 */
using UnityEngine;

public class ShowTipManager : MonoBehaviour {
    public GameObject prefabTipCanvas;
    public GameObject prefabTipInfiniteCanvas;

    void Awake()
    {
        // The tips open by themselves on the first play of a mode
        if (LevelCreator.instance.isInfinite ? InfiniteLevelManager.Instance.LoadTipInfinite() == 1 : LevelCreator.instance.LoadTip())
            ShowTip();
    }

    public void ShowTip()
    {

        GameObject tipCanvas;

        // A new canvas is created only when neither tagged canvas is already open, so repeated
        // presses do not stack tip canvases.
        GameObject openTipCanvas = GameObject.FindWithTag("TipCanvas");
        GameObject openTipInfiniteCanvas = GameObject.FindWithTag("TipInfiniteCanvas");

        if (openTipCanvas == null && openTipInfiniteCanvas == null)
        {
            if (LevelCreator.instance.isInfinite)
            {
                // Instantiate runs TipManager.Awake on an active prefab, so gameMenuManager is
                // already set when StartTips uses it.
                tipCanvas = Instantiate(prefabTipInfiniteCanvas);
                tipCanvas.GetComponent<TipManager>().StartTips();
            }
            else
            {
                tipCanvas = Instantiate(prefabTipCanvas);
                tipCanvas.GetComponent<TipManager>().StartTips();
            }
        }
    }
}
