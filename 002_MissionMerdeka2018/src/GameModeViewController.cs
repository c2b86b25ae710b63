/*
 * Base view for one game mode. Back hands control to the GameModesPanelController instance to
 * return to the mode list.
 */
using UnityEngine;

public class GameModeViewController : UIViewController
{
    public GameMode gameMode;
    public GameModeData gameModeData;

    public bool isSharedGameModeView = true;

    public virtual void Back()
    {
        GameModesPanelController.instance.ReturnToGameModesSelection();
    }
}
