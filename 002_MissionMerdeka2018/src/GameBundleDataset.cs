/*
 * Holds a version string and bundle entries, searchable by name.
 */
using UnityEngine;


[System.Serializable]
public class GameBundleDataset
{
	public string version;
	public GameBundleInfo[] bundleInfoList;

	/// <summary>
	/// Returns the first exact name match, or null; bundleInfoList must be set.
	/// </summary>
	public GameBundleInfo GetBundleInfo(string bundleName) {
		for(int i = 0; i < bundleInfoList.Length; i++) {
			if(bundleInfoList[i].name == bundleName) { return bundleInfoList[i]; }
		}
		return null;
	}
}
