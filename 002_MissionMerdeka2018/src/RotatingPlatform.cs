/*
 * Rotates by angle degrees per second of GameTime about axis while autoRotate is set, and rotates
 * passengers the same amount about the platform's position.
 */
using UnityEngine;

public class RotatingPlatform : ObjectCarrier 
{
    public Vector3 axis;
    public float angle;

    public bool autoRotate = true;

    void Update()
    {
        if(autoRotate)
        {
            float t = GameTime.deltaTime;
            transform.Rotate(axis, angle * t);
            for(int i = 0; i < passengers.Count; i++)
            {
                if(passengers[i] == null)
                {
                    passengers.RemoveAt(i);
                    i--;
                    continue;
                }

                passengers[i].transform.RotateAround(transform.position, axis, angle * t);
            }
        }
    }
}
