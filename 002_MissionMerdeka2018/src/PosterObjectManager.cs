/*
 * Puts a downloaded advertisement image on a subset of poster objects in the scene. Posters are
 * chosen first. The first manager in a run downloads a JSON table of level-to-image entries,
 * shares it through a static field, and later managers reuse it. Then the image for the current
 * level is fetched once and its texture is put on every selected poster.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PosterObjectManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives this component; it stays null until a download yields at least one
    /// entry, so each new manager retries until then.
    /// </summary>
    static Dictionary<int, PosterAdInfo> posterAdInfoTable;

    public PosterObject[] posterObjects;

    public bool selectPosterRandomly;
    public float selectedPosterPercent = 0.5f;

    public int minSelectedPosterCount = 1;
    public List<PosterObject> selectedPosterObjects;

    /// <summary>
    /// Owned by this manager and shared by all selected posters, so it is destroyed here and not by
    /// the posters.
    /// </summary>
    private Texture2D posterTexture;

    void Start()
    {
        if(posterObjects == null || posterObjects.Length == 0)
            return;

        // Select posters
        SelectPosters();

        StartCoroutine(Download());
    }

    IEnumerator Download()
    {
        if(posterAdInfoTable == null)
        {
            // The content step needs the table, so it waits for the list download to finish.
            yield return StartCoroutine(DownloadPosterAdInfoList());
        }

        StartCoroutine(DownloadPosterContent());
    }

    void OnDestroy()
    {
        if(posterTexture != null)
        {
            DestroyImmediate(posterTexture);
            posterTexture = null;
        }
    }

    private void SelectPosters()
    {
        if(selectPosterRandomly == false)
        {
            // Manual mode uses the list set in the editor, or every poster if that list is empty.
            if(selectedPosterObjects == null || selectedPosterObjects.Count == 0)
                selectedPosterObjects = new List<PosterObject>(posterObjects);
            return;
        }

        // Example: 5 posters at 0.5 gives RoundToInt(2.5) = 2 (Unity rounds halves to even); at 0
        // percent the minimum of 1 still picks one.
        int count = Mathf.RoundToInt(posterObjects.Length * Mathf.Clamp01(selectedPosterPercent));
        int minCount = Mathf.Min(minSelectedPosterCount, posterObjects.Length);
        count = Mathf.Max(count, minCount);

        selectedPosterObjects = ListHelper.ChooseSet(posterObjects, count);
    }

    IEnumerator DownloadPosterAdInfoList()
    {
        string url = GameServerAPI.GetPosterAdInfoListUrl();
        WWW www = new WWW(url);

        yield return www;

        // On a network error the table stays null and nothing is shown.
        if(string.IsNullOrEmpty(www.error) == false)
        {
            www.Dispose();
            yield break;
        }

        string jsonString = www.text;
        if(string.IsNullOrEmpty(jsonString) == false)
        {
            List<PosterAdInfo> infoList = new List<PosterAdInfo>();
            List<object> dataList = MiniJSON.Json.Deserialize(jsonString) as List<object>;
            if(dataList != null)
            {
                for(int i = 0; i < dataList.Count; i++)
                {
                    var item = dataList[i] as Dictionary<string, object>;
                    if(item == null)
                        continue;

                    PosterAdInfo adInfo = new PosterAdInfo();

                    // A missing level key leaves level 0, and a level that is not an integer makes
                    // int.Parse throw, which ends the coroutine.
                    if(item.ContainsKey("level"))
                        adInfo.level = int.Parse(item["level"].ToString());
                    if(item.ContainsKey("image_path"))
                        adInfo.image_path = item["image_path"].ToString();

                    infoList.Add(adInfo);
                }
            }

            if(infoList != null && infoList.Count > 0)
            {
                posterAdInfoTable = new Dictionary<int, PosterAdInfo>();
                for(int i = 0; i < infoList.Count; i++)
                {
                    // Entries with the same level overwrite each other, so the last one wins.
                    posterAdInfoTable[infoList[i].level] = infoList[i];
                }
            }
        }

        www.Dispose();
    }

    IEnumerator DownloadPosterContent()
    {
        if(selectedPosterObjects == null || selectedPosterObjects.Count == 0)
            yield break;

        var adInfo = GetPosterAdInfo(LevelInfoManager.GetCurrentLevel());
        if(adInfo == null)
            yield break;

        string url = adInfo.image_path + GameServerAPI.DummyUrlParam;
        WWW www = new WWW(url);

        yield return www;

        if(string.IsNullOrEmpty(www.error) == false)
        {
            www.Dispose();
            yield break;
        }

        // The texture is applied only if WWWHelper does not report it as invalid.
        posterTexture = www.textureNonReadable;
        if(posterTexture != null && WWWHelper.IsInvalidTexture(posterTexture) == false)
        {
            for(int i = 0; i < selectedPosterObjects.Count; i++)
            {
                selectedPosterObjects[i].SetContent(posterTexture);
            }
        }

        www.Dispose();
    }

    private PosterAdInfo GetPosterAdInfo(int level)
    {
        if(posterAdInfoTable == null)
            return null;

        PosterAdInfo info = null;
        posterAdInfoTable.TryGetValue(level, out info);
        return info;
    }

    [ContextMenu("Find Poster Objects")]
    public void FindPosterObjects()
    {
        // Editor context-menu helper that replaces the array with every PosterObject found in the
        // scene.
        posterObjects = FindObjectsOfType<PosterObject>();
    }
}
