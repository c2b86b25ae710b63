/*
 * Holds the image that follows the pointer while a gadget is dragged.
 */
using UnityEngine;
using UnityEngine.UI;

public class GadgetMenuDragIcon : MonoBehaviour
{
    public Image imageIcon;
}
