/*
 * Decides how the mission ends and the reward rank. A repeating check ends it in defeat once the
 * opponent score reaches defeatAmt. DestinationCounter calls FinalRoomChecker as each room fills,
 * and when every room is full the mission is won. The win also sets a rank from the opponent
 * score, fires one of three spawn events, and fires allMaxDoorEvent after delay seconds.
 * isGameFinished makes the first outcome stick, so a later win or defeat plays no second event.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MissionELLATEC2018
{
    
    public class WinLoseCounter : MonoBehaviour
    {

        //Lose Condition
        public int defeatAmt = 30;

        //Win Condition
        public float delay;

        /// <summary>
        /// Each room's maxReached decides the win, and their maxCounter values add up to the player
        /// score maximum.
        /// </summary>
        public DestinationCounter[] destinationCounters;

        //Prize System
        public int upperPrize = 10;
        /// <summary>
        /// The opponent score sets the rank: up to upperPrize gives rank 1, up to lowerPrize gives
        /// rank 2, and above that gives rank 3. With 10 and 20, a score of 15 gives rank 2.
        /// </summary>
        public int lowerPrize = 20;

        public UnityEvent allMaxDoorEvent;

        public UnityEvent highestCronSpawn;
        public UnityEvent secondCronSpawn;
        public UnityEvent lowestCronSpawn;

        public GameEventObject event_MissionFailed;
        public GameEventObject event_MissionCompleted;

        public bool conditionReached = true;

        private bool isGameFinished;

        /// <summary>
        /// Stays 0 until a win sets it, and Event_Ending reads it to pick the reward.
        /// </summary>
        public int rewardRank { get; private set; }

        private void Start()
        {
            // The defeat check runs by method name, first after 1 second and then every 0.1
            // seconds. It keeps running after the game ends, but FinishGame ignores repeat calls.
            InvokeRepeating("DefeatCondition", 1, 0.1f);
        }

        //Detects whether all rooms are full : Win Condition
        private bool isMaxed()
        {
            // An empty array counts as all full.
            bool isMaxed = true;

            foreach (DestinationCounter eachDoor in destinationCounters)
            {
                if (!eachDoor.maxReached)
                {
                    isMaxed = false;
                    break;
                }
            }

            return isMaxed;
        }

        /// <summary>
        /// Each room's maxCounter is truncated before adding, so rooms of 30, 30 and 30 give 90.
        /// </summary>
        public int GetMaxDestinationCounterAmount()
        {
            var amount = 0;

            for (var i = 0; i < destinationCounters.Length; i++)
            {
                amount += (int) destinationCounters[i].maxCounter;
            }

            return amount;
        }

        public void DefeatCondition()
        {
            if (Singleton<ScoreManager>.instance.opponentScore >= defeatAmt)
            {
                FinishGame(false);
            }
        }

        /// <summary>
        /// Once every room is full, the rank, the spawn event and the delayed allMaxDoorEvent are
        /// applied even if a defeat has already finished the game. Only the completion event is
        /// held back in that case.
        /// </summary>
        public void FinalRoomChecker()
        {
            if (isMaxed())
            {
                FinishGame(true);

                Invoke("FinalRoomInvoker", delay);

                if (Singleton<ScoreManager>.instance.opponentScore <= upperPrize)
                {
                    rewardRank = 1;
                    SpawnCronHighest();
                }
                else if (Singleton<ScoreManager>.instance.opponentScore > upperPrize && Singleton<ScoreManager>.instance.opponentScore <= lowerPrize)
                {
                    rewardRank = 2;

                    SpawnCronSecond();
                }
                else if (Singleton<ScoreManager>.instance.opponentScore > lowerPrize)
                {
                    rewardRank = 3;

                    SpawnCronLowest();
                }
            }
        }

        public void FinalRoomInvoker()
        {
            allMaxDoorEvent.Invoke();
        }

        public void SpawnCronHighest() => highestCronSpawn.Invoke();

        public void SpawnCronSecond() => secondCronSpawn.Invoke();

        public void SpawnCronLowest() => lowestCronSpawn.Invoke();


        /// <summary>
        /// Only the first call plays an event, and later calls return without effect.
        /// </summary>
        private void FinishGame(bool isCompleted)
        {
            if (!isGameFinished)
            {
                isGameFinished = true;

                if (isCompleted)
                    event_MissionCompleted.PlayEvent();
                else
                    event_MissionFailed.PlayEvent();
            }
        }
    }
}
