/*
 * UI view controller that exposes two canvas groups, a thanks panel and a splash image panel.
 */
using UnityEngine;

public class EndingViewController : UIViewController
{
	public CanvasGroup	thanksPanel;
	public CanvasGroup	splashImagePanel;
}
