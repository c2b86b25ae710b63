/*
 * On-screen gadget button that shows the icon of the gadget equipped at gadgetIndex on the
 * selected player, plus a radial cooldown fill. Once a sprite is set through SetCustomIconImage,
 * UpdateImageIcon leaves the icon alone from then on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GadgetButton : VirtualButton
{
    public int gadgetIndex;
    public Image imageIcon;
    public Image imageCooldownSlider;

    public bool useCustomIconImage;

    protected float _cooldownCountdownProgress;
    public float cooldownCountdownProgress
    {
        get
        {
            return _cooldownCountdownProgress;
        }
        set
        {
            // Clamped to 0–1. The fill image is hidden on reaching 0 and shown on reaching 1.
            // Values in between only change fillAmount and keep its current visibility: a
            // countdown from 1 to 0 shows it at the start and hides it at the end.
            _cooldownCountdownProgress = Mathf.Clamp01(value);
            if (imageCooldownSlider != null)
            {
                if (_cooldownCountdownProgress <= 0f)
                {
                    imageCooldownSlider.gameObject.SetActive(false);
                }
                if (_cooldownCountdownProgress >= 1f)
                {
                    imageCooldownSlider.gameObject.SetActive(true);
                }
                imageCooldownSlider.fillAmount = _cooldownCountdownProgress;
            }
        }
    }

    IEnumerator Start()
    {
        // Waits one fixed-update step before reading the equipped gadget.
        yield return new WaitForFixedUpdate();
        UpdateImageIcon();
    }

    public void UpdateImageIcon()
    {
        if (useCustomIconImage)
        {
            return;
        }

        PlayerEntity player = Singleton<PlayerCharactersManager>.instance.selectedPlayer;

        GadgetId gadgetId = GadgetId.Undefined;
        if (player != null)
        {
            Gadget gadget = player.actionController.GetEquippedGadget(gadgetIndex);
            if (gadget != null)
            {
                gadgetId = gadget.gadgetId;
            }
        }
        // No player, no gadget in the slot, or a gadget with the Undefined id all hide the icon.
        if (gadgetId == GadgetId.Undefined)
        {
            imageIcon.gameObject.SetActive(false);
        }
        else
        {
            imageIcon.gameObject.SetActive(true);
            imageIcon.sprite = GadgetInfoManager.LoadGadgetIcon(gadgetId);
        }
    }

    public void SetCustomIconImage(Sprite sprite)
    {
        useCustomIconImage = true;
        imageIcon.sprite = sprite;
        imageIcon.gameObject.SetActive(true);
    }
}
