/*
 * View controller with an empty, overridable hook for reporting loading progress.
 */
using UnityEngine;

public class SceneTransitionController : ViewController
{
	public virtual void UpdateLoadingProgress(float progress)
	{
		
	}
}
