using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Event_World_3_Level_1_Trap : GameEventObject
{
    private const string DialogPart_1 = "Dialog_World_3_Level_1_Ali_Trapped";
    private const string DialogPart_2 = "Dialog_World_3_Level_1_Lanbetec_Appear";

    public GameObject trapBarrier;
    public PlayerSpawner playerSpawner_Lanbetec;

    public AudioClip lanbetecDebutMusic;
    public AudioClip lanbetecBGM;

    public EnemyWavesSpawner enemyWavesSpawner;

    /// <summary>
    /// The order matters: control is taken away, the scene plays, and control comes back only after
    /// the playable character has switched to Lanbetec.
    /// </summary>
    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);
        yield return new WaitForSeconds(0.5f);

        trapBarrier.SetActive(true);

        var playerAli = PlayerCharactersManager.instance.selectedPlayer;
        GameEventUtil.DisplayExclamationIcon(playerAli);

        AudioManager.StopMusic();

        // The Lanbetec entity already exists in the scene under the spawner and is only activated
        // here.
        var playerLanbetec = playerSpawner_Lanbetec.playerEntity;
        playerLanbetec.gameObject.SetActive(true);

        InitializeLanbetecGadgets(playerLanbetec);

        yield return new WaitForSeconds(2);

        //Play Dialog
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        yield return new WaitForSeconds(1);
        GameEventUtil.ChangeBackgroundMusic(lanbetecDebutMusic);
        // Runs alongside the scene and swaps to the main theme once the debut clip has played
        // through.
        StartCoroutine(DelayPlayLanbetecBGM());

        MainCameraController.instance.SetTarget(playerLanbetec.transform);

        playerAli.transform.LookAtPlanar(playerLanbetec.transform.position);

        //Play Dialog
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_2));

        // Lanbetec is added and selected before Ali is removed, so a selected player exists
        // throughout.
        PlayerCharactersManager.instance.AddPlayer(playerLanbetec);
        PlayerCharactersManager.instance.SwitchPlayer(playerLanbetec);
        PlayerCharactersManager.instance.RemovePlayer(playerAli);

        // Ali stays in the scene but can no longer die after leaving the player roster.
        playerAli.infiniteHp = true;

        enemyWavesSpawner.Trigger();

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, true);
    }

    private IEnumerator DelayPlayLanbetecBGM()
    {
        yield return new WaitForSeconds(lanbetecDebutMusic.length);
        GameEventUtil.ChangeBackgroundMusic(lanbetecBGM);
    }

    /// <summary>
    /// The gadget is unlocked and equipped only when it was still locked, so an existing unlock
    /// keeps its current setup.
    /// </summary>
    private void InitializeLanbetecGadgets(PlayerEntity playerLanbetec)
    {
        var gadgetId = GadgetId.DashSuit;
        if (!GameDataManager.gameData.IsGadgetUnlocked(gadgetId))
        {
            GameDataManager.gameData.UnlockGadget(gadgetId);
            playerLanbetec.playerActionController.EquipGadget(gadgetId, 0);
        }
    }
}
