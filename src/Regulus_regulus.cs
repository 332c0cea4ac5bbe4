/*
 * Bird subclass that, at start, collects the EatTarget-tagged objects sorted highest first and
 * attaches a peck particle emitter. Eat either pecks in place or, when perched on certain named
 * targets, flies to one of the two highest food objects. There Hovering pecks three times, after
 * which Back flies to targetPos and lands. Motion is driven through the inherited moveDir,
 * gravity, isFlying and layer fields, and the coroutines chain Eat to Hovering to Back.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;

[Serializable]
public class Regulus_regulus : BirdController
{
	public GameObject[] eatTarget;
	public Vector3 hoveringPos;
	 ParticleSystem peckParticle;

	public override void Start ()
	{
		// 高さが高いエサから探す
		eatTarget = GameObject.FindGameObjectsWithTag("EatTarget").Select(go => go.gameObject).OrderByDescending(t => t.transform.position.y).ToArray();
		
		GameObject peckPar = (GameObject)Instantiate (Resources.Load("Particle/PeckPrefab"), transform.position+new Vector3(0,0.8f,0.8f), Quaternion.Euler(270,0,0));
		peckPar.transform.parent = transform;
		peckParticle = (ParticleSystem)peckPar.GetComponent(typeof(ParticleSystem));
		
		peckPar = null;
		
		StartCoroutine(init());
	}
	
	public override void Glide()
	{
		animation.wrapMode = WrapMode.Loop;
	}

	public override IEnumerator Eat ()
	{
		// 元の場所が地面であるなら、100%の確率で地面で探す。
		if(standPos == "Ground" || UnityEngine.Random.Range(0,4) < 3) {
			actionStatus = "Eat";
			moveDir = Vector3.zero;

			animation.wrapMode = WrapMode.Once;
			animation.Play ("Eat");

			yield return new WaitForSeconds (0.5f);

			yield break;

		}else if(hitTarget.name == "bt0" || hitTarget.name == "bt1") hoveringPos = eatTarget[0].transform.position;
		else if(hitTarget.name == "bt2" || hitTarget.name == "bt3" || hitTarget.name == "bt4" || hitTarget.name == "bt5") hoveringPos = eatTarget[1].transform.position;
		else yield break;
		
		isFlying = true;
		// Layer 15 is held during the flight; Back switches it to 10 once within 1.2 of targetPos.
		gameObject.layer = 15;
		
		controller.transform.LookAt (hoveringPos);
		
		animation.wrapMode = WrapMode.Loop;
		animation.Play("Flap");
		
		gravity = 0;
		moveDir = transform.TransformDirection (Vector3.forward*4);
		
		// 到着するまで飛ぶ
		float dist = 0.0f;
		while(isFlying){
			dist = Vector3.Distance(hoveringPos, transform.position);

			// Within 1.2 units the pitch and roll components are blended toward zero while yaw is
			// kept. Within 0.5 the bird stops and starts hovering.
			if(dist <= 1.2f){
				// ｙをだんだんとこめかみに向ける。
				Quaternion rotation = transform.localRotation;
				rotation.x = Quaternion.identity.x; rotation.z = Quaternion.identity.z;
				controller.transform.localRotation = Quaternion.Lerp (transform.localRotation, rotation, Time.deltaTime*12);
				
				if (dist <= 0.5f) {
					moveDir = Vector3.zero;
					yield return new WaitForSeconds(0.5f);
					yield return StartCoroutine(Hovering());
					break;
				}
			}
			yield return null;
		}
		yield return new WaitForSeconds(0.3f);
		yield return StartCoroutine(Turn());
		yield return new WaitForSeconds(1);
	}
	
	public override IEnumerator Hovering ()
	{
		int cnt = 0;
		float dist = 0.0f;
		bool forward = true;
		while (cnt < 3){
			// 三回啄む
			// エサのほうを向く
			controller.transform.LookAt(hoveringPos);

			// 前進しながらはばたく
			moveDir = transform.TransformDirection(Vector3.forward*5);
			
			// Moves forward at speed 5 until within 0.2 of the food, then plays the peck particle
			// and switches to backing off.
			while(forward){
				dist = Vector3.Distance(hoveringPos, transform.position);
				
				animation.Play ("Flap");
				
				if(dist <= 0.2f){
					peckParticle.Play();

					forward = false;
					break;
				}
				yield return null;
			}
			
			// The back-off drifts left and by a random vertical amount between -0.5 and 0.5. That
			// loop ends as soon as the distance is at least 0.05, then a 0.5 s pause follows.
			float backPos = UnityEngine.Random.Range(-0.5f,0.5f);
			
			// 後退しながらはばたく
			moveDir = transform.TransformDirection(Vector3.forward*-2);
			moveDir+= transform.TransformDirection(Vector3.right*-0.5f);
			moveDir+= transform.TransformDirection(Vector3.up*backPos);
			
			while(!forward){
				dist = Vector3.Distance(hoveringPos, transform.position);
				
				animation.Play ("Flap");

				if(dist >= 0.05f){
					forward = true;
					break;
				}
				yield return null;
			}

			yield return new WaitForSeconds(0.5f);
			
			cnt++;
			yield return null;
		}
		
		yield return StartCoroutine(Back());
		
		yield return null;
	}
	
	public override IEnumerator Back(){
		trophyController.Regulus_regulus (true);

		bool isBack = false;
		float dist = 0.0f;

		controller.transform.LookAt (targetPos);

		moveDir = transform.TransformDirection (Vector3.forward*4);
		
		while(!isBack){
			dist = Vector3.Distance(targetPos, transform.position);

			// Within 1.2, moveDir shrinks by 2·deltaTime of itself per frame. Within 0.3, Landing
			// runs, and the loop ends only once the bird is grounded on a branch.
			if(dist <= 1.2f){
				gameObject.layer = 10;
				
				// ｙをだんだんとこめかみに向ける。
				Quaternion rotation = transform.localRotation;
				rotation.x = Quaternion.identity.x; rotation.z = Quaternion.identity.z;
				controller.transform.localRotation = Quaternion.Lerp (transform.localRotation, rotation, Time.deltaTime*12);
				
				moveDir -= moveDir*Time.deltaTime*2;

				animation.wrapMode = WrapMode.Loop;
				animation.CrossFade ("Flap",0.1f);
				
				if(dist <= 0.3f)
				{
					yield return StartCoroutine(Landing());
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

	/// <summary>
	/// Composes a shortest-arc turn on the left of q, so it acts in world space. The turn carries
	/// q's axis onto direction by their angle about their cross product.
	/// </summary>
	public override Quaternion getLookDirection (Quaternion q, Vector3 axis, Vector3 direction) 
	{
		Vector3 from = q * axis;
		Vector3 cross = Vector3.Cross(from,direction);
		float angle = Vector3.Angle(from,direction);
		return  Quaternion.AngleAxis(angle,cross) * q;
	}
}
