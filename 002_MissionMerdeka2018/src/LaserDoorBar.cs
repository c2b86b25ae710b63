/*
 * A bar that turns off its blocking collider and hides its laser line when opened, and turns both
 * back on when closed.
 */
using UnityEngine;

public class LaserDoorBar : MonoBehaviour
{
    public Collider barCollider;
    public GameObject laserLine;

    private bool _isOpened;

    public bool isOpened
    {
        get
        {
            return _isOpened;
        }

        set
        {
            _isOpened = value;

            barCollider.enabled = !_isOpened;
            laserLine.SetActive(!_isOpened);
        }
    }
}
