/*
 * Reads a table from a byte buffer and decrypts it into a list of rows, each a dictionary from
 * column name to string value. The first row supplies the column names, and the typed getters
 * parse cells on each call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Talmeria.Up;

public class TableLoader : Singleton<TableLoader> 
{
	private List<Dictionary<string, string>> table = new List<Dictionary<string, string>>(); 

	public string GetData(string key, int index)
	{
		return table[index][key];
	}

	public string GetString(string key, int index)
	{
		return GetData(key, index);
	}

	public int GetInt(string key, int index)
	{
		// int.Parse and float.Parse use the current culture and throw on text they cannot parse.
		return int.Parse(GetData(key, index));
	}

	public float GetFloat(string key, int index)
	{
		return float.Parse(GetData(key, index));
	}

	public int GetLength()
	{
		return table.Count;
	}

	public void LoadTable(byte[] buff)
	{
		MemoryStream ms_table = new MemoryStream(buff);
		BinaryReader br_table = new BinaryReader(ms_table);

		// Buffer layout: two Int32 counts, then one length-prefixed string whose decrypted text
		// holds all cells separated by tabs.
		int row = br_table.ReadInt32();
		int col = br_table.ReadInt32();

		string ecString = br_table.ReadString();
		string data = SecurityManager.Instance.DecryptString(ecString);

		Debug.Log(ecString);
		Debug.Log(data);

		string[] strarr = data.Split('\t');

		List<string> key = new List<string>();

		table.Clear();

		// Each row takes col fields, and the first field of each row is skipped. Field 0 is
		// skipped as well. With col = 3, row 0 reads fields 2 and 3 as names and row 1 reads
		// fields 5 and 6.
		int cnt = 1;

		for(int i = 0; i < row; i++)
		{
			cnt ++;
			// Row 0 supplies column names, so the table ends up with row - 1 entries.
			if(i == 0)
			{
				for(int j = 0; j < col - 1; j ++)
				{
					key.Add(strarr[cnt]);
					cnt ++;
				}
			}
			else
			{
				Dictionary<string, string> dic = new Dictionary<string, string>();
				for(int j = 0; j < col - 1; j ++)
				{
					// Turns the two characters backslash and n into a real line break.
					string value = strarr[cnt].Replace("\\n", "\n");
					dic.Add(key[j], value);
					cnt ++;
				}
				table.Add(dic);
			}
		}
		ms_table.Close();
		br_table.Close();
	}

	public void Clear()
	{
		table.Clear();
	}
}
