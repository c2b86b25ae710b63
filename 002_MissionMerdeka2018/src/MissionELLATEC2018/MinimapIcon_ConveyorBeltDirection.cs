/*
 * Turns and shows a minimap arrow for a conveyor belt. The arrow is visible only while the belt is
 * on, and its x scale is flipped to match the sign of direction times speed. The belt comes from
 * the minimap object passed to Initialize, which must be a MinimapObject_ConveyorBeltDirection or
 * the cast throws.
 */
using UnityEngine;

namespace MissionELLATEC2018
{
    
    public class MinimapIcon_ConveyorBeltDirection : MinimapIcon
    {
        public Transform iconDirection;

        private ConveyorBelt conveyorBelt;

        /// <summary>
        /// Starts at 0, which no sign equals, so the first Update always sets the scale.
        /// </summary>
        private int previousDirectionSign;

        public override void Initialize(MinimapObject minimapObject)
        {
            base.Initialize(minimapObject);

            conveyorBelt = ((MinimapObject_ConveyorBeltDirection)minimapObject).conveyorBelt;
        }

        private void Update()
        {
            if (conveyorBelt == null) return;

            //Toggle direction icon.
            iconDirection.gameObject.SetActive(conveyorBelt.isOn);

            //Update the direction on change.
            int directionSign = (int)Mathf.Sign((int)conveyorBelt.direction * conveyorBelt.speed);
            // If the direction converts to -1 and speed is 2, the product is -2 and the sign is
            // -1, so the x scale becomes -1 and the arrow is mirrored. Mathf.Sign returns 1 for 0.
            if (directionSign != previousDirectionSign)
            {
                previousDirectionSign = directionSign;

                iconDirection.localScale = new Vector3(directionSign, 1f, 1f);
            }
        }
    }
}
