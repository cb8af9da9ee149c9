/*
 * Scales a child of an NGUI center-on-child container up when it becomes the centered item and
 * back down when another item is centered. Items are matched by GameObject name.
 */
using UnityEngine;

public class TweenScaleEvent : MonoBehaviour {
	UICenterOnChild centerChild;
	TweenScale tweenScale;

	// Use this for initialization
	void Awake () {
		centerChild = transform.parent.GetComponent<UICenterOnChild>();
		if( null == centerChild ){
			Debug.Log ("null == centerChild");
			return;
		}
		tweenScale = this.GetComponent<TweenScale>();
		tweenScale.duration = 0.1f;
		tweenScale.ResetToBeginning();
		centerChild.onCenter += OnCenterCallback;
	}	
	// Update is called once per frame
	void Update () {
	}

	void OnCenterCallback(GameObject centeredObject)
    {
		// Because names are compared, siblings sharing a name all grow together.
		if( this.name != centeredObject.name )
        {
			tweenScale.PlayReverse();
			return;
		}
        if (tweenScale != null)
        {
            tweenScale.PlayForward();
        }
	}
}
