/*
 * Runs a predator bird on top of the shared bird controller. From a perch it picks a smaller bird
 * on the ground, dives at it, kills it on contact and flies back to its perch. It also has a tweet
 * routine with a rarer special display. Eat starts the hunt: it picks preyTarget and preyPos, then
 * runs Dive. Dive sets isHunting, so OnCustomTrigger can set meet only during the approach. Dive
 * adds a Rigidbody on each call, and Eat destroys it after Dive and Turn return.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A perching predator whose Eat, Dive and trigger handler share prey, contact and movement state.
/// </summary>
[System.Serializable]
public class Lanius : BirdController
{
	GameObject birdFolder;
	/// <summary>
	/// Refilled on every Eat call from the children of the "Birds" object.
	/// </summary>
	BirdStatus[] birds;

	GameObject preyTarget;
	/// <summary>
	/// Ground-level aim point taken once, when the prey is chosen. It does not follow the prey if
	/// the prey moves afterwards.
	/// </summary>
	Vector3 preyPos;

	/// <summary>
	/// Set by trigger contact during a dive. Eat clears it only after FlyAway.
	/// </summary>
	bool meet;
	/// <summary>
	/// True only while Dive's approach loop runs, so touching birds at other times does not kill
	/// them.
	/// </summary>
	bool isHunting;

	ParticleSystem huntParticle;
	ParticleSystem saezuriParticle;

	public override void Start ()
	{
		birdFolder = GameObject.Find("Birds");

		// パーティクルの設置
		GameObject FeatherPrefab = Instantiate(Resources.Load("Particle/FeatherPrefab"), transform.position, Quaternion.Euler(270,0,0)) as GameObject;
		// Parented to the bird so the particles move with it.
		FeatherPrefab.transform.parent = transform;

		huntParticle = FeatherPrefab.GetComponent(typeof(ParticleSystem)) as ParticleSystem;

		GameObject ScreamPrefab = Instantiate(Resources.Load("Particle/ScreamPrefab"), transform.position + new Vector3(0, 0.65f, 0.8f), Quaternion.Euler(270,0,0)) as GameObject;
		ScreamPrefab.transform.parent = transform;

		saezuriParticle = ScreamPrefab.GetComponent(typeof(ParticleSystem)) as ParticleSystem;

		StartCoroutine(init());
	}

	public override void OnCustomTrigger(Collider other)
	{	
		GameObject go = other.gameObject;
		// Comparing names skips this bird's own colliders, and also any bird that shares its name.
		if(go.tag == "Bird" && other.name != this.name){
			if (isHunting) {
				meet = true;
				// Stopping here ends the dive on contact: Dive then lands the bird where it is.
				moveDir = Vector3.zero;

				BirdController control = go.GetComponent(typeof(BirdController)) as BirdController;
				control.dead();
				huntParticle.Play ();
			}
		}	
	}

	
	/******************
	*  Eat処理
	******************/
	public override IEnumerator Eat()
	{
		actionStatus = "Eat";

		// Hunting only starts from a perch.
		if (standPos == "Ground") {
			yield break;
		}

		birds = birdFolder.transform.GetComponentsInChildren<BirdStatus>();

		if (birds.Length < 2) {
			yield break;
		}
		
		// 捕食対象の選出
		bool unselect = true;
		// This caps the number of random draws at birds.Length. With 3 birds, draws happen at cnt
		// 1, 2 and 3, and the check gives up once cnt reaches 4.
		int cnt = 1;
		
		while (unselect) {
			if (cnt > birds.Length) {
				yield break;
			}
			cnt++;


			// Drawn with replacement, so a valid prey can be missed and the hunt abandoned.
			int rnd = Random.Range(0, birds.Length);
			// Birds of either shrike species, this one included, are never taken as prey.
			if(birds[rnd].sciName == "Lanius bucephalus" || birds[rnd].sciName == "Lanius cristatus"){
				continue;
			}
			
			// The prey may be the same body size as this bird, but not bigger.
			if(birds[rnd].bodySize > status.bodySize){
				continue;
			}
			
			BirdController bc = birds[rnd].GetComponent(typeof(BirdController)) as BirdController;
			if(bc.getStandPos() == "Ground" && bc.getHitTarget() != "gt9" && birds[rnd].gameObject.layer == 9) {
				preyTarget = birds[rnd].gameObject;
				preyPos = preyTarget.transform.position;
				preyPos.y = 0.1f;

				// The trigger sphere is added once and left on the prey. It is what the dive
				// collides with.
				if(!preyTarget.GetComponent(typeof(SphereCollider))){
					SphereCollider sc = preyTarget.AddComponent(typeof(SphereCollider)) as SphereCollider;
					sc.isTrigger = true;
					Vector3 scCenter = sc.center;
					scCenter.y = 0.75f;
					sc.center = scCenter;
					sc.radius = 0.7f;
				}
				unselect = false;
				break;
			}
		}

		// モーション実行
		transform.animation.wrapMode = WrapMode.Once;
		transform.animation.Play("Search");

		yield return new WaitForSeconds(1);

		BirdStatus targetStatus = preyTarget.GetComponent(typeof(BirdStatus)) as BirdStatus;
		targetStatus.setShaked(true);

		GameController gc = gameController.GetComponent(typeof(GameController)) as GameController;
		// The prey's spawn point is handed to the GameController as the fly-away position.
		gc.setFlyAwayPos(targetStatus.getSpawnPoint());

		yield return new WaitForSeconds(1.5f);
		// ターゲットが草の中に潜った場合
		if (preyTarget == null || !(preyTarget.GetComponent(typeof(CharacterController)) as CharacterController).isGrounded) {
			transform.animation.wrapMode = WrapMode.Loop;
			transform.animation.CrossFade("Idle");
			yield break;
		}

		isFlying = true;
		gameObject.layer = 15;
		controller.transform.LookAt(preyPos);

		transform.animation.wrapMode = WrapMode.Loop;
		transform.animation.Play("Flap");
		
		gravity = 0;
		// With gravity at zero, the bird flies in a straight line toward preyPos at speed 8.
		moveDir = transform.TransformDirection(Vector3.forward * 8);
		
		yield return StartCoroutine(Dive());
		yield return new WaitForSeconds(0.3F);
		yield return StartCoroutine(Turn());
		
		if (meet) {
			transform.animation.wrapMode = WrapMode.Once;
			transform.animation.Play("Eat");
			yield return new WaitForSeconds(1);

			yield return StartCoroutine(FlyAway());
			meet = false;
		}

		// Removes the Rigidbody that Dive added.
		Destroy(transform.GetComponent(typeof(Rigidbody)));
	}
	

	/******************
	*  急降下処理
	******************/
	public override IEnumerator Dive()
	{
		bool isDived = false;
		float dist = 0f;
		
		// Unity reports trigger contacts only when one of the colliders has a Rigidbody. Being
		// kinematic, it is not pushed by physics.
		Rigidbody rb = gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
		rb.useGravity = false;
		rb.mass = 0.1f;
		rb.isKinematic = true;

		bool returning = false;
		isHunting = true;
		
		while (!isDived) {
			dist = Vector3.Distance(preyPos, transform.position);
			dropBirdShadow();

			// 急降下中にターゲットが草の中に潜っていたら途中でやめる
			if(dist > 6f){
				// A vanished prey is only noticed while the bird is more than 6 units from the aim
				// point. After that the dive commits.
				if (preyTarget == null || !(preyTarget.GetComponent(typeof(CharacterController)) as CharacterController).isGrounded) {
					returning = true;
				}
			}

			// When returning, the bird turns back once it comes within 1.6 units instead of
			// landing. A bird that met its prey lands where it stopped.
			if (dist <= 1.6f || meet) {
				if (returning) {
					break;
				}

				gameObject.layer = 10;
				
				Quaternion rotation = transform.localRotation;
				rotation.x = Quaternion.identity.x;
				rotation.z = Quaternion.identity.z;
				
				controller.transform.localRotation = Quaternion.Lerp(transform.localRotation, rotation, Time.deltaTime * 12);
				
				// Speed decays by a factor of (1 - 2·dt) each frame. At 60 fps, 8 becomes about
				// 7.73 after one frame.
				moveDir = moveDir - moveDir * Time.deltaTime * 2;
				
				transform.animation.wrapMode = WrapMode.Once;
				transform.animation.CrossFade("Glide", 0.1f);
				
				// Landing is retried every frame until the controller is grounded: near the aim
				// point, after meeting the prey, or once the dive is down at the aim's height.
				if (dist <= 0.3f || meet || transform.position.y <= preyPos.y) {
					yield return StartCoroutine(Landing());
					if (controller.isGrounded) {
						isFlying = false;
						moveDir = Vector3.zero;
						isDived = true;
						break;
					}
				}

			}
			
			yield return null;
		}

		isHunting = false;

		// An aborted dive skips the pause and the eat or habit step, and flies straight back.
		if (!returning) {
			// 捕食できたかどうか
			yield return new WaitForSeconds(1);
			if (meet) {
				trophyController.Lanius_Hunting(true);
				transform.animation.wrapMode = WrapMode.Once;
				transform.animation.Play("Eat");
			} else {
				yield return StartCoroutine(Habit());
			}
			
			yield return new WaitForSeconds(1);
			// Without a return dive, the bird flies back on this fixed heading. Only a returning
			// bird keeps steering toward targetPos.
			controller.transform.LookAt(targetPos);
		}
		
		moveDir = transform.TransformDirection(Vector3.forward * 4);

		isFlying = true;
		gameObject.layer = 15;

		transform.animation.wrapMode = WrapMode.Loop;
		transform.animation.Play("Flap");
		
		gravity = 0;
		
		bool isBacked = false;
		
		while (!isBacked) {
			dropBirdShadow();
			
			dist = Vector3.Distance(targetPos, transform.position);
			
			if (dist > 1.2f) {
				if (returning) {
					moveDir = transform.TransformDirection(Vector3.forward * 4);
					controller.transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.LookRotation(targetPos - transform.position), Time.deltaTime * 4);
				}
			}

			if (dist <= 1.2f) {
				gameObject.layer = 10;
				
				Quaternion rotation = transform.localRotation;
				rotation.x = Quaternion.identity.x;
				rotation.z = Quaternion.identity.z;
				
				controller.transform.localRotation = Quaternion.Lerp(transform.localRotation, rotation, Time.deltaTime * 12);
				
				moveDir = moveDir - moveDir * Time.deltaTime * 2;
				
				transform.animation.wrapMode = WrapMode.Once;
				
				if (dist <= 0.3f) {
					yield return StartCoroutine(Landing());
					
					// The trip back ends only on a branch. Otherwise Landing is retried on every
					// frame.
					if (controller.isGrounded  && standPos == "Branch") {
						moveDir = Vector3.zero;
						isBacked = true;
						break;
					}
				}
			}
			
			yield return null;
		}
		
		yield return null;
	}
	
	public override IEnumerator Tweet()
	{
		moveDir = Vector3.zero;
		actionStatus = "Tweet";
		
		// The value is compared with tweetRate. With tweetRate 0.8: a roll of 0.5 gives the
		// special tweet on "bt7" or a higher branch, 0.7 gives the normal tweet, and 0.9 gives
		// Habit.
		float actRnd = Random.Range(0, 1.0f);
		if (actRnd > status.tweetRate) {
			yield return StartCoroutine(Habit());
			yield break;
		} else {
			if(actRnd < 0.6f){
				if(hitTarget.name == "bt7" || hitTarget.transform.parent.tag == "HigherBranch"){
					yield return StartCoroutine(SpecialTweet());
					yield break;
				}
			}
		}

		yield return StartCoroutine(TweetAction());
		yield return null;
	}

	public override IEnumerator SpecialTweet ()
	{
		trophyController.Lanius(true);

		int cnt = 0;
		// The special action plays twice in a row.
		while (cnt < 2) {
			cnt++;
			yield return StartCoroutine(SpecialAction());
		}
		yield return null;
	}

	public override IEnumerator SpecialAction ()
	{
		transform.animation.wrapMode = WrapMode.Once;

		saezuriParticle.Play();

		float cnt = 0;
		// The clip is replayed on every frame until about one second of frame time has built up.
		while (cnt < 1) {
			cnt += Time.deltaTime;
			transform.animation.Play("SpecialAction");
			yield return null;
		}

		saezuriParticle.Stop();
		yield return null;
	}
}
