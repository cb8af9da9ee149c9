/*
 * Plain container holding a list of loaded AssetBundle objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetData {
	public List<AssetBundle> asset = new List<AssetBundle>();
}
