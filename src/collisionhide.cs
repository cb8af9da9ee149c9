using UnityEngine;

/// <summary>
/// Hides the building objects that enter this trigger. Objects are matched by exact name only.
/// </summary>
public class collisionhide : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.name == "Left_building")
		{
			collider.gameObject.SetActive (false);
		}
		else if (collider.gameObject.name == "Right_building")
		{
			collider.gameObject.SetActive (false);
		}
	}
}
