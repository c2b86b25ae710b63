/*
 * Adapts a SimpleJoystick to JoystickAdapter. The axis is read from the joystick's horizontal and
 * vertical values, dynamic control maps to its moving base, and enabling or disabling the adapter
 * switches the joystick on or off. Disabling also resets the axes and hides the joystick.
 */
using UnityEngine;

namespace CnControls
{
	public class SimpleJoystickAdapter : global::JoystickAdapter
	{
		public SimpleJoystick simpleJoystick;

		// Modify MovementRange dynamically according to joystick sensitivity setting
		public float sensitivityRangeMin = 20F;
		public float sensitivityRangeMax = 80F;

		public override bool dynamicControl
		{
			get { return simpleJoystick.MoveBase; }
			set { simpleJoystick.MoveBase = value; }
		}

		public override Vector2 GetAxis()
		{
			return new Vector2(simpleJoystick.HorizontalAxis.Value, simpleJoystick.VerticalAxis.Value);
		}

		public override void SetSensitivity(float value)
		{            
			float movementRange = global::MathHelper.Map(value, 0f, 1f, sensitivityRangeMin, sensitivityRangeMax);
			// Subtracting from min + max mirrors the mapped value within the range; with the
			// defaults 20 and 80, a mapped 35 becomes a movement range of 65.
			simpleJoystick.MovementRange = (sensitivityRangeMin + sensitivityRangeMax) - movementRange;
		}

		protected override void OnEnable()
		{
			simpleJoystick.enabled = true;
		}

		protected override void OnDisable()
		{
			simpleJoystick.enabled = false;
			simpleJoystick.ResetAxis();
			simpleJoystick.Hide(true);
		} 
	}
}
