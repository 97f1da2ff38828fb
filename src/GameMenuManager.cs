using UnityEngine;

/// <summary>
/// Freezes the game while the tips are open.
/// </summary>
public class GameMenuManager : MonoBehaviour {
    public void TogglePause(bool pause) {
        Time.timeScale = pause ? 0 : 1;
    }
}
