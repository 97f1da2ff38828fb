using UnityEngine;

/// <summary>
/// Persistent singleton that says whether sound effects may play (a setting kept in PlayerPrefs, on
/// by default).
/// </summary>
public class SfxController : MonoBehaviour {
    // Singleton Pattern
    static SfxController instance = null;
    public static SfxController Instance { get { return instance; } }

    string sfx = "Sfx";

    void Awake() {
        if (instance == null) {
            DontDestroyOnLoad(gameObject); // Don't destroy (**IMPORTANT)
            instance = this;
        } else if (instance != this) {
            // Another instance, destroy it.
            Destroy(gameObject);
            return;
        }
    }

    public bool canPlaySfx() {
        return PlayerPrefs.GetInt(sfx, 1) == 1;
    }
}
