/*
 * Forwards animation calls to the EntityAnimatorController on this object or, failing that, on its
 * parent; the controller is found on first use and cached.
 */
using UnityEngine;

public class PlayerAnimationEventRelay : MonoBehaviour
{
	private EntityAnimatorController _playerAnimatorController;
	public EntityAnimatorController playerAnimatorController
	{
		get
		{
			// Unity's null test is also true for a destroyed component, so the lookup runs again
			// in that case.
			if (_playerAnimatorController == null)
			{
				_playerAnimatorController = transform.GetComponent<EntityAnimatorController>();
				if (_playerAnimatorController == null)
				{
					_playerAnimatorController = transform.parent.GetComponent<EntityAnimatorController>(); 
				}
			}
			return _playerAnimatorController;
		}
	}

	public void RaiseThrowOutAnimationEvent()
	{
		if (playerAnimatorController != null)
		{
			playerAnimatorController.RaiseThrowOutAnimationEvent();
		}
	}
}
