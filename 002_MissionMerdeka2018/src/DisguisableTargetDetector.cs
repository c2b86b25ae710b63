/*
 * Accepts a target only when it carries an IDisguisable component whose isDisguisable is true.
 */
using UnityEngine;

public class DisguisableTargetDetector : PlayerTargetDetector
{
	public override bool IsValidTarget(Transform target)
	{
		IDisguisable disguisable = target.GetComponent<IDisguisable> ();
		if (disguisable == null || !disguisable.isDisguisable) {
			return false;
		}

		return true;
	}
}
