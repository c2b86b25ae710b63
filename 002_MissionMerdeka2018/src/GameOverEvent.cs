/*
 * Ends the game as lost through GameManager.GameOver and finishes at once.
 */
using System.Collections;
using UnityEngine;

public class GameOverEvent : GameEventObject
{
	public override IEnumerator Play()
	{
		GameManager.instance.GameOver();
		yield break;
	}
}
