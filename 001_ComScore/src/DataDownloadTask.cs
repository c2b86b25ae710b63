/*
 * Runs Unity coroutines that fetch a URL with WWW and write its raw bytes under
 * Application.persistentDataPath, or read such a file back from disk, exposing the result as text
 * or a Texture2D. Both coroutines share isDone, text, texture and error on the instance. Callers
 * start one, wait until isDone is true, then read the properties. Starting a second while one runs
 * logs an error and exits without changing state.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using UnityEngine;

public class DataDownloadTask
{
    /// <summary>
    /// Chooses which property, text or texture, a coroutine fills; the downloaded file is saved as
    /// raw bytes either way.
    /// </summary>
    public enum DataType
    {
        Text,
        Texture
    }

    public bool isDone { get; private set; }
    public Texture2D texture { get; private set; }
    public string text { get; private set; }
    public string error { get; private set; }

    /// <summary>
    /// Starts as done so the first coroutine passes the busy check.
    /// </summary>
    public DataDownloadTask()
    {
        isDone = true;
    }

    public IEnumerator DownloadAndSaveData(string downloadUrl, string relativeDirectoryAtPersistentDataPath, string fileName, DataType dataType)
    {
        // The busy guard stops two coroutines from overwriting the same shared results.
        if (!isDone)
        {
            Debug.LogError("Cannot start another coroutine while the current one is not done yet.");
            yield break;
        }
        isDone = false;
        ResetData();

        WWW www = new WWW(downloadUrl);
        yield return www;
        // On failure text and texture stay null from ResetData and nothing is written to disk.
        error = www.error;
        if (error != null)
        {
            Debug.LogError(downloadUrl + " " + error);
        }
        else
        {
            if (dataType == DataType.Text)
            {
                text = www.text;
            }
            else if (dataType == DataType.Texture)
            {
                texture = www.texture;
                // Drops the extension for the name, so "logo.png" becomes "logo".
                texture.name = Path.ChangeExtension(fileName, null);
            }
            string directory = PathHelper.Combine(Application.persistentDataPath, relativeDirectoryAtPersistentDataPath);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
                Debug.Log("Create directory at " + directory);
            }
            string path = PathHelper.Combine(directory, fileName);
            File.WriteAllBytes(path, www.bytes);
            Debug.Log("Save file at " + path);
        }
        isDone = true;
    }

    public IEnumerator LoadSavedData(string relativeDirectoryAtPersistentDataPath, string fileName, DataType dataType, int textureWidth, int textureHeight)
    {
        if (!isDone)
        {
            Debug.LogError("Cannot start another coroutine while the current one is not done yet.");
            yield break;
        }
        isDone = false;
        ResetData();

        string directory = PathHelper.Combine(Application.persistentDataPath, relativeDirectoryAtPersistentDataPath);
        string path = PathHelper.Combine(directory, fileName);
        if (!File.Exists(path))
        {
            error = "The file path " + path + " does not exist.";
            Debug.LogError(error);
        }
        else
        {
            if (dataType == DataType.Text)
            {
                text = File.ReadAllText(path);
            }
            else if (dataType == DataType.Texture)
            {
                byte[] bytes = File.ReadAllBytes(path);
                // LoadImage resizes the texture to the image's own dimensions, so these sizes only
                // seed the initial allocation.
                texture = new Texture2D(textureWidth, textureHeight);
                texture.name = Path.ChangeExtension(fileName, null);
                texture.LoadImage(bytes);
            }
        }
        isDone = true;
    }

    private void ResetData()
    {
        texture = null;
        text = null;
    }
}
