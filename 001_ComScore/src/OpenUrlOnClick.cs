using UnityEngine;
using UnityEngine.UI;

// This component is a quick way to have a button on the UI that, when clicked, opens a url
public class OpenUrlOnClick : MonoBehaviour
{
    public Button button;
    // The URL to open when the button is clicked
    public string url;
    private void Awake()
    {
        // Falls back to a Button on this object; with neither, clicks are never wired.
        if (button == null)
        {
            button = GetComponent<Button>();
        }

        if (button != null)
        {
            button.onClick.AddListener(OnClick);
        }
    }

    public void OnClick()
    {
        if (!string.IsNullOrEmpty(url))
        {
            Application.OpenURL(url);
        }
    }
}
