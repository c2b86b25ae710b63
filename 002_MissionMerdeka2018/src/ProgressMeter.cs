/*
 * Shows a progress value in 0..1 both as a rounded percentage label and as a stepped ValueMeter
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressMeter : MonoBehaviour
{
	public Text				textProgress;
	public ValueMeter		progressMeter;
	public int				progressMeterMaxValue = 10;

	public float progress
	{
		get { return _progress; }
		set
		{
			// After clamping, 0.46 reads as "46%" and, with the default 10 steps, sets the meter
			// to 5 (4.6 rounded).
			_progress = Mathf.Clamp01(value);

			// Update progress text

			textProgress.text = string.Format("{0}%", Mathf.RoundToInt(_progress * 100f));

			// Show the progress in meter

			progressMeter.value = Mathf.RoundToInt(_progress * progressMeterMaxValue);
		}
	}

	private float _progress;

	private void Start()
	{
		// The meter's max is matched to progressMeterMaxValue before the first update, so the
		// rounded step count fits its range.
		if(progressMeter.maxValue != progressMeterMaxValue)
			progressMeter.maxValue = progressMeterMaxValue;

		progress = 0f;
	}
}
