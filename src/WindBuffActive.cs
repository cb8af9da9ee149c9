using UnityEngine;
using Talmeria.Up;

/// <summary>
/// Mirrors FileGameData.windBreakBuff by showing or hiding this object each frame.
/// </summary>
public class WindBuffActive : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Once deactivated this object gets no further Update calls, so something else must
		// re-enable it.
		if( FileGameData.Instance.windBreakBuff )
        {
			if( this.gameObject.activeSelf == false )
            {
				this.gameObject.SetActive(true);
			}
		}
        else
        {
			if( this.gameObject.activeSelf == true )
            {
				this.gameObject.SetActive(false);
			}
        }
	}
}
