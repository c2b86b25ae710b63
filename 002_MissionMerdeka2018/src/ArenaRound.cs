/*
 * One arena round: Initialize picks one wave set at random from the round info. Run creates its
 * waves either all at once with per-wave delays or one after another, then polls until every wave
 * reports finished, sets isFinished and destroys the wave objects. ArenaLevelManager watches
 * isFinished to move on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArenaRound : MonoBehaviour
{
    public ArenaRoundInfo roundInfo { get; private set; }
    public virtual bool isFinished { get; private set; }

    private EnemyWaveSet selectedWaveSet;
    private List<ArenaEnemyWave> waves = new List<ArenaEnemyWave>(); 

    #region Core Functions
    public void Initialize(ArenaRoundInfo roundInfo)
    {
        this.roundInfo = roundInfo;

        // The integer Random.Range excludes the maximum, so with 3 sets the index is 0, 1 or 2.
        var waveSetIndex = Random.Range(0, roundInfo.enemyWaveSets.Length);
        this.selectedWaveSet = roundInfo.enemyWaveSets[waveSetIndex];
        this.isFinished = false;
    }

    public IEnumerator Run()
    {
        // Any other appearance type creates no waves, and an empty list counts as finished at
        // once.
        if(selectedWaveSet.appearanceType == EnemyWaveAppearanceType.Delay)
        {
            yield return StartCoroutine(RunWaves_Delay());
        }
        else if(selectedWaveSet.appearanceType == EnemyWaveAppearanceType.Sequential)
        {
            yield return StartCoroutine(RunWaves_Sequential());
        }

        while(!IsAllWavesFinished())
        {
            yield return null;
        }

        OnAllWavesFinished();
    }
    #endregion

    #region Wave
    private bool IsAllWavesFinished()
    {
        // A null or empty list counts as finished.
        if (waves == null || waves.Count == 0)
        {
            return true;
        }

        for (int i = 0; i < waves.Count; i++)
        {
            // Destroyed waves are skipped rather than holding the round open.
            if(waves[i] == null)
            {
                continue;
            }

            if(!waves[i].isFinished)
            {
                return false;
            }
        }
        return true;
    }

    private void ClearAllWaves()
    {
        for (int i = 0; i < waves.Count; i++)
        {
            if (waves[i] != null)
            {
                Destroy(waves[i].gameObject);
            }
        }

        waves.Clear();
    }

    #region Appearance Type
    private IEnumerator RunWaves_Sequential()
    {
        var waveInfoList = selectedWaveSet.waveInfoList;
        foreach (var waveInfo in waveInfoList)
        {
            var wave = ArenaLevelManager.instance.CreateEnemyWave(this, waveInfo);
            waves.Add(wave);
            // Run returns as soon as the spawns are started, so this loop is what holds the next
            // wave back until this one is cleared.
            yield return wave.StartCoroutine(wave.Run());

            while (!wave.isFinished)
            {
                yield return null;
            }
        }
    }

    private IEnumerator RunWaves_Delay()
    {
        var waveInfoList = selectedWaveSet.waveInfoList;
        foreach (var waveInfo in waveInfoList)
        {
            var wave = ArenaLevelManager.instance.CreateEnemyWave(this, waveInfo);
            waves.Add(wave);
            // Every wave is created and added up front, so IsAllWavesFinished also waits for waves
            // whose delay hasn't passed yet.
            StartCoroutine(DelayRunWave(wave));
        }
        yield break;
    }

    private IEnumerator DelayRunWave(ArenaEnemyWave wave)
    {
        // Each delay counts from the moment the round's Run started.
        yield return new WaitForSeconds(wave.enemyWaveInfo.delay);
        yield return wave.StartCoroutine(wave.Run());
    }
    #endregion

    #endregion

    private void OnAllWavesFinished()
    {
        // isFinished is set before the wave objects are destroyed.
        this.isFinished = true;
        ClearAllWaves();
    }
}
