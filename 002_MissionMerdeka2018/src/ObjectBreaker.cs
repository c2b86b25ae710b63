/*
 * Breaks breakable objects entering this trigger when its level reaches theirs, then raises an
 * event with their collider.
 */
using System;
using UnityEngine;

public class ObjectBreaker : MonoBehaviour
{
	public int level = 1;

	public event Action<Collider> BreakObjectEvent;

	private void OnTriggerEnter(Collider otherCollider)
	{
		IBreakableObject component = otherCollider.GetComponent<IBreakableObject>();
		// Equal levels still break: level 2 breaks level 2, not level 3.
		if (component != null && this.level >= component.level)
		{
			component.Break(base.gameObject);
			if (this.BreakObjectEvent != null)
			{
				this.BreakObjectEvent(otherCollider);
			}
		}
	}
}
