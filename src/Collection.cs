/*
 * Holds one pooled collection object and its short name, which CoinManager matches by substring;
 * the object is hidden when assigned and placed before being shown.
 */
using UnityEngine;

public class Collection : Object
{
	private GameObject m_obj;
	private string m_name;

	public void SetObject(string name, GameObject collectionObj)
	{
		collectionObj.SetActive (false);
		m_name = name;
		m_obj = collectionObj;
	}

	public void SetActive(bool active, Vector3 pos)
	{
		if (active) {
			m_obj.transform.position = pos;
		}
		m_obj.SetActive (active);
	}

	public string GetName()
	{
		return m_name;
	}
}
