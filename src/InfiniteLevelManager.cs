/*
 * Keeps infinite-mode progress in a singleton that survives scene loads. It holds the current
 * level and score during a run and the values from the last finished run. The best score is kept
 * in a binary file in persistentDataPath: two Int32 values, score then level, eight bytes in
 * total. A tip-seen flag lives in PlayerPrefs, and the object destroys itself when the Menu scene
 * loads, so the next run starts fresh.
 */
using UnityEngine;
using System.IO;
using System;

public class InfiniteLevelManager : MonoBehaviour {

    static InfiniteLevelManager instance = null;
    public static InfiniteLevelManager Instance
    {

        get { return instance; }
    }

    public int currentILevel;
    public int currentIScore;

    public int lastGameILevel;
    public int lastGameIScore;

    string tipInfinite = "TipInfinite";

    void Awake()
    {
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        // The first instance is kept across loads. Later duplicates destroy themselves and return
        // before the reset below, so the kept instance's run keeps its score.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }
        currentIScore = 0;
        currentILevel = 1;
    }

    public void nextLevel()
    {
        currentILevel++;
    }

    void OnLevelWasLoaded(int lvl)
    {
        // After this Destroy, Unity reports the static reference as null, so a manager in the next
        // game scene becomes the new instance.
        if (Application.loadedLevelName == "Menu")
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// File.Create overwrites any existing file, so only the latest lastGame values remain.
    /// </summary>
    public void SaveMaxScore()
    {
        FileStream file = File.Create(Application.persistentDataPath + "/score.dat");
        BinaryWriter writer = new BinaryWriter(file);

        ScoreData data = new ScoreData();
        data.iMaxScore = lastGameIScore;
        data.iMaxLevel = lastGameILevel;

        writer.Write(data.iMaxScore);
        writer.Write(data.iMaxLevel);

        writer.Close();
    }

    /// <summary>
    /// Writes score 0 and level 1. LoadMaxScore then returns 0, which ScoreManager treats as no
    /// best to display.
    /// </summary>
    public void SaveFakeScore()
    {
        FileStream file = File.Create(Application.persistentDataPath + "/score.dat");
        BinaryWriter writer = new BinaryWriter(file);

        ScoreData data = new ScoreData();
        data.iMaxScore = 0;
        data.iMaxLevel = 1;

        writer.Write(data.iMaxScore);
        writer.Write(data.iMaxLevel);

        writer.Close();
    }

    /// <summary>
    /// Must run before lastGameIScore or lastGameILevel is read for the run that just ended.
    /// </summary>
    public void clearCurrentScore()
    {
        lastGameILevel = currentILevel;
        lastGameIScore = currentIScore;
        currentIScore = 0;
        currentILevel = 1;
    }

    public int LoadMaxScore()
    {
        if (File.Exists(Application.persistentDataPath + "/score.dat"))
        {
            FileStream file = File.Open(Application.persistentDataPath + "/score.dat", FileMode.Open);
            BinaryReader reader = new BinaryReader(file);
            int maxScore = 0;
            // Only a file of exactly eight bytes is trusted, and only its first Int32 is read; a
            // file of any other length yields 0.
            if (file.Length == 8)
                maxScore = reader.ReadInt32();
            reader.Close();
            return maxScore;
        }
        return 0;
    }

    /// <summary>
    /// 0 means the tips have been seen. LoadTipInfinite defaults to 1 when the key is missing, so a
    /// first run shows the tips.
    /// </summary>
    public void SaveTipInfinite()
    {
        PlayerPrefs.SetInt(tipInfinite, 0);
    }

    public void SaveFakeTipInfinite()
    {
        PlayerPrefs.SetInt(tipInfinite, 1);
    }

    public int LoadTipInfinite()
    {
        return PlayerPrefs.GetInt(tipInfinite, 1);
    }
}
