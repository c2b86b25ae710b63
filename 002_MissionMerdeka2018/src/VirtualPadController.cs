/*
 * Single access point for the on-screen pad. It forwards button queries and action-button updates
 * to the current action panel, applies joystick settings, and swaps panels when the pad type
 * changes. Awake subscribes to settings changes and applies the stored dynamic-control and
 * sensitivity values. If no panel is assigned, it builds a standard panel on this object from its
 * child buttons, then seeds the pool with it. ChangeVirtualPad reuses a pooled panel of the
 * requested type, or instantiates one from the dataset, then deactivates the current panel and
 * makes the new one current.
 */
using System.Collections.Generic;
using UnityEngine;

public class VirtualPadController : Singleton<VirtualPadController>
{
	public VirtualPadDataset virtualPadDataset;

	public GameObject content;

	public JoystickAdapter movementJoystickAdapter;

	public Transform actionPanelContainer;
	public VirtualPadActionPanelController actionPanelController;

	public GameObject gadgetMenuButton;
	public GameObject itemMenuButton;

	/// <summary>
	/// Panels created or found so far, so switching back to a type reuses its instance.
	/// </summary>
	private List<VirtualPadActionPanelController> actionPanelPool = new List<VirtualPadActionPanelController> ();

	private void Awake ()
	{
		// Removed in OnDestroy so the static event does not keep calling a destroyed object.
		GameSettingsManager.SettingsFieldUpdatedEvent += OnSettingsFieldUpdated;

		// Applies the stored values once now, without waiting for a change event.
		OnSettingsFieldUpdated (GameSettings.Field.VirtualJoystickDynamicControl);
		OnSettingsFieldUpdated (GameSettings.Field.VirtualJoystickSensitivity);

		if (actionPanelController == null) {
			CreateStandardActionPanelController ();
		}

		if (actionPanelController != null) {
			actionPanelPool.Add (actionPanelController);
		}

		// Defaults to this object so newly created panels always get a parent.
		if (actionPanelContainer == null) {
			actionPanelContainer = this.transform;
		}
	}

	private void OnDestroy ()
	{
		GameSettingsManager.SettingsFieldUpdatedEvent -= OnSettingsFieldUpdated;
	}

	private void OnEnable ()
	{
		// The movement joystick follows this component's enabled state.
		movementJoystickAdapter.enabled = true;
	}

	private void OnDisable ()
	{
		movementJoystickAdapter.enabled = false;
	}

	public bool GetButtonDown (string buttonName)
	{
		return actionPanelController.GetButtonDown (buttonName);
	}

	public bool GetButton (string buttonName)
	{
		return actionPanelController.GetButton (buttonName);
	}

	public bool GetButtonUp (string buttonName)
	{
		return actionPanelController.GetButtonUp (buttonName);
	}

	public void UpdatePrimaryActionButton ()
	{
		actionPanelController.UpdatePrimaryActionButton ();
	}

	public void UpdateGadgetButtons ()
	{
		actionPanelController.UpdateGadgetButtons ();
	}

	public void ToggleActive (bool active)
	{
		content.SetActive (active);
	}

	public void TogglePrimaryActionButton (bool active)
	{
		actionPanelController.TogglePrimaryActionButton (active);
	}

	public void ToggleGadgetButtons (bool active)
	{
		actionPanelController.ToggleGadgetButtons (active);
	}

	public void ToggleGadgetMenuButton (bool active)
	{
		gadgetMenuButton.SetActive (active);
	}

	public void ToggleItemMenuButton (bool active)
	{
		itemMenuButton.SetActive (active);
	}

	public void ChangeVirtualPad (VirtualPadType type)
	{
		if (actionPanelContainer == null) {
			return;
		}

		// Requesting the current type returns before the dataset is consulted.
		if (type == actionPanelController.virtualPadType) {
			// No need to change
			return;
		}

		if (virtualPadDataset == null) {
			return;
		}

		// Find the old action panel from pool by virtualpad type.
		VirtualPadActionPanelController findActionPanel = null;
		// The pool holds at most one panel per type, since a new one is created only when none
		// matches.
		for (int i = 0; i < actionPanelPool.Count; i++) {
			if (actionPanelPool [i].virtualPadType == type) {
				findActionPanel = actionPanelPool [i];
				break;
			}
		}

		// If there is no old action panel, create new one.
		if (findActionPanel == null) {
			// Null when the dataset has no prefab for the type; in that case nothing below
			// changes.
			findActionPanel = virtualPadDataset.CreateActionPanel (type);
			if (findActionPanel != null) {
				// Add new action panel to pool.
				actionPanelPool.Add (findActionPanel);	

				// Move new action panel to container.
				findActionPanel.transform.SetParent (actionPanelContainer, false);
				// SetParent with false keeps the prefab's local values, which are then reset to
				// the container's origin at unit scale.
				findActionPanel.transform.localPosition = Vector3.zero;
				findActionPanel.transform.localScale = Vector3.one;
			}
		}

		// If new action panel is created or found.
		if (findActionPanel != null) {
			// Deactivate current action panel; a panel added on this object is only disabled so the pad stays visible.
			if (actionPanelController.gameObject != gameObject) {
				actionPanelController.gameObject.SetActive (false);
			} else {
				actionPanelController.enabled = false;
			}

			// Enable new action panel.
			findActionPanel.gameObject.SetActive (true);
			// Enabled as well as activated, because a panel on this object may have been disabled
			// rather than deactivated.
			findActionPanel.enabled = true;

			// Replace action panel controller with new one.
			actionPanelController = findActionPanel;

			// Gadget menu visibility follows the new panel's setting.
			ToggleGadgetMenuButton (actionPanelController.enableGadgetMenuButton);
		}
	}

	private void OnSettingsFieldUpdated (GameSettings.Field field)
	{
		// Settings fields other than these two are ignored.
		if (field == GameSettings.Field.VirtualJoystickSensitivity) {
			movementJoystickAdapter.SetSensitivity (GameSettingsManager.Get<float> (GameSettings.Field.VirtualJoystickSensitivity));
		} else if (field == GameSettings.Field.VirtualJoystickDynamicControl) {
			movementJoystickAdapter.dynamicControl = GameSettingsManager.Get<bool> (GameSettings.Field.VirtualJoystickDynamicControl);
		}
	}

	private void CreateStandardActionPanelController ()
	{
		// Built on this object from child buttons, including inactive ones, and initialized at
		// once so the lookup is ready before its Start runs.
		actionPanelController = gameObject.AddComponent<VirtualPadActionPanelController_PlayerStandard> ();

		actionPanelController.virtualPadType = VirtualPadType.PlayerStandard;
		actionPanelController.enableGadgetMenuButton = true;
		actionPanelController.buttons = GetComponentsInChildren<VirtualButton> (true);
		actionPanelController.gadgetButtons = GetComponentsInChildren<GadgetButton> (true);
		actionPanelController.primaryActionButton = GetComponentInChildren<PrimaryActionButton> (true);
		actionPanelController.Initialize ();
	}
}
