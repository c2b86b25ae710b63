/*
 * Draws the player and opponent scores as numbers and fill meters, updating only when ScoreManager
 * raises its score events. Each meter's fill is the score divided by a maximum read from
 * WinLoseCounter on each update. The player maximum is the sum of all room capacities, and the
 * opponent maximum is the defeat count. After each redraw a UnityEvent fires for any extra scene
 * effects.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MissionELLATEC2018
{
    public class ScorePanelController : MonoBehaviour
    {
        [SerializeField]
        private WinLoseCounter winLoseCounter;

        [SerializeField]
        private Text textPlayerScore;

        [SerializeField]
        private Image meterPlayerScore;

        [SerializeField]
        private Text textOpponentScore;

        [SerializeField]
        private Image meterOpponentScore;

        [SerializeField]
        private UnityEvent onPlayerScoreUpated;

        [SerializeField]
        private UnityEvent onOpponentScoreUpated;


        /// <summary>
        /// With three rooms of 30, the maximum is 90, so a score of 45 fills the meter to 0.5.
        /// </summary>
        private int playerScoreMax
        { get { return winLoseCounter.GetMaxDestinationCounterAmount(); } }

        /// <summary>
        /// With defeatAmt 30, an opponent score of 15 fills the meter to 0.5.
        /// </summary>
        private int opponentScoreMax
        { get { return winLoseCounter.defeatAmt; } }

        /// <summary>
        /// Only subscribes here; the texts and meters keep their scene values until the first score
        /// change.
        /// </summary>
        void Start()
        {
            Singleton<ScoreManager>.instance.PlayerScoreUpdatedEvent += OnPlayerScoreUpdated;
            Singleton<ScoreManager>.instance.OpponentScoreUpdatedEvent += OnOpponentScoreUpdated;
        }

        private void OnPlayerScoreUpdated(int value)
        {
            textPlayerScore.text = value.ToString();
            // The cast to float keeps the division from truncating, so 45 / 90 gives 0.5, not 0.
            float fillAmount = (float)value / playerScoreMax;
            meterPlayerScore.fillAmount = fillAmount;

            if (onPlayerScoreUpated != null)
                onPlayerScoreUpated.Invoke();
        }

        private void OnOpponentScoreUpdated(int value)
        {
            textOpponentScore.text = value.ToString();
            float fillAmount = (float)value / opponentScoreMax;
            meterOpponentScore.fillAmount = fillAmount;

            if (onOpponentScoreUpated != null)
                onOpponentScoreUpated.Invoke();
        }

    }
}
