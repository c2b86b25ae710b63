/*
 * Drives the pause-time gadget menu: a ring of GadgetMenuItem icons for the selected character
 * that the player drags onto GadgetSlot targets to equip. Opening the view rebuilds the ring only
 * when the character changed or no ring exists yet. It then refreshes lock states and slot icons,
 * hides the menu button and pauses the game; closing restores the button and resumes. Items report
 * drag begin, move and end here, which drives a shared drag icon. A slot that receives a drop
 * calls OnGadgetSlotUpdated, and a static list of temporarily unlocked gadgets, shared by all
 * instances, counts as unlocked alongside saved progress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class GadgetMenuController : UIViewSingleton<GadgetMenuController>
{
    public RectTransform panel;
    public GadgetMenuDragIcon gadgetMenuDragIcon;
    public GadgetMenuItem menuItemPrefab;
    public Transform menuItemContainer;
    public float itemRingRadius = 10f;
    public float itemRingAngleOffset;
    public UILineRenderer connector;
    public GadgetSlot[] gadgetSlots;
    public GameObject gadgetMenuButton;

    private List<GadgetMenuItem> menuItems;

    private GadgetMenuItem selectedMenuItem;

    private CharacterId currentCharacterId;

    private void OnDestroy()
    {
        // The static list outlives this object, so destroying the menu empties it.
        if (temporaryUnlockedGadgets != null)
        {
            temporaryUnlockedGadgets.Clear();
        }
    }

    protected override void ActivateView()
    {
        base.ActivateView();

        CharacterId selectedCharacterId = PlayerCharactersManager.instance.selectedPlayer.characterId;

        bool characterIdChanged = currentCharacterId != selectedCharacterId;
        currentCharacterId = selectedCharacterId;

        // menuItems is null on the first opening, which forces a build whatever default value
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
        // Old items are destroyed and the list is reused, so a rebuild leaves no items from the
        // previous character.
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
                // Items are spread evenly round the circle, starting at itemRingAngleOffset
                // degrees. For example, 4 items with offset 90 sit at 90°, 180°, 270° and 360°,
                // with the first at (0, itemRingRadius).
                float angle = (PI_2) / playerGadgetInfoList.Count * i + itemRingAngleOffset * Mathf.Deg2Rad;
                localPosition.x = Mathf.Cos(angle) * itemRingRadius;
                localPosition.y = Mathf.Sin(angle) * itemRingRadius;

                menuItem.transform.localPosition = localPosition;
            }
        }

        if (connector != null)
        {
            if (menuItems.Count > 1)
            {
                connector.gameObject.SetActive(true);
                // One extra point repeats the first so the line closes into a loop.
                connector.Points = new Vector2[menuItems.Count + 1];
                for (int i = 0; i < menuItems.Count; i++)
                {
                    connector.Points[i] = menuItems[i].transform.localPosition;
                }
                connector.Points[connector.Points.Length - 1] = connector.Points[0];
                connector.SetVerticesDirty();
            }
            else
            {
                // With one item or none there is nothing to connect, so the connector is hidden.
                connector.gameObject.SetActive(false);
            }
        }
    }

    void UpdateMenuItemsLockStatus()
    {
        GameData gameData = GameDataManager.gameData;
        for (int i = 0; i < menuItems.Count; i++)
        {
            GadgetId gadgetId = menuItems[i].gadgetId;
            bool unlocked = gameData.IsGadgetUnlocked(gadgetId);
            // A temporary unlock makes the item usable even when saved data has it locked.
            if (temporaryUnlockedGadgets.Contains(gadgetId))
            {
                unlocked = true;
            }
            menuItems[i].isLocked = !unlocked;
        }
    }

    public void StartDrag(GadgetMenuItem selectedMenuItem, PointerEventData eventData)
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

    public void UpdateDrag(PointerEventData eventData)
    {
        // Ignores moves when no drag is active, such as moves forwarded from locked items.
        if (!gadgetMenuDragIcon.gameObject.activeInHierarchy)
        {
            return;
        }

        Vector3 globalMousePos = new Vector3();
        // Converts the pointer's screen position to a world point on the panel's plane. If the
        // conversion fails, the icon stays where it was.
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

    static List<GadgetId> temporaryUnlockedGadgets = new List<GadgetId>();

    public static void AddTemporaryUnlockedGadget(GadgetId gadgetId)
    {
        // Adding the same gadget twice keeps a single entry.
        if (!temporaryUnlockedGadgets.Contains(gadgetId))
        {
            temporaryUnlockedGadgets.Add(gadgetId);
        }
    }
    public static void RemoveTemporaryUnlockedGadget(GadgetId gadgetId)
    {
        temporaryUnlockedGadgets.Remove(gadgetId);
    }

    public void OnGadgetSlotUpdated(GadgetSlot updatedGadgetSlot)
    {
        for (int i = 0; i < gadgetSlots.Length; i++)
        {
            // The updated slot is skipped because it refreshes its own icon before calling here.
            if (gadgetSlots[i] != updatedGadgetSlot)
            {
                gadgetSlots[i].UpdateImageIcon();
            }
        }
        for (int i = 0; i < menuItems.Count; i++)
        {
            // Recomputes every item's equipped mark, since a drop can replace a gadget that
            // another item showed as equipped.
            menuItems[i].isEquipped = PlayerCharactersManager.instance.selectedPlayer.playerActionController.IsEquipped(menuItems[i].gadgetId);
        }
        VirtualPadController.instance.UpdateGadgetButtons();
    }

    void OnApplicationFocus(bool focus)
    {
        // Losing application focus ends any drag, hiding the icon and clearing the selection.
        if (!focus)
        {
            EndDrag();
        }
    }
}
