using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The startup events of level selection: InitialGameEventsController plays at most one each time the screen opens, in
/// the game's order (the update prompt, the store prompt, the daily reward, the server's pop-up message). The screen holds
/// what those events look for: the update prompt panel with the game update button it lifts (and that button's update
/// icon), the store prompt panel (it lifts the store button) and the pop-up message view.
/// </summary>
public static partial class Scenes
{
    static partial void RegisterStartEvents()
    {
        SceneManager.sceneLoaded -= AddStartEvents;
        SceneManager.sceneLoaded += AddStartEvents;
        Resources.Register("GameEvents/" + GenericGameEventPlayer.ProceedGameUpdateEventName, () => Add<ProceedGameUpdateEvent>("ProceedGameUpdateEvent").gameObject);
        Resources.Register("GameEvents/" + GenericGameEventPlayer.ProceedStoreEventName, () => Add<ProceedStoreEvent>("ProceedStoreEvent").gameObject);
    }

    static void AddStartEvents(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == ProjectConstants.Scenes.LEVEL_SELECTION) Engine.Build(BuildStartEvents);
    }

    // The prompt panels and the pop-up view are left active and closed, as the scene holds them, so the events find them.
    static void BuildStartEvents()
    {
        var download = Add<Button>("ButtonDownload");
        download.gameObject.AddComponent<GoToSceneOnClick>().sceneName = ProjectConstants.Scenes.GAME_UPDATE;
        var icon = download.gameObject.AddComponent<IconNotificationGameUpdate>();
        icon.icon = OnlineObject("IconUpdate", download.transform);

        var update = Add<UIViewController>("ProceedGameUpdatePanel");
        OnlineButton("ButtonCloseProceedGameUpdate", update.transform, update.Close);
        var store = Add<UIViewController>("ProceedStorePanel");
        OnlineButton("ButtonCloseProceedStore", store.transform, store.Close);

        AddPopUpMessageView();
        Add<InitialGameEventsController>("InitialGameEvents");
    }
}
