/*
 * Runs the game without a screen. Main takes the save folder from the first argument, or a
 * .tilegame folder under the user profile. Start rebuilds the engine state and loads Boot, and
 * then each input line goes through Do until input ends. Do turns a command into a button click, a
 * board tap, a key press, a wait or a message, runs frames, and returns only the lines of Display
 * that were not on the screen before. lastScreen is the state these share: Start and show replace
 * it whole, so the next command's changes are measured against that screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads the scenes, runs frames and turns the commands typed, one a line,
/// into clicks, taps and keys, then prints what changed on screen. The first argument is the
/// folder the saves go to.
/// </summary>
public static class Program {
    // Seconds of frames run after each command
    const float step = 1.5f;

    static string[] lastScreen = new string[0];

    public static void Main(string[] args) {
        Start(args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tilegame"));
        Console.WriteLine(string.Join("\n", lastScreen));
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.Write(Do(line));
    }

    public static void Start(string dataPath) {
        Directory.CreateDirectory(dataPath);
        // Set before any scene is built, so that PlayerPrefs, whose file sits under this path,
        // reads and writes there from Boot's first wake-up on.
        Application.persistentDataPath = dataPath;
        // Clears whatever an earlier Start left, so Start may be called more than once in one
        // process.
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene("Boot");
        // A scene change asked for during Boot takes effect only at the end of a frame, so frames
        // run before the first screen is taken.
        Engine.Run(step);
        lastScreen = Display();
    }

    // Runs one command and the frames after it; gives what changed on screen
    public static string Do(string command) {
        // Runs of spaces collapse, so "  tap  2 1" gives tap, 2 and 1. A blank line gives no words
        // and so takes the empty case.
        string[] words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float seconds = step;
        try {
            switch (words.Length == 0 ? "" : words[0]) {
                case "": return "";
                case "show": return string.Join("\n", lastScreen = Display()) + "\n";
                case "click": {
                    GameObject found = GameObject.Find(words[1]);
                    Button button = found == null ? null : found.GetComponent<Button>();
                    if (button == null) return "no button at " + words[1] + "\n";
                    // Only a button on screen that is open takes the click
                    if (Display().Contains("[button] " + words[1])) button.onClick.Invoke();
                    break;
                }
                case "tap": {
                    GameObject board = GameObject.FindWithTag("Board");
                    if (board == null) return "no board here\n";
                    // Columns go right and rows go down, hence the minus: with the board at the
                    // origin, tap 2 1 presses (2, -1), the tile at index side + 2.
                    Engine.Tap(board.transform.position + new Vector3(int.Parse(words[1]), -int.Parse(words[2]), 0));
                    break;
                }
                case "key":
                    // The key counts for one frame only, since each frame clears it. An unknown
                    // key name throws ArgumentException and is reported as unreadable.
                    Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "wait":
                    seconds = float.Parse(words[1]);
                    break;
                case "send": {
                    GameObject found = GameObject.Find(words[1]);
                    if (found == null) return "nothing at " + words[1] + "\n";
                    found.SendMessage(words[2]);
                    break;
                }
                default:
                    return "unknown command: " + command + "\n";
            }
        } catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) {
            return "can't read: " + command + "\n";
        }
        Engine.Run(seconds);
        string[] screen = Display();
        // Only additions are reported, and a line that disappears says nothing. A line present
        // anywhere on the last screen is not repeated, even if it moved.
        string changed = string.Concat(screen.Where(line => !lastScreen.Contains(line)).Select(line => line + "\n"));
        lastScreen = screen;
        return changed;
    }

    // The scene, its shown texts, menus and buttons, and the board
    public static string[] Display() {
        List<string> lines = new List<string> { "scene " + Application.loadedLevelName };
        foreach (GameObject root in Engine.Roots)
            Describe(root.transform, "", lines);
        GameObject board = GameObject.FindWithTag("Board");
        Tile[] tiles = board == null ? new Tile[0] : board.GetComponentsInChildren<Tile>();
        if (tiles.Length == 0)
            return lines.ToArray();
        // The side is one more than the largest column or row among the tiles. Tiles out to column
        // 3 give a side of 4, even when corner squares are missing.
        int side = (int)tiles.Max(tile => Math.Max(tile.transform.localPosition.x, -tile.transform.localPosition.y)) + 1;
        bool hidden = !tiles[0].GetComponentInChildren<SpriteRenderer>().enabled;
        lines.Add("board" + (hidden ? " (hidden)" : "") + ": o standing, * touchable, x taken, - faded");
        lines.Add("   " + string.Join(" ", Enumerable.Range(0, side)));
        for (int row = 0; row < side; row++) {
            string marks = "";
            for (int column = 0; column < side; column++) {
                // The exact float comparison holds because tiles sit on whole-number positions. A
                // square with no tile prints as a blank.
                Tile tile = tiles.FirstOrDefault(t => t.transform.localPosition.x == column && -t.transform.localPosition.y == row);
                marks += " " + (tile == null ? " " : tile.isSellected ? "x" : tile.isFade ? "-" : tile.isTouchable ? "*" : "o");
            }
            lines.Add(row.ToString().PadLeft(2) + marks);
        }
        return lines.ToArray();
    }

    /// <summary>
    /// The path starts with a slash, as in /GameMenu1Canvas/Panel. That is the absolute form
    /// GameObject.Find accepts, so click can use the printed path unchanged.
    /// </summary>
    static void Describe(Transform at, string path, List<string> lines) {
        GameObject o = at.gameObject;
        path += "/" + o.name;
        Canvas canvas = o.GetComponent<Canvas>();
        Animator animator = o.GetComponent<Animator>();
        // A disabled canvas or an animator out of its shown state hides all below it
        if (canvas != null && !canvas.enabled || animator != null && animator.flags.Any(f => f.Key.StartsWith("isShow") && !f.Value))
            return;
        string flags = animator == null ? "" : string.Concat(animator.flags.Where(f => f.Value).Select(f => " " + f.Key));
        if (canvas != null || flags != "")
            lines.Add("[shown] " + path + flags);
        Text text = o.GetComponent<Text>();
        if (text != null && text.text != "")
            lines.Add(path + ": " + text.text.Replace("\n", " / "));
        Button button = o.GetComponent<Button>();
        Image image = o.GetComponent<Image>();
        if (button != null)
            lines.Add("[button] " + path + (!button.interactable ? " locked" : image != null && !image.enabled ? " hidden" : ""));
        foreach (Transform child in at)
            Describe(child, path, lines);
    }
}
