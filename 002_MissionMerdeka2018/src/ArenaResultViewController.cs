/*
 * Shows the end-of-arena result screen. On activation it plays a result jingle and then loops
 * background music, fills in score, time, round, level and portrait, saves the arena record, adds
 * collected cron as currency and posts the score. Once the view is ready it adds experience and
 * animates the exp bar; on a level-up it shows the level-up panel and restarts the bar from zero.
 * Replay and Quit do nothing while that animation runs. Each setter property writes to its text or
 * image as soon as it is assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ArenaResultViewController : UIViewController 
{
	public ArenaEntranceDialogController arenaEntranceDialogController;

	public UIViewController levelUpPanelController;
	public float expBarTweenDuration = 0.5f;
	public float cronTweenDuration = 1f;

	public Text textClearedRound;	
	public Text textTimeUsed;
	public Text textScore;
	public Text textLevel;
	public Image expBar;
	public Image playerPortrait;
	public Image playerPortraitShadow;

	public AudioClip music;
	public AudioClip backgroundMusic;

	public Button buttonReplay;

	public int clearedRound
	{
		get { return _clearedRound; }
		set
		{
			_clearedRound = value;
			textClearedRound.text = _clearedRound.ToString();
		}
	}
	private int _clearedRound;

	public float timeUsed
	{
		get { return _timeUsed; }
		set
		{
			_timeUsed = value;
			textTimeUsed.text = UIUtility.GetTimerString(_timeUsed);
		}
	}
	private float _timeUsed;

	public int score
	{
		get { return _score; }
		set
		{
			_score = value;
			textScore.text = _score.ToString(); 
		}
	}
	private int _score;

	public int level
	{
		get { return _level; }
		set
		{
			_level = value;
			textLevel.text = _level.ToString();
		}
	}
	private int _level;

	public float expProgress
	{
		get { return _expProgress; }
		set
		{
			// Clamping keeps the fill within 0..1, so 1.2 becomes 1.
			_expProgress = Mathf.Clamp01(value);
			expBar.fillAmount = _expProgress;
		}
	}
	private float _expProgress;

	private bool isTweeningLevelPanel;

	protected override void ActivateView()
	{
		base.ActivateView();

		AudioManager.CrossFadeMusic(music, 0.5f);
		AudioManager.ToggleMusicLoop(false);  
		StartCoroutine(DelayPlayBackgroundMusic());

		if (MobileAdsManager.instance != null)
		{
			MobileAdsManager.instance.LoadInterstitial();
		}            
		
		// UpdateContent must run before SetArenaRecord, which reads the clearedRound, timeUsed and
		// score set here.
		UpdateContent();

		GameDataManager.gameData.SetArenaRecord(
			ArenaLevelDataManager.instance.arenaId,
			clearedRound,
			timeUsed,
			score
		);

		GameUIManager.instance.playerCronPanel.Show();
		// The cast truncates the collected count. The currency goes into the save data
		// immediately; TweenCron only animates the number on the panel.
		int cronAmount = (int)GameManager.instance.collectedCronCount;
		GameDataManager.gameData.AddCurrency(cronAmount);
		TweenCron(cronAmount);

		buttonReplay.interactable = CanReplay();

		if (FacebookGameServicesManager.instance != null)
		{
			FacebookGameServicesManager.PostArenaScore(
				ArenaLevelDataManager.instance.characterId,
				ArenaLevelDataManager.instance.arenaId,
				GameDataManager.gameData.playerLevelStats.level,
				score
			);
		}
	}

	protected override void OnViewReady()
	{
		base.OnViewReady();

		// The bar starts from the pre-gain progress set in UpdateContent, and the gain is added
		// only once the view is ready, so the animation can be seen.
		AddExp();
	}

	private void UpdateContent()
	{
		ArenaModeGameManager arenaModeGameManager = (ArenaModeGameManager)GameManager.instance;
		score = arenaModeGameManager.CalculateScore();
		timeUsed = arenaModeGameManager.levelClearTime;
		clearedRound = ArenaLevelManager.instance.currentRoundIndex;

		GameData gameData = GameDataManager.gameData;		
		level = gameData.playerLevelStats.level;
		expProgress = gameData.playerLevelStats.GetExpProgressToNextLevel();

		Sprite playerPortraitSprite = ArenaInfoManager.LoadPlayerPortrait(ArenaLevelDataManager.instance.characterId);
		playerPortrait.sprite = playerPortraitSprite;
		playerPortraitShadow.sprite = playerPortraitSprite;
	}

	private void AddExp()
	{
		ArenaModeGameManager arenaModeGameManager = (ArenaModeGameManager)GameManager.instance;
		int exp = arenaModeGameManager.CalculateExpGained();

		AddExp(exp);
	}

	private void AddExp(int exp)
	{		
		bool isLevelUp = GameDataManager.gameData.playerLevelStats.IncreaseExp(exp);
		StartCoroutine(TweenLevelPanel(isLevelUp));
	}

	private IEnumerator TweenLevelPanel(bool isLevelUp)
	{
		isTweeningLevelPanel = true;

		PlayerLevelStats playerLevelStats = GameDataManager.gameData.playerLevelStats;
		float tweenValue = expProgress;
		if (isLevelUp)
		{
			// On a level-up the bar first fills completely, because progress toward the next level
			// has restarted.
			tweenValue = 1f;			
		}
		else
		{
			tweenValue = playerLevelStats.GetExpProgressToNextLevel();
		}		
		Tween tween = DOTween.To(() => expProgress, (x) => expProgress = x, tweenValue, expBarTweenDuration); 
		yield return tween.WaitForCompletion();

		if (isLevelUp)
		{
			levelUpPanelController.Show();			
			// Wait for level up text tween
			yield return new WaitForSecondsRealtime(0.1f);

			// The level text and bar reset only after the full bar and the panel. Example: from
			// 0.8 with 0.3 left over, the bar goes 0.8 to 1, the panel shows, the level
			// increments, and the bar goes 0 to 0.3.
			level = playerLevelStats.level;
			expProgress = 0f;
			tweenValue = playerLevelStats.GetExpProgressToNextLevel();
			tween = DOTween.To(() => expProgress, (x) => expProgress = x, tweenValue, expBarTweenDuration);
			yield return tween.WaitForCompletion();
		}	

		isTweeningLevelPanel = false;
	}	

	private void TweenCron(int increment)
	{
		if (increment > 0)
		{
			// Counts up from the displayed value. With 120 shown and an increment of 30, it
			// reaches 150 over cronTweenDuration; increments of zero or less are not animated.
			DOTween.To(
				() => GameUIManager.instance.playerCronPanel.cronCount, 
				(i) => GameUIManager.instance.playerCronPanel.cronCount = i, 
				GameUIManager.instance.playerCronPanel.cronCount + increment, 
				cronTweenDuration);
		}
	}

	private IEnumerator DelayPlayBackgroundMusic()
	{
		// The realtime wait times the jingle's length regardless of time scale. If a scene change
		// has started by then, the music is left alone.
		yield return new WaitForSecondsRealtime(music.length);
		if (GameSceneManager.IsTransitioning())
		{
			yield break;
		}			
		AudioManager.CrossFadeMusic(backgroundMusic, 0.5f);
		AudioManager.ToggleMusicLoop(true);
	}

	public bool CanReplay()
	{
		ArenaInfo arenaInfo = ArenaInfoManager.GetArenaInfo(ArenaLevelDataManager.instance.arenaId);
		return arenaInfo.CanEnter();
	}

	public void Replay()
	{
		// Input is ignored until the exp bar animation has finished.
		if (isTweeningLevelPanel)
		{
			return;
		}
		
		if (!CanReplay())
		{
			return;
		}

		ArenaInfo arenaInfo = ArenaInfoManager.GetArenaInfo(ArenaLevelDataManager.instance.arenaId);
		arenaEntranceDialogController.Show(arenaInfo, ArenaLevelDataManager.instance.characterId);
	}

	public void Quit()
	{
		if (isTweeningLevelPanel)
		{
			return;
		}

		Proceed("LevelSelection", true);
	}

	private void Proceed(string sceneName, bool showAds)
	{
		// With ads due, the advertisement scene is shown first and then moves on to sceneName.
		if (showAds && AdvertisementSceneController.ShouldShowAds())
		{
			AdvertisementSceneController.GoToAdvertisementScene(sceneName);
		}
		else
		{
			GameSceneManager.GoToScene(sceneName, false);
		}
	}
}
