/*
 * Points a lock-on indicator at one target at a time and keeps MainCameraController's locked-on
 * list in step. SetTarget swaps the old target out and the new one in, and treats a null or
 * invisible entity as no target.
 */
using UnityEngine;

using DG.Tweening;

public class LockOnController : UnityEngine.MonoBehaviour
{
	#region Inspector Variables
	public Transform lockOnIndicator;
	#endregion
	
	#region Member Variables
	public Transform currentTarget;
	#endregion
	
	#region Methods
	public void Start()
	{
		// Detaches this object at start so it no longer follows its parent's transform.
		transform.SetParent(null);
	}

	public void SetTarget(Transform target)
	{
		if(!IsTargetVisible(target))
		{
			target = null;
		}
		
		if(currentTarget != target && MainCameraController.instance != null)
		{
			MainCameraController.instance.RemoveLockedOnTarget(currentTarget);
		}

		currentTarget = target;

		bool lastValue = lockOnIndicator.gameObject.activeInHierarchy;
		
		lockOnIndicator.gameObject.SetActive(target != null);
		
		if(target != null)
		{
			lockOnIndicator.position = target.position;
		}
		
		// The pop from scale 2 to 1 over 0.5 seconds plays only when the indicator turns visible,
		// not on each retarget; DOComplete finishes a running pop first.
		if(!lastValue && lockOnIndicator.gameObject.activeInHierarchy)
		{
			lockOnIndicator.transform.DOComplete();
			lockOnIndicator.transform.localScale = Vector3.one * 2.0f;
			lockOnIndicator.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
		}
		
		// Add to current target list
		if(MainCameraController.instance != null)
		{
			MainCameraController.instance.AddLockedOnTarget(target);
		}
	}
	
	private bool IsTargetVisible(Transform target)
	{
		if(target == null)
		{
			return false;
		}
		
		Entity entity = target.GetComponent<Entity>();
		if(entity != null && entity.invisible)
		{
			return false;
		}
		
		return true;
	}
	#endregion
}
