// Stand-in for the platform's share sheet: logs the text it would hand to it.
using UnityEngine;

public class ShareBunch {
    static readonly ShareBunch instance = new ShareBunch();

    public static ShareBunch GetInstance() { return instance; }

    public void ShareText(string text) { Debug.Log("Share: " + text); }
}
