/*
 * Runs another species' tweet behaviour over BirdController. Start attaches one particle effect to
 * the bird and launches init. Tweet chooses Habit, SpecialTweet or TweetAction from one random
 * roll. SpecialTweet calls trophyController, then repeats the one-second SpecialAction three
 * times, with a pause and a Turn after each.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ミソサザイ
/// </summary>
[System.Serializable]
public class Troglodytes_troglodytes : BirdController {
    // さえずりパーティクル
    private ParticleSystem saezuriParticle;

	/// <summary>
	/// スタート処理
	/// </summary>
	public override void Start() {
        // パーティクルロード
        GameObject particleObj = (GameObject)Instantiate(Resources.Load("Particle/SaezuriPrefab", typeof(GameObject)),
            transform.position + new Vector3(0, 0.8f, 0.8f), Quaternion.Euler(270, 0, 0));
        particleObj.transform.parent = this.transform;
        saezuriParticle = (ParticleSystem)particleObj.GetComponent(typeof(ParticleSystem));
        particleObj = null;

        StartCoroutine(init());
	}

	/// <summary>
	/// さえずり開始ルーチン
	/// </summary>
	/// <returns></returns>
	public override IEnumerator Tweet() {
        moveDir = Vector3.zero;
        float actRnd = Random.Range(0.0f, 1.0f);
        if ( actRnd > status.tweetRate ) {
            yield return StartCoroutine(Habit());
            yield break;
        } else if ( actRnd < 0.2f && status.getBirdSex() == SexTypes.M ) {
            yield return StartCoroutine(SpecialTweet());
            yield break;
        } 

        yield return StartCoroutine(TweetAction());
        yield return null;
	}

	/// <summary>
	/// スペシャルさえずり
	/// </summary>
	/// <returns></returns>
	public override IEnumerator SpecialTweet() {
        trophyController.Troglodytes_troglodytes(true);

        int cnt = 0;
        while ( cnt < 3 ) {
            cnt++;
            yield return StartCoroutine(SpecialAction());
            yield return new WaitForSeconds(0.5f);
            // Turn runs after every repetition, so the bird turns three times.
            yield return StartCoroutine(Turn());
        }
        yield return null;
	}

	/// <summary>
	/// スペシャルアクション
	/// </summary>
	/// <returns></returns>
	public override IEnumerator SpecialAction() {
        animation.wrapMode = WrapMode.Once;
        saezuriParticle.Play();

        float cnt = 0;
        // The particle stays on for about one second of accumulated frame time.
        while ( cnt < 1) {
            cnt += Time.deltaTime;
            animation.Play("SpecialAction");
            yield return null;
        }

        saezuriParticle.Stop();

        yield return null;
	}
}
