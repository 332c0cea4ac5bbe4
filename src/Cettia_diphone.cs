/*
 * Bird controller whose Start loads the Particle/UmePrefab resource and parents it 0.9 up and 0.8
 * forward. Tweet picks between Habit, a male-only SpecialTweet and a normal TweetAction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Cettia_diphone : BirdController{

	ParticleSystem saezuriParticle;

	public override void Start(){
		GameObject particleObj = (GameObject)Instantiate(Resources.Load("Particle/UmePrefab"), transform.position + new Vector3(0, 0.9f, 0.8f), Quaternion.Euler(270, 0, 0));
		particleObj.transform.parent = transform;
		saezuriParticle = (ParticleSystem)particleObj.GetComponent(typeof(ParticleSystem));

		particleObj = null;
		StartCoroutine(init());
    }		


	/// <summary>
	/// 囀るアクション
	/// 雄のみ特殊なアクション有
	/// </summary>
	/// <returns>The tweet.</returns>
	public override IEnumerator Tweet(){
		moveDir = Vector3.zero;
		// A roll above tweetRate gives Habit, so the special branch needs a roll under both 0.2
		// and tweetRate; with tweetRate 0.1 only rolls up to 0.1 qualify.
		float actRnd = Random.Range(0f, 1f);
		if(actRnd > status.tweetRate){
			yield return StartCoroutine(Habit());
			yield break;
		}else if(actRnd < 0.2f && status.getBirdSex() == SexTypes.M){
			yield return StartCoroutine(SpecialTweet());
			yield break;
		}else{
			yield return StartCoroutine(TweetAction());
		}

		yield return null;
	}
	
	/// <summary>
	/// 特殊なさえずりのアクション
	/// 雄のみ行う
	/// </summary>
	/// <returns>The tweet.</returns>
	public override IEnumerator SpecialTweet(){
		trophyController.Cettia_diphone(true);
		int cnt = 0;
		// Three rounds of SpecialAction back to back.
		while(cnt < 3){
			cnt ++;
			yield return StartCoroutine(SpecialAction());
		}	

		yield return null;
	}

	public override IEnumerator SpecialAction() {
		animation.wrapMode = WrapMode.Once;
		saezuriParticle.Play();

		float cnt = 0;
		// Elapsed deltaTime is summed, so the animation is replayed each frame and the particles
		// run for about one second.
		while(cnt < 1.0f){
			cnt +=  Time.deltaTime;
			animation.Play("SpecialAction");
			yield return null;
		}
		saezuriParticle.Stop();

		yield return null;
	}
}
