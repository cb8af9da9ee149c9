using UnityEngine;
using Talmeria.Up;

/// <summary>
/// Mirrors FileGameData.windBreakBuff by showing or hiding this object's children each frame.
/// </summary>
public class WindBuffActive : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The children are shown or hidden, not this object: once deactivated it would get no
		// further Update calls to show them again.
		foreach (Transform child in transform)
		{
			if( FileGameData.Instance.windBreakBuff )
	        {
				if( child.gameObject.activeSelf == false )
	            {
					child.gameObject.SetActive(true);
				}
			}
	        else
	        {
				if( child.gameObject.activeSelf == true )
	            {
					child.gameObject.SetActive(false);
				}
	        }
		}
	}
}
