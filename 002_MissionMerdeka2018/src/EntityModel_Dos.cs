/*
 * Holds the Dos model's parts: the visual effects are shown or hidden by toggling their
 * `GameObject`s, and the electric field's damage trigger receives an owner entity.
 */
using UnityEngine;

public class EntityModel_Dos : EntityModel{

	public EntityHitboxBinder hitboxBinder;
	public Transform plasmaBlades;
	public GameObject electricField;
	public DamageTrigger electricFieldDamageTrigger;
	public GameObject powerUpEffect;

	public void TogglePlasmaBlades(bool active)
	{
		plasmaBlades.gameObject.SetActive(active);
	}

	public void ToggleElectricField(bool active)
	{
		electricField.SetActive(active);
	}

	public void TogglePowerUpEffect(bool active)
	{
		powerUpEffect.SetActive(active);
	}

	public void InitializeElectricFieldDamageTrigger(Entity ownerEntity)
	{
		// Stores the owner on the field's damage trigger.
		electricFieldDamageTrigger.ownerEntity = ownerEntity;
	}
}
