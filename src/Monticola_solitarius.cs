/*
 * Gives a bird a special song that can only start while its hit target's parent is tagged Rock.
 * Start attaches a note emitter and starts init. Tweet rolls one random number to choose a song or
 * a habit. The special song runs SpecialAction three times, each with a pause and a Turn.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Monticola_solitarius : BirdController {
    private ParticleSystem saezuriParticle;

    public  override void Start () {
        GameObject particle = (GameObject)Instantiate (Resources.Load ("Particle/OnpuPrefab3"), transform.position + new Vector3 (0f, 0.9f, 0.8f), Quaternion.Euler (270, 0, 0));
        particle.transform.parent = transform;
        saezuriParticle = (ParticleSystem)particle.GetComponent (typeof(ParticleSystem));
        StartCoroutine (init ());
    }

    override public IEnumerator Tweet () {
        moveDir = Vector3.zero;
        float actRnd = Random.Range (0f, 1f);

        if (actRnd <= status.tweetRate) {//ここから囀りアクション
            // Example with tweetRate 1 on a rock: a roll of 0.5 gives the special song, while 0.95
            // gives the normal song. Off a rock, every roll within the rate gives the normal song.
            if (actRnd >= 0.9f || hitTarget.transform.parent.tag != "Rock") {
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
        // The trophy is recorded once per special song, before its three rounds.
        trophyController.Monticola_solitarius (true);
        int cnt = 0;
        while (cnt < 3) {
            cnt++;
            yield return StartCoroutine (SpecialAction ());
            yield return new WaitForSeconds (0.5f);
            // The bird turns after each round, including the third, so it turns three times in
            // all.
            yield return StartCoroutine (Turn ());
        }
        yield return null;
    }

    //特別な囀りアクション
    override public IEnumerator SpecialAction () {
        animation.wrapMode = WrapMode.Once;
        saezuriParticle.Play ();
        float cnt = 0;
        // Frame time is accumulated, so each round lasts about one second whatever the frame rate;
        // the clip is restarted every frame during that time.
        while (cnt < 1f) {
            cnt += Time.deltaTime;
            animation.Play ("SpecialAction");
            yield return null;
        }
        saezuriParticle.Stop ();
        yield return null;
    }
}
