/*
 * One meter slot that swaps its image between the filled and empty sprites whenever filled is set,
 * even to the same value.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ValueMeterSlot : MonoBehaviour
{
    #region editor
    public Image image;
    public Sprite spriteFilled;
    public Sprite spriteEmpty;
    #endregion

    #region internal
    private bool _filled;
    public bool filled
    {
        get
        {
            return _filled;
        }
        set
        {
            _filled = value;
            image.sprite = _filled ? spriteFilled : spriteEmpty;
        }
    }
    #endregion
}
