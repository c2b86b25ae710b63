/*
 * Moves a validated entity that enters this trigger to a destination: instantly, through a DOTween
 * move over time, or in two steps through a point high above it. A TeleportingEntityTag is added
 * to each moving object. When an object that already has the tag enters a teleport trigger, the
 * trigger calls Detach on the tag instead of starting another teleport.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using DG.Tweening;

public class EntityTeleportTrigger : MonoBehaviour
{
    public UnityEvent onTeleportStarted;
	public Transform destination;
	public bool deactivateObjectBeforeTeleport;
	public bool snapCameraOnDestinationReached;
	public float teleportDelay;
	public bool delayInRealtime;
	public float teleportDuration;
	public bool followDestinationRotation = true;
    public Ease teleportEase = Ease.OutQuad;
	public bool doubleTeleport;
    public float upwardHeight = 100f;
	public Vector3 destinationOffset = Vector3.zero;
    public float waitTime = 0.5f;
	public EntityValidator entityValidator;

	private void OnTriggerEnter(Collider other)
	{
		if(destination == null)
			return;

		if(!entityValidator.IsValidEntity(other.gameObject))
			return;

		var teleportingEntityTag =  other.gameObject.GetComponent<TeleportingEntityTag>();
		if(teleportingEntityTag!=null){
			teleportingEntityTag.Detach();

			return;
		}

		var target = other.transform;	

		StartCoroutine(Teleport(target));
	}

	private IEnumerator Teleport(Transform target)
	{	
        if(onTeleportStarted != null)
        {
            onTeleportStarted.Invoke();
        }

        // The coroutine belongs to this trigger, so deactivating the target does not stop it. The
        // target is reactivated after it is placed.
        if (deactivateObjectBeforeTeleport)
            target.gameObject.SetActive(false);

		target.gameObject.AddComponent<TeleportingEntityTag>();

        // Realtime waiting still lets the delay pass when Time.timeScale is zero.
        if(teleportDelay > 0f)
        {
            if(delayInRealtime)
            {
                yield return new WaitForSecondsRealtime(teleportDelay);
            }
            else
            {
                yield return new WaitForSeconds(teleportDelay);
            }
        }

		// The double teleport first puts the target upwardHeight above the destination (100 units
		// by default) for waitTime realtime seconds, then drops it at the destination plus the
		// offset. The high point ignores destinationOffset.
		if(doubleTeleport){
			target.position = destination.position + Vector3.up *upwardHeight;
			yield return new WaitForSecondsRealtime(waitTime);
			target.position = destination.position + destinationOffset;
		}else if(teleportDuration > 0f){
			var tween = target.DOMove(destination.position + destinationOffset, teleportDuration).SetEase(teleportEase);
			
			// Polls every frame until the tween stops playing. If the target is destroyed during
			// the move, the coroutine ends before it sets the rotation or reactivates the target.
			while(true){
				if(target == null)
					yield break;
				
				if(!tween.IsPlaying()){
					break;
				}

				yield return null;
			}
		}else{	
			target.position = destination.position + destinationOffset;
		}


		if (followDestinationRotation)
			target.rotation = destination.rotation;

		if(deactivateObjectBeforeTeleport)
			target.gameObject.SetActive(true);

        // The camera snaps only if it is currently following this target.
        if (snapCameraOnDestinationReached && Singleton<MainCameraController>.instance.target == target)
            Singleton<MainCameraController>.instance.SnapToTarget();
    }
}
