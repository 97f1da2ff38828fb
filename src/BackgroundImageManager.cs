using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Background image behind the end panel, shown while show is true; hidden at start.
/// </summary>
public class BackgroundImageManager : MonoBehaviour {
    public bool show;

    Image image;

    void Awake() {
        image = GetComponent<Image>();
    }

    void Update() {
        image.enabled = show;
    }
}
