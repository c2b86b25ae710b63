/*
 * Abstract base for joystick input. Subclasses supply the axis vector, the dynamic-control flag,
 * sensitivity and their own enable/disable handling.
 */
using UnityEngine;

public abstract class JoystickAdapter : MonoBehaviour
{
	public abstract Vector2 GetAxis();
	public abstract bool dynamicControl { get; set; }
	public abstract void SetSensitivity(float value);
	protected abstract void OnEnable();
	protected abstract void OnDisable();
}
