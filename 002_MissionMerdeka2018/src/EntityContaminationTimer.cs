/*
 * Holds a contamination rate clamped to 0–1 and reports each assignment to the onValueUpdated
 * listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class EntityContaminationTimer : MonoBehaviour
{
    public Slider.SliderEvent onValueUpdated;
    private float _contaminationRate;
    public virtual float contaminationRate
    {
        get
        {
            return _contaminationRate;
        }
        set
        {
            // For example, 1.3 is stored as 1 and -0.2 as 0; listeners get the clamped value.
            _contaminationRate = Mathf.Clamp01(value);
            if (onValueUpdated != null)
            {
                onValueUpdated.Invoke(_contaminationRate);
            }
        }
    }

    protected virtual void Start()
    {
        // Reassigns the current value so listeners receive it once at start.
        contaminationRate = contaminationRate;
    }

    public void Initialize()
    {
        contaminationRate = 0f;
    }
}
