/*
 * Rotates this object by a fixed Euler step in local space every rotateInterval seconds, forever.
 * With the defaults it turns 90 degrees about y each second, completing a full turn in four
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurretRotate : MonoBehaviour
{
    public float rotateAngleX;
    public float rotateAngleZ;
    public float rotateInterval = 1;
    public float rotateAngleY = 90;

    private void Start()
    {
        StartCoroutine(TimeRotation());
    }

    private IEnumerator TimeRotation()
    {
        while (true)
        {
            transform.Rotate(rotateAngleX, rotateAngleY, rotateAngleZ);
            yield return new WaitForSeconds(rotateInterval);
        }
    }
}
