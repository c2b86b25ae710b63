/// <summary>
/// Selecting this game mode loads the scene named by sceneName through GameSceneManager.
/// </summary>
public class GameModeData_MissionMerdeka : GameModeData {

    public string sceneName = "MissionMerdeka";

    public override void OnGameModeSelected()
    {
        GameSceneManager.GoToScene(sceneName, false);
    }

}
