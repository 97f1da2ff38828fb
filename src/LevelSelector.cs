using UnityEngine;

/// <summary>
/// Persistent singleton that holds the numbered levels; the menu's level buttons choose one.
/// </summary>
public class LevelSelector : MonoBehaviour {
    // Singleton Pattern
    static LevelSelector instance = null;
    public static LevelSelector Instance { get { return instance; } }

    public int numberOfLevels;

    // Side length and the squares taken out of the board, for levels 1, 2, ...
    LevelData[] levels;

    void Awake() {
        if (instance == null) {
            DontDestroyOnLoad(gameObject); // Don't destroy (**IMPORTANT)
            instance = this;
        } else if (instance != this) {
            // Another instance, destroy it.
            Destroy(gameObject);
            return;
        }

        levels = new LevelData[] {
            new LevelData(2, new int[0]),
            new LevelData(3, new int[] { 4 }),
            new LevelData(3, new int[0]),
            new LevelData(4, new int[] { 0, 3, 12, 15 }),
            new LevelData(4, new int[] { 5, 10 })
        };
        numberOfLevels = levels.Length;
    }

    public LevelData GetLevel(int level) {
        return levels[level - 1];
    }

    /// <summary>
    /// A level button's click; its name is the level and 0 starts infinite mode.
    /// </summary>
    public void SelectLevel(int level) {
        LevelCreator.instance.currentLevel = level;
        LevelCreator.instance.isInfinite = level == 0;
        LevelCreator.instance.LoadGame();
    }
}
