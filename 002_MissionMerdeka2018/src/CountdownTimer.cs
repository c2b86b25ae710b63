/*
 * Counts a time value down toward zero while the view is appearing and started. It rewrites a
 * mm:ss.cc label and swaps the background sprite once the remaining time is at or below
 * urgentTime. Setting countdown refreshes the display at once, so Show(duration) both resets and
 * displays the time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CountdownTimer : ViewController {
	public Image    background;
	public Text	textTimer;
	public bool started = false;
	public bool	unscaledTimeUpdate = false;

	public Sprite	backgroundSpriteNormal;
	public Sprite	backgroundSpriteUrgent;

	public string	timeFormat = "{0:00}:{1:00}.{2:00}";
	public float	urgentTime = 10f;
	public float	speed = 1f;

	public float countdown
	{
		get { return _countdown; }
		set
		{
			_countdown = value;
			UpdateTimer();
		}
	}

	private float	_countdown;

	private void Update()
	{
		// When game is paused, don't update this
		if(Singleton<GameManager>.instance.isPaused)
			return;

		if(viewState == ViewState.WillAppear && started)
		{
			// Speed multiplies the elapsed time, so a speed of 2 removes two seconds for every
			// second that passes.
			countdown -= speed * (unscaledTimeUpdate ? GameTime.unscaledDeltaTime : GameTime.deltaTime);

			if(countdown < 0f)
				countdown = 0f;
		}
	}

	public void StartCountdown()
	{
		started = true;
	}

	public void PauseCountdown()
	{
		started = false;
	}

	public void UpdateTimer()
	{
		TimeSpan time = TimeSpan.FromSeconds(countdown);

		// Milliseconds divided by 10 give hundredths, so 75.5 seconds shows as 01:15.50. Minutes
		// exclude whole hours, so an hour or more is not shown.
		string	timeString = string.Format(timeFormat, time.Minutes, time.Seconds, time.Milliseconds/10);

		textTimer.text = timeString;

		bool	isUrgent = time.TotalSeconds <= urgentTime;

		background.sprite = isUrgent ? backgroundSpriteUrgent : backgroundSpriteNormal;
	}

	public void Show(float duration)
	{
		countdown	= duration;
		started		= true;

		Show();
	}

	protected override void DeactivateView()
	{
		base.DeactivateView();

		// Deactivating stops the ticking; Show(duration) or StartCountdown must restart it.
		started = false;
	}
}
