/*
 * Drives a nuthatch-like bird that picks one random behaviour per Behave call from the inherited
 * coroutines. Its special action works only off the ground: it maps the struck object to one of
 * two trunks, skips if that trunk is already reserved in birdFactory, and otherwise reserves it.
 * It then flies to that trunk's target, runs Trunk, which plays the trunk animations and then
 * calls Back to return to targetPos and land. Finally it releases the reservation one second after
 * the flight loop ends.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

[System.Serializable]
public class Sitta_europaea : BirdController
{
	public GameObject[] target;				//ダミーの飛行目標座標[0]:上枝,[1]:下枝
	public Vector3 hoveringPos;
	private int trunkNum;
	
	
	public override void Start ()
	{
		// Sorting by descending height makes index 0 the highest trunk target, which trunkNum 0
		// relies on.
		target = GameObject.FindGameObjectsWithTag("TrunkTarget").OrderByDescending(t => t.transform.position.y).ToArray();
		StartCoroutine( init() );
	}
	
	public override IEnumerator Behave ()
	{
		// The integer overload excludes the maximum, so this yields 1 to 6 and the default branch
		// is never taken.
		behaveRnd = Random.Range (1, 7);
		
		// Once the lifetime is exceeded the bird flies away first, and the chosen case below still
		// runs afterwards.
		if ( Time.timeSinceLevelLoad - lifeTime > lifeRnd ) yield return StartCoroutine( FlyAway() );

		switch ( behaveRnd ) {
		// 左右どちらか、又は首を下に回す
		case 1:
			yield return StartCoroutine( Turn() );
			break;
			
		// 地面をつつく
		case 2:
			yield return StartCoroutine( Eat() );
			break;
			
		// 首を振り、鳴く
		case 3:
			yield return StartCoroutine( Tweet() );
			break;
			
		// 開けた場所に行く
		case 4:
		case 5:
			yield return StartCoroutine( Walk() );
			break;
			
		case 6:
			yield return StartCoroutine( SpecialAction() );
			break;
			
		// バカ飛行
		default:
			yield return StartCoroutine( FlyAway() );
			break;
		}
		
		yield return null;
	}
	
	public override IEnumerator SpecialAction ()
	{
		// ターゲット座標が"Ground"なら終了
		if(standPos == "Ground") yield break;
		
		//対象が木の枝全体なら幹から登らせる。
		if(hitTarget.name == "bt2" || hitTarget.name == "bt0" || hitTarget.name == "bt1" ) trunkNum = 0;
		else if(hitTarget.name == "bt3" || hitTarget.name == "bt4" || hitTarget.name == "bt5" ) trunkNum = 1;
		else yield break;
		
		// Bails out before touching hoveringPos or the flag, so a trunk reserved elsewhere is left
		// as it is.
		if ( birdFactory.getTrunkReservation( trunkNum ) ) yield break;		// その幹が予約されてれば終了
		hoveringPos = target[ trunkNum ].transform.position;
		birdFactory.setTrunkReservation( trunkNum, true );		// その幹は予約されてる状態にする
		
		//	飛べ!
		isFlying 									= true;
		gameObject.layer							= 15;
		controller.transform.LookAt( hoveringPos );
		animation.wrapMode = WrapMode.Loop;
		animation.Play("Flap");
		gravity = 0;
		moveDir = this.transform.TransformDirection( (Vector3.forward * 4) );

		float dist;
		
		while(isFlying) {

			dist = Vector3.Distance( hoveringPos, transform.position );
			
			// Within 1.2 units the x and z quaternion components are zeroed and eased toward,
			// flattening the flight tilt before arrival.
			if( dist <= 1.2f ) {
			
				Quaternion rot = transform.localRotation;
				rot.x = Quaternion.identity.x;
				rot.z = Quaternion.identity.z;
				animation.wrapMode = WrapMode.Once;
				 controller.transform.localRotation = Quaternion.Lerp(transform.localRotation, rot, Time.deltaTime * 20);
				
				// Within 0.2 units forward motion stops, and the loop is left only after the whole
				// Trunk sequence has finished.
				if(dist <= 0.2f) {
				
					animation.CrossFade("SpecialAction");
					moveDir = Vector3.zero;
					
					yield return StartCoroutine( Trunk() );
					
					break;
				}
				
			}
			
			yield return null;
		}
		
		yield return new WaitForSeconds(1);
		
		// Reached only through the break above, so the reservation lasts for the full Trunk
		// sequence plus one second.
		birdFactory.setTrunkReservation( trunkNum, false ); //幹の木バードフラグオフ
		
	}
	
	public override IEnumerator Trunk(){
		trophyController.Sitta_europaea(true);
		
		yield return new WaitForSeconds(2f);
		animation.wrapMode = WrapMode.Once;
		animation.CrossFade("SpecialAction2");
		
		// Waits about two seconds of frame time so SpecialAction2 can play before Back starts.
		float cnt = 0;
		while(cnt < 2){
			cnt += Time.deltaTime;
            yield return null;
        }
		
		yield return StartCoroutine( Back() );
		yield return new WaitForSeconds(0.3f);
		yield return StartCoroutine( Turn() );
		 yield return new WaitForSeconds(1);
	}
	
	public override IEnumerator Back(){
		
		animation.wrapMode = WrapMode.Loop;
		animation.Play("Flap");
		
		bool isBack	= false;
		float dist;
		
		controller.transform.LookAt( targetPos );
		moveDir = this.transform.TransformDirection( (Vector3.forward * 4) );
		
		while(!isBack){
			
			dist = Vector3.Distance( targetPos, transform.position );
			print (controller.isGrounded);
			if( dist <= 1.2f ) {
				gameObject.layer						= 10;
				
				Quaternion rot = transform.localRotation;
				rot.x = Quaternion.identity.x;
				rot.z = Quaternion.identity.z;
		        controller.transform.localRotation = Quaternion.Lerp(transform.localRotation, rot, Time.deltaTime * 12);
				
				// Removes a share of moveDir each frame scaled by twice the frame time, slowing
				// the approach. At 60 fps about 3.3% goes per frame.
				moveDir -= moveDir * Time.deltaTime * 2;
				animation.wrapMode = WrapMode.Once;
				
				if(dist <= 0.3f) {
					// Landing is retried on every frame within 0.3 units until the controller is
					// grounded on a branch.
					yield return StartCoroutine(Landing());
					
					if(controller.isGrounded == true && standPos == "Branch") {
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
	/// Rotates q by the angle between its rotated axis and direction around their cross product.
	/// With axis forward and direction up, q turns 90 degrees so that its forward points up.
	/// </summary>
	public override Quaternion getLookDirection(Quaternion q, Vector3 axis, Vector3 direction){
    	Vector3 quaternionAxis = q * axis;
    	Vector3 cross= Vector3.Cross(quaternionAxis,direction);
    	float angle = Vector3.Angle(quaternionAxis,direction);
    	return Quaternion.AngleAxis (angle,cross) * q;
 	}
}
