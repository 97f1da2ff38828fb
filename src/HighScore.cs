using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;

/// <summary>
/// Share button that shows and shares the saved best score.
/// </summary>
public class HighScore : MonoBehaviour {
    /// <summary>
    /// Set before any deserialization in Start.
    /// </summary>
    void Awake() {
        // UWP App Bug Fix
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
    }

    // Initialize
    void Start() {
        // Only happens when user finishes at least one level when infinite mode is active (Ongoing mostly)
        int maxScore = LoadMaxScore();
        // Appears only after level 1 is passed and a positive score exists; otherwise the button
        // is removed.
        if (LevelCreator.instance.LoadLevel(false) > 1 && maxScore > 0)
            GetComponentInChildren<Text>().text = Language.Instance.GetLang("Share") + ": " + maxScore.ToString();
        else Destroy(gameObject);
    }

    // Share button will be clicked
    public void Share() {
        // Message
        ShareBunch.GetInstance().ShareText(Language.Instance.GetLang("ShareHighScore1") + " " + LoadMaxScore() + " " + Language.Instance.GetLang("ShareHighScore2"));
    }

    // Load maxScore
    int LoadMaxScore() {
        BinaryFormatter bf = new BinaryFormatter();
        // Only ScoreData may be read from the score file.
        bf.Binder = new SaveDataBinder(typeof(ScoreData));

        if (File.Exists(Application.persistentDataPath + "/" + "score.dat")) {
            FileStream stream = File.Open(Application.persistentDataPath + "/" + "score.dat", FileMode.Open);
            ScoreData data = (ScoreData)bf.Deserialize(stream);
            stream.Close();

            return data.iMaxScore;
        }
        
        // No score file counts as zero, which hides the button.
        return 0;
    }
}
