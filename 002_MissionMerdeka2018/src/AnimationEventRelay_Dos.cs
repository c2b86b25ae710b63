/*
 * Forwards calls made on this object, such as animation events, to the entity animator controller
 * found on this object or its parent. The lookup result is cached. The Dos-specific methods cast
 * that controller to AnimatorController_Dos, so a controller of another type makes them throw.
 */
using UnityEngine;

public class AnimationEventRelay_Dos : MonoBehaviour
{
    EntityAnimatorController _playerAnimatorController;

    public EntityAnimatorController playerAnimatorController
    {
        get
        {
            // Unity's null check also treats a destroyed component as null, which forces a fresh
            // lookup. If neither object has the component, null is returned and the forwarding
            // calls fail. An object without a parent throws in the fallback lookup.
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
    
    public void OnThrowPinsLinear_ReadyToThrow (int hand)
    {
        ((AnimatorController_Dos) playerAnimatorController).OnThrowPinsLinear_ReadyToThrow(hand);
    }

    public void OnThrowPinsRadial_ReadyToThrow ()
    {
        ((AnimatorController_Dos) playerAnimatorController).OnThrowPinsRadial_ReadyToThrow();
    }

    public void OnPlasmaSlashBeam_ReadyToSpawn ()
    {
        ((AnimatorController_Dos) playerAnimatorController).OnPlasmaSlashBeam_ReadyToSpawn();
    }

    public void StartWaitingForAirDropSmashLanded ()
    {
        ((AnimatorController_Dos) playerAnimatorController).StartWaitingForAirDropSmashLanded();
    }

    public void AddForce (string forceVectorString)
    {
        this.playerAnimatorController.AddForce(forceVectorString);
    }

    public void AddForceWithPursue (string forceVectorString)
    {
        ((AnimatorController_Dos) this.playerAnimatorController).AddForceWithPursue(forceVectorString);
    }

    public void ExtendFrame ()
    {
    }

    public void OnReadyToContinueNextHit ()
    {
        ((AnimatorController_Dos) playerAnimatorController).OnReadyToContinueNextHit();
    }
}
