/*
 * Serializable base class for the per-level stats types of each gadget.
 */
using UnityEngine;


[System.Serializable]
public partial class LevelStats
{
	public string dummyString;
}
