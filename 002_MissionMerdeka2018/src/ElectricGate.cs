using UnityEngine;

/// <summary>
/// A gate made of electric fields: the fields are on while the gate is closed.
/// </summary>
public class ElectricGate : Door
{
    public GameObject[] electricFields;

    public override bool isOpened
    {
        get { return base.isOpened; }
        set
        {
            base.isOpened = value;

            if (electricFields != null)
            {
                for (int i = 0; i < electricFields.Length; i++)
                {
                    if (electricFields[i] != null)
                    {
                        electricFields[i].SetActive(!isOpened);
                    }
                }
            }
        }
    }
}
