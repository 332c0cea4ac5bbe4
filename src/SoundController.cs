/*
 * Plays three sound effects on request, each through its own public AudioSource, which must be
 * assigned in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundController : MonoBehaviour
{
	public AudioSource trophyAchieveSE;

	public AudioSource captureSE;

	public AudioSource okeySE;

	public SoundController() : base()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void PlayTrophyAchieveSE()
	{
		trophyAchieveSE.Play();
	}

	public virtual void PlayCaptureSE()
	{
		captureSE.Play();
	}

	public virtual void PlayOkeySE()
	{
		okeySE.Play();
	}
}
