/*
 * At start, creates one UILineRenderer per configured path under a container. Each renderer gets
 * the world positions of its path's child transforms, flattened to 2D on the chosen plane. Paths
 * without a points group are skipped, and points keep their child order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class UILinePathRenderer : MonoBehaviour
{
	public List<LinePath>		pathsList;
	public UILineRenderer		lineRendererPrefab;
	public Transform			lineRendererContainer;
	public PathPlane			pathPlane;

	private List<UILineRenderer>	lineRenderers = new List<UILineRenderer>();

	private void Start()
	{
		for(int a=0; a<pathsList.Count; a++)
		{
			LinePath	linePath = pathsList[a];
			if(linePath.pointsGroup == null)
				continue;

			UILineRenderer	lineRenderer = Instantiate(lineRendererPrefab);
			lineRenderers.Add(lineRenderer);

			Transform	lineRendererTransform = lineRenderer.transform;
			// SetParent keeps the world position, so local position, rotation and scale are reset
			// afterwards to place the renderer at the container's origin.
			lineRendererTransform.SetParent(lineRendererContainer);
			lineRendererTransform.localPosition = Vector3.zero;
			lineRendererTransform.localRotation = Quaternion.identity;
			lineRendererTransform.localScale = Vector3.one;
			lineRenderer.gameObject.SetActive(true);

			List<Vector2>	points = new List<Vector2>();
			for(int p=0; p<linePath.pointsGroup.childCount; p++)
			{
				Transform	point = linePath.pointsGroup.GetChild(p);
				if(point == null)
					continue;

				// World positions are used as they are and are not converted into the renderer's
				// local space.
				Vector3		position = point.position;
				Vector2		vectorPosition = new Vector2();

				// A point at (3, 5, 7) becomes (3, 5) on XY, (3, 7) on XZ and (7, 5) on ZY.
				if(pathPlane == PathPlane.XY)
				{
					vectorPosition = new Vector2(position.x, position.y);
				}
				else if(pathPlane == PathPlane.XZ)
				{
					vectorPosition = new Vector2(position.x, position.z);
				}
				else if(pathPlane == PathPlane.ZY)
				{
					vectorPosition = new Vector2(position.z, position.y);
				}

				points.Add(vectorPosition);
			}

			lineRenderer.Points = points.ToArray();
		}
	}

	/// <summary>
	/// Serializable so paths can be edited as entries of the inspector list.
	/// </summary>
	[System.Serializable]
	public class LinePath
	{
		public Transform	pointsGroup;
	}

	public enum PathPlane
	{
		XY,
		XZ,
		ZY
	}
}
