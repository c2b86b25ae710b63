/*
 * Holds an alert level clamped to 0..1 and sends each change out through UnityEvents. The raw
 * level goes to a meter and a formatted percentage string goes to a text field. Separate events
 * fire when the level becomes exactly 1 or exactly 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertLevelIndicator : MonoBehaviour
{
	public InputField.OnChangeEvent	onAlertLevelPercentTextChanged;
	public Slider.SliderEvent		onAlertLevelChanged;
	public UnityEngine.Events.UnityEvent		alertMaxEvent;
	public UnityEngine.Events.UnityEvent		alertMinEvent;

	private string					alertLevelPercentText;
	private float					_alertLevel;

	public string alertLevelPercentTextFormat = "{0}%";

	public float alertLevel
	{
		get { return _alertLevel; }
		set
		{
			_alertLevel = Mathf.Clamp01(value);

			// Update the alert amount meter

			if(onAlertLevelChanged != null)
				onAlertLevelChanged.Invoke(_alertLevel);

			// Update the percentage text

			int alertPercentage = Mathf.RoundToInt(_alertLevel * 100);
			// A level of 0.456 rounds to 46 and, with the default format, becomes "46%".
			alertLevelPercentText = string.Format(alertLevelPercentTextFormat, alertPercentage);

			if(onAlertLevelPercentTextChanged != null)
				onAlertLevelPercentTextChanged.Invoke(alertLevelPercentText);

			// Check if the alert level is max

			if(_alertLevel == 1f)
				alertMaxEvent.Invoke();

			if(_alertLevel == 0f)
				alertMinEvent.Invoke();
		}
	}

	public void alertLevelDecreaseBy(float f)
	{
		// The argument is in percent points: decreasing 0.5 by 25 gives 0.25. A result below zero
		// is clamped to 0 by the setter, which then fires the minimum event.
		float newAlertLevel = alertLevel - (f/100);
		alertLevel = newAlertLevel;
	}
}
