using UnityEngine;

public class Pathview : MonoBehaviour {

	UILabel label;

	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel> ();
	}
	
	// Update is called once per frame
	void Update () {
		// GetComponent finds nothing when this GameObject has no UILabel, and then the label is
		// never updated.
		if (null != label) {
			label.text = Application.persistentDataPath;
		}
	}
}
