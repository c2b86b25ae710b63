/*
 * Staff model holding the hitbox binder that the staff weapon installs when this model is set.
 */
using UnityEngine;

public class CodeMercenaryModel_Staff : EntityModel
{
	public EntityHitboxBinder hitboxBinder;
}
