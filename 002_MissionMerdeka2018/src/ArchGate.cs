/*
 * Lays out a three-part gate from one width value: the side panels sit at minus and plus half the
 * width on local X, and the center panel's X scale equals the width.
 */
using UnityEngine;

public class ArchGate : MonoBehaviour
{
	public Transform panelLeft;
	public Transform panelRight;
	public Transform panelCenter;

	[Range(1f, 100f)]
	public float width = 1f;

	/// <summary>
	/// Example: a width of 4 puts the panels at x -2 and x 2 and gives the center an X scale of 4.
	/// Unassigned panels are skipped.
	/// </summary>
	private void OnWidthChanged()
	{
		if (panelLeft != null)
		{
			panelLeft.localPosition = new Vector3(-width / 2f, 0f, 0f);
		}

		if (panelRight != null)
		{
			panelRight.localPosition = new Vector3(width / 2f, 0f, 0f);
		}

		if (panelCenter != null)
		{
			var scale = panelCenter.localScale;
			scale.x = width;

			panelCenter.localScale = scale;
		}
	}
}
