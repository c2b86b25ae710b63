/*
 * Describes one downloadable bundle and compares it with the locally cached record held by
 * GameBundleManager; each property queries the manager anew, and shouldDownload combines them in
 * order.
 */
using UnityEngine;

[System.Serializable]
public class GameBundleInfo 
{
	/// <summary>
	/// 問い合わせ用のId
	/// </summary>
	public int id;
	/// <summary>
	/// アセットバンドルの名前
	/// </summary>
	public string name;
	/// <summary>
	/// アセットバンドルのバージョン
	/// </summary>
	public int version;
	/// <summary>
	/// アセットバンドルが使うアプリの最小バージョン
	/// </summary>
	public string min_app_version;
	/// <summary>
	/// アセットバンドルのタイトル
	/// </summary>
	public string title;
	/// <summary>
	/// アセットバンドルの説明
	/// </summary>
	public string description;
	/// <summary>
	/// このバージョンで加更された内容の説明
	/// これを是非ユーザーに提示しまう。
	/// </summary>
	public string whats_new;
	/// <summary>
	/// ダウンロードの際のファイルのサイズ
	/// </summary>
	public long size;

	/// <summary>
	/// Needs both a cached record under this name and a Unity cache hit for this bundle's id string
	/// at this version.
	/// </summary>
	public bool isCached {
		get {
			var cachedBundleInfo = GameBundleManager.GetCachedBundleInfo(name);

			if(cachedBundleInfo == null) {
				return false;
			}

			return Caching.IsVersionCached(id.ToString(), version);
		}
	}

	public bool isOldVersion {
		get {

			var cachedBundle = GameBundleManager.GetCachedBundleInfo(name);

			if(cachedBundle != null) {
				return version < cachedBundle.version;
			}

			return false;
		}
	}

	/// <summary>
	/// With no cached record this is true, so a never-downloaded bundle counts as new.
	/// </summary>
	public bool isNewVersion {
		get {

			var cachedBundle = GameBundleManager.GetCachedBundleInfo(name);

			if(cachedBundle != null) {
				return version > cachedBundle.version;
			}

			return true;
		}
	}

	public bool isCompatibleWithCurrentApp {
		get {
			return GameBundleManager.IsBundleCompatibleWithCurrentApp(this);
		}
	}

	public bool isCachedVersionOutdated {
		get {
			return GameBundleManager.IsCachedVersionOutdated(name);
		}
	}

	public bool hasCompatibleDownload {
		get {
			return GameBundleManager.HasCompatibleDownload(name);
		}
	}

	/// <summary>
	/// Incompatibility always vetoes, then a cached older version is skipped; otherwise download if
	/// not cached or outdated. Example: a compatible version 5 against cached record 3, not in the
	/// cache, gives true.
	/// </summary>
	public bool shouldDownload {
		get {
			if(!isCompatibleWithCurrentApp) {
				return false;
			}
			else if( isOldVersion && GameBundleManager.IsCached(name) ) {
				return false;
			}
			else if( isNewVersion && !isCached ) {
				return true;
			}
			else if(!isCached || isCachedVersionOutdated) {
				return true;
			}

			return false;
		}
	}

	public string formattedSize { get { return GameBundleUtility.BytesToString(size); } }
}
