/*
 * Hooks the Button on this object in Awake so each click requests sceneName through
 * GameSceneManager, with its transition when one is configured.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoToSceneOnClick : MonoBehaviour
{
    public string sceneName;

    private Button button;

    private void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnButtonClick);
    }

    private void OnButtonClick()
    {
        GameSceneManager.GoToScene(sceneName);
    }
}
