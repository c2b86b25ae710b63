/*
 * Downloads a JSON list of pop-up messages from the game server once at start and picks which
 * message to show next. An entry is offered only if the player has not marked it read and its
 * image has not already been loaded in this session; read flags are stored in PlayerPrefs by name.
 * LoadMessageImage downloads an entry's picture and records each successful load, after which
 * GetMessage and HasNewPopUpMessage stop offering that entry. The object survives scene loads and
 * destroys any duplicate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class PopUpMessageLoader : Singleton<PopUpMessageLoader> 
{
    /// <summary>
    /// Prefix for PlayerPrefs keys; a message named "sale" is stored under "ReadMessage_sale".
    /// </summary>
    private const string KeyReadMessage = "ReadMessage_";
    private List<PopUpMessageInfo> popUpMessageInfoList = new List<PopUpMessageInfo>();
    /// <summary>
    /// Entries whose image downloaded successfully in this run; the list isn't saved, so those
    /// entries become eligible again after a restart.
    /// </summary>
    private List<PopUpMessageInfo> loadedMessageInfoList = new List<PopUpMessageInfo>();

     /// <summary>
     /// A second copy destroys its own GameObject, so a single loader holds the list across scenes.
     /// </summary>
     private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
    }

    private void Start()
    {
        StartCoroutine(LoadMessageInfo());
    }

    /// <summary>
    /// Until this finishes the list is empty and GetMessage returns null; on a request error the
    /// list is left as it was.
    /// </summary>
    private IEnumerator LoadMessageInfo()
    {
        string url = GameServerAPI.GetPopUpMessageInfoUrl();
        WWW www = new WWW(url);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else
        {
            string data = www.text;
            if (!string.IsNullOrEmpty(data))
            {
                // The list is replaced only when the response has text, so a response that doesn't
                // parse as a JSON array leaves an empty list.
                popUpMessageInfoList = new List<PopUpMessageInfo>();
                List<object> messageInfoDataList = Json.Deserialize(data) as List<object>;
                if(messageInfoDataList != null)
                {
                    for (int i = 0 ; i < messageInfoDataList.Count; ++i)
                    {
                        // Elements that are not JSON objects are skipped, and a missing key leaves
                        // its field at the default value.
                        Dictionary<string, object>  messageInfoData =  messageInfoDataList[i] as Dictionary<string, object>;
                        if(messageInfoData != null)
                        {
                            PopUpMessageInfo messageInfo = new PopUpMessageInfo();

                            if(messageInfoData.ContainsKey("name"))
                            {
                                messageInfo.name = messageInfoData["name"].ToString();
                            }
                            
                            if(messageInfoData.ContainsKey("type"))
                            {
                                messageInfo.type = messageInfoData["type"].ToString();
                            }

                            if(messageInfoData.ContainsKey("image_url"))
                            {
                                messageInfo.image_url = messageInfoData["image_url"].ToString();
                            }

                            if(messageInfoData.ContainsKey("btn"))
                            {
                                messageInfo.btn = messageInfoData["btn"].ToString();
                            }

                            if(messageInfoData.ContainsKey("btn_text"))
                            {
                                messageInfo.btn_text = messageInfoData["btn_text"].ToString();
                            }

                            if(messageInfoData.ContainsKey("value"))
                            {
                                messageInfo.value = messageInfoData["value"].ToString();
                            }

                            popUpMessageInfoList.Add(messageInfo);
                        }
                    }
                }
            }
        }

        www.Dispose();
    }

    /// <summary>
    /// Collects unread entries whose image isn't loaded yet, then picks one at random; integer
    /// Random.Range excludes the upper bound, so with 3 candidates the index is 0, 1 or 2.
    /// </summary>
    public PopUpMessageInfo GetMessage()
    {
        if(popUpMessageInfoList == null || popUpMessageInfoList.Count == 0)
        {
            return null;
        }

        List<PopUpMessageInfo> tempList = new List<PopUpMessageInfo>();
        for(int i = 0; i < popUpMessageInfoList.Count; ++i)
        {
            PopUpMessageInfo messageInfo = popUpMessageInfoList[i];
            if(IsMessageRead(messageInfo.name) == false && IsMessageContentLoaded(messageInfo) == false)
            {
                tempList.Add(messageInfo);
            }
        }

        if(tempList.Count <= 0)
        {
            return null;
        }

        PopUpMessageInfo randomChosenInfo = tempList[UnityEngine.Random.Range(0, tempList.Count)]; 

        return randomChosenInfo;
    }

    /// <summary>
    /// Uses the same eligibility test as GetMessage but returns as soon as one entry qualifies.
    /// </summary>
    public bool HasNewPopUpMessage()
    {
        if(popUpMessageInfoList == null || popUpMessageInfoList.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < popUpMessageInfoList.Count; ++i)
        {
            PopUpMessageInfo messageInfo = popUpMessageInfoList[i];
            if(IsMessageRead(messageInfo.name) == false && IsMessageContentLoaded(messageInfo) == false)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Downloads the entry's image and always calls the handler, passing null when the request
    /// fails or the texture is invalid.
    /// </summary>
    public IEnumerator LoadMessageImage(PopUpMessageInfo messageInfo ,Action<Texture2D> imageLoadedHandler)
    {
        Texture2D downloadedTexture = null;

        string url = messageInfo.image_url + GameServerAPI.DummyUrlParam;
        WWW www = new WWW(url);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else
        {
            downloadedTexture = www.textureNonReadable;
            if (WWWHelper.IsInvalidTexture(downloadedTexture))
            {
                downloadedTexture = null;
            }
        }

        // Only a successful download marks the entry as loaded, so an entry whose image failed can
        // be offered again; Contains keeps the list free of duplicates.
        if (downloadedTexture != null && !loadedMessageInfoList.Contains(messageInfo))
        {
            loadedMessageInfoList.Add(messageInfo);
        }

        imageLoadedHandler(downloadedTexture);
        
        www.Dispose();
    }

    public bool IsMessageContentLoaded(PopUpMessageInfo messageInfo)
    {
        return loadedMessageInfoList.Contains(messageInfo);
    }

    /// <summary>
    /// Stores the read flag under the entry's name; a null entry is ignored.
    /// </summary>
    public static void MarkSelectedMessageAsRead(PopUpMessageInfo messageInfo)
    {
        if(messageInfo != null)
        {
            PlayerPrefsExtensions.Set<bool>(KeyReadMessage + messageInfo.name, true);
        }
    }

    /// <summary>
    /// A null or empty name never counts as read, so such entries stay eligible.
    /// </summary>
    public static bool IsMessageRead(string messageInfoName)
    {
        if(string.IsNullOrEmpty(messageInfoName))
        {
            return false;
        }

        return PlayerPrefsExtensions.Get<bool>(KeyReadMessage + messageInfoName, false);
    }
}
