/*
 * Relays GameManager's C# events to inspector UnityEvents, so scene objects can react to start,
 * win, loss, revival and pause without code. It subscribes in Start and unsubscribes in OnDestroy.
 * States other than Started, Completed and GameOver, such as Ready, raise nothing.
 */
using UnityEngine;
using UnityEngine.Events;


public class GameStateEventListener : MonoBehaviour
{
    public UnityEvent onGameStarted;
    public UnityEvent onGameWin;
    public UnityEvent onGameLose;
    public UnityEvent onGameRecontinued;
    public UnityEvent onGameRecontinuedAndStarted;
    public UnityEvent onGamePaused;
    public UnityEvent onGameResume;

    private void Start()
    {
        Singleton<GameManager>.instance.GameStateChangedEvent += OnGameStateChanged;
        Singleton<GameManager>.instance.GameReContinuedEvent += OnGameReContinued;
        Singleton<GameManager>.instance.GameReContinuedAndStartedEvent += OnGameReContinuedAndStarted;
        Singleton<GameManager>.instance.GamePausedEvent += OnGamePaused;
    }

    private void OnDestroy()
    {
        // The manager may already be destroyed during scene teardown, and removal is then skipped.
        if (Singleton<GameManager>.instance == null)
            return;

        Singleton<GameManager>.instance.GameStateChangedEvent -= OnGameStateChanged;
        Singleton<GameManager>.instance.GameReContinuedEvent -= OnGameReContinued;
        Singleton<GameManager>.instance.GameReContinuedAndStartedEvent -= OnGameReContinuedAndStarted;
        Singleton<GameManager>.instance.GamePausedEvent -= OnGamePaused;
    }

    private void OnGameReContinued()
	{		
		InvokeEvent (onGameRecontinued);
	}

	private void OnGameReContinuedAndStarted()
	{
		InvokeEvent (onGameRecontinuedAndStarted);
	}

    private void OnGameStateChanged(GameState gameState)
    {
        if (gameState == GameState.Started)
        {
            InvokeEvent (onGameStarted);
        }
        else if (gameState == GameState.Completed)
        {
            InvokeEvent (onGameWin);
        }
        else if (gameState == GameState.GameOver)
        {
            InvokeEvent (onGameLose);
        }        
    }

    /// <summary>
    /// The pause event fires on every isPaused assignment, so ResumeGame on a running game still
    /// raises onGameResume.
    /// </summary>
    private void OnGamePaused(bool isPaused)
    {
        if (isPaused)
        {
            InvokeEvent(onGamePaused);
        }
        else
        {
            InvokeEvent(onGameResume);
        }
    }

    private void InvokeEvent(UnityEvent targetEvent)
    {
        // Skips events left null instead of throwing.
        if (targetEvent != null)
        {
            targetEvent.Invoke();
        }
    }
}
