/*
 * Builds each scene in code. Register maps the three names to builder methods, and
 * Engine.LoadScene calls a builder while building is set, so components added here wake only after
 * the whole scene exists. Boot makes one root per manager script. Menu makes a button per level
 * plus a high-score button. Game makes the board, the tile controller, the pause and confirm
 * menus, the end panel and the HUD, and wires buttons to script methods. Make creates objects
 * along slash paths and reuses existing children. Animator.onSetBool callbacks decide what setting
 * a flag leads to.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's three scenes, built in code with the objects, paths, tags and wiring the scripts look
/// up, and what the animation clips would do at their ends.
/// </summary>
public static class Scenes {
    public static void Register() {
        Engine.AddScene("Boot", Boot);
        Engine.AddScene("Menu", Menu);
        Engine.AddScene("Game", Game);
    }

    static void Boot() {
        // These wake in this order once all six exist, because the engine wakes new objects in
        // creation order.
        Make(null, "LevelCreator", typeof(LevelCreator));
        Make(null, "Language", typeof(Language));
        Make(null, "Util", typeof(Util));
        Make(null, "LevelSelector", typeof(LevelSelector));
        Make(null, "SfxController", typeof(SfxController));
        Make(null, "AdMobManager", typeof(AdMobManager));
    }

    static void Menu() {
        GameObject levels = new GameObject("Levels");
        // Counts from 0, the infinite mode, up to and including numberOfLevels: five levels give
        // six buttons named 0 to 5. LevelSelector must already exist from Boot, since it is read
        // while building.
        for (int level = 0; level <= LevelSelector.Instance.numberOfLevels; level++) {
            // A copy for each pass, so each lambda keeps its own number. Capturing the loop
            // variable itself would make every button select numberOfLevels + 1.
            int chosen = level;
            OnClick(Make(levels, level.ToString(), typeof(LevelEnabler), typeof(Button), typeof(Animator)),
                () => LevelSelector.Instance.SelectLevel(chosen));
        }
        GameObject highScore = Make(null, "HighScore", typeof(HighScore), typeof(Button));
        Make(highScore, "Text", typeof(Text));
        OnClick(highScore, () => highScore.GetComponent<HighScore>().Share());
    }

    static void Game() {
        Make(null, "InfiniteLevelManager", typeof(InfiniteLevelManager));
        Make(null, "GameBackground", typeof(BackgroundImageManager), typeof(Image));

        GameObject board = Make(null, "Board", typeof(CreateBoard), typeof(MoveBoard));
        board.tag = "Board";
        CreateBoard createBoard = board.GetComponent<CreateBoard>();
        createBoard.tilePrefab = GameObject.Prefab(() => {
            GameObject tile = Make(null, "Tile", typeof(Tile));
            Make(tile, "Sprite", typeof(SpriteRenderer));
            return tile;
        });

        // Far from the board until the first tap; its children sit one unit around it
        GameObject tileController = Make(null, "TileController", typeof(TileController));
        tileController.transform.position = new Vector3(-100, -100, 0);
        // The eight neighbour offsets, clockwise from the upper left, become children named 0 to
        // 7.
        int[,] around = { { -1, 1 }, { 0, 1 }, { 1, 1 }, { 1, 0 }, { 1, -1 }, { 0, -1 }, { -1, -1 }, { -1, 0 } };
        for (int i = 0; i < 8; i++)
            Make(tileController, i.ToString()).transform.localPosition = new Vector3(around[i, 0], around[i, 1], 0);

        GameMenu pause = MakeMenu("GameMenu1Canvas");
        pause.gameObject.AddComponent<GameMenuManager>();
        GameMenu confirm = MakeMenu("AckMenuCanvas");
        // Make finds the Panel that MakeMenu already created, so the buttons land under it rather
        // than under a second Panel.
        OnClick(Make(pause.gameObject, "Panel/MenuArea/ResumeButton", typeof(Button)), pause.Resume);
        OnClick(Make(pause.gameObject, "Panel/MenuArea/RestartButton", typeof(Button)), () => confirm.AckMenu("restart"));
        OnClick(Make(pause.gameObject, "Panel/MenuArea/QuitButton", typeof(Button)), () => confirm.AckMenu("quit"));
        OnClick(Make(confirm.gameObject, "Panel/MenuArea/YesButton", typeof(Button)), confirm.RestartOrQuit);
        OnClick(Make(confirm.gameObject, "Panel/MenuArea/NoButton", typeof(Button)), confirm.ToggleMenu);

        GameObject endPanel = Make(null, "EndPanel", typeof(GameEndManager), typeof(Animator));
        GameEndManager end = endPanel.GetComponent<GameEndManager>();
        // Wired here because CreateBoard calls the end manager when no move is left.
        createBoard.gameEndManager = end;
        end.winAudio = Make(endPanel, "WinAudio", typeof(AudioSource)).GetComponent<AudioSource>();
        end.loseAudio = Make(endPanel, "LoseAudio", typeof(AudioSource)).GetComponent<AudioSource>();
        // The Retry and Quit texts create their button objects without a Button; the two Make
        // calls below find those same objects by path and add one.
        foreach (string text in new[] { "ScoreText", "WinLostText", "ResultText", "Horizontal/RetryButton/Text", "Horizontal/QuitButton/Text", "ShareButton/Text" })
            Make(endPanel, "MenuArea/" + text, typeof(Text));
        OnClick(Make(endPanel, "MenuArea/Horizontal/RetryButton", typeof(Button)), end.ToggleRetry);
        OnClick(Make(endPanel, "MenuArea/Horizontal/QuitButton", typeof(Button)), end.ToggleQuit);
        OnClick(Make(endPanel, "MenuArea/ShareButton", typeof(Button)), end.Share);
        // The end of the Retry and Quit clips
        endPanel.GetComponent<Animator>().onSetBool = (flag, value) => {
            if (value && flag == "isRetry") end.Retry();
            if (value && flag == "isQuit") end.Quit();
        };

        // After the board, so that the tips find its tiles
        GameObject hud = Make(null, "HUDCanvas", typeof(ShowTipManager));
        ShowTipManager tips = hud.GetComponent<ShowTipManager>();
        // Each prefab is built afresh on every Instantiate: five pages for the level tips, four
        // for the endless ones.
        tips.prefabTipCanvas = GameObject.Prefab(() => MakeTips("TipCanvas", typeof(TipCanvasLang), "FirstTip", "SecondTip", "ThirdTip", "FourthTip", "FifthTip"));
        tips.prefabTipInfiniteCanvas = GameObject.Prefab(() => MakeTips("TipInfiniteCanvas", typeof(TipCanvasInfiniteLang), "FirstTip", "SecondTip", "ThirdTip", "FourthTip"));
        OnClick(Make(hud, "TopGameObject/Button", typeof(Button), typeof(Image)), pause.Pause);
        OnClick(Make(hud, "ShowTipsButton", typeof(Button), typeof(Image)), tips.ShowTip);
        // highScoreText gets the BestText object that Make returns.
        Make(hud, "TopGameObject/ScoreText", typeof(ScoreManager), typeof(Text)).GetComponent<ScoreManager>().highScoreText =
            Make(hud, "TopGameObject/BestText", typeof(Text));
        Make(hud, "TopGameObject/RequiredText", typeof(RequiredManager), typeof(Text));
    }

    // A pause or confirm menu, whose canvas follows its shown flag
    static GameMenu MakeMenu(string name) {
        // Both menus share the GameMenu tag. A lookup by that tag returns the pause menu, because
        // it is created first.
        GameObject menu = Make(null, name, typeof(GameMenu), typeof(Canvas), typeof(Animator));
        menu.tag = "GameMenu";
        Make(menu, "Panel", typeof(RectTransform));
        Make(menu, "Panel/MenuArea/Text", typeof(Text));
        GameMenu gameMenu = menu.GetComponent<GameMenu>();
        // The flag's name is not checked: any SetBool to true enables the canvas, and any SetBool
        // to false disables it.
        menu.GetComponent<Animator>().onSetBool = (flag, value) => {
            if (value) gameMenu.EnableCanvas();
            else gameMenu.DisableCanvas();
        };
        return gameMenu;
    }

    // A tip canvas: its pages, each with Next to the following page and Done on the last
    static GameObject MakeTips(string tag, Type lang, params string[] pages) {
        // The root's name and tag are both the name passed, so it can be found either way.
        GameObject canvas = Make(null, tag, typeof(TipManager), lang);
        canvas.tag = tag;
        TipManager manager = canvas.GetComponent<TipManager>();
        Tip[] tips = new Tip[pages.Length];
        for (int i = 0; i < pages.Length; i++) {
            GameObject page = Make(canvas, pages[i], typeof(Tip), typeof(Animator), typeof(CanvasGroup), typeof(RectTransform));
            tips[i] = page.GetComponent<Tip>();
            Animator animator = page.GetComponent<Animator>();
            // With isShow false, Display skips the page, because Describe hides anything with a
            // false isShow flag, until the flag is set true.
            animator.flags["isShow"] = false;
            // Whatever flag is set, the state becomes Show on true and Hide on false, which is
            // what GetCurrentAnimatorStateInfo reports.
            animator.onSetBool = (flag, value) => animator.state = value ? "Show" : "Hide";
            Make(page, "Panel/ButtonArea/HeaderText", typeof(Text));
            Make(page, "Panel/ButtonArea/BodyText", typeof(Text));
            bool last = i == pages.Length - 1;
            // tips[next] is read only when Next is clicked, by which time the array is full. The
            // last page never reads it, because it gets Done instead.
            int next = i + 1;
            GameObject button = Make(page, last ? "Panel/ButtonArea/DoneButton" : "Panel/ButtonArea/NextButton", typeof(Button));
            Make(button, "Text", typeof(Text));
            // The cast gives both branches one delegate type, which a method group and a lambda
            // lack on their own.
            OnClick(button, last ? (Action)manager.EndTips : () => manager.ShowTip(tips[next]));
        }
        manager.currentTip = tips[0];
        if (lang == typeof(TipCanvasInfiniteLang))
            Make(canvas, "FirstTip/Panel/ButtonArea/ScoreText", typeof(TipScore), typeof(Text));
        return canvas;
    }

    // Finds or makes the object at path under parent (a new root where parent is null) and adds the components
    static GameObject Make(GameObject parent, string path, params Type[] components) {
        // With no parent, the first part is always new even if a root of that name exists:
        // Make(null, "A/B") called twice gives two roots named A. Below the first part, existing
        // children are reused.
        Transform at = parent == null ? null : parent.transform;
        foreach (string part in path.Split('/')) {
            Transform found = at == null ? null : at.Find(part);
            if (found == null) {
                found = new GameObject(part).transform;
                found.parent = at;
            }
            at = found;
        }
        foreach (Type component in components)
            at.gameObject.AddComponent(component);
        return at.gameObject;
    }

    static void OnClick(GameObject button, Action call) {
        button.GetComponent<Button>().onClick.AddListener(call);
    }
}
