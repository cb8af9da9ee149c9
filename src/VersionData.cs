/*
 * Keeps an encrypted save file listing downloaded bundle files by path, each with its hash and
 * size, tied to this device's ID. Load reads it, or resets and rewrites it when it is missing,
 * unreadable, or saved on another device. FileListCheck compares a file against the stored entry.
 * UpdateFile changes memory only, so Save must follow to persist it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Talmeria.Up;

using Newtonsoft.Json;

public class VersionData : Singleton<VersionData> 
{
	public class Data
	{
		public string deviceID;
		public Dictionary<string, DownLoadNode> dataList = new Dictionary<string, DownLoadNode>();
	}

	const string fileName = "VersionData.sav";
	private Data m_data = new Data();

	private void Start()
	{
	}

	public Dictionary<string, DownLoadNode> GetBundleList()
	{
		// Returns the live dictionary, so changes made through it are written by the next Save.
		return m_data.dataList;
	}

	public void Save()
	{
		String json = JsonConvert.SerializeObject(m_data);
		UtilFile.WriteStringToSaveFile(fileName, json, true);
	}

	public bool CheckFile()
	{
		if(!UtilFile.ExistsSave(fileName))
		{
			return false;
		}

		return true;
	}

	public void Load()
	{
		if(!UtilFile.ExistsSave(fileName))
		{
			Debug.Log("load Init");
			Init ();
			Save ();
		}
		else
		{
			try
			{
				string str = UtilFile.ReadStringFromSaveFile(fileName, string.Empty, true);

				m_data = JsonConvert.DeserializeObject<Data>(str);

				// Rejects a file written on another device, so a copied save is reset to an empty
				// list.
				if(m_data == null || m_data.deviceID != SystemInfo.deviceUniqueIdentifier)
				{
					Debug.LogError("Incorrect Save file");
					Init();
					Save ();
				}	
			}
			catch(System.Exception e)
			{
				Debug.LogError(e);
				Init();
				Save ();
			}
		}
	}

	private void Init()
	{
		Debug.Log("Init");
		// Deserialization can leave m_data null, so a fresh record is created before resetting it.
		if(m_data == null)
		{
			m_data = new Data();
		}

		m_data.deviceID = SystemInfo.deviceUniqueIdentifier;

		m_data.dataList.Clear();
	}

	public bool FileListCheck(string hashCode, string filePath, int size)
	{
		if(m_data.dataList.ContainsKey(filePath) == false)
		{
			return false;
		}

		// Matches only if the stored hash contains the given hash as a substring and the sizes are
		// equal; an unknown path returns false above.
		if(m_data.dataList[filePath].hashCode.Contains(hashCode) && size == m_data.dataList[filePath].size)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public void UpdateFile(string hashCode, string filePath, int size)
	{
		DownLoadNode node = new DownLoadNode();
		node.hashCode = hashCode;
		node.filePath = filePath;
		node.size = size;

		// Inserts a new path or replaces the whole stored node for an existing one.
		if(m_data.dataList.ContainsKey(filePath) == false)
		{
			m_data.dataList.Add(filePath, node);
		}
		else
		{
			m_data.dataList[filePath] = node;
		}
	}
}
