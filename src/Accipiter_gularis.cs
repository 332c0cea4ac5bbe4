/*
 * Drives one hawk-type bird through a fixed hunt cycle. It hovers at a fixed height, glides for
 * about seven seconds, then picks a ground-standing bird under the "Birds" object as prey and
 * dives at it. It leaves by flying sideways until it is off screen, where it destroys itself. Dive
 * sets isHunting for the length of its loop, and OnCustomTrigger kills a touched bird only while
 * that flag is true, recording the hit in meet. Eat fills preyPos before Dive reads it, and Dive
 * adds a Rigidbody that Eat removes afterwards.
 */
using UnityEngine;
using System.Collections;

public class Accipiter_gularis : BirdController {

    private GameObject birdFolder;
    private BirdStatus[] birds;
    
    private GameObject preyTarget;
    private Vector3 preyPos;
    
    /// <summary>
    /// True only while the Dive loop runs, so contact outside a dive never kills a bird.
    /// </summary>
    private bool isHunting;
    /// <summary>
    /// Set by a kill in OnCustomTrigger; Dive reads it to award the trophy, and Eat reads it to
    /// wait and leave.
    /// </summary>
    private bool meet;
    
    private ParticleSystem huntParticle;
    
    /// <summary>
    /// True from extInit until the first glide in Fly has lasted more than 7 seconds.
    /// </summary>
    private bool firstFly;
    
	public override void Start () {
	    	birdFolder = GameObject.Find("Birds");   
	    	
	    	// 깃털 파티클 생성
    		GameObject particleClone = (GameObject)Instantiate(Resources.Load("Particle/FeatherPrefab"), transform.position, Quaternion.Euler(270,0,0));
    		// Parented so the feather burst plays wherever the hawk is when it catches prey.
    		particleClone.transform.parent = transform;
    		huntParticle = (ParticleSystem)particleClone.GetComponent(typeof(ParticleSystem));
    		
    		particleClone = null;
    		
    		StartCoroutine(init());
	}    

    // override - 새 각자 개성 담당
    public override void extInit() {
    		// 위치 고정	
		Vector3 pos = transform.position;
		// The hawk always appears at height 6 and heads for the point (2,7,3).
		pos.y = 6;
		transform.position = pos;
		
		targetPos = new Vector3(2,7,3);
		
		firstFly = true;
    }
    
    // override - 새 각자 개성 담당
    public override void OnCustomTrigger(Collider other) {
    	  	GameObject otherObject = other.gameObject;

    		// Skips colliders that are not tagged Bird, and any object sharing this bird's name.
    		if(otherObject.tag != "Bird" || other.name == name)
    			return;
    		
    		if(isHunting) {
    			meet = true;
    			moveDir = Vector3.zero;
    			((BirdController)otherObject.GetComponent(typeof(BirdController))).dead(); // 닿은 새 죽임

    			// 깃털 파티클 재생
    			huntParticle.Play();

    		}
    }
    
    // override
    // 새 행동 총괄
    public override IEnumerator Behave() {
    	// 나타난 상태로 다른 새가 나타나지 않을때 오랫동안 같은새가 계속 나타나는 것을 방지
    	// 나타나서 일정 시간 안에 아무런 액션을 취하지 않으면 도망감
	    if(Time.timeSinceLevelLoad - lifeTime > lifeRnd)
			yield return StartCoroutine(FlyAway());

    		yield return StartCoroutine(Fly());
    }

