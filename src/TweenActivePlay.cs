using UnityEngine;

/// <summary>
/// Plays the attached UIPlayTween once each time this object becomes active; OnEnable re-arms it.
/// </summary>
public class TweenActivePlay : MonoBehaviour {
	UIPlayTween playTween;

    bool CanPlay = true;

	// Use this for initialization
	void Start () {
		playTween = this.gameObject.GetComponent<UIPlayTween>();
	}
	
	// Update is called once per frame
	void Update () {
        if (null == playTween)
        {
            return;
        }

		// CanPlay is cleared before playing so the tween starts only once per enable, not every
		// frame.
		if( this.gameObject.activeSelf && CanPlay )
        {
			CanPlay = false;
			playTween.Play(true);
		}
	}
	void OnEnable()
    {
        CanPlay = true;
	}
}
