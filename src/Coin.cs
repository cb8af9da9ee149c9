/*
 * Wraps one pooled coin object, hidden when assigned and moved into place before it is shown.
 */
using UnityEngine;

public class Coin : Object
{
	private GameObject m_obj;

	public void SetObject(GameObject coinObj)
	{
		coinObj.SetActive (false);
		m_obj = coinObj;
	}

	public void SetActive(bool active, Vector3 pos)
	{
		if (active) {
			m_obj.transform.position = pos;
		}
		m_obj.SetActive (active);
	}
}
