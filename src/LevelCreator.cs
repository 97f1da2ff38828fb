using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Persistent singleton that owns the saved level and tip files and switches between scenes.
/// </summary>
public class LevelCreator : MonoBehaviour {
    // For static access
    public static LevelCreator instance;

    // Holds current level
    public int currentLevel = 0;

    // Infinite levels?
    public bool isInfinite = false;

    // Initialize
    void Awake() {
        // Win 10 UWP App Bug (Set Environment Variable so that we can serialize properly)
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        // Assign object
        if (instance == null) {
            // Must stay alive across scenes because other scripts read instance to load and save
            // progress.
            DontDestroyOnLoad(gameObject);  // Don't destroy (**IMPORTANT)
            instance = this;
        } else if (instance != this) {
            // Another instance, destroy it.
            Destroy(gameObject);
            // Returning here keeps a duplicate from reloading the level or resetting global
            // settings.
            return;
        }

        // Disable multi-touch
        Input.multiTouchEnabled = false;

        // Load current level
        LoadLevel(true);

        // Never sleep
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Target 60 frames per second
        Application.targetFrameRate = 60;
    }

    /// <summary>
    /// Runs after Awake, so the saved level is already loaded before the menu scene starts.
    /// </summary>
    void Start() {
        // Load menu scene first
        Application.LoadLevel("Menu");

        // Load and create an advertisement
        AdMobManager.Instance.RequestBanner();
        AdMobManager.Instance.RequestInterstitial();
    }

    /// <summary>
    /// Checks whether the saved level is beyond the first one (so that we know when to show infinite levels).
    /// </summary>
    /// <returns>Is the next level infinite</returns>
    bool LoadIsInfinite() {
        // Any saved level above 1 means at least one level was completed, which unlocks infinite
        // mode.
        if (LoadLevel(false) > 1) return true;
        return false;
    }

    // Save current level
    public void SaveLevel() {
        // **Just in case
        if (currentLevel == 0)
            return;

        // Reads the saved level without overwriting currentLevel.
        int nextLevel = LoadLevel(false);

        // No update!
        if (nextLevel > currentLevel) {
            currentLevel++;
            return;
        }

        // Binary Formatter
        BinaryFormatter bf = new BinaryFormatter();

        // File directory
        FileStream stream = File.Create(Application.persistentDataPath + "/" + "gameLevel.dat");

        // Level
        GameData data = new GameData();

        // Before the last level the save and currentLevel move one ahead, e.g. finishing level 3
        // of 10 saves 4.
        if (LevelSelector.Instance.numberOfLevels > currentLevel) {
            data.level = currentLevel + 1;
            currentLevel = data.level;
        } else {
            data.level = currentLevel;
            currentLevel = 0;

            // Play infinite forever
            isInfinite = true;
        }

        // Serialize
        bf.Serialize(stream, data);
        stream.Close();
    }

    /// <summary>
    /// Fake save operation, resets the saved level to the first one.
    /// </summary>
    public void SaveFake() {
        // Binary Formatter
        BinaryFormatter bf = new BinaryFormatter();

        // File directory
        FileStream stream = File.Create(Application.persistentDataPath + "/" + "gameLevel.dat");

        // Level
        GameData data = new GameData();
        // Overwrites any progress so the next load starts at level 1.
        data.level = 1;
        data.isInfinite = false;

        // Infinite tip is seen
        isInfinite = false;

        // Serialize
        bf.Serialize(stream, data);
        stream.Close();
    }

    // Load current level
    public int LoadLevel(bool assign) {
        // Initial level
        int level = 1;

        // With no save file the level defaults to 1 and currentLevel is left unchanged.
        if (File.Exists(Application.persistentDataPath + "/" + "gameLevel.dat")) {
            // Binary Formatter
            BinaryFormatter bf = new BinaryFormatter();
            // Only GameData may be read from this file.
            bf.Binder = new SaveDataBinder(typeof(GameData));

            // File directory
            using FileStream stream = File.Open(Application.persistentDataPath + "/" + "gameLevel.dat", FileMode.Open);

            GameData data = (GameData)bf.Deserialize(stream);
            stream.Close();
            
            level = data.level;
            
            // With assign false this is a read only check used by other scripts.
            if (assign)
                currentLevel = data.level;
        }

        // Return level
        return level;
    }

    // Save tip
    public void SaveTip() {
        // Binary Formatter
        BinaryFormatter bf = new BinaryFormatter();

        // File directory
        FileStream stream = File.Create(Application.persistentDataPath + "/" + "tip.dat");

        // Level
        TipData data = new TipData();
        // False records that the tip has been seen.
        data.showTip = false;

        // Serialize
        bf.Serialize(stream, data);
        stream.Close();
    }

    public void SaveFakeTip() {
        // Binary Formatter
        BinaryFormatter bf = new BinaryFormatter();

        // File directory
        FileStream stream = File.Create(Application.persistentDataPath + "/" + "tip.dat");

        // Level
        TipData data = new TipData();
        // Restores the tip so it shows again.
        data.showTip = true;

        // Serialize
        bf.Serialize(stream, data);
        stream.Close();
    }

    // Load tip
    public bool LoadTip() {
        if (File.Exists(Application.persistentDataPath + "/" + "tip.dat")) {
            // Binary Formatter
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveDataBinder(typeof(TipData));

            // File directory
            using FileStream stream = File.Open(Application.persistentDataPath + "/" + "tip.dat", FileMode.Open);

            TipData data = (TipData)bf.Deserialize(stream);
            stream.Close();
            
            return data.showTip;
        }
        
        // No file yet means the tip has never been dismissed, so it should show.
        return true;
    }

    public void LoadGame() {
        // Load Game Scene
        Application.LoadLevel("Game");
    }

    public void LoadMenu() {
        // Load Menu Scene
        Application.LoadLevel("Menu");
    }
}
