using UnityEngine;

/// <summary>
/// Drives the shared UI countdown timer and reacts when it ends or the game finishes.
/// </summary>
public class LevelCountdownTimerController : MonoBehaviour
{
	/// <summary>
	/// The countdown time in seconds.
	/// </summary>
	public float duration;
	/// <summary>
	/// The event to trigger when the countdown finishes. 
	/// </summary>
	public string countdownFinishedEvent;
	/// <summary>
	/// Indicates whether the countdown should pause when the game is over.
	/// </summary>
	public bool pauseWhenGameOver;

	/// <summary>
	/// Indicates whether the countdown should start when the game starts.
	/// </summary>
	public bool startCountdownOnStart = true;
    /// <summary>
    /// Indicates whether this game object is automatically destroyed after the countdown finishes.
    /// </summary>
    public bool autoDestroy = true;

	/// <summary>
	/// Indicates whether the player can revive when the countdown timer finishes.
	/// </summary>
	public bool canReviveWhenCountdownFinished = true;

	public event System.Action CountdownFinishedEvent;

	private bool countdownFinished;
	
	public CountdownTimer timer{
		get{
			return Singleton<GameUIManager>.instance.countdownTimer;
		}
	}

	private void Start()
	{
		if(startCountdownOnStart)
			StartCountdown();
	}

	private void Update()
    {
		// Runs every frame; once the game ends the timer is paused or closed instead of finishing.
		if(Singleton<GameManager>.instance.gameState == GameState.Completed || Singleton<GameManager>.instance.gameState == GameState.GameOver)
		{
			if(pauseWhenGameOver)
			{
				timer.PauseCountdown();
			}
			else
			{
				timer.Close();
                if (autoDestroy)
                    Destroy(gameObject);
			}
		}
		else
		{
			// Finishing is raised once per countdown when the countdown reaches zero.
			if (!countdownFinished && timer.countdown <= 0f)
			{
                countdownFinished = true;
                OnCountdownFinished();
                if (autoDestroy)
                    Destroy(gameObject);
            }            
		}
    }

	/// <summary>
	/// Starts the countdown.
	/// </summary>
    public void StartCountdown()
	{
		countdownFinished = false;
		timer.Show(duration);
	}

	/// <summary>
	/// Resume the countdown.
	/// </summary>
	public void ResumeCountdown(){
		countdownFinished = false;
		timer.Show();
		timer.StartCountdown();
	}

	public void Dispose()
	{
		timer.Close();
		Destroy(gameObject);
	}

	private void OnCountdownFinished()
	{
		if(!canReviveWhenCountdownFinished)
		{
			// Only ever clears revival; a true flag leaves the game manager's setting unchanged.
			Singleton<GameManager>.instance.canReviveWhenGameOver = canReviveWhenCountdownFinished;
		}
		
		// The timer closes before listeners run, so handlers see it already hidden.
		timer.Close();
		
		if(!string.IsNullOrEmpty(countdownFinishedEvent)){
			Singleton<GameEventManager>.instance.PlayEvent(countdownFinishedEvent);
		}

		if(CountdownFinishedEvent!=null)
			CountdownFinishedEvent();
	}

}
