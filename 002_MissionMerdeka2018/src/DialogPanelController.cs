/*
 * Plays a dialog script one speech at a time, showing a character icon, an optional image, and
 * text that can be typed out. Show with a name loads the script and starts at the first speech.
 * When autoProceed is on, Update advances after a fixed unscaled time. ProceedNextDialogSpeech
 * first completes any typing still in progress before moving on. After the last speech isFinished
 * is set and the panel closes if configured to; Skip completes the text and closes at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[Serializable]
public class DialogSpeech
{
	public string character;
	public string text;
	public string image;
}

public class DialogPanelController : UIViewController 
{
	public Image iconCharacter;
	public Image dialogImage;
	public Text textSpeech;
	public Button buttonSkip;
	public GameObject backdrop;
	
	public bool isFinished { get; private set; }

	public bool autoProceed = true;	
	public float timeToProceedToNextSpeech = 1f;
	public bool applyTypewriterEffect = true;
	public float typewritingSpeed = 30f;	
	public bool closeOnDialogFinished = true;

	private DialogInfo dialogInfo;
	private int dialogSpeechIndex;
	private float elapsedTimeForCurrentSpeech;

	private Tween textTween;

	public void Show(string dialogInfoName)
	{
		dialogInfo = DialogInfoManager.LoadDialogInfo(dialogInfoName);
		// A script that fails to load leaves the panel as it was.
		if (dialogInfo != null)
		{
			isFinished = false;
			ShowDialogSpeech(0);
			Show();
		}
	}

	private void Update()
	{
		if (viewState == ViewState.Shown)
		{
			if (autoProceed)
			{
				// Unscaled time lets speeches advance even while the time scale is 0.
				elapsedTimeForCurrentSpeech += Time.unscaledDeltaTime;
				if (elapsedTimeForCurrentSpeech > timeToProceedToNextSpeech)
				{
					ProceedNextDialogSpeech();
				}
			}			
		}
	}

	private void ShowDialogSpeech(int index)
	{
		dialogSpeechIndex = index;
		DialogSpeech dialogSpeech = dialogInfo.content[dialogSpeechIndex];
		
		Sprite iconSprite = DialogInfoManager.LoadIcon(dialogSpeech.character);
		iconCharacter.gameObject.SetActive(iconSprite != null);
		iconCharacter.sprite = iconSprite;

		if (!applyTypewriterEffect)
		{
			textSpeech.text = dialogSpeech.text;
		}
		else
		{
			if (textTween != null)
			{
				// The previous tween is killed so it cannot keep writing into the new speech's
				// text.
				textTween.Kill();
				textTween = null;
			}

			textSpeech.text = string.Empty;

			// Speed-based timing makes typewritingSpeed characters per second, so 60 characters at
			// 30 take 2 s. SetUpdate(true) runs the typing regardless of time scale.
			textTween = DOTweenModuleUI.DOText(textSpeech, dialogSpeech.text, typewritingSpeed, true)
				.SetSpeedBased()
				.SetUpdate(true)
				.SetEase(Ease.Linear);
		}		

		Sprite imageSprite = DialogInfoManager.LoadImage(dialogSpeech.image);
		DisplayImage(imageSprite);

		elapsedTimeForCurrentSpeech = 0f;		
	}

	public void ProceedNextDialogSpeech()
	{		
		if (applyTypewriterEffect && textTween != null && textTween.IsActive() && textTween.IsPlaying())
		{
			textTween.Complete();
			// The timer resets once typing is completed, so the full text stays visible for the
			// whole auto-proceed time.
			elapsedTimeForCurrentSpeech = 0f;
			return;
		}
		
		// Moves on only while a later speech exists; on the last index the dialog finishes.
		if (dialogSpeechIndex < dialogInfo.content.Length - 1)
		{			
			ShowDialogSpeech(dialogSpeechIndex + 1);
		}
		else
		{
			isFinished = true;
			if (closeOnDialogFinished)
			{
				Close();
			}			
		}
	}

	public void Skip()
	{
		if (textTween != null)
		{
			textTween.Complete();
		}
		Close();
	}

	public void ToggleButtonSkip(bool active)
	{
		buttonSkip.gameObject.SetActive(active);
	}

	public void ToggleBackdrop(bool active) 
	{
		backdrop.SetActive(active);
	}

	private void DisplayImage(Sprite imageSprite)
	{
		// If the sprite is unchanged, the image is left untouched.
		if (imageSprite == dialogImage.sprite)
		{
			return;
		}

		// A non-null sprite shows the image and a null sprite hides it.
		if (imageSprite != null)
		{
			dialogImage.gameObject.SetActive(true);			
		}
		dialogImage.sprite = imageSprite;

		if (imageSprite == null)
		{
			dialogImage.gameObject.SetActive(false);
		}
	}
}
