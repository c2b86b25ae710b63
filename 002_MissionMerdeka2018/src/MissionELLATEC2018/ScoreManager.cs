/*
 * Keeps the player and opponent scores for this mission. Each score is changed only through a
 * private setter, and that setter raises the matching event with the new value. Points added while
 * the game state is not Started are dropped, so props scored before the start or after the finish
 * change nothing.
 */
using System;

namespace MissionELLATEC2018
{
    
    public class ScoreManager : Singleton<ScoreManager>
    {
        private int _playerScore;
        private int _opponentScore;

        public event Action<int> PlayerScoreUpdatedEvent;
        public event Action<int> OpponentScoreUpdatedEvent;

        public int playerScore
        {
            get { return _playerScore; }
            // The event fires on every assignment, even when the value does not change.
            private set
            {
                _playerScore = value;

                if (PlayerScoreUpdatedEvent != null)
                    PlayerScoreUpdatedEvent(_playerScore);
            }
        }
        public int opponentScore
        {
            get { return _opponentScore; }
            private set
            {
                _opponentScore = value;

                if (OpponentScoreUpdatedEvent != null)
                    OpponentScoreUpdatedEvent(_opponentScore);
            }
        }

        public void AddPlayerScore()
        {
            // An add outside the Started state is ignored and raises no event.
            if (!IsGameStarted()) return;

            playerScore++;
        }

        public void AddOpponentScore()
        {
            if (!IsGameStarted()) return;

            opponentScore++;
        }

        private bool IsGameStarted()
        {
            return Singleton<GameManager>.instance.gameState == GameState.Started;
        }
    }
}
