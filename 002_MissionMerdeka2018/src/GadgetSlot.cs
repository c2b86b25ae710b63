/*
 * Drop target for one equipment slot at gadgetIndex. It shows the selected player's gadget in that
 * slot and equips an unlocked GadgetMenuItem dropped onto it. After equipping, it refreshes its
 * own icon and then asks GadgetMenuController to refresh the rest.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GadgetSlot : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    public GadgetId gadgetId
    {
        get;
        private set;
    }

    public int gadgetIndex;
    public Image imageIcon;
    public AudioClip equipSound;

    public void UpdateImageIcon()
    {
        Gadget gadget = PlayerCharactersManager.instance.selectedPlayer.playerActionController.GetEquippedGadget(gadgetIndex);
        // An empty slot hides the icon.
        if (gadget == null)
        {
            imageIcon.gameObject.SetActive(false);
        }
        else
        {
            imageIcon.gameObject.SetActive(true);
            imageIcon.sprite = GadgetInfoManager.LoadGadgetIcon(gadget.gadgetId);
        }
    }

    #region Interfaces

    public void OnDrop(PointerEventData eventData)
    {
        // pointerDrag is the object being dragged. Dropping anything other than an unlocked
        // GadgetMenuItem changes nothing.
        if (eventData.pointerDrag != null)
        {
            GadgetId? newEquippedGadgetId = null;
            GadgetMenuItem dragGadgetMenuItem = eventData.pointerDrag.GetComponent<GadgetMenuItem>();
            if (dragGadgetMenuItem != null && !dragGadgetMenuItem.isLocked)
            {
                newEquippedGadgetId = dragGadgetMenuItem.gadgetId;
            }

            if (newEquippedGadgetId != null)
            {
                // Equips first so that the icon refresh and the controller's pass both read the
                // new equipment.
                PlayerCharactersManager.instance.selectedPlayer.playerActionController.EquipGadget(newEquippedGadgetId.Value, gadgetIndex);
                UpdateImageIcon();
                GadgetMenuController.instance.OnGadgetSlotUpdated(this);

                AudioManager.PlaySoundOneShot(equipSound);
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    #endregion
}
