/*
 * Hooks the Button on this object in Awake so each click asks GameSceneManager to return to the
 * previous scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoToPreviousSceneOnClick : MonoBehaviour
{
    private Button button;

    private void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnButtonClick);
    }

    private void OnButtonClick()
    {
        GameSceneManager.GoToPreviousScene();
    }
}
