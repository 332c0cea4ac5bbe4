/*
 * Bird controller built like the other singers, with Particle/OnpuPrefab3 attached as a child
 * particle. On rock its special song repeats three times, each followed by a pause and a turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Cuculus_poliocephalus : BirdController {

	ParticleSystem saezuriParticle;

	public override void Start(){
		GameObject particleObj = (GameObject)Instantiate(Resources.Load("Particle/OnpuPrefab3"), transform.position + new Vector3(0, 0.9f, 0.8f), Quaternion.Euler(270, 0, 0));
		particleObj.transform.parent = transform;
		saezuriParticle = (ParticleSystem)particleObj.GetComponent(typeof(ParticleSystem));

		particleObj = null;
		StartCoroutine(init());
    }	
	
	/// <summary>
	/// 囀るアクション
	/// 岩場の上でさえずりながら方向転換し続ける特殊なアクション有
	/// </summary>
	/// <returns>The tweet.</returns>
	public override IEnumerator Tweet(){
		moveDir = Vector3.zero;
		// Values from tweetRate to 1 go to Habit; below both 0.6 and tweetRate the special song
		// runs if the perch's parent is tagged Rock.
		float actRnd = Random.Range(0f, 1f);
		if(actRnd > status.tweetRate){
			yield return StartCoroutine(Habit());
			yield break;
		}else if(actRnd < 0.6f && hitTarget.transform.parent.tag == "Rock"){
			yield return StartCoroutine(SpecialTweet());
			yield break;
		}else{
			yield return StartCoroutine(TweetAction());
		}

		yield return null;
	}

	/// <summary>
	/// 方向転換を伴うアクション
	/// 岩場の上で行う
	/// </summary>
	/// <returns>The tweet.</returns>
	public override IEnumerator SpecialTweet(){
		trophyController.Cuculus_poliocephalus(true);

		int cnt = 0;
		// Each of the three rounds sings for about one second, waits half a second, then runs the
		// inherited Turn.
		while(cnt < 3){
			cnt ++;
			yield return StartCoroutine(SpecialAction());
			yield return new WaitForSeconds(.5f);
			yield return StartCoroutine(Turn ());
		}	

		yield return null;
	}

	public override IEnumerator SpecialAction() {
		animation.wrapMode = WrapMode.Once;
		saezuriParticle.Play();

		float cnt = 0;
		// The loop counts accumulated deltaTime, so it lasts about one second whatever the frame
		// rate.
		while(cnt < 1.0f){
			cnt +=  Time.deltaTime;
			animation.Play("SpecialAction");
			yield return null;
		}
		saezuriParticle.Stop();

		yield return null;
	}
}
