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

		// Shows this object only while the coin increase buff is on, checking every frame.
		if(Singleton<FileGameData>.Instance.coinIncreaseBuff)
		{
			if(!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
		}
		else
		{
			if(gameObject.activeSelf)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
