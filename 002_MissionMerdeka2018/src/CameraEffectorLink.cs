/*
 * Keeps a list of the camera effectors acting on this object, with no duplicates. Type lookups
 * match the exact runtime type, so asking for an abstract base such as CameraTweenEffector yields
 * an empty list; a null list yields null.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraEffectorLink : MonoBehaviour
{
	public List<CameraEffector> effectors = new List<CameraEffector>();

	public void AddEffector(CameraEffector effector)
	{
		if (effectors == null)
		{
			effectors = new List<CameraEffector>();
		}

		if (!effectors.Contains(effector))
		{
			effectors.Add(effector);
		}
	}

	public void RemoveEffector(CameraEffector effector)
	{
		if (effectors != null)
		{
			effectors.Remove(effector);
		}
	}

	public List<CameraEffector> GetEffectors(Type effectorType)
	{
		if (effectors == null)
		{
			return null;
		}
		return effectors.Where(i => i.GetType() == effectorType).ToList();
	}


}
