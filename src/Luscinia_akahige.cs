/*
 * Gives a bird a special song. Start attaches a particle emitter to the bird and starts init.
 * Tweet rolls one random number to choose a normal song, a special song or a habit. The special
 * song runs SpecialAction three times, each followed by a half-second pause and a Turn.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Luscinia_akahige : BirdController {
    private ParticleSystem saezuriParticle;

    public override void Start () {
        // The offset and the 270-degree X rotation are applied at the bird's spawn position;
        // parenting on the next line keeps the emitter moving with the bird.
        GameObject particle = (GameObject)Instantiate (Resources.Load ("Particle/SaezuriPrefab"), transform.position + new Vector3 (0, 0.9f, 0.8f), Quaternion.Euler (270, 0, 0));
        particle.transform.parent = transform;
        saezuriParticle = (ParticleSystem)particle.GetComponent (typeof(ParticleSystem));
        StartCoroutine (init ());
    }

    override public IEnumerator Tweet () {
        moveDir = Vector3.zero;
        float actRnd = Random.Range (0f, 1f);

        // One roll picks the case: with tweetRate 0.5, a roll of 0.1 gives the special song, 0.3
        // gives the normal song and 0.7 gives a habit.
        if (actRnd <= status.tweetRate) {//ここから囀りアクション
            //ノーマル囀り
            if (actRnd >= 0.2f) {
                yield return StartCoroutine (TweetAction ());
                yield return null;
            } else {//特別囀り
                yield return StartCoroutine (SpecialTweet ());
            }
        } else {//ここからその他
                //休憩
            yield return StartCoroutine (Habit ());
        }
    }

    //特別な囀りアクション
    override public IEnumerator SpecialTweet () {
        // The trophy call runs once per special song, before any of its three rounds.
        trophyController.Luscinia_akahige (true);
        int cnt = 0;
        while (cnt < 3) {
            cnt++;
            yield return StartCoroutine (SpecialAction ());
            yield return new WaitForSeconds (0.5f);
            yield return StartCoroutine (Turn ());
        }
        yield return null;
    }

    //特別な囀りアクション
    override public IEnumerator SpecialAction () {
        animation.wrapMode = WrapMode.Once;
        saezuriParticle.Play ();
        float cnt = 0;
        // The clip is replayed every frame until about one second of frame time has accumulated,
        // so particles play for roughly that long.
        while (cnt < 1f) {
            cnt += Time.deltaTime;
            animation.Play ("SpecialAction");
            yield return null;
        }
        saezuriParticle.Stop ();
        yield return null;
    }
}
