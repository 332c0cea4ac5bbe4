/*
 * Drives a scripted tutorial bird that flies to the ground target gt4, lands, and then follows a
 * fixed behaviour order. Start fetches the GameController components and runs Fly and Action as
 * parallel coroutines. Fly, Idle, Walk and FlyAway steer the bird by setting moveDir, isFlying and
 * the layer, and they chain into each other by yielding on nested coroutines.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TutorialBirdController : BirdController {

	public GameObject groundTarget;
	
	private int behave = 1;
	
	public override void Start () {
		
		
		lifeTime = Time.timeSinceLevelLoad;
		lifeRnd  = 99999;


		//音符パーティクルをインスタンス化
		GameObject onpuPInstance = Instantiate(Resources.Load("Particle/OnpuPrefab2"), transform.position + new Vector3(0,0.9f,0.8f ), Quaternion.Euler(270, 0, 0)) as GameObject;
		// Parenting the note particle to the bird keeps its offset above the bird as the bird
		// moves.
		onpuPInstance.transform.parent = transform;
		onpuParticle = onpuPInstance.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
					
		controller = transform.GetComponent(typeof(CharacterController)) as CharacterController;
		
		status = transform.GetComponent("BirdStatus") as BirdStatus;
		gameController = GameObject.Find("GameController");
		birdFactory = gameController.GetComponent(typeof(BirdFactory)) as BirdFactory;
		viewController = gameController.GetComponent(typeof(ViewController)) as ViewController;
		trophyController = gameController.GetComponent(typeof(TrophyController)) as TrophyController;
		dropShadow = Instantiate(Resources.Load("Shadow/DropShadow"), new Vector3(transform.position.x, 0.01f, transform.position.z), Quaternion.identity) as GameObject;
		dropShadowMesh =  dropShadow.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
		// The shadow hangs under the bird's grandparent, not the bird, so the bird's own turning
		// and tilting do not rotate it.
		dropShadow.transform.parent = transform.parent.parent;
		moveDir = Vector3.zero;
		controller = transform.GetComponent(typeof(CharacterController)) as CharacterController;
		
		
		// Needs an object named gt4 in the scene; if none is found, Find returns null and the next
		// line throws.
		groundTarget = GameObject.Find("gt4");
		
		
		targetPos = groundTarget.transform.position;
		standPos = "Ground";
		StartCoroutine(Fly());
		StartCoroutine(Action());

	}
	
	//	環境に合わせてAnimationを切り替える
	
	public override IEnumerator Fly () {
		actionStatus = "Fly";
		isFlying = true;
		// Layer 10 is used while flying in; FlyAway switches the bird to layer 13.
		gameObject.layer = 10;
		
		controller.transform.LookAt(targetPos);
		animation.wrapMode = WrapMode.Loop;
		animation.Play("Flap");
		gravity = 0;
		
		// Heading is set once at 4 units forward after LookAt; this loop only decays it near the
		// target.
		moveDir = transform.TransformDirection(Vector3.forward * 4);
		
		//着陸点に近づいたかどうかを距離で判定
		float dist = 0;
		while(isFlying){
			dropBirdShadow();
			dist = Vector3.Distance(targetPos, transform.position);
			
			// Within 1.2 units the bird levels pitch and roll toward upright and slows, each frame
			// removing deltaTime*2 of moveDir, about 3% at 60 fps.
			if(dist <= 1.2f){
				Quaternion rot = transform.localRotation;
       			rot.x = Quaternion.identity.x;
       			rot.z = Quaternion.identity.z;
				
				controller.transform.localRotation = Quaternion.Lerp(transform.localRotation, rot, Time.deltaTime * 12);
				
				moveDir -= moveDir * Time.deltaTime * 2;
				Glide();
				// Within 0.3 units Landing is started on each frame until the controller touches
				// ground; then movement stops, the bird waits 0.3 s, turns, and the flight loop
				// ends.
				if(dist <= 0.3f){
					StartCoroutine(Landing());
					if(controller.isGrounded == true){
						moveDir = Vector3.zero;
						isFlying = false;
						yield return new WaitForSeconds(0.3f);
						yield return StartCoroutine(Turn());
						break;
					}
					
				}
			}
			
			yield return null;
		}
		
		
	}		
	
	
	
	/// <summary>
	/// One idle step: it damps leftover landing motion, levels the bird, idles for 2 s, pulls the
	/// bird back if it has drifted out of view, and then runs the next scripted behaviour.
	/// </summary>
	public override IEnumerator Idle () {
		
		// While the Landing clip still plays, leftover movement drops to 30% and the step waits
		// 0.1 s.
		if(animation.IsPlaying("Landing")){
			moveDir = moveDir * 0.3f;
			yield return new WaitForSeconds(0.1f);
		}
		
		// FlyAway only ends when the bird is destroyed, so a shaken bird never reaches the rest of
		// this step.
		if(status.getShaked() == true) yield return StartCoroutine(FlyAway());
				

		// Zeroing the x and z quaternion components while keeping y and w removes pitch and roll
		// but keeps the heading.
		Quaternion quatX = controller.transform.localRotation;
		quatX.x = Quaternion.identity.x;
		controller.transform.localRotation = quatX;
		
		Quaternion quatZ = controller.transform.localRotation;
		quatZ.z = Quaternion.identity.z;
		controller.transform.localRotation = quatZ;
		
		animation.CrossFade("Idle");

		moveDir = Vector3.zero;
		
		yield return new WaitForSeconds(2);

		// Viewport x and y run 0 to 1 across the main camera; the bird counts as in view only
		// inside a 10% margin on every side and between z -3 and 2.8.
		Vector3 view_pos = Camera.main.WorldToViewportPoint(transform.position);		
		if(standPos == "Ground"){
			// Any z above 3.6 sends the bird straight back with BackToView.
			if(transform.position.z > 0.8f && transform.position.z > 3.6f){
				outOfView = true;
				yield return StartCoroutine(BackToView());
			}else{
				if(view_pos.x >= 0.1f && view_pos.x <= 0.9f && view_pos.y >= 0.1f && view_pos.y <= 0.9f
					&& transform.position.z <= 2.8f && transform.position.z >= -3){
					outOfView = false;
				}else{
					outOfView = true;
					yield return StartCoroutine(BackToView ());
				}
			}
		}

		switch(behave){
				case 1:	yield return StartCoroutine(Turn()); break;
				case 2: yield return StartCoroutine(Eat()); break;
				case 3: yield return StartCoroutine(Tweet ()); break;
				case 4:
				case 5: yield return StartCoroutine(Walk()); break;
				default: StartCoroutine(FlyAway()); break;
				
			}	
		
		
		// behave steps 1, 2, 3, 4 and then returns to 1, so successive Idle calls play Turn, Eat,
		// Tweet and Walk in that order.
		if(behave < 4){
			behave++;
		}else{
			behave = 1;
		}

	}
	
	public override IEnumerator Walk () {
		float actRnd  = Random.Range(0.0f, 1.0f);
		
		// With a probability of flyRate (0.2 means 20%) the bird hands over to Habit; otherwise it
		// walks for about one second of frames at half its walkSpeed.
		if(actRnd < status.flyRate){ //	飛行
			yield return StartCoroutine(Habit());
		  yield break;
		}else{
			animation.wrapMode = WrapMode.Loop;
			animation.Play("Walk");
			float cnt = 0;
			while(cnt < 1){
			   	cnt += Time.deltaTime;
			   	
				// Recomputed every frame from the current facing, so the walk follows whatever
				// direction the bird faces.
				moveDir = transform.TransformDirection(Vector3.forward * 0.5f * status.walkSpeed);
			   	
				yield return null;
			}
		}
		
	}


			
	/// <summary>
	/// Flies toward x 15, 3 units above its current height, until the bird is 20% past either side
	/// of the viewport. It then reports itself to the BirdFactory and destroys itself, the first
	/// name label and its shadow.
	/// </summary>
	public override IEnumerator FlyAway () {

		if(animation.isPlaying) animation.Stop();

		targetPos = new Vector3(15, transform.position.y + 3, transform.position.z);
		controller.transform.LookAt(targetPos);
		
		// A destroyed Unity object tests false, so the loop ends once the bird is gone.
		while(this){	// オブジェクトとして存在している間
			
			dropBirdShadow();
			isFlying = true;
			gameObject.layer = 13;
			animation.Play("Flap");
			moveDir = transform.TransformDirection(Vector3.forward * 5);

			Vector3 view_pos = Camera.main.WorldToViewportPoint(transform.position);
			if(view_pos.x < -0.2f || view_pos.x > 1.2f){
				birdFactory.setBirdsList(gameObject);
				Destroy(gameObject);
				Destroy(viewController.nameLabels[0]);
				Destroy(dropShadow);
				
			}
			
			
			yield return null;
		}
		
		yield return null;
	}
	
}
