/*
 * A switchable bridge whose body object is shown when activated and hidden otherwise, with a sound
 * played at the bridge on each activation. isOn exposes the same state through ISwitchable. Start
 * applies activateOnStart and sets the body texture's vertical tiling to match length.
 */
using UnityEngine;

public class EnergyBridge : MonoBehaviour, ISwitchable
{
    public Transform bridgeEnd;
    public Transform bridgeBody;
    public Renderer bridgeBodyRenderer;
    public float bridgeBodyTilingMultiplier = 1.0f;

    public AudioClip activationSound;

    public float length = 5f;
    public bool activateOnStart = true;

    private bool _isActivated = false;
    public bool isActivated
    {
        get
        {
            return _isActivated;
        }
        set
        {
            _isActivated = value;
            if (_isActivated)
            {
                bridgeBody.gameObject.SetActive(true);
            }
            else
            {
                bridgeBody.gameObject.SetActive(false);
            }
            // The sound plays whenever true is assigned, even if the bridge was already active.
            if (_isActivated && activationSound != null)
            {
                AudioManager.PlaySoundAtPoint(activationSound, transform.position);
            }
        }
    }

    public bool isOn
    {
        get
        {
            return isActivated;
        }
        set
        {
            isActivated = value;
        }
    }

    private void Start()
    {
        isActivated = activateOnStart;
        InitializeBridgeBodyRenderer();
    }

    private void InitializeBridgeBodyRenderer()
    {
        // Tiling y is length times the multiplier, so length 5 with multiplier 1.0 gives 5 texture
        // repeats along the body.
        Vector2 scale = bridgeBodyRenderer.material.mainTextureScale;
        scale.y = length * bridgeBodyTilingMultiplier;
        bridgeBodyRenderer.material.mainTextureScale = scale;
    }

    private void OnLengthChanged()
    {
        // Scales the body along local z to length and moves the end piece out to z = length.
        Vector3 scale = Vector3.one;
        scale.z = length;
        bridgeBody.localScale = scale;

        bridgeEnd.localPosition = new Vector3(0, 0, length);
    }
}
