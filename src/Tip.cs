/*
 * Controls a single tip page whose visibility is driven by the animator's isShow flag. Every
 * frame, its CanvasGroup accepts input only while animator layer 0 is in the state named Show.
 * Awake stretches the page to fill its anchors.
 */
using UnityEngine;

public class Tip : MonoBehaviour {
    Animator animator;
    CanvasGroup canvasGroup;

    public bool isShow
    {
        get { return animator.GetBool("isShow"); }
        set { animator.SetBool("isShow", value); }
    }

    // Use this for initialization
	void Awake () {
        animator = GetComponent<Animator>();
        canvasGroup = GetComponent<CanvasGroup>();

        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.offsetMax = new Vector2(0, 0);
        rectTransform.offsetMin = new Vector2(0, 0);
	}
	
	// Update is called once per frame
	void Update () {
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);

        // In any state other than Show, the page ignores input and lets raycasts pass through to
        // what lies beneath.
        if (stateInfo.IsName("Show"))
        {
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }
        else
        {
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }
    }
}