    // override
    public override IEnumerator Fly() {
        	actionStatus = "Fly";
        	
    		// 충돌체를 제거
    		SphereCollider collider = (SphereCollider)gameObject.GetComponent(typeof(SphereCollider));
			// The collider is dropped while flying so the hawk cannot trigger anything mid-air;
			// Landing adds one again on the ground.
			if(collider)
				Destroy(collider);		

        	isFlying = true;
        	gameObject.layer = 10;
        	
        	// On the first flight the heading is not snapped; the loop below turns it gradually
        	// instead.
        	if(!firstFly)
				controller.transform.LookAt(targetPos);
        	
        	// 애니메이션 변경
            animation.wrapMode = WrapMode.Loop;
            animation.Play("Hovering");
            
            gravity = 0;
            moveDir = transform.TransformDirection(Vector3.forward * 4);
            
            float dist = 0f;

            float glideCount = 0;
            
			while(isFlying) {
	            	dropBirdShadow();

	                dist = 
	                	Vector3.Distance(targetPos, transform.position);

					// Example: at 60 fps glideCount rises by about 0.0167 per frame and passes 7
					// after roughly 420 frames. Eat then takes over and Fly ends.
					if(firstFly) {
						glideCount += Time.deltaTime;
						if(glideCount > 7) {
							firstFly = false;
							yield return StartCoroutine(Eat()); // 먹이 사냥
							yield break;
						}
						moveDir = transform.TransformDirection(Vector3.forward * 2);
						
						// Using deltaTime alone as the Lerp factor gives a slow turn toward
						// targetPos.
						controller.transform.localRotation = 
								Quaternion.Lerp(transform.localRotation,Quaternion.LookRotation(targetPos - transform.position), Time.deltaTime);

	                }


					// Both branches wait one frame, so the loop ends only through the 7-second
					// branch or when isFlying turns false.
					if(!firstFly) {
	                    yield return null;
	                } else {
                    yield return null;
                }
			}

        // 도착지에 도착하면 회전
        yield return new
        	WaitForSeconds(0.3f);

		// The turn is skipped when the bird has been shaken.
		if(!status.getShaked())
        	yield return StartCoroutine(Turn());
        
        yield return null;
    }

