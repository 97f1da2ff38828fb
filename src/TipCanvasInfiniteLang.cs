/*
 * Fills in the text of a four-step tip panel when the object wakes. Each step gets a header, a
 * body and a button label, looked up by key through Language.Instance.GetLang. A key missing from
 * the language table gives an empty string and a logged warning, so that text shows blank instead
 * of failing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipCanvasInfiniteLang : MonoBehaviour {
    void Awake() {
        // Set texts
        transform.Find("FirstTip/Panel/ButtonArea/HeaderText").GetComponent<Text>().text = Language.Instance.GetLang("HT4");
        transform.Find("FirstTip/Panel/ButtonArea/BodyText").GetComponent<Text>().text = Language.Instance.GetLang("BT11");        
        transform.Find("FirstTip/Panel/ButtonArea/NextButton/Text").GetComponent<Text>().text = Language.Instance.GetLang("Next");
        // ---------------------------------------------------------
        transform.Find("SecondTip/Panel/ButtonArea/HeaderText").GetComponent<Text>().text = Language.Instance.GetLang("HT3");
        transform.Find("SecondTip/Panel/ButtonArea/BodyText").GetComponent<Text>().text = Language.Instance.GetLang("BT7");
        transform.Find("SecondTip/Panel/ButtonArea/NextButton/Text").GetComponent<Text>().text = Language.Instance.GetLang("Next");
        // ---------------------------------------------------------
        transform.Find("ThirdTip/Panel/ButtonArea/HeaderText").GetComponent<Text>().text = Language.Instance.GetLang("HT3");
        transform.Find("ThirdTip/Panel/ButtonArea/BodyText").GetComponent<Text>().text = Language.Instance.GetLang("BT8");
        transform.Find("ThirdTip/Panel/ButtonArea/NextButton/Text").GetComponent<Text>().text = Language.Instance.GetLang("Next");
        // ---------------------------------------------------------
        transform.Find("FourthTip/Panel/ButtonArea/HeaderText").GetComponent<Text>().text = Language.Instance.GetLang("HT2");
        // The two body keys are joined with Messages.nL between them.
        transform.Find("FourthTip/Panel/ButtonArea/BodyText").GetComponent<Text>().text = Language.Instance.GetLang("BT9") + Messages.nL + Language.Instance.GetLang("BT10");
        // The last step has a DoneButton instead of a NextButton.
        transform.Find("FourthTip/Panel/ButtonArea/DoneButton/Text").GetComponent<Text>().text = Language.Instance.GetLang("Done");  
    }
}
