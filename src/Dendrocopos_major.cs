/*
 * Runs a woodpecker-type bird that, on top of the shared bird behaviours, can fly to a trunk, drum
 * on it and fly back to where it was. Start gathers every object tagged TrunkTarget, sorted from
 * highest to lowest, and attaches a drumming particle system before starting init. Behave rolls a
 * random action each call. SpecialAction reserves one of two trunks through birdFactory, flies to
 * it and calls Trunk, which drums, runs Back to return to targetPos and then turns. The trunk is
 * released one second after that sequence ends.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

[System.Serializable]
public class Dendrocopos_major : BirdController {

	public GameObject[] target;
	public Vector3 hoveringPos;
	
	int trunkNum;

	ParticleSystem drummingParticle;


	public Dendrocopos_major(){}
	
	//初期化
	public override void Start () {
		// Sorting by descending height makes index 0 the highest TrunkTarget; SpecialAction uses
		// only indices 0 and 1.
		target = GameObject.FindGameObjectsWithTag("TrunkTarget").Select(g => g.gameObject).OrderByDescending(t => t.transform.position.y).ToArray();

		GameObject particleObj = Instantiate(Resources.Load("Particle/DrummingPrefab"), 
		                                     transform.position + new Vector3(0, 1f, 0.2f),
		                                     Quaternion.Euler(270, 0, 0)) as GameObject;
		particleObj.transform.parent = transform;
		drummingParticle = particleObj.GetComponent (typeof (ParticleSystem)) as ParticleSystem;

		particleObj = null;

		StartCoroutine(init());
	}


	//もりあがる
	public override IEnumerator Behave(){
		
		// Random.Range with int arguments excludes the upper bound, so the roll is 1 to 6 and each
		// case below can be reached.
		behaveRnd = UnityEngine.Random.Range(1, 7);
		
		//特定の時間がたったら見切る
		if(Time.timeSinceLevelLoad - lifeTime > lifeRnd){
			yield return StartCoroutine(FlyAway());
		}
		
		switch(behaveRnd){
		case 1:	//方向転換する
			yield return StartCoroutine(Turn()); 
			break;
		case 2:	//エサを食べる
			yield return StartCoroutine(Eat());
			break;
		case 3:	//さえずる
			yield return StartCoroutine(Tweet());
			break;	
		case 4:
		case 5:	//歩く
			yield return StartCoroutine(Walk());
			break;
		case 6: //特殊行動
			yield return StartCoroutine(SpecialAction());
			break;
		default:
			yield return StartCoroutine(FlyAway());
			break;
		}
		yield return null;
	}
	
	public override IEnumerator SpecialAction(){
		
		if(standPos == "Ground") yield break;

		// Maps the perch the bird currently stands on to a trunk index: bt0 to bt2 give trunk 0,
		// bt3 to bt4 give trunk 1, and any other perch ends the action.
		if(hitTarget.name == "bt2" || hitTarget.name == "bt0" || hitTarget.name == "bt1")
			trunkNum = 0;
		else if(hitTarget.name == "bt3" || hitTarget.name == "bt4" || hitTarget.name == "bt5")
			trunkNum = 1;
		else yield break;

		// If birdFactory reports the trunk as reserved, the bird does nothing. Otherwise it marks
		// the trunk and clears it again at the end of this coroutine.
		if(birdFactory.getTrunkReservation(trunkNum)) yield break;

		hoveringPos = target[trunkNum].transform.position;
		birdFactory.setTrunkReservation(trunkNum, true);

		isFlying = true;
		gameObject.layer = 15;

		controller.transform.LookAt(hoveringPos);

		animation.wrapMode = WrapMode.Loop;
		animation.Play("Flap");
		
		gravity = 0;
		// The direction is taken after LookAt, so the bird flies straight at the trunk target with
		// no gravity until it arrives.
		moveDir = transform.TransformDirection(Vector3.forward * 4);

		float dist;
		
		while(isFlying){
			dist = Vector3.Distance(hoveringPos, transform.position);

			if(dist <= 1.2f){

				// Zeroing the x and z components leaves only rotation about the vertical axis.
				// Lerping toward it levels pitch and roll while keeping the heading as the bird
				// nears the trunk.
				Quaternion toRotation = transform.localRotation;
				toRotation.x = Quaternion.identity.x;
				toRotation.z = Quaternion.identity.z;

				animation.wrapMode = WrapMode.Loop;
				controller.transform.localRotation = Quaternion.Lerp (transform.localRotation, toRotation, Time.deltaTime * 20);
				
				// The bird stops within 0.2 units and drums. Between 0.2 and 1.2 units it keeps
				// flying and straightens out.
				if(dist <= 0.2f){

					animation.CrossFade("SpecialAction", 0.1f);
					moveDir = Vector3.zero;

					yield return StartCoroutine(Trunk());
					break;
				}
			}
			yield return null;
		}
		yield return new WaitForSeconds(1);

		birdFactory.setTrunkReservation(trunkNum, false);
	}

	public override IEnumerator Trunk(){
		
		yield return new WaitForSeconds(2f);
		trophyController.Dendrocopos_major(true);

		animation.wrapMode = WrapMode.Loop;
		animation.CrossFade("SpecialAction2");
		drummingParticle.Play();

		float cnt = 0;

		// Because deltaTime is summed, drumming lasts about three seconds at any frame rate.
		while(cnt < 3){
			cnt += Time.deltaTime;
			yield return null;
		}
		drummingParticle.Stop();

		yield return StartCoroutine(Back());

		yield return new WaitForSeconds(0.3f);

		yield return StartCoroutine(Turn());

		yield return new WaitForSeconds(1);
	}
	
	public override IEnumerator Back(){

		animation.wrapMode = WrapMode.Loop;
		animation.Play("Flap");

		bool isBack = false;
		float dist;
		
		controller.transform.LookAt(targetPos);
		moveDir = transform.TransformDirection(Vector3.forward * 4);

		while(!isBack){
			dist = Vector3.Distance(targetPos, transform.position);
			
			if(dist <= 1.2f){

				gameObject.layer = 10;

				Quaternion toRotation = transform.localRotation;
				toRotation.x = Quaternion.identity.x;
				toRotation.z = Quaternion.identity.z;
				
				controller.transform.localRotation = Quaternion.Lerp (transform.localRotation, toRotation, Time.deltaTime * 12);
				
				// Each frame removes 2·deltaTime of the speed. At 60 fps that is about 3.3% per
				// frame, so the bird slows as it glides in.
				moveDir -= moveDir * Time.deltaTime * 2;

				animation.wrapMode = WrapMode.Loop;
				animation.CrossFade("Glide", 0.1f);
				
				if(dist <= 0.3f){

					// Landing runs on every frame spent within 0.3 units. The loop only ends once
					// the controller is grounded and standPos is Branch.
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
	/// Turns q so that q·axis points along direction, rotating by the angle between them about
	/// their cross product. For example, with identity q, forward axis and right direction, the
	/// cross product is up and the angle is 90°.
	/// </summary>
	public override Quaternion getLookDirection(Quaternion q, Vector3 axis ,Vector3 direction){
		// 現在の回転をベクトルに適用
		Vector3 rotatedAxis =  q * axis;
		// 外積ベクトルを計算し回転軸を求める
		Vector3 cross = Vector3.Cross(rotatedAxis , direction);
		// 内積ベクトルの角度を求める
		float angle = Vector3.Angle(rotatedAxis , direction);
		return Quaternion.AngleAxis(angle ,cross) * q;
	}
}
