/*
 * Button for one game mode that shows a lock label and routes clicks. A locked mode shows its
 * lockMessage, a mode the player cannot access asks for a level pass purchase, and any other mode
 * is selected at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModeButton : Button
{
    public GameModeData gameModeData;

    public GameObject labelLock;

    protected override void Start()
    {
        base.Start();

        // UI buttons also run Start in the editor, so game data is only read in play mode.
        if (!Application.isPlaying)
        {
            return;
        }

        // The label shows both for a locked mode and for one that needs a level pass.
        labelLock.SetActive(gameModeData.IsLocked() || !gameModeData.CanAccess());
    }

    public virtual void ShowLockMessage()
    {
        MessageBox.instance.Show(gameModeData.lockMessage, MessageBoxButtons.Ok, null);
    }

    public virtual void OnClick()
    {
        if (gameModeData.IsLocked())
        {
            ShowLockMessage();

            return;
        }

        if (!gameModeData.CanAccess())
        {
            // Selecting the mode is left to the callback passed to the purchase prompt.
            LevelInfoManager.PromptForLevelPassPurchase(gameModeData.levelPassProductId, () => 
                {
                    gameModeData.OnGameModeSelected();
                });

            return;
        }

        gameModeData.OnGameModeSelected();
    }
}
