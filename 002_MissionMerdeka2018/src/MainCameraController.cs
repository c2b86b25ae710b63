/*
 * Moves the camera after a followed target each LateUpdate, either easing toward a point behind it
 * or rigidly along its facing, and pulls that point toward the average of any locked-on targets.
 * Other components register locked-on targets, optionally owned by a lock object. They also
 * register camera effectors, which are collected from the target's CameraEffectorLink whenever the
 * target changes. DOTween drives rotation, offset and distance changes, focus moves and shakes.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

public class MainCameraController : Singleton<MainCameraController> 
{
	#region Protected/Private Member Variables
	/// <summary>
	/// Shared by all instances; the mainCamera getter fetches Camera.main again whenever the cached
	/// camera is gone or disabled.
	/// </summary>
	protected static Camera _mainCamera;
	#endregion
	
	#region Public Static Variables
	/// <summary>
	/// These scale every Shake; Awake resets both to 1, so values set before a camera controller
	/// wakes are lost.
	/// </summary>
	public static float GlobalShakeStrengthMultiplier = 1.0f;
	public static float GlobalShakeVibratoMultiplier = 1.0f;
	#endregion
	
	#region Inspector Variables
	public Transform target;
	/// <summary>
	/// Signed offset along the camera's forward axis; a negative value such as -10 places the
	/// camera behind the followed point.
	/// </summary>
	public float distance = -10f;
	public float followSpeed = 0.2f;
	public Vector3 offset;
	public Vector3 targetOffset = Vector3.zero;
	public bool shouldAdjustDistanceForLockedOnTargets;
	public float remapTargetDistanceRangeMin = 0.0f;
	public float remapTargetDistanceRangeMax = 20.0f;
	public float remapCameraDistanceMin = -20;
	public float remapCameraDistanceMax = -10.0f;
	public bool shouldFollowTargetRotation;
	#endregion
	
	#region Member Variables
	protected List<Transform> lockedOnTargets = new List<Transform>();
	/// <summary>
	/// Maps a target to the object that locked it; RemoveLockedOnTarget refuses to drop such a
	/// target unless called with that same object.
	/// </summary>
	protected Dictionary<Transform, GameObject> lockedOnTargetLocks = new Dictionary<Transform, GameObject>();
	
	protected List<CameraEffector> cameraEffectors = new List<CameraEffector>();
	
	protected Tweener rotationTween;
	protected Tweener offsetTween;
	protected Tweener distanceTween;
	
	protected TimeScaleController _timeScaleController;
	protected Vector3 followRotationTargetOffset;
	#endregion
	
	#region Properties
	public static Camera mainCamera
	{
		get
		{
			if(_mainCamera == null || !_mainCamera.enabled)
			{
				_mainCamera = Camera.main;
			}
			return _mainCamera;
		}
	}

	public static Transform mainCameraTransform
	{
		get
		{
			return mainCamera.transform;
		}
	}

	public Vector3 defaultPosition { get; set; }
	public Quaternion defaultRotation { get; set; }
	public Vector3 defaultOffset { get; set; }
	public Vector3 defaultTargetOffset { get; set; }
	public float defaultDistance { get; set; }
	#endregion
	
	#region Unity Methods
	protected virtual void Awake()
	{
		// Cache defaults
		defaultPosition = transform.position;
		defaultRotation = transform.rotation;
		defaultOffset = offset;
		defaultTargetOffset = targetOffset;
		defaultDistance = distance;
		
		// Defaults
		GlobalShakeStrengthMultiplier = 1.0f;
		GlobalShakeVibratoMultiplier = 1.0f;
	}
	
	protected virtual void Start()
	{
		// The follow lerp reads deltaTime from this component, so a TimeScaleController on the
		// same object is expected.
		_timeScaleController = GetComponent<TimeScaleController>();
		
		AssignEffectorsOfCurrentTarget();
	}
	
	protected virtual void LateUpdate() 
	{
		// With no target there is nothing to follow, and effectors are cleared every frame until a
		// target is set.
		if(target == null)
		{
			ClearEffectors();
			return;
		}

		if(shouldFollowTargetRotation)
		{
			// Rigid mode has no smoothing: the camera looks along the target's forward and sits
			// distance units along its own forward from the target.
			transform.rotation = Quaternion.LookRotation(target.transform.forward) * Quaternion.Euler(followRotationTargetOffset);
			transform.position = target.position + transform.forward * distance;
		}
		else
		{
			Vector3 position = GetTargetFollowPosition();
			// Smooth mode covers a fraction followSpeed * deltaTime of the remaining gap each
			// frame, e.g. 0.2 * 0.016 = 0.0032 of the way.
			transform.position = Vector3.Lerp(transform.position, position, followSpeed * _timeScaleController.deltaTime);	
		}
	}
	#endregion
	
	#region Methods
	public void SnapToTarget()
	{
		transform.position = GetTargetFollowPosition();
	}

	public Vector3 GetAverageLockedOnTargetPosition()
	{
		if(lockedOnTargets == null || lockedOnTargets.Count <= 0)
		{
			return Vector3.zero;
		}
		
		// Average position
		Vector3 averageLockedOnTargetPosition = Vector3.zero;
		for(int i = 0; i < lockedOnTargets.Count; i++)
		{
			// Clean up destroyed ones while we are at it
			if(lockedOnTargets[i] == null || !lockedOnTargets[i].gameObject.activeSelf)
			{
				// Destroyed or inactive targets are dropped in place; stepping i back re-reads the
				// slot the next entry moved into.
				lockedOnTargets.RemoveAt(i);
				i--;
				continue;
			}
			
			averageLockedOnTargetPosition += lockedOnTargets[i].position;
		}

		if(lockedOnTargets.Count <= 0)
		{
			return Vector3.zero;
		}

		// Plain mean of the live targets, e.g. (0,0,0) and (4,0,2) give (2,0,1); zero when none
		// were left.
		averageLockedOnTargetPosition /= lockedOnTargets.Count;
		
		return averageLockedOnTargetPosition;
	}
	
	protected virtual Vector3 GetTargetFollowPosition()
	{
		// Follow the target
		Vector3 position = target.position;
		
		// Offset to the fwd of the target
		position += target.rotation * targetOffset;

		// If locked on to targets, take the position in between
		Vector3 averageLockedOnTargetPosition = GetAverageLockedOnTargetPosition();
		bool hasLockedOnTarget = lockedOnTargets.Count > 0;
		if(hasLockedOnTarget)
		{
			position = (position + averageLockedOnTargetPosition) / 2.0f;
		}
		
		// Update the distance after averaging the position
		float distance = this.distance;
		if(shouldAdjustDistanceForLockedOnTargets && hasLockedOnTarget)
		{
			// The gap between the target and the midpoint is passed to MathHelper.Map with
			// remapTargetDistanceRange as the input range and remapCameraDistance as the output
			// range. Only this local copy changes; the distance field stays as it is.
			float remapDistance = Vector3.Distance(target.position, position);
			distance = MathHelper.Map(remapDistance, remapTargetDistanceRangeMin, remapTargetDistanceRangeMax, remapCameraDistanceMin, remapCameraDistanceMax);
		}

		// Now offset to the set fwd
		position += transform.forward * distance;
		
		// Offset further
		position += transform.rotation * offset;
		
		return position;
	}

	// Change Target
	public virtual void SetTarget(Transform target)
	{
		// Setting the same target again returns early, so its effectors are not removed and
		// re-added.
		if(this.target == target)
		{
			return;
		}

		this.target = target;
		
		ClearEffectors();
		
		AssignEffectorsOfCurrentTarget();
	}

	public void AddLockedOnTarget(Transform target, GameObject lockObject = null)
	{
		if(target == null)
		{
			return;
		}
		
		// Track entity
		if(!lockedOnTargets.Contains(target))
		{
			lockedOnTargets.Add(target);
		}
		
		// Track locker
		if(lockObject != null)
		{
			lockedOnTargetLocks[target] = lockObject;
		}
	}
	
	public void RemoveLockedOnTarget(Transform target, GameObject lockObject = null)
	{
		if(target == null)
		{
			return;
		}
		
		// If attached to lock object, detach
		bool shouldProceed = true;
		GameObject locker = null;
		// A missing locker, or the same locker passed back, lets the removal go ahead. For
		// example, LockOnController passes none, so it cannot drop a target that another object
		// locked.
		lockedOnTargetLocks.TryGetValue(target, out locker);
		if(locker != null && locker != lockObject)
		{
			shouldProceed = false;
		}
		
		// Untrack
		if(shouldProceed)
		{
			lockedOnTargets.Remove(target);
			lockedOnTargetLocks.Remove(target);
		}
	}
	
	public void ClearAllLockedOnTargets()
	{
		lockedOnTargets.Clear();
		lockedOnTargetLocks.Clear();
	}

	public void ForceRemoveLockedOnTarget(Transform target)
	{
		if(target == null)
		{
			return;
		}
		lockedOnTargets.Remove(target);
		lockedOnTargetLocks.Remove(target);
	}

	public IEnumerator Focus(Vector3 targetPosition, float duration = 1f, bool isIndependentUpdate = false) 
	{
		// Targets where the camera would sit for a subject at targetPosition, using the current
		// distance and offset; yielding the tween ends the coroutine when the move completes.
		Vector3 focusPosition = targetPosition;
		
		// Offset to the fwd of the target
		focusPosition += transform.forward * distance;

		// Offset further
		focusPosition += transform.rotation * offset;

		Tween tween = transform.DOMove(focusPosition, duration).SetUpdate(UpdateType.Late, isIndependentUpdate);
		yield return tween.WaitForCompletion();
	}
	#endregion

	#region Effector Methods
	public void AddEffector(Transform triggerTarget, CameraEffector effector)
	{
		// Skip if no longer the current target
		if(triggerTarget != target)
		{
			return;
		}

		// Add effector
		if(!cameraEffectors.Contains(effector))
		{
			cameraEffectors.Add(effector);
			effector.OnAdded();
		}
	}

	public void RemoveEffector(Transform triggerTarget, CameraEffector effectorToRemove)
	{
		// Skip if no longer the current target
		if(triggerTarget != target)
		{
			return;
		}

		// Check how many effectors were there remaining already
		bool wasLastEnabledEffector = true;
		CameraEffectorLink effectorLink = triggerTarget.GetComponent<CameraEffectorLink>();
		if(effectorLink != null)
		{
			// Effectors of one type on the target act as a stack whose last entry is the applied
			// one; when more than one exists, the removed one is told it was not the last.
			List<CameraEffector> effectors = effectorLink.GetEffectors(effectorToRemove.GetType());
			if(effectors != null && effectors.Count > 1)
			{
				wasLastEnabledEffector = false;
				
				// If this effector was the currently applied one, select another before we disable this one
				CameraEffector latestEffector = effectors[effectors.Count - 1];
				if(latestEffector == effectorToRemove)
				{
					// Get the new effector before we exit
					CameraEffector newLatestEffector = effectors[effectors.Count - 2];
					newLatestEffector.ApplyEffect();
				}
			}
		}
		
		// Disable it
		effectorToRemove.OnRemoved(wasLastEnabledEffector);
		cameraEffectors.Remove(effectorToRemove);
	}
	
	private void AssignEffectorsOfCurrentTarget()
	{
		// Skip if no target
		if(target == null)
		{
			return;
		}
		
		CameraEffectorLink effectorLink = target.gameObject.GetComponent<CameraEffectorLink>();
		if(effectorLink != null)
		{
			List<CameraEffector> effectors = effectorLink.effectors;
			if(effectors != null)
			{
				for(int i = 0; i < effectors.Count; i++)
				{
					AddEffector(target, effectors[i]);
				}
			}
		}
	}

	public void ClearEffectors()
	{
		for (int i = 0; i < cameraEffectors.Count; i++)
		{
			// Each is told it was the last one, since all are cleared together.
			cameraEffectors[i].OnRemoved(true);
		}
		
		cameraEffectors.Clear();
	}
	#endregion
	
	#region Tween Methods
	public void ChangeRotation(Vector3 targetRotation, float duration, Ease easeType = Ease.OutQuad)
	{
		if(rotationTween != null)
		{
			// Kill(false) stops the old tween where it is without jumping to its end, so the new
			// tween starts from the current value.
			rotationTween.Kill(false);
		}
		rotationTween = transform.DORotate(targetRotation, duration, RotateMode.Fast).SetEase(easeType).SetUpdate(UpdateType.Late);
	}

	public void ChangeOffset(Vector3 targetOffset, float duration, Ease easeType = Ease.OutQuad)
	{
		if(offsetTween != null)
		{
			offsetTween.Kill(false);
		}
		offsetTween = DOTween.To(()=> offset, x=> offset = x, targetOffset, duration).SetEase(easeType).SetUpdate(UpdateType.Late);
	}
	
	public void ChangeDistance(float targetDistance, float duration, Ease easeType = Ease.OutQuad)
	{
		if(distanceTween != null)
		{
			distanceTween.Kill(false);
		}
		distanceTween = DOTween.To(()=> distance, x=> distance = x, targetDistance, duration).SetEase(easeType).SetUpdate(UpdateType.Late);
	}
	
	/// <summary>
	/// Null settings are ignored. Completing the camera transform's tweens ends an earlier shake,
	/// and any other DOTween tween on that transform, before the new shake starts. Strength and
	/// vibrato are scaled by the global multipliers and vibrato is rounded, e.g. 10 * 0.5 gives 5.
	/// </summary>
	public void Shake(CameraShakeSettings settings)
	{
		if(settings == null)
		{
			return;
		}
		
		// Stop any shaking
		DOTween.Complete(mainCameraTransform);

		// Apply shake effect
		mainCameraTransform.DOShakePosition(settings.duration, settings.strength * GlobalShakeStrengthMultiplier, 
			Mathf.RoundToInt(settings.vibrato * GlobalShakeVibratoMultiplier), 90.0f).SetUpdate(settings.isIndependentUpdate);
	}
	
	public void ChangeLookRotation(Vector3 targetRotation)
	{
		followRotationTargetOffset = targetRotation;
	}
	#endregion
}
