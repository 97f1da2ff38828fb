using UnityEngine;
using System;
using System.IO;
using UnityEngine.UI;

/// <summary>
/// Share button that shows and shares the saved best score.
/// </summary>
public class HighScore : MonoBehaviour {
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

    // Load maxScore: the score file holds two 32-bit ints, score then level (8 bytes), as
    // InfiniteLevelManager writes it
    int LoadMaxScore() {
        if (File.Exists(Application.persistentDataPath + "/" + "score.dat")) {
            FileStream stream = File.Open(Application.persistentDataPath + "/" + "score.dat", FileMode.Open);
            BinaryReader reader = new BinaryReader(stream);
            // Any other length counts as zero
            int maxScore = stream.Length == 8 ? reader.ReadInt32() : 0;
            reader.Close();

            return maxScore;
        }
        
        // No score file counts as zero, which hides the button.
        return 0;
    }
}
