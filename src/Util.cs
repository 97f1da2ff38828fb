using UnityEngine;

/// <summary>
/// Kept alive across scene loads so menu and game scenes can both call ToggleBoard through
/// Instance.
/// </summary>
public class Util : MonoBehaviour {
    // Singleton Pattern
    static Util instance = null;
    public static Util Instance { get { return instance; }  }

    void Awake () {
        // The first instance wins; copies created when a scene reloads destroy themselves so
        // Instance stays unique.
        if (instance == null) {
            DontDestroyOnLoad(gameObject); // Don't destroy (**IMPORTANT)
            instance = this;
        } else if (instance != this) {
            // Another instance, destroy it.
            Destroy(gameObject);
            return;
        }
    }

    /// <summary>
    /// Toggle the visibility of the board's sprites.
    /// </summary>
    public void ToggleBoard() {
        // Get the board instance - All children has SpriteRenderer component
        SpriteRenderer[] sprites = GameObject.FindGameObjectWithTag("Board").GetComponentsInChildren<SpriteRenderer>();

        // Loop through each cell - Update visibility (disabled or enabled)
        foreach (SpriteRenderer sprite in sprites) {
            // Toggle visibility
            sprite.enabled = !sprite.enabled;
        }
    }
}
