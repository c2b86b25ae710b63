/*
 * Shows the current enemy wave out of the total, for example "3/5", and refreshes it whenever the
 * spawner reports a new wave. The text is drawn once at Start and again on each new wave, and
 * onNewWaveStarted then fires for any extra scene reactions.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MissionELLATEC2018
{
    public class EnemyWaveInfoPanelController : MonoBehaviour
    {
        [SerializeField]
        private EnemyWavesSpawner enemyWavesSpawner;

        [SerializeField]
        private Text textEnemyWaveInfo;

        [SerializeField]
        private UnityEvent onNewWaveStarted;

        [SerializeField]
        private string enemyWaveInfoStringFormat = "{0}/{1}";

        void Start()
        {
            enemyWavesSpawner.newWaveStartedEvent.AddListener(OnNewWaveStarted);

            UpdateEnemyWaveInfo();
        }

        private void UpdateEnemyWaveInfo()
        {
            // Before the spawner is triggered, the wave shows as 0, for example "0/5".
            int waveIndex = 0;

            if (enemyWavesSpawner.isTriggered)
                //+1 because it starts from 0
                waveIndex = enemyWavesSpawner.currentWaveIndex + 1;

            // With currentWaveIndex 2 and totalWaveCount 5 this gives "3/5".
            textEnemyWaveInfo.text = string.Format(enemyWaveInfoStringFormat, waveIndex, enemyWavesSpawner.totalWaveCount);
        }

        private void OnNewWaveStarted()
        {
            UpdateEnemyWaveInfo();

            if (onNewWaveStarted != null)
                onNewWaveStarted.Invoke();
        }
    }
}
