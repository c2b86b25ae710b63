/*
 * Turns a touch inside a viewport region into an on-screen joystick and a normalized axis. Each
 * frame, Update first reads touches and tracks one finger by id from press through drag to
 * release. It then moves the origin and thumb visuals to the stored world positions. Positions are
 * kept in world space through the canvas camera, and the control radius is converted to world
 * units when a drag begins. With dynamicControl on, the origin follows the finger once the finger
 * passes the radius.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Linq;
using System;

public class VirtualJoystick : MonoBehaviour
{
	public Canvas canvas;
	public Transform origin;
	public Transform thumb;
	/// <summary>
	/// Region in viewport coordinates (0..1) where a touch may start the joystick.
	/// </summary>
	public Rect boundsInViewport;

	/// <summary>
	/// When true, the origin is dragged along once the finger moves past the control radius,
	/// instead of the thumb simply stopping at the rim.
	/// </summary>
	public bool dynamicControl = true;

	[Range(0, 1)]
	public float lowerDeadZone = 0.1f;
	[Range(0, 1)]
	public float upperDeadZone = 0.9f;

	/// <summary>
	/// Offset scaled by the control radius, so each component lies in -1..1, then shaped by
	/// inputCurve; zero while no drag is active.
	/// </summary>
	public Vector2 axis;
	public AnimationCurve inputCurve = AnimationCurve.Linear(0,0,1,1);

	public RectTransform boundsImage;

	/// <summary>
	/// Radius in units that ConvertToWorld scales to world space at the start of each drag.
	/// </summary>
	public float controlRange = 7.5f;

	#region Private
	private Vector3 startTouchPosition;
	private Vector3 currentTouchPosition;

	/// <summary>
	/// Set to -1 whenever the drag is released or the component is disabled.
	/// </summary>
	private int currentTouchId;

	private bool isDragging;

	private float worldControlRange;
	#endregion

	private void Update ()
	{
		ProcessTouchControl ();

		UpdateJoystick ();
	}

	private void OnDisable ()
	{
		// Clears the drag and output so a later re-enable neither resumes a stale drag nor reports
		// old input.
		isDragging = false;
		axis = Vector2.zero;

		currentTouchId = -1;

		ToggleJoystick (false);
	}

	#region Logics
	private void OnTouchDown (Vector3 screenPoint)
	{
		if (IsWithinBounds (screenPoint) == false)
			return;

		isDragging = true;
		startTouchPosition = ConvertScreenToWorldPoint (screenPoint);
		currentTouchPosition = startTouchPosition;

		// Recomputed at every touch down, so a changed controlRange takes effect at the next drag.
		worldControlRange = ConvertToWorld (controlRange);

		ToggleJoystick (true);
	}

	private void OnTouching (Vector3 screenPoint)
	{
		currentTouchPosition = ConvertScreenToWorldPoint (screenPoint);

		Vector3 deltaPosition = currentTouchPosition - startTouchPosition;
		Vector3 direction = deltaPosition.normalized;

		float touchDistance = deltaPosition.magnitude;
		if (dynamicControl) {
			// Distance past the radius: with radius 1 and the finger 1.5 away, the origin moves
			// 0.5 toward the finger, leaving the finger exactly on the rim.
			float extraDelta = touchDistance - worldControlRange;
			if (extraDelta < 0f) {
				extraDelta = 0f;
			}

			Vector3 move = extraDelta * direction;
			startTouchPosition += move;
		}

		// The thumb is placed at most one radius from the origin, along the finger's direction.
		currentTouchPosition = startTouchPosition + Mathf.Clamp (touchDistance, 0f, worldControlRange) * direction;
		// For example, radius 2 and offset (1, 0) give axis (0.5, 0) before the curve.
		axis = (Vector2)(currentTouchPosition - startTouchPosition) / worldControlRange;


		//Input curve
		axis.x = inputCurve.Evaluate (Mathf.Abs (axis.x)) * Mathf.Sign (axis.x);
		axis.y = inputCurve.Evaluate (Mathf.Abs (axis.y)) * Mathf.Sign (axis.y);
	}

	private void OnTouchUp ()
	{
		isDragging = false;
		axis = Vector2.zero;
		currentTouchId = -1;

		ToggleJoystick (false);
	}

	private void ProcessMouseControl ()
	{
		if (isDragging == false && Input.GetMouseButtonDown(0)) {
			OnTouchDown(Input.mousePosition);
		} else if (isDragging && Input.GetMouseButton(0)) {
			OnTouching(Input.mousePosition);
		} else if (isDragging && Input.GetMouseButtonUp(0)) {
			OnTouchUp();
		}
	}

	private void ProcessTouchControl ()
	{
		// When every finger has lifted, an active drag ends here.
		if (Input.touchCount <= 0) {
			if (isDragging)
				OnTouchUp ();
			return;
		}

		foreach (Touch t in Input.touches) {
			if(isDragging == false) {
				// Stationary and Moved also start a drag, so a finger already down when the
				// joystick becomes enabled is picked up; only the first such touch inside the region is taken.
				if(t.phase == TouchPhase.Began || t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved) {
					currentTouchId = t.fingerId;
					OnTouchDown(t.position);
					if(isDragging)
						return;
				}

				continue;
			}

			// Once dragging, only the tracked finger matters: Moved updates the stick, Ended or
			// Canceled releases it, and Stationary leaves it unchanged.
			if(currentTouchId == t.fingerId) {
				if(t.phase == TouchPhase.Moved)
					OnTouching(t.position);
				else if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
					OnTouchUp();
				
				return;
			}
		}
	}
	#endregion

	#region Update Visuals
	private void UpdateJoystick ()
	{
		//start touch position
		Vector2 startLocalPos = new Vector2 ();
		// Both visuals are placed every frame, even while hidden, by mapping world positions back
		// through the camera into this RectTransform's local space.
		Vector3 startScreenPos = canvas.worldCamera.WorldToScreenPoint (startTouchPosition);
		RectTransformUtility.ScreenPointToLocalPointInRectangle (transform as RectTransform, startScreenPos, canvas.worldCamera, out startLocalPos);
		origin.localPosition = startLocalPos;

		//current touch position
		Vector2 currentLocalPos = new Vector2 ();
		Vector3 currentScreenPos = canvas.worldCamera.WorldToScreenPoint (currentTouchPosition);
		RectTransformUtility.ScreenPointToLocalPointInRectangle (transform as RectTransform, currentScreenPos, canvas.worldCamera, out currentLocalPos);
		thumb.localPosition = currentLocalPos;
	}

	private void ToggleJoystick (bool visible)
	{
		origin.gameObject.SetActive (visible);
		thumb.gameObject.SetActive (visible);
	}
	#endregion

	#region ScreenPoint/ViewportPoint/WorldPoint conversion
	private bool IsWithinBounds (Vector2 screenPoint)
	{
		// Contains checks only the x and y of the viewport point.
		Vector3 viewPortPoint = canvas.worldCamera.ScreenToViewportPoint (screenPoint);

		return boundsInViewport.Contains (viewPortPoint);
	}

	private Vector2 ClampWithinBounds (Vector2 screenPoint)
	{
		Vector3 viewportPoint = canvas.worldCamera.ScreenToViewportPoint (screenPoint);
		viewportPoint.x = Mathf.Clamp (viewportPoint.x, boundsInViewport.xMin, boundsInViewport.xMax);
		viewportPoint.y = Mathf.Clamp (viewportPoint.y, boundsInViewport.yMin, boundsInViewport.yMax);

		return canvas.worldCamera.ViewportToScreenPoint (viewportPoint);
	}

	private void UpdateBoundsImage ()
	{
		if (boundsImage == null) {
			return;
		}

		// The screen's extent is measured in local units from the bottom-left and top-right
		// corners, then scaled by the region's size and position.
		Vector2 screenTopRight = new Vector2 (Screen.width, Screen.height);

		Vector2 localPoint = new Vector2 ();
		RectTransformUtility.ScreenPointToLocalPointInRectangle (transform as RectTransform, Vector2.zero, canvas.worldCamera, out localPoint);

		Vector2 localPoint2 = new Vector2 ();
		RectTransformUtility.ScreenPointToLocalPointInRectangle (transform as RectTransform, screenTopRight, canvas.worldCamera, out localPoint2);

		Vector2 size = localPoint2 - localPoint;

		Vector2 deltaSize = boundsImage.sizeDelta;
		deltaSize.x = size.x * boundsInViewport.width;
		deltaSize.y = size.y * boundsInViewport.height;

		boundsImage.sizeDelta = deltaSize;

		Vector3 localPos = new Vector3 ();
		localPos.x = size.x * boundsInViewport.x;
		localPos.y = size.y * boundsInViewport.y;

		// Subtracting half the size turns corner-relative coordinates into center-relative ones.
		boundsImage.localPosition = localPos - (Vector3)size / 2;
	}
	#endregion

	#region Conversion
	private float ConvertToWorld (float value)
	{
		// The world point of the viewport's top-right corner times 0.02; the smaller axis keeps
		// the radius equal in x and y. If the corner maps to (10, 6), the scale is min(0.2, 0.12)
		// = 0.12, so controlRange 7.5 becomes 0.9.
		Vector3 aux = ConvertViewToWorldPoint (Vector2.one) * 0.02f;

		float scale = Mathf.Min (aux.x, aux.y);

		return (value * scale);
	}

	private Vector3 ConvertViewToWorldPoint (Vector2 point)
	{
		// The z value is the camera's distance to the plane z = 0, so converted points lie on that
		// plane when the camera faces along +z.
		return canvas.worldCamera.ViewportToWorldPoint (new Vector3 (point.x, point.y, -canvas.worldCamera.transform.position.z));
	}

	private Vector3 ConvertScreenToWorldPoint (Vector2 point)
	{
		return canvas.worldCamera.ScreenToWorldPoint (new Vector3 (point.x, point.y, -canvas.worldCamera.transform.position.z));
	}
	#endregion
}
