/*
 * One draggable gadget entry in the menu ring, showing its icon plus selection, equipped and lock
 * indicators set through its properties. Drag events are forwarded to
 * GadgetMenuController.instance, which owns the drag state. Locked items never start a drag, so
 * the controller ignores their later move and end events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class GadgetMenuItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Image imageIcon;
    public GameObject selectionIndicator;
    public GameObject equippedIndicator;
    public GameObject lockIndicator;
    public AudioClip selectedSound;

    private bool _isSelected;
    public float selectionTweenScale = 1.2f;
    public float selectionTweenDuration = 0.2f;

    private bool _isLocked;
    private bool _isEquipped;

    public GadgetId gadgetId
    {
        get;
        private set;
    }

    public bool isSelected
    {
        get
        {
            return _isSelected;
        }
        set
        {
            _isSelected = value;

            selectionIndicator.SetActive(_isSelected);

            // Every assignment starts a scale tween, up to selectionTweenScale when selected or
            // back to 1 otherwise. It runs on unscaled time so it animates while the game is
            // paused. Each assignment of true also plays the selection sound.
            Vector3 scale = _isSelected ? Vector3.one * selectionTweenScale : Vector3.one;
            transform.DOScale(scale, selectionTweenDuration).SetUpdate(true);

            if (isSelected)
            {
                AudioManager.PlaySoundOneShot(selectedSound);
            }
        }
    }

    public bool isLocked
    {
        get
        {
            return _isLocked;
        }
        set
        {
            _isLocked = value;
            // Only the lock indicator is changed here; blocking the drag is done in OnBeginDrag.
            lockIndicator.SetActive(_isLocked);
        }
    }

    public bool isEquipped
    {
        get
        {
            return _isEquipped;
        }
        set
        {
            _isEquipped = value;
            equippedIndicator.SetActive(_isEquipped);
        }
    }

    public void Initialize(GadgetId gadgetId)
    {
        this.gadgetId = gadgetId;
        imageIcon.sprite = GadgetInfoManager.LoadGadgetIcon(gadgetId);
        // Equipped state is read once here; later changes arrive through the controller's
        // OnGadgetSlotUpdated.
        isEquipped = PlayerCharactersManager.instance.selectedPlayer.playerActionController.IsEquipped(gadgetId);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (isLocked)
        {
            return;
        }
        GadgetMenuController.instance.StartDrag(this, eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Forwarded even for locked items; the controller ignores them because no drag icon is
        // active.
        GadgetMenuController.instance.UpdateDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        GadgetMenuController.instance.EndDrag();
    }
}
