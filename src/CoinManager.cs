/*
 * Builds a pool of eight coin objects and seven collection pickups from the "background" bundle.
 * On each CoinRegen it hides them and scatters a random number along the line from the character,
 * with its height dropped, toward the rim. Time Attack places only coins, while Challenge and
 * Match choose per spot between a coin and a collection name still remaining. Picked-up
 * collections wait in ReserveList until CollectionAdd hands them to DataManager. The pickup
 * handlers hide objects rather than destroy them, so the pools are reused.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinManager : Talmeria.Up.Singleton<CoinManager>
{
	private GameObject coin_height_max;
	private GameObject coin_height_min;
	/// <summary>
	/// Random.Range with ints excludes the maximum, so a regen places 1 to 7 items and never
	/// indexes past the 8 pooled coins.
	/// </summary>
	private int coinCreateMin = 1;
	private int coinCreateMax = 8;
	
	private List<Collection> collectionList = new List<Collection> ();
	private List<string> ReserveList = new List<string>();

	private List<Coin> coinList = new List<Coin> ();

	protected override void Awake ()
	{
		base.Awake ();
		
		// A duplicate that is not the kept singleton instance returns before loading, so it builds
		// no extra pools.
		if (instance_ != this) {
			return;
		}

		Load ();
	}
	
	public void Load()
	{
		// These two objects serve as height markers: CoinRegen picks each item's y between their y
		// positions, so they must exist before any regen.
		coin_height_max = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetInstantiate ("background", "coin_height_max");
		coin_height_min = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetInstantiate ("background", "coin_height_min");
		
		ReserveList.Clear ();
		CoinCreate ();
		CollectionCreate ();
	}

	void Update()
	{
	}

	void CollectionCreate()
	{
		collectionList.Clear ();
		ReserveList.Clear ();
		Collection _collectH1 = new Collection ();
		// Two objects come from the H asset and are told apart as H1 and H2; CollectionReserve
		// strips the Collection_ prefix from each name again.
		GameObject _HObj1 = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetInstantiate ("background", "H");
		_HObj1.name = "Collection_H1";
		_HObj1.tag = "Collection";
		_collectH1.SetObject ("H1", _HObj1);
		collectionList.Add (_collectH1);

		Collection _collectI = new Collection ();
		GameObject _IObj = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetInstantiate ("background", "I");
		_IObj.name = "Collection_I";
		_IObj.tag = "Collection";
		_collectI.SetObject ("I", _IObj);
		collectionList.Add (_collectI);

		Collection _collectG = new Collection ();
		GameObject _GObj = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetInstantiate ("background", "G");
		_GObj.name = "Collection_G";
		_GObj.tag = "Collection";
		_collectG.SetObject ("G", _GObj);
		collectionList.Add (_collectG);

		Collection _collectH2 = new Collection ();
		GameObject _HObj2 = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetInstantiate ("background", "H");
		_HObj2.name = "Collection_H2";
		_HObj2.tag = "Collection";
		_collectH2.SetObject ("H2", _HObj2);
		collectionList.Add (_collectH2);

		Collection _collectA = new Collection ();
		GameObject _AObj = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetInstantiate ("background", "A");
		_AObj.name = "Collection_A";
		_AObj.tag = "Collection";
		_collectA.SetObject ("A", _AObj);
		collectionList.Add (_collectA);

		Collection _collectR = new Collection ();
		GameObject _RObj = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetInstantiate ("background", "R");
		_RObj.name = "Collection_R";
		_RObj.tag = "Collection";
		_collectR.SetObject ("R", _RObj);
		collectionList.Add (_collectR);

		Collection _collectC = new Collection ();
		GameObject _CObj = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetInstantiate ("background", "C");
		_CObj.name = "Collection_C";
		_CObj.tag = "Collection";
		_collectC.SetObject ("C", _CObj);
		collectionList.Add (_collectC);
	}

	void CoinCreate()
	{
		coinList.Clear ();
		for (int i = 0; i < coinCreateMax; i++) {
			Coin _coin = new Coin ();
			GameObject _coinObj = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetInstantiate ("background", "Coin");
			_coinObj.name = "coin"+i;
			_coinObj.tag = "Coin";
			_coin.SetObject (_coinObj);
			coinList.Add (_coin);
		}
	}

	public void CoinRegen()
	{
		// 코인 재생성.
		if(Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.TimeAttack)
		{
			CoinDisable ();
			
			int randCoin = Random.Range (coinCreateMin, coinCreateMax);
			Vector3 _chaPos = Talmeria.Up.Singleton<ChaManager>.Instance.chaObj.transform.position;
			// The character's height is dropped before measuring, and each item's own height is
			// drawn later from the markers.
			_chaPos.y = 0;
			
			float dis = Vector3.Distance (_chaPos, Talmeria.Up.Singleton<ChaManager>.Instance.rimPos);
			
			Vector3 dir = Talmeria.Up.Singleton<ChaManager>.Instance.rimPos - _chaPos;
			
			for (int i = 0; i < randCoin; i++) {
				// Each item sits a random distance between 100 and the character-to-rim distance
				// along that direction.
				float randDis = Random.Range (100.0f, dis);
				
				Vector3 _pos = _chaPos + (dir.normalized * randDis);
				
				// 생산.
				float randPosY = Random.Range (coin_height_min.transform.position.y, coin_height_max.transform.position.y); 
				_pos.y = randPosY;
				coinList[i].SetActive(true, _pos);
			}
		} else if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode () == GameMode.Challenge
		           || Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match) {
			// Collections picked up but not yet credited by CollectionAdd are dropped here.
			ReserveList.Clear ();
			CoinDisable ();
			CollectionDisable ();
			
			int randCoin = Random.Range (coinCreateMin, coinCreateMax);
			Vector3 _chaPos = Talmeria.Up.Singleton<ChaManager>.Instance.chaObj.transform.position;
			_chaPos.y =0;
			float dis = Vector3.Distance (_chaPos, Talmeria.Up.Singleton<ChaManager>.Instance.rimPos);
			
			Vector3 dir = Talmeria.Up.Singleton<ChaManager>.Instance.rimPos - _chaPos;
			
			List<string> remain = Talmeria.Up.Singleton<DataManager>.Instance.RemainCollection ();
			for (int i = 0; i < randCoin; i++) {
				// 확률 구하기.
				float[] prob = new float[2] { 60.0f, 40.0f };
				// Weights 60 and 40 select case 0, a coin, or case 1, a collection.
				int pickCase = Talmeria.Up.Util.RandomSwitch (prob);
				float randDis = Random.Range (100.0f, dis);

				Vector3 _pos = _chaPos + (dir.normalized * randDis);
					
				// 생산.
				float randPosY = Random.Range (coin_height_min.transform.position.y, coin_height_max.transform.position.y); 
				_pos.y = randPosY;
				// 확률대로 생성됨.
				if (pickCase == 0) {
					coinList[i].SetActive(true, _pos);
				} else if (pickCase == 1) {
					// 남은 컬렉션 개수 없으면 코인 생성.
					if (remain.Count <= 0) {
						coinList[i].SetActive(true, _pos);
					} else {
						// CollectionActive removes the shown name from remain, so that name is not
						// drawn again in this regen.
						remain = CollectionActive (_pos, remain);
					}
				}
			}
		} 
	}

	private void CollectionDisable()
	{
		for (int i = 0; i < collectionList.Count; i++) {
			collectionList[i].SetActive(false, Vector3.zero);
		}
	}

	private void CoinDisable()
	{
		for (int i = 0; i < coinList.Count; i++) {
			coinList[i].SetActive(false, Vector3.zero);
		}
	}
	
	public void CoinAdd(GameObject coin)
	{
		GameObject getCoin = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetInstantiate("background", "Coin_Get");
		if (null != getCoin) {
			getCoin.transform.position = coin.transform.position;
			// The pickup effect removes itself after one second, while the coin itself is only
			// hidden and stays in the pool.
			Destroy (getCoin, 1.0f);
		}
		Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(Talmeria.Up.Singleton<GamePlayManager>.Instance.audioGetCoin, 1.0f);
		coin.SetActive (false);
		Talmeria.Up.Singleton<GamePlayManager>.Instance.UpdateCoin ();
	}

	public void CollectionReserve(GameObject collection)
	{
		GameObject getCoin = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetInstantiate("background", "Coin_Get");
		if (null != getCoin) {
			getCoin.transform.position = collection.transform.position;
			Destroy (getCoin, 1.0f);
		}
		Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(Talmeria.Up.Singleton<GamePlayManager>.Instance.audioGetItem, 1.0f);

		// Keeps the text after the first underscore, so Collection_H2 is reserved as H2.
		string _name = collection.name.Substring(collection.name.IndexOf("_")+1);
		collection.SetActive (false);
		ReserveList.Add (_name);
	}

	public void CollectionAdd()
	{
		for (int i = 0; i < ReserveList.Count; i++) {
			// Each reserved name goes to DataManager in pickup order; the list is then emptied, so
			// a second call adds nothing.
			Talmeria.Up.Singleton<DataManager>.Instance.AddCollection(ReserveList[i]);
		}
		ReserveList.Clear ();
	}

	// 예비, 남은 것을 내보낸다.
	public List<string> CollectionActive(Vector3 vRandPos, List<string> remain)
	{
		if (0 >= remain.Count) {
			return remain;
		}

		// Random.Range with ints excludes the count, so pickIdx is a valid index into remain.
		int pickIdx = Random.Range(0, remain.Count);

		for (int i = 0; i < collectionList.Count; i++) {
			// Matches by substring, and the first pool entry wins; a name such as H would match H1
			// before H2.
			if (collectionList [i].GetName ().Contains (remain [pickIdx])) {
				// 있을 경우. 제거.
				string _get = remain[pickIdx];
				remain.Remove (_get);
				collectionList [i].SetActive (true, vRandPos);
				return remain;
			}
		}

		// If no pooled collection matches the picked name, the whole list is cleared, so the
		// caller falls back to coins for the rest of the regen.
		remain.Clear ();
		
		return remain;
	}
}
