/*
 * Bird behaviour built on BirdController: Start attaches a note particle and a peck particle to
 * the bird and then runs init. Tweet picks between a habit, a three-round courtship song and an
 * ordinary tweet. Eat spawns a butterfly, waits, then hovers toward a point near it; after a hit
 * or a miss it destroys the butterfly, flies back to targetPos with Back until grounded, and turns
 * with Turn. These steps share the base class's moveDir, isFlying, gravity and layer.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Eurystomus_orientalis : BirdController
{

	/// <summary>
	/// Set by Eat: three units along the bird's forward, or three units toward world back for bt0
	/// and bt6, then raised by one unit.
	/// </summary>
	public Vector3 hoveringPos;
	GameObject butterfly;
	ButterflyController butterflyController;
	ParticleSystem peckParticle;
	ParticleSystem saezuriParticle;
	ItemInventory ii;

	// Use this for initialization
	public override void Start(){
		GameObject particleObj;
		
		//音符生成
		particleObj = Instantiate (Resources.Load ("Particle/OnpuPrefab3"),transform.position+new Vector3 (0,0.9f,0.8f),Quaternion.Euler(270,0,0))as GameObject;
		particleObj.transform.parent = transform;
		saezuriParticle = particleObj.GetComponent (typeof(ParticleSystem))as ParticleSystem;
		particleObj = null;

		//ペックエフェクト生成
		GameObject Peck = (GameObject)Instantiate (Resources.Load("Particle/PeckPrefab"),transform.position+new Vector3(0,0.8f,0.8f),Quaternion.Euler(270,0,0));
		Peck.transform.parent = transform;
		peckParticle = Peck.GetComponent (typeof(ParticleSystem)) as ParticleSystem;
		Peck = null;

		StartCoroutine (init ());

	}

	//声を出す
	public override IEnumerator Tweet(){
		moveDir = Vector3.zero;
		float actRnd = Random.Range (0f,1f);
	
		// For example, with tweetRate 0.7, a roll of 0.8 goes to Habit, while 0.3 goes to the
		// courtship song on a branch and to TweetAction elsewhere. This branch reads the tag of
		// hitTarget's parent, so hitTarget needs a parent here.
		if (actRnd > status.tweetRate) {
			yield return StartCoroutine(Habit ());
			yield break;
		}else if(actRnd < 0.4f && (hitTarget.transform.parent.tag =="Branch" || hitTarget.transform.parent.tag == "HigherBranch") ){
			//枝に乗っている時のみ求愛のさえずり
			yield return StartCoroutine(SpecialTweet());
			yield break;
		}else{
			yield return StartCoroutine(TweetAction ());
		}
		yield return null;
	}

	//特殊なさえずり
	public override IEnumerator SpecialTweet(){
		trophyController.Eurystomus_orientalis (true);
		int cnt = 0;
		// Three rounds of SpecialAction at about one second each, so about three seconds in all.
		while (cnt<3) {
			cnt++;
			yield return StartCoroutine(SpecialAction());
		}
		yield return null;
	}

	//求愛のさえずり
	public override IEnumerator SpecialAction(){
		animation.wrapMode = WrapMode.Once;
		saezuriParticle.Play ();
		float cnt = 0;
		// Counts game time, so the note particle plays for about one second.
		while (cnt < 1) {
			cnt += Time.deltaTime;
			animation.Play("SpecialAction");
			yield return null;
		}
		saezuriParticle.Stop ();
		yield return null;
	}

	public override IEnumerator Eat () {
		if (standPos == "Ground") {
			yield break;	
		}
		ii = (ItemInventory)gameController.GetComponent (typeof(ItemInventory));
		// Until the bush is bought (stage 2), the bird only plays a short eat animation and
		// no butterfly is spawned.
		if(ii.itemInventory[(int)InventoryItem.BUSH] <= 1){
			actionStatus = "Eat";
			moveDir = Vector3.zero;
			animation.wrapMode = WrapMode.Once;
			animation.Play("Eat");
			yield return new WaitForSeconds(0.5f);
			yield break;
		}
		
		//ホバリング位置決め
		if (hitTarget.name != "bt0" && hitTarget.name != "bt6") {
			hoveringPos = gameObject.transform.position + transform.forward * 3;
		} else {
			hoveringPos = gameObject.transform.position - Vector3.forward * 3;
		}

		hoveringPos.y+=1;


		//蝶々の位置
		Vector3 butterflyTarget = hoveringPos;
		// Places the butterfly's goal 0.8 above the hover point, 1.8 above the bird's height.
		butterflyTarget.y += 0.8f;

		float rndU;
		float rndR;

		if (standPos == "Branch") {
			rndU= Random.Range (-1f,1.5f);
		} else {
			rndU = Random.Range (0.5f,1.5f);
		}
		// The integer overload of Random.Range gives -2, -1, 0 or 1. The butterfly then spawns one
		// unit behind the bird, offset by these amounts.
		rndR= Random.Range (-2,2);


		//蝶々生成
		butterfly = (GameObject)Instantiate (Resources.Load ("Others/ButterflyPrefab"), transform.position-transform.forward+transform.up*rndU+transform.right*rndR , Quaternion.identity);
		//親オブジェクト設定
		butterfly.transform.parent = gameObject.transform.parent;
		butterflyController = (ButterflyController)butterfly.GetComponent (typeof(ButterflyController));
		//蝶々の方向をホバリング位置に固定
		butterflyController.transform.LookAt (butterflyTarget);
		//目的地設定
		butterflyController.setTargetPos (butterflyTarget);
		//蝶々を捕まえる
		animation.wrapMode = WrapMode.Once;
		animation.Play ("CatchWait");
		// Waits 0.5 seconds per unit of distance: a target 4 units away gives 2 seconds.
		yield return new WaitForSeconds (Vector3.Distance(butterflyTarget,transform.position)*0.5f);
		
		//ホバリング開始
		isFlying = true;
		//捕獲レイヤー設定
		gameObject.layer = 15;
		//向きを蝶々に合わせる
		controller.transform.LookAt (hoveringPos);
		//ホバリングアニメーション再生
		animation.wrapMode = WrapMode.Loop;
		animation.Play ("Flap");
		//重力無効
		gravity = 0;

		bool meet = false;
		float dist;
		Vector3 preyPos = new Vector3(0,0,0);

		//蝶々の位置-100分の50のてん
		preyPos = butterfly.transform.position-new Vector3(0,0.5f,0)+butterfly.transform.forward*0.5f;
		controller.transform.LookAt (preyPos);

		dist = Vector3.Distance (preyPos, transform.position);

		if (dist > 6) {
			//遠すぎたらホバリング終了
			isFlying =false;
			gameObject.layer = 9;
			yield break;
		}

		while(isFlying){

			//影を落とす
			dropBirdShadow ();

			// Speed 6 along the bird's current facing, set again each frame.
			moveDir = transform.TransformDirection (Vector3.forward*6);
			//獲物との距離
			dist = Vector3.Distance (preyPos, transform.position);

			//距離置きに処理分ける
			if (dist <= 1.2f) {
				animation.wrapMode = WrapMode.Loop;
				animation.CrossFade ("FlyCatch",0.1f);
				if(dist <=0.5f){
					//エフェクト演出
					peckParticle.Play();
					moveDir = Vector3.zero;
					//命中
					meet=true;
					isFlying = false;
					yield return new WaitForSeconds(0.1f);
					break;
				}
			}else{
				if(dist >5){
					//近づき具合を考慮して外れ
					isFlying = false;
					break;
				}
			}
			yield return null;
		}
		//蝶々を消す
		Destroy (butterfly);
		//エフェクト終了
		peckParticle.Stop ();
		
		//戻る
		yield return StartCoroutine(Back());
		yield return new WaitForSeconds(0.3f);
		//常態歯科戻る
		yield return StartCoroutine(Turn ());
	}

	
	//待機状態にスムーズに戻る
	public override IEnumerator Back(){
		animation.wrapMode = WrapMode.Loop;
		animation.CrossFade ("Flap");
		bool isBack = false;
		float dist;

		// The heading is set once, at speed 4. Inside 1.2 units the speed only decays.
		controller.transform.LookAt (targetPos);
		moveDir = transform.TransformDirection (Vector3.forward*4);
		
		while (!isBack) {
			
			//影を落とす
			dropBirdShadow ();
			
			//目的地との距離
			dist = Vector3.Distance (targetPos, transform.position);

			if(dist <= 1.2f){
				
				//方向を戻す
				gameObject.layer =10;
				// Zeroing x and z of the quaternion leaves a yaw-only rotation, which Lerp
				// normalises, so the bird levels out but keeps its heading.
				Quaternion rotation = transform.localRotation;
				rotation.x = Quaternion.identity.x;
				rotation.z = Quaternion.identity.z;
				controller.transform.localRotation = Quaternion.Lerp(transform.localRotation,rotation,Time.deltaTime*12);
				// Shrinks speed by 2·deltaTime of itself per frame, about 3% at 60 fps.
				moveDir -= moveDir *Time.deltaTime*2;
				
				animation.wrapMode = WrapMode.Loop;
				animation.CrossFade ("Flap",0.1f);
				// If Landing ends without the controller grounded, the loop tries again on the
				// next frame.
				if(dist <=0.3f){
					//着陸
					yield return StartCoroutine(Landing());
					//着陸出来たら終了
					if(controller.isGrounded){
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

	//回転用
	public override Quaternion getLookDirection(Quaternion q, Vector3 axis, Vector3 direction)
	{
		// Turns q by the shortest arc so that its axis points along direction. For q as identity,
		// axis forward and direction right, the cross product is up and the angle is 90°.
		Vector3 v = q * axis;      // ローカル x 軸方向に独立回転した後の x 軸方向
		Vector3 n = Vector3.Cross(v, direction);   // q が向いている方向を向くために直接必要な回転軸・方向・大きさ
		float angle = Vector3.Angle(v, direction); // 回転角度
		
		return Quaternion.AngleAxis(angle, n) * q; // 合成しよう！
	}

}
