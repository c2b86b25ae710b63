/*
 * An interactable portal that unlocks a gadget. Start loads the gadget's info, activates the
 * portal and shows the gadget icon on the hologram. Only a player whose characterId matches the
 * gadget's may interact. Interacting plays the gadget unlock event for this gadget and portal,
 * then requests the optional dialog, the gadget menu tutorial and the optional tutorial.
 */
using UnityEngine;

public class GadgetPortal : GenericInterctableObject
{
    const string GadgetUnlockEventName = "GadgetUnlockEvent";
    const string DialogEventName = "DialogEvent";
    const string TutorialEventName = "TutorialEvent";

    public Animator animator;
    public Renderer gadgetHologramRenderer;
    public GadgetId gadgetId;
    public string subsequentDialogName;
    public string subsequentTutorialName;
    public Door doorExit;
    public GameObject unlockEffect;

    GadgetInfo gadgetInfo;
    bool isActivated;

    private void Start()
    {
        gadgetInfo = GadgetInfoManager.GetGadgetInfo(gadgetId);

        ToggleActiveState(true);

        // Renderer.material gives this portal its own material instance, so the icon texture does
        // not change other renderers sharing the material.
        gadgetHologramRenderer.material.mainTexture = GadgetInfoManager.LoadGadgetIcon(gadgetId).texture;
    }

    public void TriggerUnlockEffect()
    {
        animator.Play("Unlock");
        if (unlockEffect != null)
        {
            unlockEffect.SetActive(true);
        }
    }

    public void ToggleActiveState(bool active)
    {
        isActivated = active;
        animator.SetBool("isActivated", isActivated);
    }

    public override bool CanInteract(InteractableObjectHandler handler)
    {
        if (!isActivated) return false;

        if (handler == null || handler.playerEntity == null) return false;
        if (gadgetInfo.characterId != handler.playerEntity.characterId) return false;

        return base.CanInteract(handler);
    }

    public override void OnInteractionButtonDown()
    {
        base.OnInteractionButtonDown();

        Singleton<GameEventManager>.instance.PlayEvent(GadgetUnlockEventName,
            (GameEventObject eventObject) =>
        {
            GadgetUnlockEvent gadgetUnlockEvent = (GadgetUnlockEvent)eventObject;
            gadgetUnlockEvent.gadgetId = gadgetId;
            gadgetUnlockEvent.gadgetPortal = this;
        }, false);

        if (!string.IsNullOrEmpty(subsequentDialogName))
        {
            GenericGameEventPlayer.PlayDialogEvent(subsequentDialogName);
        }

        GenericGameEventPlayer.PlayGadgetMenuTutorialEvent();

        if (!string.IsNullOrEmpty(subsequentTutorialName))
        {
            GenericGameEventPlayer.PlayTutorialEvent(subsequentTutorialName);
        }
    }
}
