/*
 * Serializable asset bundle data: per-platform numeric ids, scene lists per bundle, and version
 * entries that the manifest can look up by bundle name.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AssetBundleId
{
	public List<PlatformId> platformIds;
	public string name;

	public AssetBundleId() { }

	public AssetBundleId(string name)
	{
		this.name = name;
	}

	/// <summary>
	/// Returns the id of the first platformIds entry matching ApplicationInfo.CurrentPlatform; a
	/// null list or no match yields -1.
	/// </summary>
	public int id {
		get {
			if(platformIds != null)
			{
				for(int i = 0; i < platformIds.Count; i++)
				{
					if(platformIds[i].platform == ApplicationInfo.CurrentPlatform)
					{
						return platformIds[i].id;
					}
				}
			}

			return -1;
		}
	}
}



[System.Serializable]
public class AssetBundleScenesInfo {
	public string bundleName;
	public List<string> scenes;

	public AssetBundleScenesInfo() { }
}

public class AssetBundleVersionInfo {
	public string bundleName;
	public int version;

	public AssetBundleVersionInfo() { }

	public AssetBundleVersionInfo(string bundleName, int version) {
		this.bundleName = bundleName;
		this.version = version;
	}
}

[System.Serializable]
public class CustomAssetBundleManifest
{
	public List<AssetBundleId> assetBundles;
	public List<AssetBundleVersionInfo> assetBundleCompatibilityInfoList;
	public List<AssetBundleScenesInfo> assetBundleScenesInfoList;

	/// <summary>
	/// Returns the first entry whose bundleName equals the argument exactly, or null if the list is
	/// unset or nothing matches.
	/// </summary>
	public AssetBundleVersionInfo GetAssetBundleCompatibilityInfo(string bundleName) {  
		if(assetBundleCompatibilityInfoList == null) { return null; }
		foreach(var assetBundleInfo in assetBundleCompatibilityInfoList) {
			if(assetBundleInfo.bundleName == bundleName) { return assetBundleInfo; }
		}
		return null;
	}
}
