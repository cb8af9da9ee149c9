using UnityEngine;
using Talmeria.Up;

public class CoinBuffActive : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{

		// Shows its children only while the coin increase buff is on, checking every frame. This
		// object stays active: an inactive object gets no Update and could not show them again.
		foreach (Transform child in transform)
		{
			if(Singleton<FileGameData>.Instance.coinIncreaseBuff)
			{
				if(!child.gameObject.activeSelf)
				{
					child.gameObject.SetActive(true);
				}
			}
			else
			{
				if(child.gameObject.activeSelf)
				{
					child.gameObject.SetActive(false);
				}
			}
		}
	}
}
