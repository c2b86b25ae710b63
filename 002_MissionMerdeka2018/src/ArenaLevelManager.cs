/*
 * Drives arena progression: after one frame it loads level data, builds the first round's platform
 * and spawns the player, then loops through rounds once the game state is Started. Each round is
 * created, announced through RoundStartedEvent, started after roundDelay, polled until finished,
 * announced through RoundClearedEvent and destroyed, and then the index advances. A platform
 * switch sequence runs between rounds whose platform types differ. Round indexes past the end of
 * the data reuse the last round info.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArenaLevelManager : Singleton<ArenaLevelManager>
{
    public event System.Action<int> RoundStartedEvent;
    public event System.Action<int> RoundClearedEvent;

    public ArenaRoundIntroPanelController arenaRoundIntroPanel;
    public Transform arenaRoundContainer;
    public ArenaRound arenaRoundPrefab;

    public ArenaEnemyWave enemyWavePrefab;

    public int initialRoundIndex;
    public float roundDelay;

    private ArenaLevelData levelData;
    private ArenaRoundInfo currentRoundInfo;
    private ArenaRound currentRound;

    public int currentRoundIndex { get; private set; }

    private IEnumerator Start()
    {
        // Yielding one frame makes Initialize run after the Start calls of the first frame.
        yield return null;
        Initialize();
        StartCoroutine(Test());
    }

    private IEnumerator Test()
    {
        // The game state is polled every frame, and rounds begin only once it is Started.
        while(GameManager.instance.gameState != GameState.Started)
        {
            yield return null;
        }

        StartCoroutine(ProcessRound());
    }

    private void Initialize()
    {
        levelData = ArenaLevelDataManager.levelData;

        currentRoundIndex = initialRoundIndex;
        // Here the round info only picks the starting platform and warp point; ProcessRound
        // fetches it again.
        currentRoundInfo = GetNextRoundInfo();

        ArenaPlatformManager.instance.Initialize(currentRoundInfo.platformInfo.platformType);
        var warpPoint = ArenaPlatformManager.instance.currentPlatform.warpPoint;

        var characterId = ArenaLevelDataManager.instance.characterId;
        PlayerSpawner.SpawnPlayer(characterId, warpPoint.position, warpPoint.rotation, 0, false);
        PlayerCharactersManager.instance.SwitchPlayer(characterId);
    }

    private ArenaRound CreateArenaRound(ArenaRoundInfo arenaRoundInfo)
    {
        var round = Instantiate(arenaRoundPrefab);
        round.transform.SetParent(arenaRoundContainer, false);
        round.Initialize(arenaRoundInfo);
        return round;
    }

    private void DestroyArenaRound(ArenaRound arenaRound)
    {
        Destroy(arenaRound.gameObject);
    }

    public ArenaEnemyWave CreateEnemyWave(ArenaRound arenaRound, EnemyWaveInfo enemyWaveInfo)
    {
        var wave = Instantiate(enemyWavePrefab);
        wave.transform.SetParent(arenaRound.transform, false);
        wave.Initialize(enemyWaveInfo);
        return wave;
    }

    public IEnumerator ProcessRound()
    {
        while (true)
        {
            this.currentRoundInfo = GetNextRoundInfo();
            this.currentRound = CreateArenaRound(currentRoundInfo);

            OnRoundStarted();

            // A realtime wait, so Time.timeScale does not affect the intro delay.
            yield return new WaitForSecondsRealtime(roundDelay);

            // Run is started on the round itself, so destroying the round also stops its
            // coroutines.
            currentRound.StartCoroutine(currentRound.Run());

            while(!currentRound.isFinished)
            {
                yield return null;
            }

            OnRoundCleared();

            DestroyArenaRound(currentRound);

            // Incremented after RoundClearedEvent, so listeners get the index of the round just
            // cleared.
            currentRoundIndex++;

            var nextRoundInfo = GetNextRoundInfo();
            // currentRoundInfo still describes the cleared round here; for example, clearing index
            // 2 on Standard when index 3 is Metal runs the switch, and the next loop waits for it
            // to finish.
            if(currentRoundInfo.platformInfo.platformType != nextRoundInfo.platformInfo.platformType)
            {
                yield return StartCoroutine(ArenaPlatformManager.instance.StartSwitchPlatformSequence(nextRoundInfo.platformInfo.platformType));
            }
        }
    }

    /// <summary>
    /// Clamps the index: a negative one uses the first entry and one past the end reuses the last,
    /// so with 5 entries, rounds 5, 6 and on all replay entry 4.
    /// </summary>
    private ArenaRoundInfo GetNextRoundInfo()
    {
        var roundInfos = levelData.roundInfoList;
        if(currentRoundIndex < 0)
        {
            return roundInfos[0];
        }
        else if(currentRoundIndex >= roundInfos.Length)
        {
            return roundInfos[roundInfos.Length - 1];
        }

        return roundInfos[currentRoundIndex];
    }

    private void OnRoundStarted()
    {
        if(arenaRoundIntroPanel != null)
        {
            arenaRoundIntroPanel.Show();
        }

        if(RoundStartedEvent != null)
        {
            RoundStartedEvent(currentRoundIndex);
        }
    }

    private void OnRoundCleared()
    {
        if (RoundClearedEvent != null)
        {
            RoundClearedEvent(currentRoundIndex);
        }
    }
}
