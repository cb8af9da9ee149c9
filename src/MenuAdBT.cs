/*
 * Drives a menu button that reflects two saved buffs, coin increase and wind break. Start caches
 * the collider and rotation tween of the child Ball, plus four on/off indicator children. Update
 * then mirrors the buff flags onto them every frame while FileGameData exists.
 */
using UnityEngine;
using Talmeria;
using Talmeria.Up;

public class MenuAdBT : MonoBehaviour
{
	private BoxCollider ballCollider;
	private GameObject CoinOn, CoinOff, WindOn, WindOff;
	private TweenRotation ballTweenRotation;

	void Start()
	{
		// Start stops at the first missing piece, and the fields after it stay unset.
		ballCollider = transform.FindChild("Ball").GetComponent<BoxCollider>();
		if(ballCollider == null)
		{
			Debug.Log ("null ballCollider");
			return;
		}

		ballTweenRotation = transform.FindChild("Ball").GetComponent<TweenRotation>();
		if(ballTweenRotation == null)
		{
			Debug.Log ("null ballTweenRotation");
			return;
		}

		CoinOn = transform.FindChild("CoinON").gameObject;
		if(CoinOn == null)
		{
			Debug.Log ("null CoinOn");
			return;
		}
		
		CoinOff = transform.FindChild("CoinOFF").gameObject;
		if(CoinOff == null)
		{
			Debug.Log ("null CoinOff");
			return;
		}
		
		WindOn = transform.FindChild("WindON").gameObject;
		if(WindOn == null)
		{
			Debug.Log ("null WindOn");
			return;
		}
		
		WindOff = transform.FindChild("WindOFF").gameObject;
		if(WindOff == null)
		{
			Debug.Log ("null WindOff");
			return;
		}
	}
	
	void Update()
	{
		// Nothing changes until the FileGameData singleton exists.
		if(Singleton<FileGameData>.CheckInstance ())
		{
			// The ball stops taking hits only when both buffs are active, and it is enabled again
			// when either buff is off.
			if(Singleton<FileGameData>.Instance.coinIncreaseBuff == true && Singleton<FileGameData>.Instance.windBreakBuff == true)
			{
				if(ballCollider.enabled == true)
				{
					ballCollider.enabled = false;
				}
			}
			else if(ballCollider.enabled == false)
			{
				ballCollider.enabled = true;
			}

			if(Singleton<FileGameData>.Instance.coinIncreaseBuff == true)
			{
				// Each indicator is written only when its state differs, so an unchanged buff
				// makes no SetActive call.
				if(CoinOn.activeSelf == false)
				{
					CoinOn.SetActive (true);
				}

				if(CoinOff.activeSelf == true)
				{
					CoinOff.SetActive (false);
				}
			}
			else
			{
				if(CoinOn.activeSelf == true)
				{
					CoinOn.SetActive (false);
				}
				
				if(CoinOff.activeSelf == false)
				{
					CoinOff.SetActive (true);
				}
			}
			
			if(Singleton<FileGameData>.Instance.windBreakBuff == true)
			{
				if(WindOn.activeSelf == false)
				{
					WindOn.SetActive (true);
				}
				
				if(WindOff.activeSelf == true)
				{
					WindOff.SetActive (false);
				}
			}
			else
			{
				if(WindOn.activeSelf == true)
				{
					WindOn.SetActive (false);
				}
				
				if(WindOff.activeSelf == false)
				{
					WindOff.SetActive (true);
				}
			}

			// The ball spins while at least one buff is active and stops when neither is.
			if(Singleton<FileGameData>.Instance.coinIncreaseBuff == false && Singleton<FileGameData>.Instance.windBreakBuff == false)
			{
				ballTweenRotation.enabled = false;
			}
			else
			{
				ballTweenRotation.enabled = true;
			}
		}
	}


}// end of class
