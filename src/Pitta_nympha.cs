/*
 * Pitta_nympha is a BirdController bird whose tweet can turn into a repeated special song with a
 * particle effect. Start attaches that particle and starts init. Tweet rolls once: above
 * status.tweetRate it runs Habit; below 0.2 a male on a Branch sings SpecialTweet, which calls
 * SpecialAction three times; any other roll runs TweetAction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Pitta_nympha : BirdController {
	
	private ParticleSystem saezuriParticle;

	// Use this for initialization
	public override void Start () {
		GameObject particleObj = (GameObject)Instantiate(Resources.Load("Particle/SaezuriPrefab"),
		                              transform.position + new Vector3(0, 0.8f, 0.8f), Quaternion.Euler(270, 0, 0));
		particleObj.transform.parent = transform;
		saezuriParticle = particleObj.GetComponent (typeof(ParticleSystem)) as ParticleSystem;
		particleObj = null;
		StartCoroutine(init ());
	}

	public override IEnumerator Tweet () {
		moveDir = Vector3.zero;
		float actRnd = UnityEngine.Random.Range (0f, 1f);
		
		// Example with tweetRate 0.6: a roll of 0.7 gives Habit, 0.1 for a male on a branch gives
		// SpecialTweet, and 0.4 gives TweetAction.
		if (actRnd > status.tweetRate){
			// もっと鳴きそう
			yield return StartCoroutine(Habit());
			yield break;
		} else if (actRnd < 0.2f && status.getBirdSex() == SexTypes.M && standPos == "Branch"){
			yield return StartCoroutine(SpecialTweet());
			yield break;
		} else {
			yield return StartCoroutine (TweetAction());
		}
		yield return null;
	}
	
	public override IEnumerator SpecialTweet () {
		trophyController.Pitta_nympha(true);
		int cnt = 0;
		while (cnt < 3) {
			cnt++;
			yield return StartCoroutine(SpecialAction());
			yield return new WaitForSeconds(0.5f);
			yield return StartCoroutine(Turn());
		}
		yield return null;
	}
	
	public override IEnumerator SpecialAction () {
		this.animation.wrapMode = WrapMode.Once;
		saezuriParticle.Play();
		float cnt = 0;
		// Play is called every frame for about one second while the particle runs.
		while (cnt < 1) {
			cnt += Time.deltaTime;
			this.animation.Play("SpecialAction");
			yield return null;
		}
		saezuriParticle.Stop();
		yield return null;
	}
}
