/*
 * Shows a destination counter's count as text, polling it every frame but redrawing only when the
 * whole-number count changes. When the count equals the maximum it shows counterMaxDisplayString
 * instead of the formatted "count/max" text, for example "12/30" or "FULL".
 */
using UnityEngine;
using UnityEngine.UI;

namespace MissionELLATEC2018
{
    
    public class DestinationCounterDisplay : MonoBehaviour
    {
        [SerializeField]
        private DestinationCounter destinationCounter;

        [SerializeField]
        private Text textCounter;

        [SerializeField]
        private string counterStringFormat = "{0}/{1}";

        [SerializeField]
        private string counterMaxDisplayString = "FULL";


        /// <summary>
        /// Starting at -1 makes the first frame always draw, since the count starts from 0 and
        /// rises from there.
        /// </summary>
        private int previousCounterValue = -1;

        void Update()
        {
            // Both values are truncated to whole numbers, so 12.0 shows as 12.
            int counter = (int)destinationCounter.counter;

            if (counter != previousCounterValue)
            {
                previousCounterValue = counter;

                int maxCounter = (int)destinationCounter.maxCounter;

                if (counter == maxCounter)
                {
                    textCounter.text = counterMaxDisplayString;
                }
                else
                {
                    textCounter.text = string.Format(counterStringFormat, counter, maxCounter);
                }
            }
        }
    }
}
