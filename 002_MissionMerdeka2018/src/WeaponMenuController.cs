/*
 * Drives a pause-time weapon menu built like the gadget menu, with a ring of GadgetMenuItem
 * entries for the selected character, GadgetSlot drop targets and a drag icon. Opening the view
 * rebuilds the ring only when the character changed or no ring exists yet. It then refreshes lock
 * states from saved data and slot icons, hides the menu button and pauses the game; closing
 * restores the button and resumes. It draws no connector line and does not consult temporary
 * unlocks. StartDrag, UpdateDrag and EndDrag share the selection and drag-icon state, and
 * OnGadgetSlotUpdated resyncs the other slots, equipped marks and the virtual pad.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponMenuController : UIViewController
{
    public RectTransform panel;
    public GadgetMenuDragIcon gadgetMenuDragIcon;
    public GadgetMenuItem menuItemPrefab;
    public Transform menuItemContainer;
    public float itemRingRadius = 10f;
    public float itemRingAngleOffset;
    public GadgetSlot[] gadgetSlots;
    public GameObject gadgetMenuButton;

    private List<GadgetMenuItem> menuItems;

    private GadgetMenuItem selectedMenuItem;

    private CharacterId currentCharacterId;

    protected override void ActivateView()
    {
        base.ActivateView();

        CharacterId selectedCharacterId = PlayerCharactersManager.instance.selectedPlayer.characterId;

        bool characterIdChanged = currentCharacterId != selectedCharacterId;
        currentCharacterId = selectedCharacterId;

        // menuItems is null before the first opening, so the ring is built then whatever
        // currentCharacterId held.
        if (menuItems == null || characterIdChanged)
        {
            GenerateMenuItems();
        }

        UpdateMenuItemsLockStatus();

        for (int i = 0; i < gadgetSlots.Length; i++)
        {
            gadgetSlots[i].UpdateImageIcon();
        }

        gadgetMenuButton.SetActive(false);

        GameManager.instance.PauseGame();
    }

    protected override void DeactivateView()
    {
        base.DeactivateView();

        gadgetMenuButton.SetActive(true);

        GameManager.instance.ResumeGame();
    }

    void GenerateMenuItems()
    {
        // Existing items are destroyed and the list cleared before rebuilding for the new
        // character.
        if (menuItems != null)
        {
            for (int i = 0; i < menuItems.Count; i++)
            {
                Destroy(menuItems[i].gameObject);
            }
            menuItems.Clear();
        }
        else
        {
            menuItems = new List<GadgetMenuItem>();
        }

        List<GadgetInfo> playerGadgetInfoList = GadgetInfoManager.GetPlayerGadgetInfo(currentCharacterId);
        // A null or empty gadget list leaves the ring empty.
        if (playerGadgetInfoList != null && playerGadgetInfoList.Count > 0)
        {
            for (int i = 0; i < playerGadgetInfoList.Count; i++)
            {
                GadgetInfo gadgetInfo = playerGadgetInfoList[i];
                GadgetMenuItem menuItem = Instantiate<GadgetMenuItem>(menuItemPrefab);
                menuItem.Initialize(gadgetInfo.id);
                menuItems.Add(menuItem);
                menuItem.transform.SetParent(menuItemContainer, false);

                Vector3 localPosition = new Vector3();

                const float PI_2 = 2f * Mathf.PI;
                // The spacing is 360° divided by the item count, plus itemRingAngleOffset. For
                // example, 3 items with offset 0 sit at 0°, 120° and 240°, with the first at
                // (itemRingRadius, 0).
                float angle = (PI_2) / playerGadgetInfoList.Count * i + itemRingAngleOffset * Mathf.Deg2Rad;
                localPosition.x = Mathf.Cos(angle) * itemRingRadius;
                localPosition.y = Mathf.Sin(angle) * itemRingRadius;

                menuItem.transform.localPosition = localPosition;
            }
        }
    }

    void UpdateMenuItemsLockStatus()
    {
        GameData gameData = GameDataManager.gameData;
        for (int i = 0; i < menuItems.Count; i++)
        {
            GadgetId gadgetId = menuItems[i].gadgetId;
            // Only saved progress decides the lock state here.
            bool unlocked = gameData.IsGadgetUnlocked(gadgetId);
            menuItems[i].isLocked = !unlocked;
        }
    }

    public void StartDrag(GadgetMenuItem selectedMenuItem, UnityEngine.EventSystems.PointerEventData eventData)
    {
        this.selectedMenuItem = selectedMenuItem;
        selectedMenuItem.isSelected = true;
        // Deselects every other item so only one stays selected.
        for (int i = 0; i < menuItems.Count; i++)
        {
            if (menuItems[i] != selectedMenuItem)
            {
                menuItems[i].isSelected = false;
            }
        }
        gadgetMenuDragIcon.gameObject.SetActive(true);
        gadgetMenuDragIcon.imageIcon.sprite = selectedMenuItem.imageIcon.sprite;
        UpdateDrag(eventData);
    }

    public void UpdateDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // An inactive drag icon means no drag is in progress, so moves are ignored.
        if (!gadgetMenuDragIcon.gameObject.activeInHierarchy)
        {
            return;
        }

        Vector3 globalMousePos = new Vector3();
        // Maps the pointer onto the panel's plane. On failure, the icon keeps its last position.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(panel, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            gadgetMenuDragIcon.transform.position = globalMousePos;
        }
    }

    public void EndDrag()
    {
        gadgetMenuDragIcon.gameObject.SetActive(false);

        if (selectedMenuItem != null)
        {
            // Clearing the selection tweens the item back to normal scale.
            selectedMenuItem.isSelected = false;
            selectedMenuItem = null;
        }
    }

    public void OnGadgetSlotUpdated(GadgetSlot updatedGadgetSlot)
    {
        for (int i = 0; i < gadgetSlots.Length; i++)
        {
            // The slot that changed has already refreshed itself.
            if (gadgetSlots[i] != updatedGadgetSlot)
            {
                gadgetSlots[i].UpdateImageIcon();
            }
        }
        for (int i = 0; i < menuItems.Count; i++)
        {
            // Recomputes every equipped mark, since one drop can displace a gadget shown as
            // equipped elsewhere.
            menuItems[i].isEquipped = PlayerCharactersManager.instance.selectedPlayer.playerActionController.IsEquipped(menuItems[i].gadgetId);
        }
        VirtualPadController.instance.UpdateGadgetButtons();
    }

    void OnApplicationFocus(bool focus)
    {
        // Ends any drag when the application loses focus, hiding the icon and clearing the
        // selection.
        if (!focus)
        {
            EndDrag();
        }
    }
}
