using System;
using UnityEngine;
using UnityEngine.UI;

public enum MessageBoxButtons
{
    Ok,
    OKCancel,
    YesNo,
}

public enum MessageBoxResult
{
    OK,
    Cancel,
    Yes,
    No,
}

/// <summary>
/// Modal message with a set of answer buttons. The open box waits for the user's answer, given
/// through Answer (the box's buttons, or MessageBox.current from outside).
/// </summary>
public class MessageBox : UIViewController
{
    private static MessageBox _instance;

    private const string MessageBoxPrefabInResources = "UI/MessageBox";

    /// <summary>
    /// The box in the scene, else one made from the prefab in Resources, else a new one without
    /// any UI.
    /// </summary>
    public static MessageBox instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MessageBox>();
            }

            if (_instance == null)
            {
                GameObject prefab = Resources.Load<GameObject>(MessageBoxPrefabInResources);
                GameObject boxObject = prefab != null ? Instantiate(prefab) : new GameObject("MessageBox");
                boxObject.SetActive(false);
                _instance = boxObject.GetComponent<MessageBox>();

                if (_instance == null)
                {
                    _instance = boxObject.AddComponent<MessageBox>();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// The box waiting for an answer, or null when none is open.
    /// </summary>
    public static MessageBox current
    {
        get
        {
            if (_instance == null || _instance.viewState == ViewState.Closed || _instance.viewState == ViewState.Closing)
            {
                return null;
            }
            return _instance;
        }
    }

    public Text textMessage;

    public string message { get; private set; }
    public MessageBoxButtons buttons { get; private set; }

    private Action<MessageBoxResult> callback;

    protected override void Awake()
    {
        base.Awake();

        if (_instance == null)
        {
            _instance = this;
        }
    }

    /// <summary>
    /// A box shown while another is open replaces its message, buttons and callback.
    /// </summary>
    public void Show(string message, MessageBoxButtons buttons, Action<MessageBoxResult> callback)
    {
        this.message = message;
        this.buttons = buttons;
        this.callback = callback;

        if (textMessage != null)
        {
            textMessage.text = message;
        }

        Show();
    }

    /// <summary>
    /// Closes the box and then hands the answer to the callback, which may open another box.
    /// </summary>
    public void Answer(MessageBoxResult result)
    {
        if (viewState == ViewState.Closed || viewState == ViewState.Closing)
        {
            return;
        }

        Action<MessageBoxResult> answeredCallback = callback;
        callback = null;

        Close();

        if (answeredCallback != null)
        {
            answeredCallback(result);
        }
    }
}
