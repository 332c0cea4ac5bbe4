/*
 * Picus_awokera is a BirdController bird that can fly to a reserved tree trunk, drum on it and fly
 * back to its perch. Start caches the "TrunkTarget" objects and attaches a drumming particle, then
 * hands off to init. Behave rolls a random action each round. SpecialAction runs the trunk trip:
 * it picks a trunk from the hit target's name, reserves it through birdFactory, flies until close,
 * then runs Trunk. Trunk runs the drumming and then Back, which flies to targetPos and lands. The
 * reservation is released only at the end of SpecialAction, after the whole trip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class Picus_awokera : BirdController {
	public GameObject[] target;
	public Vector3 hoveringPos;

	private int trunkNum;
	private ParticleSystem drummingParticle;

	// Use this for initialization
	public override void Start () {
		// Sorted by descending height, so index 0 is the highest TrunkTarget; trunkNum 0 and 1
		// index this array.
		target = GameObject.FindGameObjectsWithTag("TrunkTarget").
			Select(go => go.gameObject).
				OrderByDescending(t => t.transform.position.y).ToArray();
		GameObject particleObj = (GameObject)Instantiate(Resources.Load("Particle/DrummingPrefab"),
	                               transform.position + new Vector3(0, 1.2f, 0.2f), Quaternion.Euler(270, 0, 0));
		// Parenting makes the particle follow the bird; the offset puts it about 1.2 units above
		// and slightly ahead.
		particleObj.transform.parent = transform;
		drummingParticle = particleObj.GetComponent (typeof(ParticleSystem)) as ParticleSystem;
		particleObj = null;
		StartCoroutine(init ());
	}

	public override IEnumerator Behave(){
		// Integer Range excludes the upper bound, so the roll is 1–6 and Walk gets two of the six
		// values.
		behaveRnd = UnityEngine.Random.Range (1, 7);
		
		// Once the bird has lived longer than lifeRnd it flies away before this round's action.
		if (Time.timeSinceLevelLoad - lifeTime > lifeRnd){
			yield return StartCoroutine(FlyAway());
		}
		
		switch(behaveRnd){
		case 1:
			yield return StartCoroutine(Turn());
			break;
		case 2:
			yield return StartCoroutine(Eat());
			break;
		case 3:
			yield return StartCoroutine(Tweet());
			break;
		case 4: case 5:
			yield return StartCoroutine(Walk());
			break;
		case 6:
			yield return StartCoroutine(SpecialAction());
			break;
		default:
			yield return StartCoroutine(FlyAway());
			break;
		}
		yield return null;
	}

	public override IEnumerator SpecialAction () {
		if (standPos == "Ground"){
			yield break;
		}
		// Only these six target names map to a trunk; any other perch ends the action without
		// reserving.
		if (hitTarget.name == "bt2" || hitTarget.name == "bt0" || hitTarget.name == "bt1") {
			trunkNum = 0;
		} else if (hitTarget.name == "bt3" || hitTarget.name == "bt4" || hitTarget.name == "bt5") {
			trunkNum = 1;
		} else {
			yield break;
		}
		if (birdFactory.getTrunkReservation (trunkNum)) {
			// 誰かもう使ってる
			yield break;
		}
		hoveringPos = target[trunkNum].transform.position;
		// Reserved before flying so another bird sees the trunk as taken while this one is in
		// flight or drumming.
		birdFactory.setTrunkReservation (trunkNum, true);
		isFlying = true;
		this.gameObject.layer = 15;

		controller.transform.LookAt (hoveringPos);
		this.animation.wrapMode = WrapMode.Loop;
		this.animation.Play ("Flap");
		gravity = 0;
		this.moveDir = this.transform.TransformDirection(Vector3.forward*4);
		float dist = 0;
		// The loop ends only through the break below; this bird leaves isFlying true.
		while (isFlying) {
			dist = Vector3.Distance(hoveringPos, this.transform.position);
			if (dist <= 1.2f) {
				Quaternion upright = this.transform.localRotation;
				// Zeroing the x and z components keeps yaw but removes pitch and roll, and the
				// Lerp eases toward that upright pose while in range.
				upright.x = Quaternion.identity.x;
				upright.z = Quaternion.identity.z;
				this.animation.wrapMode = WrapMode.Loop;
				controller.transform.localRotation = Quaternion.Lerp (this.transform.localRotation, upright, Time.deltaTime * 20);
				
				// do SpecialAction
				if (dist <= 0.2f) {
					this.animation.CrossFade ("SpecialAction", 0.1f);
					moveDir = Vector3.zero;
					yield return StartCoroutine(Trunk());
					break;
				}
			}
			yield return null;
		}
		// Waits one more second before freeing the trunk for other birds.
		yield return new WaitForSeconds (1);
		birdFactory.setTrunkReservation (trunkNum, false);
	}

	public override IEnumerator Trunk () {
		// Within Trunk, the particle plays for three seconds, counted frame by frame with
		// deltaTime.
		yield return new WaitForSeconds (2f);
		trophyController.Picus_awokera (true);
		this.animation.wrapMode = WrapMode.Loop;
		this.animation.CrossFade ("SpecialAction2");
		drummingParticle.Play ();
		float cnt = 0;
		while (cnt < 3f) {
			cnt += Time.deltaTime;
			yield return null;
		}
		drummingParticle.Stop ();
		yield return StartCoroutine(Back());
		yield return new WaitForSeconds (0.3f);
		yield return StartCoroutine(Turn ());
		yield break;
	}

	public override IEnumerator Back () {
		this.animation.wrapMode = WrapMode.Loop;
		this.animation.Play("Flap");
		bool isBack = false;
		float dist = 0;
		controller.transform.LookAt(targetPos);
		this.moveDir = this.transform.TransformDirection(Vector3.forward*4);
		while (!isBack) {
			dist = Vector3.Distance(targetPos, this.transform.position);

			if (dist <= 1.2f){
				this.gameObject.layer = 10;
				Quaternion upright = this.transform.localRotation;
				upright.x = Quaternion.identity.x;
				upright.z = Quaternion.identity.z;
				controller.transform.localRotation = 
					Quaternion.Lerp(this.transform.localRotation, upright, Time.deltaTime*12);
				// Each frame shrinks moveDir by 2·deltaTime of itself, so at 60 fps speed drops
				// about 3% per frame as the bird nears the perch.
				moveDir -= (moveDir * Time.deltaTime) * 2;
				this.animation.wrapMode = WrapMode.Loop;
				this.animation.CrossFade("Glide", 0.1f);

				// Within 0.3 units it tries Landing; the loop only ends once grounded on a Branch,
				// otherwise it keeps approaching.
				if (dist <= 0.3f){
					yield return StartCoroutine(Landing());
					if (controller.isGrounded && standPos == "Branch"){
						moveDir = Vector3.zero;
						isBack = true;
						break;
					}
				}
			}
			yield return null;
		}
		yield return null;
	}
		
	/// <summary>
	/// Rotates q so that axis, as turned by q, points along direction: e.g. identity q, axis
	/// forward, direction right gives cross = up and angle 90, a 90° yaw right.
	/// </summary>
	public override Quaternion getLookDirection(Quaternion q, Vector3 axis, Vector3 direction) {
		Vector3 rotatedAxis = q * axis;
		Vector3 cross = Vector3.Cross(rotatedAxis, direction);
		float angle = Vector3.Angle(rotatedAxis, direction);
		return Quaternion.AngleAxis(angle, cross) * q;
	}
}
