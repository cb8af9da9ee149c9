using UnityEngine;
using Talmeria.Up;

/// <summary>
/// Shows its children only while the saved coin count is at least 100, and hides them below that.
/// This object stays active: an inactive object gets no Update and could not show them again.
/// </summary>
public class RandomBoxAgainActive : MonoBehaviour {

	void Start ()
	{
	
	}
	
	void Update () 
	{
		foreach (Transform child in transform)
		{
			if (Singleton<FileGameData>.Instance.coin >= GameUIManager.PrizeCoin)
			{
				if (child.gameObject.activeSelf == false)
				{
					child.gameObject.SetActive (true);
				}
			}
			else
			{
				if (child.gameObject.activeSelf == true)
				{
					child.gameObject.SetActive (false);
				}
			}
		}
	}
	
}// end of class
