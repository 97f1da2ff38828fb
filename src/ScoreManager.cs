/*
 * Shows the infinite-mode score, held in a static field behind the Score property and redrawn
 * every frame. In Awake it claims the singleton, removes itself in normal mode and shows the saved
 * best when that best is positive.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {
    static ScoreManager instance;
    public static ScoreManager Instance
    {
        get { return instance; }
    }
    public GameObject highScoreText;
    /// <summary>
    /// Because the field is static, the value is shared across instances; Awake resets it to 0.
    /// </summary>
    private static int score;
	Text text;

	ScoreManager(){}
	
    public int Score
    {
        set { score = value; }
        get { return score; }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
            if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // The mode check runs after the singleton claim.
        if (!LevelCreator.instance.isInfinite)
        {
            Destroy(gameObject);
            return;
        }
        text = GetComponent<Text>();
        score = 0;
        int best = InfiniteLevelManager.Instance.LoadMaxScore();
        // A best of 0, whether from a missing file, a wrong-length file or SaveFakeScore, leaves
        // highScoreText unchanged.
        if (best > 0)
        {
            highScoreText.GetComponent<Text>().text = Language.Instance.GetLang("Best") + " " + best;
        }

    }

    void Update()
    {
        text.text = Language.Instance.GetLang("Score") +" " + score;
    }
}
