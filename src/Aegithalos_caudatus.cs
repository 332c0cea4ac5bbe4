/*
 * A tit-like bird that mostly pecks in place but sometimes flies up to a high perch to peck there.
 * Start caches the perches, builds a peck particle and starts init. Eat either plays the Eat clip
 * or picks a perch from hitTarget's name and flies to it. Hovering pecks it three times and hands
 * over to Back, which flies to targetPos and lands. The coroutines share moveDir, gravity, layer
 * and hoveringPos, and each awaits the next, so Eat finishes only after Back and Landing do.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

[System.Serializable]
public class Aegithalos_caudatus : BirdController {

	public GameObject[] eatTarget;
	public Vector3 hoveringPos = new Vector3 ();
	ParticleSystem peckParticle;

	public override void Start(){
		// Sorted by height, highest first, so index 0 is the top perch and index 1 the next. Eat
		// needs at least two tagged objects for the bt cases.
		eatTarget = System.Linq.Enumerable.ToArray (GameObject.FindGameObjectsWithTag ("EatTarget").Select (go => go.gameObject).OrderByDescending(t => t.transform.position.y));
		// The particle is placed just above and in front of the bird and parented on the next
		// line, so it follows the beak.
		GameObject particleObj = (GameObject)Instantiate (Resources.Load("Particle/PeckPrefab"), transform.position + new Vector3(0, 0.8f, 0.8f), Quaternion.Euler (270, 0, 0));
		particleObj.transform.parent = transform;
		peckParticle = (ParticleSystem)particleObj.GetComponent (typeof(ParticleSystem));
		particleObj = null;
		StartCoroutine (init ());
	}
	public override void Glide(){
		animation.wrapMode = WrapMode.Loop;
		animation.CrossFade ("Flap", 0.1f);
	}
	public override IEnumerator Eat(){
		// Random.Range with int bounds returns 0–3, so three of four calls peck in place; on the
		// ground it always does.
		if (standPos == "Ground" || Random.Range (0, 4) < 3) {
			actionStatus = "Eat";
			moveDir = Vector3.zero;
			animation.wrapMode = WrapMode.Once;
			animation.Play("Eat");
			yield return new WaitForSeconds (0.5f);
			yield break;
		} else if (hitTarget.name == "bt0" || hitTarget.name == "bt1") {
			hoveringPos = eatTarget [0].transform.position;
		} else if (hitTarget.name == "bt2" || hitTarget.name == "bt3" || hitTarget.name == "bt4" || hitTarget.name == "bt5") {
			hoveringPos = eatTarget [1].transform.position;
		} else {
			yield break;
		}
		isFlying = true;
		// Layer 15 is kept for the whole flight until Back switches to layer 10 near the landing
		// point.
		gameObject.layer = 15;	
		controller.transform.LookAt (hoveringPos);
		animation.wrapMode = WrapMode.Loop;
		animation.Play ("Flap");
		gravity = 0;
		moveDir = transform.TransformDirection (Vector3.forward * 4);

		float dist = 0f;
		while( isFlying ){
			dist = Vector3.Distance (hoveringPos, transform.position);
			if( dist <= 1.2f ){
				Quaternion rotation = transform.localRotation;
				// Zeroes the quaternion's x and z components, keeping y and w, and eases toward
				// that at 12 × deltaTime to flatten tilt before arrival.
				rotation.x = Quaternion.identity.x;
				rotation.z = Quaternion.identity.z;
				controller.transform.localRotation = Quaternion.Lerp (transform.localRotation, rotation, Time.deltaTime * 12);
				if( dist <= 0.5f){
					moveDir = Vector3.zero;
					yield return new WaitForSeconds (0.5f);
					// Hovering itself ends by running Back, so the bird has landed again before
					// the Turn below.
					yield return StartCoroutine (Hovering ());
					break;
				}
			}
			yield return null;
		}
		yield return new WaitForSeconds (0.3f);
		yield return StartCoroutine (Turn ());
		yield return new WaitForSeconds (1);
	}
	public override IEnumerator Hovering(){
		int cnt = 0;
		float dist = 0f;
		bool forward = true;
		// Three cycles: dart forward until within 0.2 and fire the peck particle, then drift back,
		// left and up or down by a random amount until 0.05 away.
		while (cnt < 3) {
			controller.transform.LookAt (hoveringPos);

			moveDir = transform.TransformDirection (Vector3.forward * 5);
			while( forward ){
				dist = Vector3.Distance (hoveringPos, transform.position);
				animation.Play("Flap");
				if (dist <= 0.2f) {
					peckParticle.Play ();
					forward = false;
					break;
				}
				yield return null;
			}
			float backPos = Random.Range (-0.5f, 0.5f);
			moveDir = transform.TransformDirection( Vector3.forward * -2 );
			moveDir += transform.TransformDirection( Vector3.right * -0.5f );
			moveDir += transform.TransformDirection( Vector3.up * backPos );
			while( !forward ){
				dist = Vector3.Distance (hoveringPos, transform.position);
				animation.Play("Flap");
				if (dist >= 0.05f) {
					forward = true;
					break;
				}
				yield return null;
			}
			yield return new WaitForSeconds(0.5f);
			cnt += 1;
			yield return null;
		}
		yield return StartCoroutine (Back ());
		yield return null;
	}
	public override IEnumerator Back(){
		// Reports the trophy as soon as the return starts, whether or not landing succeeds.
		trophyController.Aegithalos_caudatus( true );
		bool isBack = false;
		float dist = 0f; 
		
		controller.transform.LookAt (targetPos);
		moveDir = transform.TransformDirection (Vector3.forward * 4);
		while( !isBack ){
			dist = Vector3.Distance (targetPos, transform.position);
			if( dist <= 1.2f ){
				gameObject.layer = 10;

				Quaternion rotation = transform.localRotation;
				rotation.x = Quaternion.identity.x;
				rotation.z = Quaternion.identity.z;
				controller.transform.localRotation = Quaternion.Lerp (transform.localRotation, rotation, Time.deltaTime * 12);

				// Shrinks speed by deltaTime × 2 of itself each frame; at 60 fps that is about
				// 3.3% per frame.
				moveDir = moveDir - ( moveDir * Time.deltaTime * 2 );
				animation.wrapMode = WrapMode.Loop;
				animation.CrossFade ("Flap", 0.1f);
				if(dist <= 0.3f){
					yield return StartCoroutine (Landing ());
					// The loop ends only when Landing leaves the bird grounded on a branch;
					// otherwise it keeps approaching and retrying.
					if(controller.isGrounded && standPos == "Branch"){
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
	public override Quaternion getLookDirection( Quaternion q, Vector3 axis, Vector3 direction )
	{
		// Rotates q by the angle between the turned axis and direction, about their cross product,
		// so that axis ends up pointing along direction.
		Vector3 v = q * axis;
		Vector3 cross = Vector3.Cross( v, direction );
		float angle = Vector3.Angle( v, direction );

		return Quaternion.AngleAxis( angle, cross ) * q;
	}
}
