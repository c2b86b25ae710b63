/*
 * Draws an integer value as a row of slots, with the first value of them filled. Setting maxValue
 * adds or destroys slots at the end to match and then refills them, while setting value only
 * refills. Both setters skip the work when the value is unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class ValueMeter : MonoBehaviour {

    #region editor
    public ValueMeterSlot slotPrefab;
    public Transform slotContainer;
    #endregion

    #region internal
    private int _value;
    public int value
    {
        get
        {
            return _value;
        }
        set
        {
            if (_value == value)
            {
                return;
            }

            _value = value;
            UpdateMeter();
        }
    }

    private int _maxValue;
    public int maxValue
    {
        get
        {
            return _maxValue;
        }
        set
        {
            // The field starts at 0, so setting 0 before any other value builds no slots.
            if (_maxValue == value)
            {
                return;
            }

            _maxValue = value;

            UpdateSlots();
            UpdateMeter();
        }
    }
    #endregion

    #region private
    List<ValueMeterSlot> slots = new List<ValueMeterSlot>();
    #endregion

    #region private methods
    private void UpdateSlots()
    {
        // Changes happen at the end of the row: 5 slots with maxValue 3 destroys the last 2, and 3
        // slots with maxValue 5 instantiates 2 under slotContainer.
        if (slots.Count > maxValue)
        {
            var deleteCount = slots.Count - maxValue;
            for (int i = 0; i < deleteCount; i++)
            {
                var slot = slots[slots.Count - 1];
                Destroy(slot.gameObject);
                slots.RemoveAt(slots.Count - 1);
            }
        }
        else if (slots.Count < maxValue)
        {
            var createCount = maxValue - slots.Count;
            for (int i = 0; i < createCount; i++)
            {
                var slot = Instantiate(slotPrefab);
                // Passing false keeps the prefab's local layout values rather than its world
                // position.
                slot.transform.SetParent(slotContainer, false);
                slots.Add(slot);
            }
        }
    }

    public void UpdateMeter()
    {
        for (int i = 0; i < slots.Count; i++)
        {
            // A value of 2 with 5 slots fills slots 0 and 1; a value above the slot count fills
            // all of them, and zero or a negative value fills none.
            slots[i].filled = i < value;
        }
    }
    #endregion

}
