/*
 * Counts exam-paper props entering this trigger, up to maxCounter. The count reaching maxCounter
 * marks this room full, asks WinLoseCounter to check every room, and fires maxCounterReached. The
 * count reaching counterEvent fires counterReached and advances the SwitchManager phase, only
 * once. Every accepted prop is recycled and scored, even after the room is full.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MissionELLATEC2018
{
    
    public class DestinationCounter : MonoBehaviour
    {
        public float counter;
        public float maxCounter = 30f;
        public float counterEvent;
        public bool maxReached;
        public bool phaseTriggered;

        public EntityValidator entityValidator;
        public WinLoseCounter victoryCondition;
        public SwitchManager switchManagers;

        public UnityEvent counterReached;
        public UnityEvent maxCounterReached;


        /// <summary>
        /// Colliders without an ExamPaperProp are ignored, and the validator check applies only
        /// when one is assigned.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            var examPaperProp = other.GetComponent<ExamPaperProp>();

            if (examPaperProp == null) return;


            if (entityValidator != null)
            {
                if (!entityValidator.IsValidEntity(other.gameObject)) return;
            }

            // The count rises by 1 per paper, so the equality test hits only for a whole
            // maxCounter such as 30. Papers arriving after that are not counted.
            if (counter < maxCounter)
            {
                counter++;

                if (counter == maxCounter)
                {
                    // maxReached must be set before FinalRoomChecker, because that check reads it
                    // for every room, this one included.
                    maxReached = true;

                    victoryCondition.FinalRoomChecker();

                    MaxCounterReached();
                }
            }


            examPaperProp.OnReachedDestination();

            // phaseTriggered limits this to one phase step per counter. A counterEvent of 0
            // triggers on the first paper.
            if (counter >= counterEvent && !phaseTriggered)
            {
                CounterReached();

                PhaseCounter();

                phaseTriggered = true;
            }

        }

        private void MaxCounterReached() => maxCounterReached.Invoke();

        private void CounterReached() => counterReached.Invoke();

        public void PhaseCounter()
        {
            switchManagers.switchManagerPhaseCounter++;
        }
    }
}
