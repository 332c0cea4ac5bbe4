/*
 * Kingfisher-style controller: Start finds the object tagged DiveTarget and the DiveSplash
 * particle system, sets the turn animation and starts the inherited init coroutine. Eat usually
 * eats on the spot, but when perched on rock it can fly level to a point above the dive target,
 * hover, run Dive, turn and then eat. Dive drives the bird into the target and plays the splash.
 * It then climbs and steers to targetPos until Landing leaves the controller grounded. All
 * movement goes through the inherited moveDir, gravity, layer and controller fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Alcedo_atthis : BirdController{

	public GameObject diveTarget;
	public GameObject diveSplash;
	ParticleSystem splashParticle;

	public override void Start(){
		diveTarget = GameObject.FindGameObjectWithTag("DiveTarget");
		diveSplash = GameObject.Find("DiveSplash");
		splashParticle = (ParticleSystem)diveSplash.GetComponent(typeof(ParticleSystem));

		// 方向転換で使うアニメーションを指定
		turnAnim = "Turn";

		StartCoroutine(init());
    }	


	/// <summary>
	/// 滑空中のアニメーション
	/// </summary>
	public override void Glide() {
		animation.wrapMode = WrapMode.Loop;
	}

	/// <summary>
	/// 餌を食べるアニメーション
	/// 飛びながら食べる場合もある
	/// </summary>
	/// <returns>The eat.</returns>
	public override IEnumerator Eat() {
		// 岩場にいない場合はその場で食べる
		// 翡翠は岩場にいる時だけ飛び込んで餌を捕る
		if(hitTarget.transform.parent.tag != "Rock" || Random.Range(0, 3) < 2){
			actionStatus = "Eat";
			moveDir = Vector3.zero;
			animation.wrapMode = WrapMode.Once;
			animation.Play("Eat");
			yield return new WaitForSeconds(.5f);
		}else{
			isFlying = true;
			gameObject.layer = 15;
			// Keeping the bird's own height makes it fly level to the spot directly above the
			// target.
			Vector3 hoveringPos = new Vector3(diveTarget.transform.position.x, transform.position.y, diveTarget.transform.position.z);
			controller.transform.LookAt(hoveringPos);
			animation.wrapMode = WrapMode.Loop;
			animation.Play("Flap");
			// Zero gravity keeps the level approach from sinking.
			gravity = 0;
			moveDir = transform.TransformDirection(Vector3.forward * 2);

			float dist = 0f;
			// Nothing here clears isFlying, so the loop ends only through the break after the
			// dive.
			while(isFlying){
				dropBirdShadow();
				
				dist = Vector3.Distance(hoveringPos, transform.position);
				if(dist <= .5f){
					Quaternion rotation = transform.localRotation;
					// Copying identity x and z into the rotation flattens pitch and roll while
					// keeping the heading.
					rotation.x = Quaternion.identity.x;
					rotation.z = Quaternion.identity.z;
					controller.transform.localRotation = Quaternion.Lerp(transform.localRotation, rotation, Time.deltaTime * 12);
					
	    			moveDir = Vector3.zero;
					animation.CrossFade("Hovering");
					// Hover for two seconds before diving.
					yield return new WaitForSeconds (2);
					yield return StartCoroutine(Dive ());
					print("Dived");
					break;
				}else{
					yield return null;
				}
			}
	
			yield return new WaitForSeconds(.3f);
			yield return StartCoroutine(Turn ());
			animation.Play("Eat");
			yield return new WaitForSeconds (1);
		}
	}

	/// <summary>
	/// 飛び込みのアクション
	/// </summary>
	public override IEnumerator Dive(){
		bool isDived = false;
		float dist = 0f;

		Vector3 divePos = diveTarget.transform.position;
		controller.transform.LookAt(divePos);

		// 飛び込み開始
		moveDir = transform.TransformDirection(Vector3.forward * 8);
		// Ends by break once within 1 unit; isDived is still false, so the second loop also runs.
		while(!isDived){
			dist = Vector3.Distance(divePos, transform.position);
			if(dist < 1){
				splashParticle.Play();
				break;
			}else{
				yield return null;
			}
		}

		trophyController.Alcedo_atthis(true);
		// Looking at a point straight overhead at height 10 makes the next forward move a climb
		// out of the water.
		controller.transform.LookAt(new Vector3(transform.position.x, 10, transform.position.z));
		moveDir = transform.TransformDirection(Vector3.forward * 4);
		while(!isDived){
			dropBirdShadow();

			// 着水位置が離れている場合、
			// 継続して方向転換しながら向かう
			dist = Vector3.Distance(targetPos, transform.position);
			if(dist > 1.2f){
				moveDir = transform.TransformDirection(Vector3.forward * 4);
				// Lerping toward targetPos with factor deltaTime * 8 bends the climb gradually
				// instead of snapping.
				controller.transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.LookRotation(targetPos - transform.position), Time.deltaTime * 8);
			}else{
				gameObject.layer = 10;
				Quaternion rotation = transform.localRotation;
				rotation.x = Quaternion.identity.x;
				rotation.z = Quaternion.identity.z;
				controller.transform.localRotation = Quaternion.Lerp(transform.localRotation, rotation, Time.deltaTime * 12);
				// Each frame scales moveDir by (1 - 2 * deltaTime); at deltaTime 0.02 that keeps
				// 96 percent.
				moveDir -= moveDir * Time.deltaTime * 2;
	
				animation.wrapMode = WrapMode.Loop;
				animation.CrossFade("Flap", 0.1f);
	
				if (dist <= 0.3f) {
					yield return StartCoroutine (Landing());
					// If Landing ends ungrounded the loop keeps running and tries again next
					// frame.
					if (controller.isGrounded) {
						moveDir = Vector3.zero;
						isDived = true;
						break;
					}
				}
			}
			yield return null;
		}
	
		yield return null;
	}
}
