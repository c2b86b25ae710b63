/*
 * Each frame, while moveImmediately is true, sets the attached Rigidbody's velocity to
 * directionForce.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
public class AutoFalling : MonoBehaviour
{
    public Vector3 directionForce;
    public bool moveImmediately;

	Rigidbody rb;
	
	void Awake () {
		rb = GetComponent<Rigidbody>();
	}
	

	// Update is called once per frame
	void Update () {
        if( !moveImmediately){return;}
        // Velocity is replaced rather than added to, so the speed stays fixed.
        rb.velocity = directionForce;
	}
}
