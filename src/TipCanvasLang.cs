/*
 * Fills in the text of a five-step tip panel on Awake, setting each step's header, body and button
 * label through Language.Instance.GetLang. Language.Instance must already be assigned before this
 * runs, because if it is null every line throws. Keys missing from the language table give empty
 * strings and a logged warning instead of an error.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipCanvasLang : MonoBehaviour {
    void Awake() {
        // Set texts
        transform.Find("FirstTip/Panel/ButtonArea/HeaderText").GetComponent<Text>().text = Language.Instance.GetLang("HT5");
        // The three body keys are joined with Messages.nL between each pair, so the body shows
        // them in this order.
        transform.Find("FirstTip/Panel/ButtonArea/BodyText").GetComponent<Text>().text = Language.Instance.GetLang("BT12") + Messages.nL + 
                                                                                            Language.Instance.GetLang("BT13") + Messages.nL +
                                                                                            Language.Instance.GetLang("BT14");
        transform.Find("FirstTip/Panel/ButtonArea/NextButton/Text").GetComponent<Text>().text = Language.Instance.GetLang("Next");
        // ---------------------------------------------------------
        transform.Find("SecondTip/Panel/ButtonArea/HeaderText").GetComponent<Text>().text = Language.Instance.GetLang("HT1");
        transform.Find("SecondTip/Panel/ButtonArea/BodyText").GetComponent<Text>().text = Language.Instance.GetLang("BT1") + Messages.nL +
                                                                                            Language.Instance.GetLang("BT2");
        transform.Find("SecondTip/Panel/ButtonArea/NextButton/Text").GetComponent<Text>().text = Language.Instance.GetLang("Next");
        // ---------------------------------------------------------
        transform.Find("ThirdTip/Panel/ButtonArea/HeaderText").GetComponent<Text>().text = Language.Instance.GetLang("HT1");
        transform.Find("ThirdTip/Panel/ButtonArea/BodyText").GetComponent<Text>().text = Language.Instance.GetLang("BT3") + Messages.nL +
                                                                                            Language.Instance.GetLang("BT4");
        transform.Find("ThirdTip/Panel/ButtonArea/NextButton/Text").GetComponent<Text>().text = Language.Instance.GetLang("Next");
        // ---------------------------------------------------------
        transform.Find("FourthTip/Panel/ButtonArea/HeaderText").GetComponent<Text>().text = Language.Instance.GetLang("HT1");
        transform.Find("FourthTip/Panel/ButtonArea/BodyText").GetComponent<Text>().text = Language.Instance.GetLang("BT5");
        transform.Find("FourthTip/Panel/ButtonArea/NextButton/Text").GetComponent<Text>().text = Language.Instance.GetLang("Next");
        // ---------------------------------------------------------
        transform.Find("FifthTip/Panel/ButtonArea/HeaderText").GetComponent<Text>().text = Language.Instance.GetLang("HT2");
        transform.Find("FifthTip/Panel/ButtonArea/BodyText").GetComponent<Text>().text = Language.Instance.GetLang("BT6");
        // Only the final step uses DoneButton; the others use NextButton.
        transform.Find("FifthTip/Panel/ButtonArea/DoneButton/Text").GetComponent<Text>().text = Language.Instance.GetLang("Done");
    }
}
