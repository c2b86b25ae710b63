/*
 * Points the assigned canvas's world camera at the scene's main camera on start.
 */
using UnityEngine;

public class AssignWorldCanvasMainCamera : MonoBehaviour {
	public Canvas canvas;
	
	public void Start () {
		canvas.worldCamera = Camera.main;
	}
}
