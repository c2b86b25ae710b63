/*
 * Level-complete results screen. On activation it saves the level's stars and score, adds the
 * collected cron to the player's currency, saves, posts the total score to a leaderboard and hides
 * every result panel. When the view is ready, one DOTween sequence reveals the stars, clear time,
 * counted-up score with a new-highscore label, and the cron count. While that sequence plays,
 * Replay, Continue, Quit and Share do nothing. Afterwards the player may be asked to rate the app,
 * or offered a rewarded video that grants the cron a second time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelResultViewController : UIViewController 
{
	const int DoubleRewardInterval = 0; // Repeat ad after this many seconds = 0 means everytime

	public Image[] stars;
	public float starAppearInterval = 0.2f;
	public float starTweenScale = 3f;
	public float starTweenDuration = 0.3f;
	public Text textLevel;
	public Text textClearTime;
	public Text textScore;
	public Text textCollectedCronCount;
	public Transform timePanel;
	public float timePanelTweenScale = 2f;
	public float timePanelTweenDuration = 0.3f;
	public Transform scorePanel;
	public float scorePanelTweenScale = 2f;
	public float scorePanelTweenDuration = 0.3f;
	public float scoreTweenDuration = 1f;
	public Transform cronPanel;
	public float cronPanelTweenScale = 2f;
	public float cronPanelTweenDuration = 0.3f;
	public float cronTweenDuration = 1f;
	public Transform labelNewHighscore;

	public bool closeViewOnContinue;
	public AnimationCurve starTweenCurve;

	public AudioClip starSound;
	public AudioSource scoreCountAudio;

	public FacebookShareScore facebookShareScore;

	public string messagePromptDoubleReward;

	/// <summary>
	/// The setter also writes the label, which is what lets a DOTween.To on this property animate
	/// the on-screen number.
	/// </summary>
	int score 
	{ 
		get { 
			return _score; 
		} set {
			_score = value;
			textScore.text = _score.ToString();
		}
	}
	int collectedCronCount 
	{ 
		get { 
			return _collectedCronCount; 
		} set {
			// Clamped so the displayed count never goes below 0 or above GameData.MaxCurrency.
			_collectedCronCount = Mathf.Clamp(value, 0, GameData.MaxCurrency);
			textCollectedCronCount.text = _collectedCronCount.ToString();
		}
	}

	int _score;
	int _collectedCronCount;
	
	LevelResult levelResult;
	/// <summary>
	/// A copy taken before SetLevelRecord runs, used by OnViewReady to decide whether the new score
	/// is a highscore.
	/// </summary>
	LevelRecord previousLevelRecord;
	/// <summary>
	/// The cron earned in this level. It drives the cron count-up, the double-reward check and the
	/// video bonus.
	/// </summary>
	int levelCollectedCronCount;
	/// <summary>
	/// Stays null until OnViewReady. The button handlers check whether it is playing.
	/// </summary>
	Sequence resultTweenSequence;
	// The level's GameManager handler given to the level loader, kept to be removed when the level's objects are destroyed.
	System.Action proceedToNextLevel;

	/// <summary>
	/// Static, so the double-reward cooldown is shared by every instance. MinValue lets the first
	/// offer through.
	/// </summary>
	static DateTime nextDoubleRewardDateTime = DateTime.MinValue;

	protected override void ActivateView()
	{
		base.ActivateView();
		if (Singleton<LevelSceneLoadController>.instance != null)
		{
			proceedToNextLevel = Singleton<GameManager>.instance.ProceedToNextLevel;
			Singleton<LevelSceneLoadController>.instance.LevelSceneReadyToLoadEvent += proceedToNextLevel;
		}
		MobileAdsManager.RewardedVideoCompletedEvent += OnRewardVideoCompleted;
		
		// The cast is unchecked, so this view requires the game manager to be a
		// LevelModeGameManager.
		LevelModeGameManager gameManager = (LevelModeGameManager)Singleton<GameManager>.instance;

		// Setup content
		if (textLevel != null)
		{
			textLevel.text = LevelInfoManager.GetCurrentWorldLevel().subLevel.ToString();
		}
		textClearTime.text = UIUtility.GetTimerString(gameManager.levelClearTime);

		// Show player cron
		Singleton<GameUIManager>.instance.playerCronPanel.Show();

		// Save references
		levelResult = gameManager.CalculateLevelResult();
		int currentLevel = LevelInfoManager.GetCurrentLevel();

		// Get Previous Level Record from before we save Game Data
		previousLevelRecord = GameDataManager.gameData.GetLevelRecord(currentLevel);
		if (previousLevelRecord != null)
		{
			// The copy keeps the values from before saving, whatever SetLevelRecord does to the
			// stored record.
			previousLevelRecord = previousLevelRecord.Clone();
		}

		// Save Game Data
		GameDataManager.gameData.SetLevelRecord(currentLevel, levelResult.stars, levelResult.score);
		levelCollectedCronCount = (int)gameManager.collectedCronCount;
		// Currency is credited here, before any animation, so the save below already includes it;
		// the tweens only animate the display.
		GameDataManager.gameData.AddCurrency(levelCollectedCronCount);

		// Hide all display panels
		collectedCronCount = 0;
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].gameObject.SetActive(false);
		}
		timePanel.gameObject.SetActive(false);
		scorePanel.gameObject.SetActive(false);
		labelNewHighscore.gameObject.SetActive(false);
		cronPanel.gameObject.SetActive(false);
		// Saved only after the level record and currency are both updated, so one save holds both.
		GameDataManager.Save();

		// Post score
		FacebookGameServicesManager.PostScore(GameDataManager.gameData.GetCompletedGameLevelScoreTotal(), LeaderboardType.AllLevels);
	}

	protected override void DeactivateView()
	{
		base.DeactivateView();
	}

	protected void OnDestroy()
	{
		if (Singleton<LevelSceneLoadController>.instance != null)
		{
			Singleton<LevelSceneLoadController>.instance.LevelSceneReadyToLoadEvent -= proceedToNextLevel;
		}
		MobileAdsManager.RewardedVideoCompletedEvent -= OnRewardVideoCompleted;
	}

	public void Replay()
	{
		if (IsTweeningResult())
			return;
		Singleton<GameManager>.instance.Replay(true);
	}

	public void Continue()
	{
		if (IsTweeningResult())
			return;

		// In this mode the result and the win view close together and no next level or scene is
		// loaded.
		if (closeViewOnContinue)
		{
			// The win view that showed this result closes with it, so an ending waiting for it goes on.
			Singleton<GameUIManager>.instance.gameWinView.Close();
			Close();
			return;
		}

		int currentLevel = LevelInfoManager.GetCurrentLevel();
		WorldLevel currentWorldLevel = LevelInfoManager.GetCurrentWorldLevel();
		WorldLevelInfo worldLevelInfo = LevelInfoManager.GetWorldLevelInfo(currentWorldLevel.world);

		// Example: after level 1 before the store event has played, or at sub-level 5 of a world
		// with 5 levels, the player goes to LevelSelection instead of the next level.
		bool proceedToStore = currentLevel == 1 && !GameEventManager.IsEventPlayedBefore("ProceedStoreEvent");
		bool reachedEndOfWorld = currentWorldLevel.subLevel >= worldLevelInfo.levelCount;
		if (proceedToStore || reachedEndOfWorld)
		{
			Singleton<GameManager>.instance.ProceedToScene("LevelSelection", true);
		}
		else
		{
			// New Level Pass Mechanic
			// Check and prompt for level pass purchase before loading next level.

			WorldLevel nextLevel = LevelInfoManager.GetWorldLevel(currentLevel + 1);
			if (!LevelInfoManager.IsEligibleToPlayLevel(nextLevel))
			{
				// ProcessLevelSceneLoad is handed to the purchase prompt as its callback, so
				// loading the next level depends on that prompt.
				LevelInfoManager.PromptForLevelPassPurchase(nextLevel.world, ProcessLevelSceneLoad);
			}
			else
			{
				ProcessLevelSceneLoad();
			}
		}
	}

	void ProcessLevelSceneLoad()
	{
		int currentLevel = LevelInfoManager.GetCurrentLevel();

		// New Level Scene Load workflow
		// Preload next level asynchronously then trigger scene load through delegate method
		if (Singleton<LevelSceneLoadController>.instance != null)
		{
			int levelNumber = currentLevel + 1;
			// This asks the loader to load the next level. The loader's ready event then calls the
			// game manager's ProceedToNextLevel, which was subscribed in ActivateView.
			Singleton<LevelSceneLoadController>.instance.ProcessLevelSceneLoad(levelNumber, LevelSceneType.StoryMission);
		}
		// Old Level Scene Load workflow
		else
		{
			Singleton<GameManager>.instance.ProceedToNextLevel();
		}
	}

	public void Quit()
	{
		if (IsTweeningResult())
			return;
		Singleton<GameManager>.instance.Quit(true);
	}

	public void Share()
	{
		if (IsTweeningResult())
			return;
		if (facebookShareScore != null)
		{
			facebookShareScore.ShareScoreOnFB(levelResult.score, LevelInfoManager.GetCurrentLevel());
		}
	}

	bool IsTweeningResult()
	{
		// False when the view isn't ready yet, or once the sequence has finished or is paused.
		return resultTweenSequence != null && resultTweenSequence.IsPlaying();
	}

	protected override void OnViewReady()
	{
		base.OnViewReady();

		// With no previous record, any score counts as a new highscore. Otherwise it must be
		// strictly greater, so a tie doesn't count.
		bool isNewHighscore = true;
		if (previousLevelRecord != null)
		{
			isNewHighscore = levelResult.score > previousLevelRecord.score;
		}

		// Appended tweens run one after another: stars, time, score, cron. OnComplete fires after
		// the cron step ends.
		resultTweenSequence = DOTween.Sequence();
		resultTweenSequence.Append(TweenStars(levelResult.stars));
		resultTweenSequence.Append(TweenTime());
		resultTweenSequence.Append(TweenScore(levelResult.score, isNewHighscore));
		resultTweenSequence.Append(TweenCron(levelCollectedCronCount));
		resultTweenSequence.OnComplete(OnTweenSequenceCompleted);
	}

	public override void Close()
	{
		// The cron HUD panel closes only if this view may close; base.Close is called either way.
		if (CanCloseView())
		{
			// Hide player cron
			Singleton<GameUIManager>.instance.playerCronPanel.Close();
		}

		base.Close();
	}

	Tween TweenStars(int starCount)
	{
		Sequence s = DOTween.Sequence();
		for (int i = 0; i < stars.Length; i++)
		{
			if (i < starCount)
			{
				// Star i starts at i times the interval. Example: 3 stars with a 0.2 interval
				// start at 0, 0.2 and 0.4 seconds. Stars at or beyond starCount stay hidden.
				s.Insert(i * starAppearInterval, TweenStar(stars[i]));
			}
		}
		return s;
	}

	Tween TweenStar(Image star)
	{
		// From() scales the star down from starTweenScale to its normal size. The star is
		// activated and its sound played only when this tween starts.
		Tween tween = star.transform.DOScale(starTweenScale, starTweenDuration).SetEase(starTweenCurve).From().OnStart(()=>
			{
				star.gameObject.SetActive(true);
				AudioManager.PlaySoundOneShot(starSound);
			});
		return tween;
	}

	Tween TweenTime()
	{
		Sequence s = DOTween.Sequence();
		s.OnStart(()=>
			{
				timePanel.gameObject.SetActive(true);
			});
		Tween tween = timePanel.DOScale(timePanelTweenScale, timePanelTweenDuration).From();
		s.Append(tween);
		return s;
	}

	Tween TweenScore(int targetScore, bool isNewHighscore)
	{
		Sequence s = DOTween.Sequence();
		s.OnStart(()=>
			{
				scorePanel.gameObject.SetActive(true);
				// Setting score through the property also resets the label before the count-up.
				score = 0;
			});
		Tween tween = scorePanel.DOScale(scorePanelTweenScale, scorePanelTweenDuration).From();
		s.Append(tween);
		// A score of 0 skips both the count-up and the highscore label, even if isNewHighscore is
		// true.
		if (targetScore > 0)
		{
			tween = DOTween.To(() => score, i => score = i, targetScore, scoreTweenDuration).OnStart(()=>
				{
					scoreCountAudio.Play();
				}).OnComplete(()=>
					{
						scoreCountAudio.Stop();
					});
			s.Append(tween);
			if (isNewHighscore)
			{
				// The highscore label pops in using the score panel's scale and duration.
				tween = labelNewHighscore.DOScale(scorePanelTweenScale, scorePanelTweenDuration).From().OnStart(()=>
					{
						labelNewHighscore.gameObject.SetActive(true);
					});
				s.Append(tween);
			}
		}
		return s;
	}

	Tween TweenCron(int increment)
	{
		Sequence s = DOTween.Sequence();
		s.OnStart(()=>
			{
				cronPanel.gameObject.SetActive(true);
			});
		Tween tween = cronPanel.DOScale(cronPanelTweenScale, cronPanelTweenDuration).From();
		s.Append(tween);
		if (increment > 0)
		{
			// The target is fixed when the tween is built, from the count displayed at that
			// moment. Example: the display at 0 with increment 40 counts to 40; a later call after
			// a reward video, with the display at 40, counts to 80.
			tween = DOTween.To(() => collectedCronCount, i => collectedCronCount = i, collectedCronCount + increment, cronTweenDuration).OnStart(()=>
				{
					scoreCountAudio.Play();
				}).OnComplete(()=>
					{
						scoreCountAudio.Stop();
					});
			// Inserted at the end of the panel's pop-in, so counting starts as the panel settles.
			// The HUD count below runs at the same time.
			s.Insert(cronPanelTweenDuration, tween);
			// Counts the player's cron HUD panel up by the same amount over the same duration.
			tween = DOTween.To(() => Singleton<GameUIManager>.instance.playerCronPanel.cronCount, i => Singleton<GameUIManager>.instance.playerCronPanel.cronCount = i, Singleton<GameUIManager>.instance.playerCronPanel.cronCount + increment, cronTweenDuration);
			s.Insert(cronPanelTweenDuration, tween);
		}
		return s;
	}

	void OnTweenSequenceCompleted()
	{
		// Show Rate App is available
		if (RateAppPanelController.ShouldPromptRateApp())
		{
			RateAppPanelController.instance.Show();
			return;
		}

		// Ask video ad to be shown for double reward
		bool showPromptDoubleReward = false;
		// Check if there an ad for us to show
		if (levelCollectedCronCount > 0)
		{
			// An offer needs cron earned this level, the cooldown to have passed and a rewarded
			// video to be ready.
			if (DateTime.Now > nextDoubleRewardDateTime)
			{
				if (Singleton<MobileAdsManager>.instance.HasRewardedVideo())
				{
					showPromptDoubleReward = true;
				}
			}
		}

		if (showPromptDoubleReward)
		{
			MessageBox.instance.Show(messagePromptDoubleReward, MessageBoxButtons.YesNo, result => 
				{
					if (result == MessageBoxResult.Yes)
					{
						// With DoubleRewardInterval at 0, the cooldown ends as soon as the clock
						// moves past the moment Yes was chosen.
						nextDoubleRewardDateTime = DateTime.Now.AddSeconds(DoubleRewardInterval);
						Singleton<MobileAdsManager>.instance.ShowRewardedVideo(RewardedAdsPurpose.DoubleReward);
					}
				});
		}
	}

	void OnRewardVideoCompleted()
	{
		// Adds the level's cron a second time and animates the display up by that amount from its
		// current value.
		GameDataManager.gameData.AddCurrency(levelCollectedCronCount);
		TweenCron(levelCollectedCronCount);
	}
}
