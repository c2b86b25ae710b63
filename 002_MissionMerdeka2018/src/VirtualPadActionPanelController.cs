/*
 * Holds a virtual pad's action buttons and answers button queries by name. Initialize builds a
 * name-to-button lookup; after that, GetButtonDown, GetButton and GetButtonUp compare the named
 * button's current state, and unknown names return false. Enabling or disabling the component
 * switches whether the buttons are interactable, and the action methods refresh, show or hide the
 * primary and gadget buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VirtualPadActionPanelController : MonoBehaviour
{
	/// <summary>
	/// Pad kind this panel serves; VirtualPadController and VirtualPadDataset match panels by this
	/// value.
	/// </summary>
	public VirtualPadType virtualPadType;

	public VirtualButton[] buttons;
	public GadgetButton[] gadgetButtons;
	public PrimaryActionButton primaryActionButton;
	/// <summary>
	/// Whether the gadget menu button is shown while this panel is current.
	/// </summary>
	public bool enableGadgetMenuButton = true;

	/// <summary>
	/// Starts empty, so queries made before Initialize return false instead of failing.
	/// </summary>
	private Dictionary<string, VirtualButton> buttonLookup = new Dictionary<string, VirtualButton>();

	protected virtual void Start ()
	{
		Initialize ();
	}

	protected virtual void OnEnable ()
	{
		if (buttons == null) {
			return;
		}

		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].button.interactable = true;
		}
	}

	protected virtual void OnDisable ()
	{
		if (buttons == null) {
			return;
		}

		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].button.interactable = false;
		}
	}

	public virtual void Initialize ()
	{
		if (buttons == null) {
			return;
		}

		buttonLookup = new Dictionary<string, VirtualButton> ();
		for (int i = 0; i < buttons.Length; i++) {
			// Assigning through the indexer lets a later button with a duplicate name replace the
			// earlier one instead of throwing.
			buttonLookup [buttons [i].buttonName] = buttons [i];
		}
	}

	#region Button API
	public bool GetButtonDown (string buttonName)
	{
		return CheckButtonState (buttonName, VirtualButton.State.Down);
	}

	public bool GetButton (string buttonName)
	{
		return CheckButtonState (buttonName, VirtualButton.State.Pressed);
	}

	public bool GetButtonUp (string buttonName)
	{
		return CheckButtonState (buttonName, VirtualButton.State.Up);
	}

	private bool CheckButtonState (string buttonName, VirtualButton.State state)
	{
		VirtualButton button = null;
		if (buttonLookup.TryGetValue (buttonName, out button)) {
			// Exact match only: a button in the Down state does not count for GetButton, which
			// asks for Pressed.
			return (button.state == state);			
		}

		return false;
	}
	#endregion

	#region Action API
	public void UpdatePrimaryActionButton ()
	{
		primaryActionButton.UpdateImageIcon ();
	}

	public void UpdateGadgetButtons ()
	{
		for (int i = 0; i < gadgetButtons.Length; i++) {
			gadgetButtons [i].UpdateImageIcon ();
		}
	}

	public void TogglePrimaryActionButton (bool active)
	{
		primaryActionButton.gameObject.SetActive (active);
	}

	public void ToggleGadgetButtons (bool active)
	{
		for (int i = 0; i < gadgetButtons.Length; i++) {
			gadgetButtons [i].gameObject.SetActive (active);
		}
	}
	#endregion
}
