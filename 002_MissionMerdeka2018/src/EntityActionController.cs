/*
 * Routes an entity's button input to three consumers in priority order: an interaction already in
 * progress, an interactable object currently detected, and otherwise the equipped weapon, while
 * Action2 to Action4 drive gadget slots 0 to 2. A trigger relay reports colliders entering and
 * leaving, and a matching object becomes the detected target, with an icon shown when a handler
 * for its runtime type can interact. UpdateAction is not a Unity message, so it runs only when
 * other code calls it, and each call first drops stale targets and finished handlers before
 * reading input. Pausing, a Completed or GameOver state, cutscene start, focus loss and OnDisable
 * all cancel ongoing interaction, gadget and weapon actions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EntityActionController : MonoBehaviour
{
    #region Constants
    /*--------------------------------------
	 * Constants
	--------------------------------------*/
    private const int MaxEquippableGadgetCount = 3;
    #endregion

    #region Events
    /*--------------------------------------
	 * Events
	--------------------------------------*/
    public event Action EquippedWeaponInitializedEvent;
    #endregion

    #region Params
    /*--------------------------------------
	 * Params
	--------------------------------------*/
    public EntityCharacterController playerCharacterController;
    /// <summary>
    /// Only a weapon assigned before Awake gets Initialize and EquippedWeaponInitializedEvent,
    /// because InitializeEquippedWeapon is called from Awake alone.
    /// </summary>
    public ControllableEntityWeapon equippedWeapon;
    public LockOnController lockOnController;
    public CollisionMessageRelay interactionTrigger;
    /// <summary>
    /// -1 sets every bit, so by default colliders on all layers pass the layer filter.
    /// </summary>
    public LayerMask interactableObjectLayers = -1;
    /// <summary>
    /// Indexed by targetType in Start; if two handlers share a targetType the later one wins the
    /// lookup, while GetInteractionHandler&lt;T&gt; still scans this array in order.
    /// </summary>
    public InteractableObjectHandler[] interactableObjectHandlers;
    public InteractionIconController interactionIconController;
    public Transform weaponContainer;
    public Transform gadgetContainer;
    public DestinationIndicator destinationIndicator;
    /// <summary>
    /// Gates both the per-frame button dispatch and the detection of new targets through
    /// CanHandleInteraction.
    /// </summary>
    public bool shouldProcessInput = true;
    public bool enablePrimaryAction = true;
    public bool enableSecondaryAction = true;
    /// <summary>
    /// The detected object and its collider are always set and cleared together; the collider is
    /// what trigger exits are matched against.
    /// </summary>
    protected InteractableObject detectedInteractableObject;
    protected Collider detectedInteractableObjectCollider;
    /// <summary>
    /// Non-null from the moment an interaction starts; cleared when the handler reports it is no
    /// longer interacting, by a button event or by UpdateAction.
    /// </summary>
    protected InteractableObjectHandler selectedHandler;
    /// <summary>
    /// Caches the icon state so ToggleInteractionIcon only calls through on a change; it starts
    /// false, so an early hide is a no-op.
    /// </summary>
    protected bool isInteractionIconVisible;

    /// <summary>
    /// Slot index equals the secondary button number minus two: Action2 drives slot 0, Action4 slot
    /// 2.
    /// </summary>
    [SerializeField] protected Gadget[] equippedGadgets = new Gadget[MaxEquippableGadgetCount];
    /// <summary>
    /// Ids whose button events are ignored; kept free of duplicates by ToggleGadgetFunctionality.
    /// </summary>
    protected List<GadgetId> disabledGadgetIds = new List<GadgetId>();
    /// <summary>
    /// Keys are compared with Type.ToString, which yields the namespace-qualified type name.
    /// </summary>
    protected Dictionary<string, InteractableObjectHandler> handlerLookup = new Dictionary<string, InteractableObjectHandler>();
    #endregion

    #region Actions
    /*--------------------------------------
	 * Actions
	--------------------------------------*/
    protected virtual void Awake()
    {
        Singleton<GameManager>.instance.GamePausedEvent += OnGamePaused;
        Singleton<GameManager>.instance.GameStateChangedEvent += OnGameStateChanged;

        // The cutscene manager may be absent from a scene, so its event is subscribed only when an
        // instance exists.
        if (Singleton<CutsceneManager>.instance != null)
        {
            Singleton<CutsceneManager>.instance.CutsceneStartedEvent += OnCutsceneStarted;
        }

        // The weapon is initialized with this GameObject as its owner before any Start runs.
        InitializeEquippedWeapon();
    }

    protected virtual void Start()
    {
        if (interactionTrigger != null)
        {
            interactionTrigger.TriggerEnterEvent += OnInteractionTriggerEnter;
            interactionTrigger.TriggerExitEvent += OnInteractionTriggerExit;
        }

        // Expects interactableObjectHandlers to be assigned; a null array throws here.
        for (int i = 0; i < interactableObjectHandlers.Length; i++)
        {
            handlerLookup[interactableObjectHandlers[i].targetType] = interactableObjectHandlers[i];
        }
    }

    protected virtual void OnEnable()
    {
        ToggleDestinationIndicator(true);

        if (equippedWeapon != null)
        {
            equippedWeapon.enabled = true;
        }
    }

    protected virtual void OnDisable()
    {
        // Ends the interaction, forgets the detected target and hides both icon and indicator,
        // then cancels the weapon while it is still enabled before disabling it.
        EndInteraction();

        OnDetectedInteractionTriggerExit();
        ToggleInteractionIcon(false);
        ToggleDestinationIndicator(false);
        CancelWeapon();

        if (equippedWeapon != null)
        {
            equippedWeapon.enabled = false;
        }

        CancelGadget();
    }

    public virtual void UpdateAction()
    {
        // In debug builds every call turns flying mode off, before the enabled check, so it stays
        // on only until the next call.
        if (ApplicationInfo.IsDebug)
        {
            ToggleFlyingMode(false);
        }

        // Required because callers invoke this directly, and Unity does not stop that for a
        // disabled component.
        if (!enabled)
        {
            return;
        }

        // 상호작용 가능상태를 체크
        if (detectedInteractableObject == null
        || !detectedInteractableObjectCollider.enabled
        || !detectedInteractableObject.gameObject.activeInHierarchy)
        {
            // Polls each call so a target whose collider is disabled or whose object is
            // deactivated is dropped and its icon hidden, independent of trigger exit events;
            // Unity's overloaded null check also catches a destroyed target.
            detectedInteractableObject = null;
            detectedInteractableObjectCollider = null;
            ToggleInteractionIcon(false);
        }

        // Releases a handler that finished on its own, so the next Action1 press goes to detection
        // or the weapon again.
        if (selectedHandler != null && !selectedHandler.isInteracting)
        {
            selectedHandler = null;
        }

        // Target and handler cleanup above still runs while input is blocked; only the button
        // dispatch is skipped.
        if (!Singleton<GameInput>.instance.enableInput || !shouldProcessInput)
        {
            return;
        }

        if (enablePrimaryAction)
        {
            // The else-if chain sends at most one event per button per call: Down on the press
            // frame, Pressed on held frames, Up on the release frame.
            if (Singleton<GameInput>.instance.GetButtonDown("Action1", GetInputControllerId()))
            {
                OnPrimaryActionButtonDown();
            }
            else if (Singleton<GameInput>.instance.GetButton("Action1", GetInputControllerId()))
            {
                OnPrimaryActionButtonPressed();
            }
            else if (Singleton<GameInput>.instance.GetButtonUp("Action1", GetInputControllerId()))
            {
                OnPrimaryActionButtonUp();
            }
        }
        
        if (enableSecondaryAction)
        {
            // Each gadget button is checked independently, so several slots can receive events in
            // the same call.
            if (Singleton<GameInput>.instance.GetButtonDown("Action2", GetInputControllerId()))
            {
                OnSecondaryActionButtonDown(0);
            }
            else if (Singleton<GameInput>.instance.GetButton("Action2", GetInputControllerId()))
            {
                OnSecondaryActionButtonPressed(0);
            }
            else if (Singleton<GameInput>.instance.GetButtonUp("Action2", GetInputControllerId()))
            {
                OnSecondaryActionButtonUp(0);
            }

            if (Singleton<GameInput>.instance.GetButtonDown("Action3", GetInputControllerId()))
            {
                OnSecondaryActionButtonDown(1);
            }
            else if (Singleton<GameInput>.instance.GetButton("Action3", GetInputControllerId()))
            {
                OnSecondaryActionButtonPressed(1);
            }
            else if (Singleton<GameInput>.instance.GetButtonUp("Action3", GetInputControllerId()))
            {
                OnSecondaryActionButtonUp(1);
            }

            if (Singleton<GameInput>.instance.GetButtonDown("Action4", GetInputControllerId()))
            {
                OnSecondaryActionButtonDown(2);
            }
            else if (Singleton<GameInput>.instance.GetButton("Action4", GetInputControllerId()))
            {
                OnSecondaryActionButtonPressed(2);
            }
            else if (Singleton<GameInput>.instance.GetButtonUp("Action4", GetInputControllerId()))
            {
                OnSecondaryActionButtonUp(2);
            }
        }
    }

    /// <summary>
    /// Shared by the pause, game state, cutscene and focus handlers; EndInteraction may leave a
    /// handler that refuses to stop.
    /// </summary>
    public virtual void CancelAllAction()
    {
        EndInteraction();
        CancelGadget();
        CancelWeapon();
    }

    /// <summary>
    /// The base returns null; subclasses override it to choose which controller the GameInput
    /// queries read.
    /// </summary>
    public virtual string GetInputControllerId()
    {
        return null;
    }

    /*--------------------------------------
	 * Weapon
	--------------------------------------*/
    public virtual bool HasEquippedWeapon()
    {
        return equippedWeapon != null;
    }

    /// <summary>
    /// Expects a weapon to be equipped, since equippedWeapon is dereferenced without a null check;
    /// the weapon object is deactivated, not destroyed.
    /// </summary>
    public void UnequipWeapon()
    {
        equippedWeapon.gameObject.SetActive(false);
        equippedWeapon = null;
    }

    public void SetWeaponLevel(int level)
    {
        if (equippedWeapon != null)
        {
            equippedWeapon.level = level;
        }
    }

    public void CancelWeapon()
    {
        if (equippedWeapon != null)
        {
            equippedWeapon.Cancel();
        }
    }

    private void InitializeEquippedWeapon()
    {
        if (equippedWeapon == null)
        {
            return;
        }

        equippedWeapon.Initialize(gameObject);

        if (EquippedWeaponInitializedEvent != null)
        {
            EquippedWeaponInitializedEvent();
        }
    }

    /*--------------------------------------
	 * Gadget
	--------------------------------------*/
    public Gadget GetEquippedGadget(int index)
    {
        // An out-of-range index yields null, the same as an empty slot.
        if (index < 0 || index >= equippedGadgets.Length)
        {
            return null;
        }

        return equippedGadgets[index];
    }

    public bool IsEquipped(GadgetId gadgetId)
    {
        for (int i = 0; i < equippedGadgets.Length; i++)
        {
            if (equippedGadgets[i] != null && equippedGadgets[i].gadgetId == gadgetId)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Equipping a gadget already in another slot moves it: the old slot is emptied and a fresh
    /// instance is made for the new slot. Undefined ids and out-of-range slots are ignored.
    /// </summary>
    public void EquipGadget(GadgetId gadgetId, int index = 0)
    {
        if (gadgetId == GadgetId.Undefined)
        {
            return;
        }

        if (index < 0 || index >= equippedGadgets.Length)
        {
            return;
        }

        // 이미 장착중인 gadget이면 무시합니다
        if (equippedGadgets[index] != null && equippedGadgets[index].gadgetId == gadgetId)
        {
            return;
        }

        // Empties the target slot first, destroying its gadget and firing OnGadgetRemoved even if
        // it held nothing.
        RemoveGadget(index);

        // 장착할 gadget이 이미 장착되어 있다면 해당 gadget을 제거합니다
        for (int i = 0; i < equippedGadgets.Length; i++)
        {
            // 기존에 장착되어 있던 gadget이면 제거합니다
            if (equippedGadgets[i] != null && equippedGadgets[i].gadgetId == gadgetId)
            {
                // Example: slots [A, B, empty] and EquipGadget(B, 0) removes A from slot 0, then B
                // from slot 1, and a new B fills slot 0, giving [B, empty, empty]; setting a slot
                // to null keeps this scan from seeing the removed gadget again.
                RemoveGadget(i);
            }
        }

        GameObject gadgetPrefab = GadgetInfoManager.LoadGadgetPrefab(gadgetId);

        // Returning here leaves the target slot empty, and any copy of this gadget from another
        // slot is already removed.
        if (gadgetPrefab == null)
        {
            Debug.Log("Failed to load gadget prefab for " + gadgetId);
            return;
        }

        // The prefab must carry a Gadget component; the gadget is initialized with this owner,
        // then parented and given a zero local position and rotation.
        Gadget gadget = Instantiate(gadgetPrefab).GetComponent<Gadget>();
        gadget.Initialize(gameObject);
        gadget.transform.SetParent(gadgetContainer);
        gadget.transform.localPosition = Vector3.zero;
        gadget.transform.localRotation = Quaternion.identity;

        equippedGadgets[index] = gadget;

        // Fires after the slot is assigned, so an override can read the gadget through
        // GetEquippedGadget(index).
        OnGadgetEquipped(gadgetId, index);
    }

    protected virtual void OnGadgetEquipped(GadgetId gadgetId, int index)
    {
    }

    public void RemoveGadget(int index)
    {
        if (index < 0 || index >= equippedGadgets.Length)
        {
            return;
        }

        Gadget gadget = equippedGadgets[index];

        if (gadget != null)
        {
            Destroy(gadget.gameObject);
            equippedGadgets[index] = null;
        }

        // Fires for any in-range index, including an empty slot.
        OnGadgetRemoved(index);
    }

    protected virtual void OnGadgetRemoved(int index)
    {
    }

    public void CancelGadget()
    {
        for (int i = 0; i < equippedGadgets.Length; i++)
        {
            Gadget gadget = equippedGadgets[i];

            if (gadget != null)
            {
                // Cancels every equipped gadget, including those whose ids are disabled.
                gadget.Cancel();
            }
        }
    }

    public void ToggleGadgetFunctionality(GadgetId gadgetId, bool enabled)
    {
        if (enabled)
        {
            disabledGadgetIds.Remove(gadgetId);
        }
        else
        {
            // The Contains check keeps the list duplicate-free, so a single Remove fully
            // re-enables an id.
            if (!disabledGadgetIds.Contains(gadgetId))
            {
                disabledGadgetIds.Add(gadgetId);
            }
        }
    }

    public bool IsGadgetDisabled(GadgetId gadgetId)
    {
        return disabledGadgetIds.Contains(gadgetId);
    }

    public void EnableAllGadgetsFunctionality()
    {
        disabledGadgetIds.Clear();
    }

    public void RemoveAllEquippedGadgets()
    {
        // Fires OnGadgetRemoved once for each of the three slots, empty or not.
        for (int i = 0; i < MaxEquippableGadgetCount; i++)
        {
            RemoveGadget(i);
        }
    }

    /*--------------------------------------
	 * Interaction
	--------------------------------------*/
    public void ToggleInteractionTrigger(bool active)
    {
        if (interactionTrigger != null)
        {
            interactionTrigger.gameObject.SetActive(active);
        }
    }

    // 상호작용 중인지 확인합니다
    public bool HasInteraction()
    {
        // Can stay true briefly after the handler stops interacting, until UpdateAction or a
        // button event clears it; GetInteractingTarget also checks isInteracting.
        return selectedHandler != null;
    }

    // 현재 상호작용 중인 상대를 반환합니다
    // 상호작용 중이 아니라면 null을 반환합니다
    public InteractableObject GetInteractingTarget()
    {
        if (selectedHandler != null && selectedHandler.isInteracting)
        {
            return selectedHandler.target;
        }
        return null;
    }

    // 상호작용 중이라면 상호작용을 끝냅니다
    public void EndInteraction()
    {
        if (selectedHandler != null)
        {
            selectedHandler.EndInteraction();

            // The handler may keep interacting after EndInteraction, in which case it stays
            // selected.
            if (!selectedHandler.isInteracting)
            {
                selectedHandler = null;
            }
        }
    }

    // 상호작용을 강제로 끝냅니다
    // EndInteraction과의 차이점은 무조건 강제로 끝낸다는 것입니다
	// EndInteraction은 실행 후 상호작용이 끝나지 않을 수도 있습니다
    public void ForceEndInteraction()
    {
        if (selectedHandler != null)
        {
            selectedHandler.ForceEndInteraction();
            selectedHandler = null;
        }
    }

    /// <summary>
    /// Gates only new detections; an interaction already underway still gets button events through
    /// UpdateAction.
    /// </summary>
    protected bool CanHandleInteraction()
    {
        if (!enabled)
        {
            return false;
        }

        if (!shouldProcessInput)
        {
            return false;
        }

        return true;
    }

    protected virtual void ToggleInteractionIcon(bool active)
    {
        // interactionIconController must be assigned; the virtual pad's primary button, when
        // present, is also told whether a weapon is equipped.
        if (isInteractionIconVisible == active)
        {
            return;
        }

        isInteractionIconVisible = active;
        interactionIconController.ToggleActive(active);

        if (Singleton<VirtualPadController>.instance != null)
        {
            Singleton<VirtualPadController>.instance.actionPanelController.primaryActionButton.ToggleInteractionIcon(active, HasEquippedWeapon());
        }
    }

    /// <summary>
    /// Returns the first handler in array order that is T or derives from it, or null.
    /// </summary>
    public T GetInteractionHandler<T>() where T : InteractableObjectHandler
    {
        for (int i = 0; i < interactableObjectHandlers.Length; i++)
        {
            if (interactableObjectHandlers[i] is T)
            {
                return interactableObjectHandlers[i] as T;
            }
        }
        return null;
    }

    private InteractableObjectHandler GetInteractionHandler(InteractableObject interactableObject)
    {
        InteractableObjectHandler handler = null;
        // Falls back to the direct base type only; a type two levels below a handled type finds no
        // handler.
        handlerLookup.TryGetValue(interactableObject.GetType().ToString(), out handler);

        // 지정된 handler를 찾을 수 없다면 부모를 타입 검색합니다
        if (handler == null)
        {
            handlerLookup.TryGetValue(interactableObject.GetType().BaseType.ToString(), out handler);
        }

        return handler;
    }

    /*--------------------------------------
	 * Destination Indicator
	--------------------------------------*/
    public void ToggleDestinationIndicator(bool active)
    {
        if (destinationIndicator != null)
        {
            destinationIndicator.gameObject.SetActive(active);
        }
    }

    /*--------------------------------------
	 * Button Events
	--------------------------------------*/
    public virtual void OnPrimaryActionButtonDown()
    {
        // 이미 상호작용 중인 interactable이 있다면 해당 interactable에게 top priority를 부여합니다
        if (selectedHandler != null && selectedHandler.isInteracting)
        {
            // Priority is an active interaction, then the detected object, then the weapon.
            selectedHandler.OnInteractionButtonDown();
        }
        // 감지된 대상이 있다면 해당 대상에 대해 상호작용을 시도합니다
        else if (detectedInteractableObject != null)
        {
            // 처리 가능한 핸들러를 찾습니다
            InteractableObjectHandler handler = GetInteractionHandler(detectedInteractableObject);

            // 조건을 만족하는 핸들러가 있다면 상호작용을 시도합니다
            if (handler != null && handler.CanInteract(detectedInteractableObject))
            {
                // In the base class this cancels gadgets before the handler is stored and
                // StartInteraction runs.
                OnInteractionBegin();

                selectedHandler = handler;
                selectedHandler.StartInteraction(detectedInteractableObject);
                selectedHandler.OnInteractionButtonDown();

                // Hidden while interacting; OnInteractionTriggerEnter also holds the icon back
                // while HasInteraction is true.
                ToggleInteractionIcon(false);
            }
        }
        else
        {
            // Reached only with no detected object: a detected object with no handler, or one
            // whose handler refuses, consumes the press and the weapon does not fire.
            TriggerPrimaryActionButtonDown();
        }
    }

    protected virtual void TriggerPrimaryActionButtonDown()
    {
        if (equippedWeapon != null)
        {
            equippedWeapon.OnActionButtonDown();
        }
    }

    protected virtual void OnInteractionBegin()
    {
        CancelGadget();
    }

    public virtual void OnPrimaryActionButtonPressed()
    {
        // 이미 상호작용 중인 interactable이 있다면 해당 interactable에게 top priority를 부여합니다
        if (selectedHandler != null)
        {
            // Unlike the Down path, this does not check isInteracting first; the event is
            // forwarded and the handler is released if it has stopped.
            selectedHandler.OnInteractionButtonPressed();

            if (!selectedHandler.isInteracting)
            {
                selectedHandler = null;
            }
        }
        else
        {
            TriggerPrimaryActionButtonPressed();
        }
    }

    protected virtual void TriggerPrimaryActionButtonPressed()
    {
        if (equippedWeapon != null)
        {
            equippedWeapon.OnActionButtonPressed();
        }
    }

    public virtual void OnPrimaryActionButtonUp()
    {
        // 이미 상호작용 중인 interactable이 있다면 해당 interactable에게 top priority를 부여합니다
        if (selectedHandler != null)
        {
            // After a Down that started an interaction, the release goes to the handler rather
            // than the weapon.
            selectedHandler.OnInteractionButtonUp();

            if (!selectedHandler.isInteracting)
            {
                selectedHandler = null;
            }
        }
        else
        {
            TriggerPrimaryActionButtonUp();
        }
    }

    protected virtual void TriggerPrimaryActionButtonUp()
    {
        if (equippedWeapon != null)
        {
            equippedWeapon.OnActionButtonUp();
        }
    }

    public virtual void OnSecondaryActionButtonDown(int gadgetIndex)
    {
        if (gadgetIndex < 0 || gadgetIndex >= equippedGadgets.Length)
        {
            return;
        }

        Gadget gadget = equippedGadgets[gadgetIndex];

        if (gadget == null)
        {
            return;
        }

        // A disabled gadget returns before any other gadget is cancelled.
        if (IsGadgetDisabled(gadget.gadgetId))
        {
            return;
        }

        for (int i = 0; i < equippedGadgets.Length; i++)
        {
            if (i == gadgetIndex)
            {
                continue;
            }

            Gadget otherGadget = equippedGadgets[i];

            if (otherGadget == null)
            {
                continue;
            }

            // Cancels each other gadget that lists this gadget's id in cancellableGadgets before
            // this one receives Down; for example, if slot 1 lists slot 0's id, pressing Action2
            // cancels slot 1 first.
            if (otherGadget.cancellableGadgets != null && otherGadget.cancellableGadgets.Contains(gadget.gadgetId))
            {
                otherGadget.Cancel();
            }
        }

        gadget.OnActionButtonDown();
    }

    public virtual void OnSecondaryActionButtonPressed(int gadgetIndex)
    {
        if (gadgetIndex < 0 || gadgetIndex >= equippedGadgets.Length)
        {
            return;
        }

        Gadget gadget = equippedGadgets[gadgetIndex];

        if (gadget == null)
        {
            return;
        }

        if (IsGadgetDisabled(gadget.gadgetId))
        {
            return;
        }

        // Pressed and Up do not cancel other gadgets; only Down does.
        gadget.OnActionButtonPressed();
    }

    public virtual void OnSecondaryActionButtonUp(int gadgetIndex)
    {
        if (gadgetIndex < 0 || gadgetIndex >= equippedGadgets.Length)
        {
            return;
        }

        Gadget gadget = equippedGadgets[gadgetIndex];

        if (gadget == null)
        {
            return;
        }

        if (IsGadgetDisabled(gadget.gadgetId))
        {
            return;
        }

        gadget.OnActionButtonUp();
    }

    /*--------------------------------------
	 * Trigger Events
	--------------------------------------*/
    private void OnInteractionTriggerEnter(CollisionMessageRelay sender, Collider otherCollider)
    {
        // 상호작용이 불가능한 상황인지 체크합니다
        if (!CanHandleInteraction())
        {
            // Detection is skipped while disabled or while input is off, so an object already
            // inside when input resumes is found only on a fresh enter.
            return;
        }

        // interactable object 체크 - layer 마스킹으로 체크
        if (!LayerHelper.ContainsLayer(interactableObjectLayers, otherCollider.gameObject.layer))
        {
            // The layer check runs before GetComponent, so colliders outside the mask cost no
            // component lookup.
            return;
        }

        // interactable object 체크 - component 체크
        InteractableObject interactableObject = otherCollider.gameObject.GetComponent<InteractableObject>();

        // A null component is passed on and ignored by the public overload.
        OnInteractionTriggerEnter(interactableObject, otherCollider);
    }

    /// <summary>
    /// Public so other code can report a detection directly; a newer enter replaces the stored
    /// target, so after entering A then B an exit of A is ignored and only an exit of B clears it.
    /// </summary>
    public void OnInteractionTriggerEnter(InteractableObject interactableObject, Collider interactableObjectCollider)
    {
        // 상호작용이 불가능한 상황인지 체크합니다
        if (!CanHandleInteraction())
        {
            return;
        }

        if (interactableObject != null)
        {
            detectedInteractableObject = interactableObject;
            detectedInteractableObjectCollider = interactableObjectCollider;

            // 처리 가능한 핸들러를 찾습니다
            InteractableObjectHandler handler = GetInteractionHandler(detectedInteractableObject);

            // 조건을 만족하는 핸들러가 있다면 icon을 활성화합니다
            if (handler != null)
            {
                // The target is stored even when no icon is shown, so a press can still try it
                // once CanInteract passes.
                if (handler.CanInteract(detectedInteractableObject) && !HasInteraction())
                {
                    ToggleInteractionIcon(true);
                }
            }
        }
    }

    private void OnInteractionTriggerExit(CollisionMessageRelay sender, Collider otherCollider)
    {
        // Matched by collider, whereas the public overload matches by object.
        if (otherCollider == detectedInteractableObjectCollider)
        {
            OnDetectedInteractionTriggerExit();
        }
    }

    public void OnInteractionTriggerExit(InteractableObject interactableObject)
    {
        if (interactableObject == detectedInteractableObject)
        {
            OnDetectedInteractionTriggerExit();
        }
    }

    /// <summary>
    /// Shared by both exit paths and OnDisable.
    /// </summary>
    private void OnDetectedInteractionTriggerExit()
    {
        detectedInteractableObject = null;
        detectedInteractableObjectCollider = null;
        ToggleInteractionIcon(false);
    }

    /*--------------------------------------
	 * Broadcasting Events
	--------------------------------------*/
    protected virtual void OnGamePaused(bool isPaused)
    {
        if (isPaused)
        {
            CancelAllAction();
        }
    }

    protected virtual void OnGameStateChanged(GameState gameState)
    {
        // Other game states leave ongoing actions untouched.
        if (gameState == GameState.Completed
        || gameState == GameState.GameOver)
        {
            CancelAllAction();
        }
    }

    protected virtual void OnCutsceneStarted()
    {
        CancelAllAction();
    }

    protected virtual void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            CancelAllAction();
        }
    }
    #endregion

    #region Debug
    /*--------------------------------------
	 * Debug
	--------------------------------------*/
    public static bool Debug_IsFlying = false;

    private void TestUpdate()
    {
        if (Input.GetKey(KeyCode.Space))
        {
            TestFly();
        }
    }

    private void TestFly()
    {
        ToggleFlyingMode(true);
        playerCharacterController.Jump(2.0f);
    }

    private void ToggleFlyingMode(bool isFlying)
    {
        Debug_IsFlying = isFlying;

        if (isFlying)
        {
            Vector3 velocity = playerCharacterController.velocity;
            float velocityY = velocity.y;
            velocity.y = 0.0f;

            // Compares squared horizontal speed against 0.1 squared (0.01); for example,
            // horizontal (0.3, 0, 0.4) has 0.25, so it is doubled to (0.6, vy, 0.8) with the
            // vertical speed restored.
            if (velocity.sqrMagnitude > Mathf.Pow(0.1f, 2.0f))
            {
                velocity *= 2.0f;
                velocity.y = velocityY;
                playerCharacterController.velocity = velocity;
            }
        }
    }
    #endregion
}
