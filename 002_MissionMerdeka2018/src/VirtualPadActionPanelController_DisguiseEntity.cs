/*
 * Action panel that adds a command reverting the selected player to its original entity, when
 * there is a player and it has a disguise identity.
 */
using UnityEngine;

public class VirtualPadActionPanelController_DisguiseEntity : VirtualPadActionPanelController
{
	public void RevertDisguise ()
	{
		PlayerEntity playerEntity = Singleton<PlayerCharactersManager>.instance.selectedPlayer;
		if (playerEntity != null) {
			DisguiseIdentity disguiseIdentity = playerEntity.GetComponent<DisguiseIdentity> ();
			if (disguiseIdentity != null) {
				disguiseIdentity.RevertToOriginalEntity ();
			}
		}
	}
}
