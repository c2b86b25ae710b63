/*
 * Scores exam papers: one that reaches a destination is returned to the pool and earns the player
 * a point, and one that is killed gives the opponent a point.
 */
namespace MissionELLATEC2018
{
    public class ExamPaperProp : Props
    {
        public void OnReachedDestination()
        {

            ObjectPool.Recycle(gameObject);

            ResetStats();

            Singleton<ScoreManager>.instance.AddPlayerScore();
        }

        protected override void OnKilled(Entity attacker)
        {
            base.OnKilled(attacker);

            Singleton<ScoreManager>.instance.AddOpponentScore();
        }
    }
}
