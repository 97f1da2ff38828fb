/*
 * Runs a pause or confirmation menu canvas that shows and hides through the animator's isShown
 * flag. Pause freezes or resumes game time, AckMenu records the requested action and shows a
 * confirmation text, and RestartOrQuit restores time and loads the menu or the game depending on
 * that action. The canvas starts disabled and is switched only by EnableCanvas and DisableCanvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour
{
    public bool isShown;

    Canvas canvas;
    Animator animator;

    string lastOperation;
    /// <summary>
    /// lastOperation is compared with this value; any other operation string is treated as a
    /// restart.
    /// </summary>
    static string quit = "quit";

    public bool IsShown
    {
        get { return animator.GetBool("isShown"); }
        set { animator.SetBool("isShown", value); }
    }

    public void Awake()
    {
        canvas = GetComponent<Canvas>();
        animator = GetComponent<Animator>();
        canvas.enabled = false;
        // The inspector value of isShown seeds the animator flag.
        IsShown = isShown;
        RectTransform rectTransform = transform.Find("Panel").GetComponent<RectTransform>();
        // Zero offsets stretch the panel to fill its anchors.
        rectTransform.offsetMax = new Vector2(0, 0);
        rectTransform.offsetMin = new Vector2(0, 0);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Pause()
    {
        // A scale of 0 becomes 1, and any other value becomes 0.
        Time.timeScale = Time.timeScale == 0 ? 1 : 0;
        IsShown = !IsShown;

        // On resume, every object tagged GameMenu is closed, so a confirmation dialog left open
        // closes too.
        if (Time.timeScale == 1)
        {
            GameObject[] menus = GameObject.FindGameObjectsWithTag("GameMenu");
            for (int i = 0; i < menus.Length; i++)
            {
                menus[i].GetComponent<GameMenu>().IsShown = false;
            }
        }
    }
    public void Resume()
    {
        Pause();
    }
    public void RestartOrQuit()
    {
        // Time.timeScale is global and survives scene loads, so it is reset first, otherwise the
        // loaded scene would start frozen.
        Time.timeScale = 1;
        if (lastOperation == quit)
            LevelCreator.instance.LoadMenu();
        else
            LevelCreator.instance.LoadGame();
    }
    public void AckMenu(string operation)
    {
        ToggleMenu();
        lastOperation = operation;
        if (operation == quit)
            transform.Find("Panel/MenuArea/Text").GetComponent<Text>().text = Language.Instance.GetLang("InGameWarning1");
        else
            transform.Find("Panel/MenuArea/Text").GetComponent<Text>().text = Language.Instance.GetLang("InGameWarning2");
    }

    public void ToggleMenu()
    {
        IsShown = !IsShown;
    }

    public void EnableCanvas()
    {
        canvas.enabled = true;
    }

    public void DisableCanvas()
    {
        canvas.enabled = false;
    }
}
