/*
 * Records a win through GameManager.WinGame(true) and finishes at once.
 */
using System.Collections;
using UnityEngine;

public class GameWinEvent : GameEventObject
{
	public override IEnumerator Play()
	{
		GameManager.instance.WinGame(true);
		yield break;
	}
}
