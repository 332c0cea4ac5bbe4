/*
 * Gives one bird species its own tweet behaviour on top of the shared bird controller. Start
 * attaches a scream particle effect and caches it, and Tweet then picks among a normal tweet, a
 * special tweet and the bird's habit. The special tweet reports to the trophy controller and plays
 * the special animation twice, with the cached particles running during each play.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Hypsipetes_amaurotis : BirdController
{

	ParticleSystem saezuriParticle;
	
	public override void Start()
	{
		// The effect is spawned slightly above and ahead of the bird and made its child so that it
		// follows the bird.
		GameObject screamParticle = Instantiate(Resources.Load("Particle/ScreamPrefab"), transform.position + new Vector3 (0, 0.8f, 0.8f), Quaternion.Euler(270, 0, 0)) as GameObject;
        screamParticle.transform.parent = transform;
        saezuriParticle = (ParticleSystem)screamParticle.GetComponent(typeof(ParticleSystem));
		StartCoroutine (init ());
	}

	public override IEnumerator Tweet ()
	{
		
		moveDir = Vector3.zero;
		
		// With tweetRate 0.8, a roll of 0.7 gives TweetAction, 0.3 gives SpecialTweet and 0.9
		// gives Habit. If tweetRate is below 0.6, the normal action cannot happen.
		float actRnd = Random.Range(0, 1.0f);
		//さえずる
		if(actRnd <= status.tweetRate){
			
			//通常のアクション
			if(actRnd >= 0.6f){
				yield return StartCoroutine(TweetAction());
				yield return null;
			}
			//特殊アクション
			else{
				yield return StartCoroutine(SpecialTweet());
			}
		//静かに
		}else{
			yield return StartCoroutine(Habit());
		}
	}
	
	public override IEnumerator SpecialTweet ()
	{
		trophyController.Hypsipetes_amaurotis(true);
		int cnt = 0;
		while(cnt < 2){
			cnt++;
			yield return StartCoroutine(SpecialAction());
		}
		yield return null;
	}
	
	public override IEnumerator SpecialAction(){
		
		//アニメーションの再生
		animation.wrapMode = WrapMode.Once;
		saezuriParticle.Play();
		
		float cnt = 0;
		// The animation is restarted every frame until about one second of frame time has built
		// up, and then the particles stop.
		while(cnt < 1){
			cnt += Time.deltaTime;
			animation.Play("SpecialAction");
			yield return null;
		}
		saezuriParticle.Stop();
		yield return null;
	}
	
}
