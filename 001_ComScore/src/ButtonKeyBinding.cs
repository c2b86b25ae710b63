/*
 * Lets a keyboard key press the attached Button: on the key's down frame it selects the button and
 * invokes its click listeners.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonKeyBinding : MonoBehaviour
{
    public KeyCode key;
    public bool shouldRaycastHitButton;
    private Button button;
    private Canvas canvas;

    private void Awake()
    {
        button = GetComponent<Button>();
        canvas = GetComponentInParent<Canvas>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(key))
        {
            // With shouldRaycastHitButton set, the key only counts if
            // UIHelper.IsRaycastHitGameObject reports this object against the parent canvas.
            if (shouldRaycastHitButton == false || UIHelper.IsRaycastHitGameObject(gameObject, canvas))
            {
                button.Select();
                button.onClick.Invoke();
            }
        }
    }
}
