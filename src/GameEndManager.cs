/*
 * Drives the end-of-round panel by caching UI elements under string keys in a static Hashtable.
 * GameEnd or GameEndInfinite fill those elements with localized win or loss text, remove buttons
 * that do not apply, play a delayed sound and raise the animator's isShow flag together with the
 * background's show flag. Awake must run before Start, because Awake creates the table that Start
 * fills, and both must run before either end method is called. Retry and Quit show an interstitial
 * ad and then load the game or the menu through LevelCreator. Share builds its message from the
 * infinite-mode last score.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameEndManager : MonoBehaviour
{
    Animator animator;
    LevelCreator LCInstance;
    InfiniteLevelManager ILManager;
    BackgroundImageManager bgImage;

    public bool IsShow
    {
        get { return animator.GetBool("isShow"); }
        set { animator.SetBool("isShow", value); }
    }

    public bool IsRetry
    {
        get { return animator.GetBool("isRetry"); }
        set { animator.SetBool("isRetry", value); }
    }

    public bool IsQuit
    {
        get { return animator.GetBool("isQuit"); }
        set { animator.SetBool("isQuit", value); }
    }

    public bool IsNext
    {
        get { return animator.GetBool("isNext"); }
        set { animator.SetBool("isNext", value); }
    }

    public AudioSource winAudio;
    public AudioSource loseAudio;

    /// <summary>
    /// The table is shared by every instance, and Awake replaces it with a new empty one, so
    /// entries from an earlier scene do not carry over. Values are a mix of GameObject, Text and
    /// Button, so each read casts to the type that Start stored under that key.
    /// </summary>
    static Hashtable textTable;

    void Awake()
    {
        LCInstance = LevelCreator.instance;
        ILManager = InfiniteLevelManager.Instance;
        animator = GetComponent<Animator>();

        IsNext = false;
        IsQuit = false;
        IsRetry = false;
        IsShow = false;

        // The quit label is set in Awake, before the panel can ever be shown.
        Localize();
        textTable = new Hashtable();
        // The background is found by absolute hierarchy path, so it must be a root object with
        // this name.
        bgImage = GameObject.Find("/GameBackground").GetComponent<BackgroundImageManager>();
    }

    void Start()
    {
        // "score" and "scoreText" point at the same child: the GameObject form is destroyed in
        // GameEnd, and the Text form is written in infinite mode.
        textTable.Add("score", transform.Find("MenuArea/ScoreText").gameObject);
        textTable.Add("scoreText", transform.Find("MenuArea/ScoreText").GetComponent<Text>());
        textTable.Add("winLostText", transform.Find("MenuArea/WinLostText").GetComponent<Text>());
        textTable.Add("resultText", transform.Find("MenuArea/ResultText").GetComponent<Text>());
        // Hashtable.Add throws on a key already present, so Start fills the table only once after
        // each Awake.
        textTable.Add("retryButtonText", transform.Find("MenuArea/Horizontal/RetryButton/Text").GetComponent<Text>());
        textTable.Add("shareButtonText", transform.Find("MenuArea/ShareButton/Text").GetComponent<Text>());

        textTable.Add("quitButton", transform.Find("MenuArea/Horizontal/QuitButton").gameObject);
        textTable.Add("shareButton", transform.Find("MenuArea/ShareButton").gameObject);

        textTable.Add("menuButton", GameObject.Find("/HUDCanvas/TopGameObject/Button").GetComponent<Button>());
        textTable.Add("tipButton", GameObject.Find("/HUDCanvas/ShowTipsButton").GetComponent<Button>());
    }

    void Localize()
    {
        transform.Find("MenuArea/Horizontal/QuitButton/Text").GetComponent<Text>().text = Language.Instance.GetLang("Quit");
    }

    /// <summary>
    /// A remainingTiles of exactly 0 is a cleared level, and any other value is a loss. The score
    /// and share objects are removed in both cases, because normal mode shows no score.
    /// </summary>
    public void GameEnd(int remainingTiles)
    {
        DisableMenuButton();
        Destroy((GameObject)textTable["shareButton"]);
        Destroy((GameObject)textTable["score"]);
        if (remainingTiles == 0)
        {
            // The sound starts 0.5 seconds later, and only if SfxController allows sound effects.
            if (SfxController.Instance.canPlaySfx())
                winAudio.PlayDelayed(0.5F);
            // Progress is saved only on a win, before the panel appears.
            LevelCreator.instance.SaveLevel();
            // On a win the quit button goes away, leaving the retry button relabelled Next as the
            // only choice.
            Destroy((GameObject)textTable["quitButton"]);
            ((Text)textTable["winLostText"]).text = Language.Instance.GetLang("InGameWarning3");
            ((Text)textTable["retryButtonText"]).text = Language.Instance.GetLang("Next");
            ((Text)textTable["resultText"]).text = Language.Instance.GetLang("InGameWarning7");
        }
        else
        {
            if (SfxController.Instance.canPlaySfx())
                loseAudio.PlayDelayed(0.5F);
            ((Text)textTable["winLostText"]).text = Language.Instance.GetLang("InGameWarning4");
            ((Text)textTable["resultText"]).text = Language.Instance.GetLang("InGameWarning5") + remainingTiles 
                + Messages.nL + Language.Instance.GetLang("InGameWarning6");
			((Text)textTable["retryButtonText"]).text = Language.Instance.GetLang("Retry");
        }
        // Raising IsShow starts the panel's animation, and the background is told to show at the
        // same moment.
        IsShow = true;
        bgImage.show = true;
    }

    /// <summary>
    /// A run is won when remainingTiles is at most preSelectedTiles. With preSelectedTiles 5, a
    /// remainingTiles of 7 loses, and the message reports 7 and a shortfall of 2; a remainingTiles
    /// of 5 or fewer wins.
    /// </summary>
    public void GameEndInfinite(int remainingTiles, int preSelectedTiles)
    {
        DisableMenuButton();
        if (remainingTiles > preSelectedTiles)
        {
            if (SfxController.Instance.canPlaySfx())
                loseAudio.PlayDelayed(0.5F);
            // clearCurrentScore copies the current score and level into the lastGame fields before
            // resetting them, so lastGameIScore below holds this run's score.
            ILManager.clearCurrentScore();
            ((Text)textTable["winLostText"]).text = Language.Instance.GetLang("InGameWarning4");
            ((Text)textTable["resultText"]).text = Language.Instance.GetLang("InGameWarning5") + remainingTiles
                + Messages.nL + Language.Instance.GetLang("InGameWarning8") + (remainingTiles - preSelectedTiles) + Language.Instance.GetLang("InGameWarning9");
            // Only a strictly greater score is saved as the new best; a tie shows FinalScore and
            // leaves the file unchanged.
            int best = ILManager.LoadMaxScore();
            if (ILManager.lastGameIScore > best)
            {
                ((Text)textTable["scoreText"]).text = Language.Instance.GetLang("NewHighScore") + ILManager.lastGameIScore;
                ILManager.SaveMaxScore();
            }
            else
                ((Text)textTable["scoreText"]).text = Language.Instance.GetLang("FinalScore") + ILManager.lastGameIScore;
            ((Text)textTable["retryButtonText"]).text = Language.Instance.GetLang("Retry");
            ((Text)textTable["shareButtonText"]).text = Language.Instance.GetLang("Share");
        }
        else
        {
            // On a win the quit and share buttons are removed, but the score object stays, because
            // it shows the running score.
            Destroy((GameObject)textTable["quitButton"]);
            Destroy((GameObject)textTable["shareButton"]);
            if (SfxController.Instance.canPlaySfx())
                winAudio.PlayDelayed(0.5F);
            // The level advances, but currentIScore is not reset, so the score text carries the
            // total forward.
            ILManager.nextLevel();
            ((Text)textTable["winLostText"]).text = Language.Instance.GetLang("InGameWarning3");
            ((Text)textTable["retryButtonText"]).text = Language.Instance.GetLang("Next");
            ((Text)textTable["scoreText"]).text = Language.Instance.GetLang("Score") + ILManager.currentIScore;
            // Finishing within the allowance with tiles left shows InGameWarning10; clearing every
            // tile shows InGameWarning7, the same text as a normal-mode win.
            if (remainingTiles > 0)
                ((Text)textTable["resultText"]).text = Language.Instance.GetLang("InGameWarning10");
            else
                ((Text)textTable["resultText"]).text = Language.Instance.GetLang("InGameWarning7");
        }
        IsShow = true;
        bgImage.show = true;
    }

    /// <summary>
    /// ToggleRetry and ToggleQuit only set animator flags; nothing here clears those flags except
    /// Awake.
    /// </summary>
    public void ToggleRetry()
    {
        IsRetry = true;
    }

    public void ToggleQuit()
    {
        IsQuit = true;
    }

    public void Retry()
    {
        // The interstitial is requested before the scene load starts.
        AdMobManager.Instance.ShowInterstitial();
        LCInstance.LoadGame();
    }

    public void Quit()
    {
        AdMobManager.Instance.ShowInterstitial();
        LCInstance.LoadMenu();
    }

    /// <summary>
    /// The saved best is read again here. Equality with lastGameIScore selects the high-score
    /// wording, which also holds when an earlier run set the same score; for example, 120 against a
    /// saved 120 shares the ShareHighScore text.
    /// </summary>
    public void Share()
    {
        int best = ILManager.LoadMaxScore();
        if (ILManager.lastGameIScore == best)
        {
            ShareBunch.GetInstance().ShareText(Language.Instance.GetLang("ShareHighScore1") + " " + ILManager.lastGameIScore
                + " " + Language.Instance.GetLang("ShareHighScore2"));
        }
        else
        {
            ShareBunch.GetInstance().ShareText(Language.Instance.GetLang("ShareScore1") + " " + ILManager.lastGameIScore 
                + " " + Language.Instance.GetLang("ShareScore2"));
        }
    }

    /// <summary>
    /// Only the Image components of the two HUD buttons are disabled, found by path;
    /// TipManager.ToggleMenuButton switches the same two images back on.
    /// </summary>
    public void DisableMenuButton()
    {
        GameObject.Find("/HUDCanvas/TopGameObject/Button").GetComponent<Image>().enabled = false;
        GameObject.Find("/HUDCanvas/ShowTipsButton").GetComponent<Image>().enabled = false;
    }
}
