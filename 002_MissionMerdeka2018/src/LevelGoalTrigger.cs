/*
 * Wins the level when a qualifying player enters this trigger. It also tracks enabled goals in
 * static members: current holds the most recently enabled goal, and activeTriggers lists the
 * enabled goals that are not hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelGoalTrigger : MonoBehaviour
{
	public static LevelGoalTrigger current{ get; private set; }
	public static List<LevelGoalTrigger> activeTriggers
	{
		get{ return _activeTriggers; }
		private set { _activeTriggers = value; }
	}
	/// <summary>
	/// If true, the game will no longer detect if there is Ali on it
	/// </summary>
	public bool withoutAli;
	public bool deactivateOnTriggerEnter;
    public bool hidden;
    public bool winGameOnTriggerEnter = true;

	private void OnEnable()
	{
		// Disabling some other goal leaves current unchanged. Disabling the current goal sets it
		// to null rather than falling back to an earlier goal.
		current = this;

		// Hidden goals still become current but never join activeTriggers.
		if (!hidden)
		{
			if (!activeTriggers.Contains(this))
				activeTriggers.Add(this);
		}
	}

	private void OnDisable()
	{
		if (this == current)
			current = null;

		activeTriggers.Remove(this);
	}

	private void OnTriggerEnter(Collider otherCollider)
	{
        if (winGameOnTriggerEnter)
        {
            PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();

            // Only Ali qualifies unless withoutAli is set, in which case any player does.
            if (player != null && (withoutAli || player.characterId == CharacterId.Ali))
            {
                if (player.characterController != null)
                {
                    player.characterController.Stop();
                }
                Singleton<GameManager>.instance.WinGame();
            }
        }
        
        if (deactivateOnTriggerEnter)
			gameObject.SetActive(false);
	}

	/// <summary>
	/// A static list created once and shared by every goal instance.
	/// </summary>
	private static List<LevelGoalTrigger> _activeTriggers = new List<LevelGoalTrigger>();
}
