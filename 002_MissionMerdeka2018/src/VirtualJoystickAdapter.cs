/*
 * Exposes a VirtualJoystick through the JoystickAdapter interface. It passes the axis and
 * dynamic-control setting straight through, enables and disables the joystick together with the
 * adapter, and turns a 0..1 sensitivity into a control radius.
 */
using UnityEngine;

public class VirtualJoystickAdapter : JoystickAdapter
{
	public VirtualJoystick virtualJoystick;

	public float controlRangeMin = 2.5f;
	public float controlRangeMax = 12.5f;

	public override bool dynamicControl {
		get {
			return virtualJoystick.dynamicControl;
		}
		set {
			virtualJoystick.dynamicControl = value;
		}
	}

	public override Vector2 GetAxis ()
	{
		return virtualJoystick.axis;
	}

	public override void SetSensitivity (float value)
	{
		float converted = MathHelper.Map (value, 0f, 1f, controlRangeMin, controlRangeMax);
		// Reflects the mapped value within the range, so a higher mapped value gives a smaller
		// radius; with the defaults, a mapped 5 becomes 15 - 5 = 10.
		virtualJoystick.controlRange = (controlRangeMin + controlRangeMax) - converted;
	}

	protected override void OnEnable ()
	{
		virtualJoystick.enabled = true;
	}

	protected override void OnDisable ()
	{
		virtualJoystick.enabled = false;
	}
}
