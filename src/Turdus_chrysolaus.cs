/*
 * Bird behaviour that gets a note particle effect at start and, when tweeting, uses one random
 * roll to choose between its habit, a special three-part song when its hit target is named gt9, or
 * the ordinary tweet action. SpecialTweet plays SpecialAction three times, pausing half a second
 * and turning after each one.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Turdus_chrysolaus : BirdController
{
    private ParticleSystem saezuriParticle;

    public Turdus_chrysolaus()
    {
    }

    public virtual void Start()
    {
        // The effect spawns 0.9 up and 0.8 forward of the bird in world axes and is parented so it
        // follows the bird.
        GameObject particleObj = (GameObject)Instantiate(Resources.Load("Particle/OnpuPrefab3"), transform.position + new Vector3(0f, 0.9f, 0.8f), Quaternion.Euler(270f, 0f, 0f));
        particleObj.transform.parent = transform;
        saezuriParticle = (ParticleSystem)particleObj.GetComponent(typeof(ParticleSystem));
        particleObj = null;
        StartCoroutine(init());
    }

    public override IEnumerator Tweet()
    {
        moveDir = Vector3.zero;
        // One roll settles both checks: with tweetRate 0.95, a roll of 0.97 runs Habit, 0.5 on gt9
        // runs SpecialTweet, and 0.92 runs TweetAction.
        float actRnd = UnityEngine.Random.Range(0f, 1f);
        if (actRnd > status.tweetRate)
        {
            yield return StartCoroutine(Habit());
            yield break;
        }
        if (actRnd < 0.9f && hitTarget.name == "gt9")
        {
            yield return StartCoroutine(SpecialTweet());
            yield break;
        }
        yield return StartCoroutine(TweetAction());
        yield return null;
    }

    public override IEnumerator SpecialTweet()
    {
        trophyController.Turdus_chrysolaus(true);
        for (int cnt = 0; cnt < 3; cnt++)
        {
            yield return StartCoroutine(SpecialAction());
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(Turn());
        }
        yield return null;
    }

    public override IEnumerator SpecialAction()
    {
        animation.wrapMode = WrapMode.Once;
        saezuriParticle.Play();
        // Replays the clip every frame until about one second of frame time has passed, then stops
        // the notes.
        float cnt = 0f;
        do
        {
            cnt += Time.deltaTime;
            animation.Play("SpecialAction");
            yield return null;
        } while (!(cnt >= 1f));
        saezuriParticle.Stop();
        yield return null;
    }
}
