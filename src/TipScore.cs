/*
 * Shows the localized Score label followed by zero on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipScore: MonoBehaviour {
    void Start() {
        GetComponent<Text>().text = Language.Instance.GetLang("Score") + "0";
    }
}
