/*
 * Plays a legacy Animation clip by real elapsed time, ignoring Time.timeScale; Update sets the
 * normalized time from the seconds counted since OnEnable.
 */
using UnityEngine;

public class TimeScaleIgnoreAnimationController : MonoBehaviour
{
	public Animation animationTarget;
	public AnimationClip clip;

	private float previousTime;
	private AnimationState animationState;
	private float elapsedAnimationTime;

	void Start()
	{
		animationState = animationTarget[clip.name];
	}

	void OnEnable()
	{
		previousTime = Time.realtimeSinceStartup;
		elapsedAnimationTime = 0.0f;
	}

	void Update()
	{
		float deltaTime = Time.realtimeSinceStartup - previousTime;
		elapsedAnimationTime += deltaTime;
		animationState.normalizedTime = elapsedAnimationTime / animationState.length;
		// Only looping clips rewind; e.g. a 2 s clip at 2.1 s elapsed restarts at 0 and drops the
		// extra 0.1 s.
		if (elapsedAnimationTime >= animationState.length && animationState.wrapMode == WrapMode.Loop)
		{
			elapsedAnimationTime = 0.0f;
		}
		previousTime = Time.realtimeSinceStartup;
	}
}
