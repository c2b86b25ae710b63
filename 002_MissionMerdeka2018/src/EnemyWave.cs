/*
 * Base wave that is shown and hidden through its `GameObject`. Subclasses call `OnWaveCleared`,
 * which marks the wave cleared and raises `WaveClearedEvent` only on the first call.
 */
using UnityEngine;
using System;

/// <summary>
/// 波次刷怪类
/// Enemy wave base class
/// </summary>
public class EnemyWave : MonoBehaviour
{
    public event Action WaveClearedEvent;

	// 是否已清除
	public bool isCleared { get; protected set; }
	
	public virtual void Activate()
	{
		gameObject.SetActive(true);		
	}

	public virtual void Deactivate()
	{
		gameObject.SetActive(false);
	}

	protected void OnWaveCleared()
	{
		// Repeat calls do nothing, and nothing here resets `isCleared`.
		if (isCleared)
			return;

		isCleared = true;

		if (WaveClearedEvent != null)
		{
			WaveClearedEvent();
		}
	}

}
