using UnityEngine;

public class DebugingManager : MonoBehaviour 
{
    private UILabel label;
    private UIScrollView scrollView;
	// Use this for initialization
	void Start ()
    {
        label = GetComponent<UILabel>();

        // Expects a sibling named Scroll View under the same parent, or Start throws.
        Transform scrollViewTransform = transform.parent.FindChild("Scroll View");
        scrollView = scrollViewTransform.GetComponent<UIScrollView>();               
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Shows the scroll view's momentum every frame for tuning.
        label.text = scrollView.momentumAmount.ToString();
	}
}
