/*
 * Bird subclass that attaches a note particle emitter just above and ahead of the bird at start.
 * On each tweet, a random roll picks one of three outcomes: a special three-repeat song (only when
 * perched on a branch), a habit routine, or the ordinary tweet action. The special song records a
 * trophy and shows the particle for about one second each time.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class Pyrrhula_pyrrhula : BirdController
{
	 ParticleSystem saezuriParticle;
	
	public override void Start ()
	{
		GameObject saezuriPar = (GameObject)Instantiate (Resources.Load("Particle/OnpuPrefab3"), transform.position+new Vector3(0,0.9f,0.8f), Quaternion.Euler(270,0,0));
		saezuriPar.transform.parent = transform;
		saezuriParticle = (ParticleSystem)saezuriPar.GetComponent(typeof(ParticleSystem));
		
		saezuriPar = null;

		StartCoroutine(init());
	}
	
	public override IEnumerator Tweet()
	{
		moveDir = Vector3.zero;
		
		float actRnd = UnityEngine.Random.Range (0.0f, 1.0f);
		// A roll below 0.2 gives the special song only when the bird is on a branch; otherwise it
		// falls through to the ordinary tweet, as does any roll from 0.2 up to status.tweetRate.
		if(actRnd < 0.2f){
			if(standPos == "Branch"){
				yield return StartCoroutine(SpecialTweet());
				yield break;
			}
		}else if(actRnd > status.tweetRate){
			yield return StartCoroutine (Habit ());
			yield break;
		}
		
		yield return StartCoroutine(TweetAction());
		
		yield return null;
	}
	
	public override IEnumerator SpecialTweet()
	{
		trophyController.Pyrrhula_pyrrhula (true);
		
		// 鳴き声
		int cnt = 0;
		while(cnt < 3){
			cnt++;
			yield return StartCoroutine (SpecialAction ());
			yield return new WaitForSeconds(0.5f);
			yield return StartCoroutine(Turn());
		}
		
		yield return null;
	}
	
	public override IEnumerator SpecialAction(){
		animation.wrapMode = WrapMode.Once;
		
		saezuriParticle.Play ();

		float cnt = 0;
		// The clip is replayed each frame until about one second of frame time has passed, and the
		// particle stops only after that.
		while(cnt < 1){
			cnt += Time.deltaTime;
			animation.Play ("SpecialAction");
			yield return null;
		}
		
		saezuriParticle.Stop ();
		
		yield return null;
	}
}
