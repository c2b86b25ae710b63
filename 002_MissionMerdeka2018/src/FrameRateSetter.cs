/*
 * Sets Application.targetFrameRate to frameRate once, in Awake.
 */
using UnityEngine;

public class FrameRateSetter : MonoBehaviour
{
    public int frameRate = 60;

    private void Awake()
    {
        Application.targetFrameRate = frameRate;
    }
}
