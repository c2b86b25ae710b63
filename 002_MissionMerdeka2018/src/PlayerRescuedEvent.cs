/*
 * Pauses play, shows the stats panel for the character given by playerId and switches control to
 * it. It then focuses the camera and shows the dialog before restoring the HUD and the game.
 */
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerRescuedEvent : GameEventObject
{
    public CharacterId playerId;
    public string dialog;

    public override IEnumerator Play(){
		
        Singleton<GameManager>.instance.PauseGame();
        Singleton<GameUIManager>.instance.ToggleHUDInteractability(false);

        // Waits one frame after pausing before switching players.
        yield return null;

        Singleton<PlayerPanelController>.instance.TogglePlayerStatsPanel(Singleton<PlayerCharactersManager>.instance.GetSelectablePlayer(playerId), true);
        Singleton<PlayerCharactersManager>.instance.SwitchPlayer(playerId);
        // The camera target is read after SwitchPlayer, so the focus uses whatever target the
        // switch left set.
        yield return StartCoroutine(Singleton<MainCameraController>.instance.Focus(Singleton<MainCameraController>.instance.target.position, 1.0f, true));

        Singleton<GameUIManager>.instance.dialogPanelController.Show(dialog);
        if (Singleton<GameUIManager>.instance.dialogPanelController.viewState != ViewState.Hidden)
        {
            yield return StartCoroutine(Singleton<GameUIManager>.instance.dialogPanelController.WaitForClosed());
        }

        Singleton<GameUIManager>.instance.ToggleHUDInteractability(true);
        Singleton<GameManager>.instance.ResumeGame();
	}
}
