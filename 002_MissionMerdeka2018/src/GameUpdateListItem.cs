/*
 * Button that shows one game bundle's name, size and status icon, with a selection highlight that
 * fades in when selected.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameUpdateListItem : Button
{
	public Text		textName;
	public Text		textSize;
	public Image		selectionHighlight;
	public GameObject	iconDownload;
	public GameObject	iconDownloadUnavailable;
	public GameObject	iconIncompatible;
	public GameObject	iconInstalled;
	public CanvasGroup	canvasGroup;

	public GameBundleInfo	gameBundleInfo
	{
		get;
		private set;
	}

	public bool		isSelected
	{
		get { return _isSelected; }
		set
		{
			_isSelected = value;
			selectionHighlight.gameObject.SetActive(_isSelected);

			// Alpha is reset to 0 before fading to 1 over 0.3 s, so every selection replays the
			// fade. Deselecting only hides the highlight.
			if(_isSelected)
			{
				Color	color = selectionHighlight.color;
				color.a = 0f;
				selectionHighlight.color = color;
				selectionHighlight.DOFade(1f, 0.3f);
			}
		}
	}

	private bool	_isSelected;

	public void Initialize(GameBundleInfo gameBundleInfo)
	{
		this.gameBundleInfo = gameBundleInfo;

		UpdateContent();
	}

	public void UpdateContent()
	{
		textName.text = gameBundleInfo.title;

		textSize.gameObject.SetActive(true);
		textSize.text = gameBundleInfo.formattedSize;

		iconDownload.SetActive(false);
		iconDownloadUnavailable.SetActive(false);
		iconIncompatible.SetActive(false);

		// The order of checks decides the icon. A bundle that should be downloaded shows the
		// download or unavailable icon, even if it is incompatible. Only a bundle that needs no
		// download can show incompatible, and any other bundle counts as installed with its size
		// hidden.
		if(gameBundleInfo.shouldDownload)
		{
			if(gameBundleInfo.hasCompatibleDownload)
				iconDownload.SetActive(true);
			else
				iconDownloadUnavailable.SetActive(true);
		}
		else if(!gameBundleInfo.isCompatibleWithCurrentApp)
		{
			iconIncompatible.SetActive(true);
		}
		else
		{
			iconInstalled.SetActive(true);
			textSize.gameObject.SetActive(false);
		}
	}
}
