/*
 * Holds the mercenary still for maxTiredDuration seconds, a value read once at begin. It then
 * clears tiredness and moves to the hammer attack decision. isTired stops the finishing step from
 * running twice.
 */
using Prime31.StateKit;
using UnityEngine;

public class EnemyCodeMercenaryState_Tired : SKState<EnemyCodeMercenary>
{
    private bool isTired;

    private float elapsedTiredDuration;
    private float tiredDuration;

    public override void begin()
    {
        base.begin();

        tiredDuration = _context.maxTiredDuration;
        elapsedTiredDuration = 0;
        
        isTired = true;
    }

    public override void update(float deltaTime)
    {
        if (isTired)
        {
            // Time is counted with Time.deltaTime rather than the deltaTime passed in.
            elapsedTiredDuration += Time.deltaTime;
            
            if (elapsedTiredDuration > tiredDuration)
            {
                OnTiredFinished();
            }

            _context.movementSpeed = 0;
        }
    }

    public void OnTiredFinished()
    {
        isTired = false;
        elapsedTiredDuration = 0;
        _context.TriggerTiredness(false);
        _context.stateMachine.changeState<EnemyCodeMercenaryState_Hammer_AttackDecision>();
    }
}
