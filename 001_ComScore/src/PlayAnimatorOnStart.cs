/*
 * Plays the named animator state once, when the component first starts.
 */
using UnityEngine;

public class PlayAnimatorOnStart : MonoBehaviour
{
	public Animator animator;
	public string stateName;

	void Start ()
	{
		animator.Play(stateName);
	}
}
