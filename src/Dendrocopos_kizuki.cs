/*
 * A bird subclass that, when perched on one of six named branch targets, flies to one of two trunk
 * points, drums there with a particle effect, then flies back to targetPos and lands. A per-trunk
 * reservation kept by birdFactory stops a second bird from taking a trunk that is in use. It is
 * set before the flight and cleared only after drumming and return end. Start must fill target
 * before SpecialAction indexes it.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
[System.Serializable]
public class Dendrocopos_kizuki : BirdController{
	public GameObject[] target;
	public Vector3 hoveringPos;
	
	private int trunkNum;
	private ParticleSystem drummingParticle;
	
	public override void Start() {
		// Sorted highest first, so index 0 is the highest TrunkTarget; at least two tagged objects
		// are needed because trunkNum reaches 1.
		target = GameObject.FindGameObjectsWithTag ("TrunkTarget").Select (go => go.gameObject).OrderByDescending( t => t.transform.position.y).ToArray ();
		GameObject particleObj =(GameObject) Instantiate (Resources.Load ("Particle/DrummingPrefab"), transform.position + new Vector3 (0, 0.9f, 0.2f), Quaternion.Euler (270, 0, 0));
		particleObj.transform.parent = transform;
		drummingParticle = (ParticleSystem)particleObj.GetComponent(typeof(ParticleSystem));
		particleObj = null;
		StartCoroutine (init ());
	}

	public override IEnumerator Behave () {
		// The int overload excludes the upper bound, giving 1 to 6, so default is never reached
		// and Walk gets two chances in six.
		behaveRnd = Random.Range (1, 7);
		// After FlyAway returns, the switch below still runs.
		if (Time.timeSinceLevelLoad - lifeTime > lifeRnd) {
			yield return StartCoroutine (FlyAway ());
		}
		switch (behaveRnd) {
		case 1:
			yield return StartCoroutine (Turn ()); break;
		case 2:
			yield return StartCoroutine (Eat ()); break;
		case 3:
			yield return StartCoroutine (Tweet ()); break;
		case 4:
		case 5:
			yield return StartCoroutine (Walk ()); break;
		case 6:
			yield return StartCoroutine (SpecialAction ()); break;
		default:
			yield return StartCoroutine (FlyAway ()); break;
		}
		yield return null;
	}

	public override IEnumerator SpecialAction () {
		if (standPos == "Ground")
			yield break;
		
		// bt0 to bt2 map to trunk 0 and bt3 to bt5 to trunk 1; any other perch ends the action.
		if (hitTarget.name == "bt2" || hitTarget.name == "bt0" || hitTarget.name == "bt1")
			trunkNum = 0;
		else if (hitTarget.name == "bt3" || hitTarget.name == "bt4" || hitTarget.name == "bt5")
			trunkNum = 1;
		else
			yield break;
		// A taken trunk ends the action without touching its reservation.
		if (birdFactory.getTrunkReservation (trunkNum))
			yield break;
		hoveringPos = target [trunkNum].transform.position;
		birdFactory.setTrunkReservation (trunkNum, true);
		isFlying = true;
		// Back sets layer 10 again once the bird nears its landing spot.
		gameObject.layer = 15;

		controller.transform.LookAt (hoveringPos);
		animation.wrapMode = WrapMode.Loop;
		animation.Play ("Flap");
		gravity = 0;
		// Direction is set once toward hoveringPos at speed 4; the loop below only levels the bird
		// and does not steer.
		moveDir = transform.TransformDirection (Vector3.forward * 4);

		float dist = 0f;
		
		while (isFlying) {
			dist = Vector3.Distance (hoveringPos, transform.position);
			// Copying the identity's x and z components into the rotation flattens it toward a
			// level heading before contact.
			if (dist <= 1.2f) {
				Quaternion targetRotation = transform.localRotation;
				targetRotation.x = Quaternion.identity.x;
				targetRotation.z = Quaternion.identity.z;
				animation.wrapMode = WrapMode.Loop;
				controller.transform.localRotation = Quaternion.Lerp (transform.localRotation, targetRotation, Time.deltaTime * 20);
				// Within 0.2 the bird stops and Trunk handles drumming and the whole return.
				if (dist <= 0.2f) {
					animation.CrossFade ("SpecialAction", 0.1f);
					moveDir = Vector3.zero;
					yield return StartCoroutine (Trunk ());
					break;
				}
			}
			yield return null;
		}
		yield return new WaitForSeconds (1f);
		birdFactory.setTrunkReservation (trunkNum, false);
	}

	public override IEnumerator Trunk () {

		// Two seconds of hold, then three seconds of drumming with particles.
		yield return new WaitForSeconds (2);
		trophyController.Dendrocopos_kizuki (true);
		animation.wrapMode = WrapMode.Loop;
		animation.CrossFade ("SpecialAction2");
		drummingParticle.Play ();


		float cnt = 0;
		while (cnt < 3) {
			cnt += Time.deltaTime;
			yield return null;
		}
		drummingParticle.Stop ();
		yield return StartCoroutine (Back ());
		yield return new WaitForSeconds (0.3f);
		yield return StartCoroutine (Turn ());

		yield return new WaitForSeconds (1f);
	}

	public override IEnumerator Back () {
		animation.wrapMode = WrapMode.Loop;
		animation.Play ("Flap");
		bool isBack = false;
		float dist = 0f;
		controller.transform.LookAt (targetPos);
		moveDir = transform.TransformDirection (Vector3.forward * 4);
		while (!isBack) {
			dist = Vector3.Distance (targetPos, transform.position);
			if (dist <= 1.2f) {
				gameObject.layer = 10;

				Quaternion targetRotation = transform.localRotation;
				targetRotation.x = Quaternion.identity.x;
				targetRotation.z = Quaternion.identity.z;
				controller.transform.localRotation = Quaternion.Lerp (transform.localRotation, targetRotation, Time.deltaTime * 12);
				// Speed shrinks by 2 × deltaTime of itself each frame, about 3% per frame at 60
				// fps.
				moveDir -= moveDir * Time.deltaTime * 2;
				animation.wrapMode = WrapMode.Loop;
				animation.CrossFade ("Glide", 0.1f);

				// The loop ends only when Landing leaves the bird grounded on a branch; otherwise
				// it keeps retrying.
				if(dist <= 0.3f){
					yield return StartCoroutine (Landing());
					if(controller.isGrounded && standPos == "Branch"){
						moveDir =Vector3.zero;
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
	/// Rotates q by the angle between the rotated axis and direction, about their cross product, so
	/// the axis turns onto direction; forward onto right gives 90° about up.
	/// </summary>
	public override Quaternion getLookDirection (Quaternion q, Vector3 axis, Vector3 direction) {
		Vector3 rotatedAxis = q * axis;
		Vector3 cross = Vector3.Cross (rotatedAxis, direction);
		float angle = Vector3.Angle (rotatedAxis, direction);
		return Quaternion.AngleAxis (angle, cross) * q;
	}
}
