using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level select button; its GameObject name is its level number and 0 means infinite mode.
/// </summary>
public class LevelEnabler : MonoBehaviour {
	private int level;
    private int maxLevel;
    
    private Button button;
    
    private Animator animator;

    // Is the scale animation running?
    public bool IsScale {
        get {
            return animator.GetBool("isScale");
        }

        set {
            animator.SetBool("isScale", value);
        }
    }

    /// <summary>
    /// Uses the saved level, so LevelCreator.instance must already exist.
    /// </summary>
    void Awake() {
        // Max level
        maxLevel = LevelCreator.instance.LoadLevel(false);
        animator = GetComponent<Animator>();
        button = GetComponent<Button>();

        // Infinite button
        if (int.Parse(name) == 0) {
            // To hide on awake, we need to disable the component.
            if (maxLevel < 2)
                button.interactable = false;
        } else {
            // Level
            level = int.Parse(name);

            // Block the given level!
            if (level > maxLevel)
                button.interactable = false;
        }
    }

	/// <summary>
	/// For the infinite button level stays 0, so maxLevel == level never matches it.
	/// </summary>
	void Start() {
		// Highlight the latest level, or the infinite button while its tip is unseen
        if (maxLevel == level || (maxLevel > 1 && level == 0 && PlayerPrefs.GetInt("TipInfinite", 1) == 1))
            IsScale = true;
	}
}
