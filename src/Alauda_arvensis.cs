/*
 * A lark-like bird that adds a rare song flight to the shared behaviours. Behave picks a behaviour
 * at random. SpecialAction lifts the bird straight up while it sings, turns it to a random heading
 * and lets it fall back under gravity.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Alauda_arvensis : BirdController {

	AnimationState upward;

	public override IEnumerator Behave(){
		// The integer range gives 1–6, and cases 4 and 5 both walk, so walking is twice as likely
		// as each other action.
		behaveRnd = Random.Range (1, 7);

		// Past its lifetime the bird flies away first, and the chosen action still runs after
		// that.
		if ( Time.timeSinceLevelLoad - lifeTime > lifeRnd )  yield return StartCoroutine (FlyAway ());

		switch (behaveRnd) {
		case 1:
			yield return StartCoroutine (Turn ());
			break;
		case 2:
			yield return StartCoroutine (Eat ());
			break;
		case 3:
			yield return StartCoroutine (Tweet ());
			break;
		case 4:
		case 5:
			yield return StartCoroutine (Walk ());
			break;
		case 6:
			yield return StartCoroutine (SpecialAction ());
			break;
		default:
			yield return StartCoroutine (FlyAway ());
			break;
		}
		yield return null;
	}
	public override IEnumerator SpecialAction(){
		// Runs only off branches and not at gt9, and then only on a 50% roll.
		if ( standPos == "Branch" || hitTarget.name == "gt9" ) yield break;
		int rnd = Random.Range (0, 2);
		if (rnd != 0) yield break;
		isFlying = true;
		gameObject.layer = 10;

		animation.wrapMode = WrapMode.Loop;
		spacialAnimation ();
		gravity = 0;
		onpuParticle.Play ();
		// Climbs at a fixed upward moveDir until the height reaches 3.5, with the Tweet clip
		// layered over Flap.
		while( transform.position.y < 3.5f ){
			dropBirdShadow ();
			moveDir = transform.TransformDirection (Vector3.up);
			animation.Play("Tweet");
			yield return null;
		}
		trophyController.Alauda_arvensis( true );
		moveDir = Vector3.zero;
		Quaternion rotation = Quaternion.Euler(transform.localRotation.x, Random.Range(-180, 180), transform.localRotation.z);
		float cnt = 0;
		while (cnt < 2) {
			cnt += Time.deltaTime;
			controller.transform.localRotation = Quaternion.Lerp (transform.localRotation, rotation, Time.deltaTime * 2);
			yield return null;
		}		
		onpuParticle.Stop ();
		// Relies on spacialAnimation having set upward earlier in this coroutine.
		upward.blendMode = AnimationBlendMode.Blend;
		animation.Stop ();
		animation.Play ("Flap");
		gameObject.layer = 9;
		// Gravity is restored only now, so the bird falls until the controller reports it is
		// grounded.
		gravity = 2;
		while (!controller.isGrounded) {
			dropBirdShadow ();
			yield return null;
		}
		isHitBird = false;
		isFlying = false;
		yield return null;
	}
	public override void spacialAnimation(){
		animation.Play ("Flap");
		upward = animation ["Tweet"];
		upward.layer = 1;
		// On layer 1 and additive, Tweet plays on top of the Flap clip instead of replacing it.
		upward.blendMode = AnimationBlendMode.Additive;
		upward.enabled = true;
	}
}
