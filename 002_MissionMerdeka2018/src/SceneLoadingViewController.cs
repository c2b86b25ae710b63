/*
 * Loading screen that shows progress as a percentage and a stepped meter. ActivateView syncs the
 * meter maximum and resets progress to zero, and each loading update refreshes both displays.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneLoadingViewController : SceneTransitionController {
	public Text textProgress;
	public ValueMeter progressMeter;
	public int progressMeterMaxValue = 10;

	private float _progress;
	public float progress {
		get {
			return _progress;
		}
		set {
			_progress = Mathf.Clamp01(value);
			textProgress.text = string.Format("{0}%", Mathf.RoundToInt(_progress * 100f));
			// Both are rounded after clamping; e.g. 0.47 shows "47%" and meter 5 of 10.
			progressMeter.value = Mathf.RoundToInt(_progress * progressMeterMaxValue);
		}
	}

	protected override void ActivateView() {
		base.ActivateView();

		// Assigns the maximum only when it differs from the configured value.
		if(progressMeter.maxValue != progressMeterMaxValue) {
			progressMeter.maxValue = progressMeterMaxValue;
		}

		progress = 0;
	}

	public override void UpdateLoadingProgress(float progress) {
		base.UpdateLoadingProgress(progress);
		this.progress = progress;
	}
}
