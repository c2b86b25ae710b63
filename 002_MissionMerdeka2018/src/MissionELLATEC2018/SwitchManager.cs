using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace MissionELLATEC2018
{
    
    public class SwitchManager : MonoBehaviour
    {
        //Timer for switch to flip
        public FloatRange timer;

        public int switchManagerPhaseCounter;

        //referencing the destination counter to know how many switch to flip
        public DestinationCounter[] counterReachedChecking;

        //referencing switch object group
        public SwitchableObjectGroup[] switchableObjects;

        public UnityEvent displaySwitchMessage;


        //start the switch flip
        private void Start()
        {
            StartCoroutine(SwitchFlip());
        }

        /// <summary>
        /// Flips switches at intervals drawn from timer until the phase counter reaches 4; each
        /// phase widens the pool of switch groups.
        /// </summary>
        private IEnumerator SwitchFlip()
        {
            // Phase 4 or more stops the loop for good; it is not restarted if the counter later
            // drops.
            while (switchManagerPhaseCounter < 4)
            {
                yield return new WaitForSeconds(timer);

                //if destination 1 is not max
                if (switchManagerPhaseCounter <= 0)
                {
                    switchableObjects[0].ToggleOnOff();
                    SwitchFlipDisplayMessage();

                    //if destination 1 is max and destination 2 is not max
                }
                else if (switchManagerPhaseCounter == 1)
                {
                    // Random.Range with ints excludes the upper bound, so this picks group 0 or 1;
                    // switchableObjects needs at least 7 entries for phase 3.
                    switchableObjects[Random.Range(0, 2)].ToggleOnOff();
                    SwitchFlipDisplayMessage();

                    //if destination 2 is max and destination 3 is not max
                }
                else if (switchManagerPhaseCounter == 2)
                {
                    switchableObjects[Random.Range(0, 5)].ToggleOnOff();
                    SwitchFlipDisplayMessage();

                    //if destination 3 is max
                }
                else if (switchManagerPhaseCounter == 3)
                {
                    switchableObjects[Random.Range(0, 7)].ToggleOnOff();
                    SwitchFlipDisplayMessage();
                }
            }
        }

        /// <summary>
        /// Changing the range affects the next wait, not the one already running.
        /// </summary>
        public void ChangeIntervalMin(float f)
        {
            timer.min = f;
        }

        public void ChangeIntervalMax(float f)
        {
            timer.max = f;
        }

        public void SwitchFlipDisplayMessage()
        {
            displaySwitchMessage.Invoke();
        }
    }
}
