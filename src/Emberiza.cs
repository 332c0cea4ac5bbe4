/*
 * Runs a songbird whose singing can become a rare six-round song with a particle effect attached
 * at head height. Tweet stops the bird and draws a random value in [0,1]. Values above
 * status.tweetRate lead to Habit instead of singing. Values below 0.6 give SpecialTweet, and the
 * rest give the ordinary TweetAction.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Emberiza : BirdController {

	ParticleSystem saezuriParticle;

	public Emberiza(){}
	
	//初期化
	public override void Start () {
		GameObject particleObj = Instantiate(Resources.Load("Particle/SaezuriPrefab"), 
		                                     transform.position + new Vector3(0, 1.2f, 0.8f),
		                                     Quaternion.Euler(270, 0, 0)) as GameObject;
		particleObj.transform.parent = transform;
		saezuriParticle = particleObj.GetComponent (typeof (ParticleSystem)) as ParticleSystem;

		particleObj = null;

		StartCoroutine(init());
	}
	
	//さえずり
	public override IEnumerator Tweet(){
		moveDir = Vector3.zero;
		// With tweetRate 0.8, a roll of 0.9 gives Habit, 0.7 gives TweetAction and 0.3 gives
		// SpecialTweet.
		float actRnd = UnityEngine.Random.Range(0f, 1f);
		
		//停止時しか行わない
		if(actRnd > status.tweetRate){
			yield return StartCoroutine(Habit());
			yield break;
		}
		//さえずりのレア行動
		if(actRnd < 0.6f){
			yield return StartCoroutine(SpecialTweet());
			yield break;
		}
		//さえずる
		yield return StartCoroutine(TweetAction());
		yield return null;
	}
	
	//さえずりレア行動
	public override IEnumerator SpecialTweet(){
		actionStatus = "SpecialTweet";
		
		int cnt = 0;
		
		// Six rounds of SpecialAction, each about one second long, make the rare song last roughly
		// six seconds.
		while(cnt < 6){
			cnt++;
			yield return StartCoroutine(SpecialAction());
		}
		
		yield return null;
	}
	
	//レア行動
	public override IEnumerator SpecialAction(){

		animation.wrapMode = WrapMode.Once;
		saezuriParticle.Play();

		float cnt = 0;
		
		// Summing deltaTime keeps each burst of particles to about one second at any frame rate.
		while(cnt < 1){
			cnt += Time.deltaTime;
			
			animation.Play("SpecialAction");

			yield return null;
		}
		saezuriParticle.Stop();
		yield return null;
	}
}
