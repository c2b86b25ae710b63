/*
 * Displays an arena record's cleared rounds, time used and score, together with the player's level
 * and experience bar. Each property setter stores its value and refreshes its text or image at
 * once, so Initialize only has to assign the properties.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaInfoPanelController : UIViewController
{
	public Text textClearedRound;
	public Text textTimeUsed;
	public Text textScore;
	public Text textLevel;

	public Image expBar;

	private int _clearedRound;
	private float _timeUsed;
	private int _score;
	private int _level;
	private float _expProgress;

	public ArenaRecord arenaRecord { get; private set; }

	public int clearedRound {
		get {
			return _clearedRound;
		}
		set {
			_clearedRound = value;
			textClearedRound.text = _clearedRound.ToString ();
		}
	}

	public float timeUsed {
		get {
			return _timeUsed;
		}
		set {
			_timeUsed = value;
			textTimeUsed.text = UIUtility.GetTimerString (_timeUsed);
		}
	}

	public int score {
		get {
			return _score;
		}
		set {
			_score = value;
			textScore.text = _score.ToString ();
		}
	}

	public int level {
		get {
			return _level;
		}
		set {
			_level = value;
			textLevel.text = _level.ToString ();
		}
	}

	public float expProgress {
		get {
			return _expProgress;
		}
		set {
			// Clamped to 0..1 because it is used directly as the bar's fill amount; for example
			// 1.4 becomes 1 and -0.2 becomes 0.
			_expProgress = Mathf.Clamp01 (value);
			expBar.fillAmount = _expProgress;
		}
	}

	public void Initialize (ArenaRecord arenaRecord)
	{
		this.arenaRecord = arenaRecord;

		clearedRound = arenaRecord.clearedRound;
		timeUsed = arenaRecord.timeUsed;
		score = arenaRecord.score;

		// Level and experience come from the global player stats, not from the arena record.
		PlayerLevelStats playerLevelStats = GameDataManager.gameData.playerLevelStats;
		level = playerLevelStats.level;
		expProgress = playerLevelStats.GetExpProgressToNextLevel ();
	}
}
