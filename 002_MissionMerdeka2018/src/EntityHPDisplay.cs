/*
 * Subscribes to an entity's HP change event and republishes each new HP through optional
 * UnityEvents. Each update goes out as a raw value, a 0–1 fraction, a percentage and two formatted
 * strings. Start pushes the current HP once, so bound UI begins in sync.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EntityHPDisplay : MonoBehaviour
{
    public Entity entity;
    public Slider.SliderEvent onHpValueUpdated;
    public Slider.SliderEvent onHpPercentValueUpdated;
    public Slider.SliderEvent onHpRangeValueUpdated;
    public InputField.OnChangeEvent onHpTextUpdated;
    public InputField.OnChangeEvent onHpPercentTextUpdated;
    public string hpStringFormat = "{0}";
    public string hpPercentStringFormat = "{0}%";

    private void Start()
    {
        if (entity == null)
        {
            return;
        }
        entity.HPUpdatedEvent += OnEntityHpUpdated;
        OnEntityHpUpdated(entity.hp);
    }

    private void OnEntityHpUpdated(int hp)
    {
        if (onHpValueUpdated != null)
        {
            onHpValueUpdated.Invoke(hp);
        }
        if (onHpTextUpdated != null)
        {
            string hpString = String.Format(hpStringFormat, hp);
            onHpTextUpdated.Invoke(hpString);
        }
        // Stays 0 when no entity is assigned.
        float hpPercent = 0f;
        if (entity != null)
        {
            // For example, hp 30 of hpMax 120 gives 25. That is sent as 0.25 to the range event
            // and as "25%" with the default format.
            hpPercent = (hp / (float)entity.hpMax) * 100f;
        }
        if (onHpRangeValueUpdated != null)
        {
            onHpRangeValueUpdated.Invoke(hpPercent * 0.01f);
        }
        if (onHpPercentValueUpdated != null)
        {
            onHpPercentValueUpdated.Invoke(hpPercent);
        }
        if (onHpPercentTextUpdated != null)
        {
            string hpPercentString = String.Format(hpPercentStringFormat, hpPercent);
            onHpPercentTextUpdated.Invoke(hpPercentString);
        }
    }
}
