/*
 * Mirrors the heat state of the selected player's equipped projectile weapon onto a button: an
 * overheat label, a fill meter, and an overlay whose alpha follows the heat amount. The weapon is
 * looked up each time the component is enabled, and every frame refreshes the widgets while a
 * weapon is held.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionButton_ProjectileWeapon : MonoBehaviour
{
	public GameObject			labelOverheat;
	public Image			heatMeter;
	public Image			heatOverlay;

	private EntityWeapon_ProjectileWeapon weapon;

	private void OnEnable()
	{
		ControllableEntityWeapon weaponEquipped = Singleton<PlayerCharactersManager>.instance.selectedPlayer.actionController.equippedWeapon;
		if(weaponEquipped != null)
		{
			// The 'as' cast leaves the field null when the equipped weapon is another kind, and
			// Update then skips every refresh.
			weapon = weaponEquipped as EntityWeapon_ProjectileWeapon;
		}
	}

	private void Update()
	{
		if(weapon == null)
			return;

		UpdateStatus();
	}

	private void UpdateStatus()
	{
		labelOverheat.SetActive(weapon.isOverheat);

		heatMeter.gameObject.SetActive(weapon.heatAmount > 0.0f);
		heatMeter.fillAmount = weapon.heatAmount;

		heatOverlay.gameObject.SetActive(weapon.heatAmount > 0.0f);
		Color color = heatOverlay.color;
		// Heat is used directly as alpha, so a heat of 0.25 gives an overlay with alpha 0.25.
		color.a = weapon.heatAmount;
		heatOverlay.color = color;
	}
}
