using UnityEngine;
using Talmeria.Up;

/// <summary>
/// Shows this object only while the saved coin count is at least 100, and hides it below that.
/// </summary>
public class RandomBoxAgainActive : MonoBehaviour {

	void Start ()
	{
	
	}
	
	void Update () 
	{
		if (Singleton<FileGameData>.Instance.coin >= 100)
		{
			if (gameObject.activeSelf == false)
			{
				gameObject.SetActive (true);
			}
		}
		else
		{
			if (gameObject.activeSelf == true)
			{
				gameObject.SetActive (false);
			}
		}
	}
	
}// end of class
