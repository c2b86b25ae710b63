/*
 * Represents one mission row. Initialize derives a fixed state: a null mission is NotAvailable, a
 * completed record is Completed, and anything else is Ready. UpdateContent then sets the visible
 * content, buttons, texts, icon, progress and background colour for that state. Claim and replace
 * actions are gated by state and forwarded to listeners through events that carry this item;
 * claiming also plays a DOTween glow flash. The state changes only through Initialize, so a
 * changed mission needs another Initialize call to refresh the row.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MissionListItem : MonoBehaviour {

	public enum State {
		Ready,
		Completed,
		NotAvailable
	}

	public MissionObject missionObject { get; private set; }
	public State currentState { get; private set; }

	public GameObject contentReady;
	public GameObject contentNotAvailable;
	public GameObject labelCompleted;
	public Text textTitle;
	public Text textDescription;
	public Text textRank;
	public Text textProgress;
	public Image imageProgress;
	public Image imageIcon;
	public Image background;
	public GameObject progressPanel;
	public Button buttonReplace;
	public Button buttonClaim;
	public CanvasGroup canvasGroup;

	public Color backgroundColor_Ready = Color.white;
	public Color backgroundColor_Completed = Color.white;
	public Color backgroundColor_NotAvailable = Color.white;

	public event Action<MissionListItem> ClaimRewardEvent;
	public event Action<MissionListItem> ReplaceMissionEvent;

	/// <summary>
	/// Kept from Initialize so UpdateContent can hide the replace button for missions that may not
	/// be swapped.
	/// </summary>
	private bool canReplaceMission;
	public Image glow;
	public AnimationCurve glowFlashCurve;
	public float glowFlashDuration = 0.3f;

	public void Initialize(MissionObject missionObject, bool canReplaceMission) {
		this.missionObject = missionObject;
		this.canReplaceMission = canReplaceMission;

		if(missionObject == null) {
			currentState = State.NotAvailable;
		} else if(missionObject.missionRecord.isCompleted) {
			currentState = State.Completed;
		} else {
			currentState = State.Ready;
		}

		UpdateContent();
	}

	private void UpdateContent() {
		if(currentState == State.NotAvailable) {
			contentReady.SetActive(false);
			contentNotAvailable.SetActive(true);
		} else {
			contentReady.SetActive(true);
			contentNotAvailable.SetActive(false);

			// Reached only for Ready or Completed, where missionObject is non-null.
			bool isCompleted = missionObject.missionRecord.isCompleted;

			labelCompleted.SetActive(isCompleted);
			buttonClaim.gameObject.SetActive(isCompleted);
			progressPanel.SetActive(!isCompleted);
			buttonReplace.gameObject.SetActive(!isCompleted && canReplaceMission);

			textTitle.text = missionObject.missionInfo.formattedTitle;
			textDescription.text = missionObject.missionInfo.formattedDescription;
			textRank.text = missionObject.missionInfo.difficultyLevel.ToString();

			Sprite missionIcon = missionObject.missionInfo.LoadIcon();
			if(missionIcon == null) {
				imageIcon.gameObject.SetActive(false);
			} else {
				imageIcon.gameObject.SetActive(true);
				imageIcon.sprite = missionIcon;
			}

			// Completed rows skip this because the progress panel was already hidden above.
			if(currentState == State.Ready) {
				UpdateProgress();
			}
		}

		// Every state is handled below, so the starting colour is always overwritten.
		Color backgroundColor = background.color;
		switch(currentState) {
			case State.Ready:
				backgroundColor = backgroundColor_Ready;
				break;
			case State.Completed:
				backgroundColor = backgroundColor_Completed;
				break;
			case State.NotAvailable:
				backgroundColor = backgroundColor_NotAvailable;
				break;
		}

		background.color = backgroundColor;
	}

	private void UpdateProgress() {
		if(missionObject.missionInfo.hasCountableProgress) {
			progressPanel.SetActive(true);
			textProgress.gameObject.SetActive(true);

			float progress = missionObject.GetCurrentProgressPercent();
			imageProgress.fillAmount = progress;

			// The text shows raw counts, e.g. 3/10, while the fill uses the percent value from the
			// mission.
			string progressText = string.Format("{0}/{1}", missionObject.missionRecord.progress, missionObject.missionInfo.targetProgress);
			textProgress.text = progressText;
		} else {
			progressPanel.SetActive(false);
			textProgress.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Hiding is always allowed, but showing is refused for Completed and NotAvailable rows;
	/// canReplaceMission is not consulted here.
	/// </summary>
	public void ToggleButtonReplace(bool active) {
		if(active) {
			switch(currentState) {
				case State.Completed:
				case State.NotAvailable:
					return;
			}
		}

		buttonReplace.gameObject.SetActive(active);
	}

	public void ClaimReward() {
		if(currentState != State.Completed) {
			return;
		}

		GlowFlash();

		if(ClaimRewardEvent != null) {
			ClaimRewardEvent(this);
		}
	}

	public void ReplaceMission() {
		if(currentState != State.Ready) {
			return;
		}

		if(ReplaceMissionEvent != null) {
			ReplaceMissionEvent(this);
		}
	}

	public void GlowFlash() {
		// Completing any running flash first fires its OnComplete, which hides the glow before it
		// is re-shown on the next line.
		glow.DOComplete();
		glow.gameObject.SetActive(true);

		Color tempGlowColor = glow.color;
		// Resetting alpha to 0 makes each flash fade from 0 to 1 over glowFlashDuration along the
		// curve, after which the glow is hidden.
		tempGlowColor.a = 0;
		glow.color = tempGlowColor;

		glow.DOFade(1, glowFlashDuration).SetEase(glowFlashCurve).OnComplete(() => { glow.gameObject.SetActive(false); });
	}
}