    // override
    public override IEnumerator Eat() {
    		actionStatus = "Eat";
    		
    		// 새의 가지 위치에 따라 동작을 하교, 먹이는 땅에 있는 조류만 먹음
			if(standPos == "Ground") yield break;
    		
    		birds = birdFolder.transform.GetComponentsInChildren<BirdStatus>();

    		// With fewer than two birds there is nothing to hunt except the hawk itself.
    		if(birds.Length < 2) {
				yield return StartCoroutine(FlyAway());
    		}

    		birds = birdFolder.transform.GetComponentsInChildren<BirdStatus>();

    		if(birds.Length < 2){
    			yield return StartCoroutine(FlyAway());
    		}

			// 매 프레임마다 선택가능한 배열을 선택하며 자신을 선택을 안함
			bool unselect = true;

			// unselect로 무한 루프를 탈출 가능하지만 새의 숫자가 적은 경우 야생새를 날려보내고 다시 체크 하도록 카운트
			int cnt = 1;
			while(unselect) {

				// cnt counts picks; once it exceeds the bird count, FlyAway is awaited before the
				// next pick.
				if(cnt > birds.Length)
				yield return StartCoroutine(FlyAway());

				cnt++;

				int rnd = Random.Range(0, birds.Length);
				// Skips any bird of this species, which includes the hawk itself.
				if(birds[rnd].sciName == "Accipiter gularis") continue;

				BirdController bc = (BirdController)birds[rnd].GetComponent(typeof(BirdController));

	    		// Prey must stand on the ground, must not have hit target "gt9", and must be on
	    		// layer 9, the layer Landing gives grounded birds.
	    		if(bc.getStandPos() == "Ground" && bc.getHitTarget() != "gt9" && birds[rnd].gameObject.layer == 9) {
	    			preyTarget = birds[rnd].gameObject;
	    			preyPos = preyTarget.transform.position;
	    			// Aiming at height 0.1 brings the dive down to ground level.
	    			preyPos.y = 0.1f;
	    			
	    			// Gives the prey a trigger sphere, radius 0.7 and centred 0.75 up, that the
	    			// diving hawk can touch.
	    			if(!preyTarget.GetComponent(typeof(SphereCollider))) {
	    				// 새 잡는 액션체 생성
						SphereCollider sc = (SphereCollider)preyTarget.AddComponent(typeof(SphereCollider));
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

			OnShakeEvent onShakeEvent = (OnShakeEvent)gameController.GetComponent(typeof(OnShakeEvent));
			onShakeEvent.AccipiterEvent();
    		
        	isFlying = true;
        	// Layer 15 marks the hawk for the length of the dive.
        	gameObject.layer = 15;
        	
        	animation.wrapMode = WrapMode.Loop;
            animation.CrossFade("SpecialAction");
            
            gravity = 0;
            
            yield return StartCoroutine(Dive());
            // 도착지에 도착하면 회전
            yield return new
        		WaitForSeconds(0.3f);
        	yield return StartCoroutine(Turn());

        	if(meet) {
        		yield return new WaitForSeconds(1);
        		yield return StartCoroutine(FlyAway());
        		meet = false;
        	}

            // Removes the Rigidbody that Dive added.
            Destroy(gameObject.transform.GetComponent(typeof(Rigidbody)));
    }

    public override IEnumerator Dive() {
        	
    		bool isDived = false;
        	float dist = 0.0f;
        	
			// Kinematic with continuous detection, so trigger contacts still register while the
			// character controller moves the bird fast.
			Rigidbody rb = (Rigidbody)gameObject.AddComponent(typeof(Rigidbody));
			rb.useGravity = false;
			rb.mass = 0.1f;
			rb.isKinematic = true;
			rb.collisionDetectionMode = CollisionDetectionMode.Continuous;

			bool returning = false;
			
			isHunting = true;
			
			while(!isDived) {
					// 코루틴이나 rotation의 Slerp가 안되서 목표물과의 거리에 따라 동작
					dist= Vector3.Distance(preyPos, transform.position);
					dropBirdShadow();

					// Distance bands: above 4 it flies at speed 8 and turns quickly; from 2.5 to 4
					// it only faces the prey; from 0.5 to 2.5 it levels off and plays Attack; at
					// 0.5 or less it lands. Example: at dist 3 only LookAt runs.
					if(dist > 4) { // 목표물이 일정거리보다 멀리 있으면 그앞에 점진적으로 이동
						moveDir = transform.TransformDirection(Vector3.forward * 8);
						controller.transform.localRotation = 
								Quaternion.Lerp(transform.localRotation,Quaternion.LookRotation(preyPos - transform.position), Time.deltaTime*10);
					} else if(dist <= 4 && dist > 2.5f){ // 일정거리가 되면 사냥감을 바라봄
						controller.transform.LookAt(preyPos);
					} else if(dist <= 2.5f && dist > 0.5f) { // 돌아오는 경우
						//  일정 거리가 되면 머리를 먼저 들고 몸을 부드럽게 전환
						if(!returning) {
							gameObject.layer = 10;
							Quaternion rotation = transform.localRotation;
			        		// Copying identity's x and z components clears pitch and roll, so the
			        		// head comes up first.
			        		rotation.x = Quaternion.identity.x;
			        		rotation.z = Quaternion.identity.z;
							controller.transform.localRotation = 
								Quaternion.Lerp(transform.localRotation, rotation, Time.deltaTime*12); 
							// Each frame cuts speed by 2·deltaTime of itself, about 3.3% per frame
							// at 60 fps.
							moveDir = moveDir - moveDir*Time.deltaTime*2;
							animation.wrapMode = WrapMode.Once;
							animation.CrossFade("Attack",0.1f);
					
							print("Attack/" + transform.position.y + "/" + dist);
						} else {
							break;
						}
					} else { // 목표물과 거리가 가까우면 Land
						print("Landing/" + transform.position.y + "/" + dist);
						yield return StartCoroutine(Landing());
						print("Landed/" + transform.position.y + "/" + dist);
						
						// Only a grounded controller ends the dive; otherwise the band check
						// repeats next frame.
						if(controller.isGrounded) {
							print("isGround/" + transform.position.y + "/" + dist);
							isFlying = false;
							moveDir = Vector3.zero;
							isDived = true;
							yield return StartCoroutine(AfterLanding());
							break;
						}
					}
					
					yield return null;
			}
			
			isHunting = false;
			
			// After a second, a kill awards the trophy and leaves; without a kill the bird runs
			// Habit, waits, and then leaves.
			if(!returning) {
				yield return new WaitForSeconds(1);
				if(meet) {
					trophyController.Accipiter_gularis(true);
					yield return StartCoroutine(FlyAway());
				} else yield return StartCoroutine(Habit());
				yield return new WaitForSeconds(1);
				yield return StartCoroutine(FlyAway());
			}
			   
            yield return StartCoroutine(FlyAway());

            yield return null;
    }
    
    // override 
    public override IEnumerator Landing() {
    		// The trigger is added only when none exists and the bird stands on the ground.
    		if(!gameObject.GetComponent(typeof(SphereCollider))) { // 땅에 내려오면 새 잡는 액션체 생성
				if(standPos == "Ground") {
					SphereCollider sc = (SphereCollider)gameObject.AddComponent(typeof(SphereCollider));
					sc.isTrigger = true;
					Vector3 scCenter = sc.center;
					scCenter.y = 0.75f;
					sc.center = scCenter;
					sc.radius = 0.7f;
				}
			}
    	
        	actionStatus = "Landing";
        	
        	// 착륙하면 레이어를 지상 레이어로 변경
        	controller.gameObject.layer = 9;
            
            // Gravity 20 pulls the bird down onto the ground.
            gravity = 20;
            
            yield return null;
    }

    public override IEnumerator AfterLanding() {
        	animation.wrapMode = WrapMode.Once;
        	animation.CrossFade("Landing",0.1f);
        	yield return new WaitForSeconds(1);
    }
    
    // override
    public override IEnumerator FlyAway() {
        	actionStatus = "FlyAway";

			// Frees the spawn slot the bird reserved, ground or branch, so the factory can reuse
			// it.
			if(!goBranch)
    			birdFactory.setGroundReservation(reserveNum, false);
    		else 
    			birdFactory.setBranchReservation(reserveNum, false);

			if(animation.isPlaying)
				animation.Stop();

			isFlying = true;
			gameObject.layer = 13;
			
			// 갑작스런 노출로 내쫓아지는 경우
			bool emergency = status.getShaked();
			
			GameController gc = (GameController)gameController.GetComponent(typeof(GameController));
			
			bool samePos = false;

    		// Example: a spawn point with x 5 gives a target x of 10, and the target y is 3 above
    		// the current height, so the bird climbs outward.
    		targetPos = status.getSpawnPoint();
    		targetPos.x = targetPos.x*2;
    		targetPos.y = transform.position.y+3;
    		
    		bool curve = true;
			standPos = "FlyAway";

        	// Unity objects compare false once destroyed, so the loop stops after Destroy below.
        	while(this) {
            	dropBirdShadow();

            	animation.Play("Flap");
            	moveDir = transform.TransformDirection(Vector3.forward * 3);

				if(curve)
        			controller.transform.localRotation = 
        								Quaternion.Lerp(transform.localRotation,Quaternion.LookRotation(targetPos - transform.position)
        								, Time.deltaTime*5);
        			
        		Vector3 view_pos = Camera.main.WorldToViewportPoint(transform.position);

        		// Viewport x below -0.2 or above 1.2 means the bird is 20% of the screen width
        		// past an edge.
        		if(view_pos.x < -0.2 || view_pos.x > 1.2) {
	            	// Returns the bird to the factory, removes its shadow, updates the name list,
	            	// and clears its status before destroying it.
	            	birdFactory.setBirdsList(gameObject);
        			Destroy(dropShadow);
        			viewController.updateBirdNameList(status.getBirdIndex());
	            	status.deleteExc();
	            	Destroy(gameObject);
	            }
				yield return null;
            }
            yield return null;
    }
}
