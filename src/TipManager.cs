/*
 * Runs a tip sequence. StartTips hides the HUD buttons, toggles the board, pauses through
 * GameMenuManager and shows currentTip, and ShowTip swaps pages. EndTips reverses these steps,
 * stores the seen flag for the current mode, toggles the board back after 0.5 seconds and destroys
 * the canvas after 1 second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TipManager : MonoBehaviour {
    public Tip currentTip;

    bool canEscape;

    GameMenuManager gameMenuManager;

    void Awake()
    {
        gameMenuManager = GameObject.Find("/GameMenu1Canvas").GetComponent<GameMenuManager>();
        canEscape = true;
    }

    public void StartTips()
    {
        ToggleMenuButton(false);
        // ToggleBoard is called once here and once in WaitAndToggle, so a full cycle returns the
        // board to its earlier state.
        Util.Instance.ToggleBoard();
        gameMenuManager.TogglePause(true);
        currentTip.isShow = true;
    }

    public void EndTips()
    {
        currentTip.isShow = false;
        gameMenuManager.TogglePause(false);

        if (LevelCreator.instance.isInfinite)
            InfiniteLevelManager.Instance.SaveTipInfinite();
        else
            LevelCreator.instance.SaveTip();

        ToggleMenuButton(true);

        // The coroutine fires at 0.5 seconds, before the Destroy at 1 second; destroying the
        // object would stop the coroutine, so the delays must keep this order.
        StartCoroutine(WaitAndToggle());
        Destroy(gameObject, 1);
    }

    IEnumerator WaitAndToggle(){
        yield return new WaitForSeconds(0.5f);
        Util.Instance.ToggleBoard();
    }

    /// <summary>
    /// The previous page is hidden before the new one is assigned and shown.
    /// </summary>
    public void ShowTip(Tip tip)
    {
        currentTip.isShow = false;
        currentTip = tip;
        currentTip.isShow = true;
    }

    public void ToggleMenuButton(bool enabled)
    {
        GameObject.Find("/HUDCanvas/TopGameObject/Button").GetComponent<Image>().enabled = enabled;
        GameObject.Find("/HUDCanvas/ShowTipsButton").GetComponent<Image>().enabled = enabled;
    }

    public bool isTipEnabled(){
        // With no current tip, tips count as not shown.
        if (currentTip == null)
            return false;
     return currentTip.isShow;
    }
    void Update()
    {
		// canEscape makes Escape end the tips only once, which keeps the board toggles paired.
		if (Input.GetKeyDown(KeyCode.Escape) && canEscape)
		{
			EndTips ();
		    canEscape = false;
		}
    }
}
