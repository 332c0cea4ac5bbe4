/*
 * A bird subclass that attaches a particle effect as a child at start, and on each tweet makes one
 * random draw to pick its habit, a special song repeated three times with particles, or a normal
 * tweet.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Cyanoptila_cyanomelana : BirdController{
	private ParticleSystem saezuriParticle;

	public override void Start(){
		GameObject particleObj =(GameObject) Instantiate (Resources.Load ("Particle/SaezuriPrefab"), transform.position + new Vector3 (0, 0.9f, 0.8f), Quaternion.Euler (270, 0, 0));
		particleObj.transform.parent = transform;
		saezuriParticle = (ParticleSystem)particleObj.GetComponent(typeof(ParticleSystem));
		particleObj = null;
		StartCoroutine (init ());
	}

		public override IEnumerator Tweet () {
			moveDir = Vector3.zero;
			float actRnd = Random.Range (0f, 1f);
			// The one draw picks every branch: with a tweetRate of 0.6, a draw of 0.7 runs Habit,
			// 0.1 the special song and 0.4 a normal tweet.
			if(actRnd > status.tweetRate ){
				yield return StartCoroutine (Habit ());
			}else{
				if(actRnd < 0.2f){
					yield return StartCoroutine (SpecialTweet());
				}else{
					yield return StartCoroutine (TweetAction ());
					yield return null;
				}
			}
		}

	public override IEnumerator SpecialTweet(){
		trophyController.Cyanoptila_cyanomelana (true);
		int cnt = 0;
		// Three rounds of action, half-second pause and turn.
		while(cnt < 3){
			cnt++;
			yield return StartCoroutine(SpecialAction ());
			yield return new WaitForSeconds(0.5f);
			yield return StartCoroutine (Turn());
		}
		yield return null;
	}

	public override IEnumerator SpecialAction(){
		animation.wrapMode = WrapMode.Once;
		saezuriParticle.Play ();
		float cnt = 0;
		// Replays the clip every frame for about one second of accumulated deltaTime, then stops
		// the particles.
		while(cnt < 1){
			cnt +=Time.deltaTime;
			animation.Play ("SpecialAction");
			yield return null;
		}
		saezuriParticle.Stop ();
		yield return null;
	}
}
