/*
 * Runs a bird that, when eating, sometimes releases a butterfly, flies out to peck it, then
 * returns to its target position and lands. Start attaches a peck particle to the bird and starts
 * init. Eat either plays a short eat animation or spawns a butterfly aimed at a point ahead of the
 * bird. It waits in proportion to that distance, then flies at a fixed aim point until close
 * enough or too far, and chains Back and Turn. Back reports the trophy, steers to targetPos, slows
 * and levels near it, and repeats Landing until the controller is grounded.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class Ficedula_narcissina : BirdController
{
	
	public Vector3 hoveringPos;
	private GameObject butterfly;
	private ButterflyController butterflyController;
    private ParticleSystem peckParticle;
    public ItemInventory ii;
		
	public override void Start(){
		// The particle spawns 0.8 up and 0.8 along world z from the bird, rotated 270 degrees
		// about x, and is parented so it follows the bird.
		GameObject particleObj = Instantiate(Resources.Load("Particle/PeckPrefab"), transform.position + new Vector3(0, 0.8f, 0.8f), Quaternion.Euler(270, 0, 0)) as GameObject;
        particleObj.transform.parent = transform;
        peckParticle = particleObj.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		particleObj = null;
		
		StartCoroutine(init());
	}
	
	public override IEnumerator Eat(){
        // On the ground only the target "gt9" allows eating; any other ground hit ends the
        // coroutine with no animation.
        if (standPos == "Ground" && hitTarget.name != "gt9") {
			yield break;
		}
		ii = gameController.GetComponent (typeof(ItemInventory)) as ItemInventory;
		// Only attempts the butterfly catch once the bush is bought (stage 2), and even then only
		// one time in six; otherwise it plays the plain eat animation.
		if(ii.itemInventory[(int)InventoryItem.BUSH] <= 1 || Random.Range (0, 6) > 0){
			actionStatus = "Eat";
			moveDir = Vector3.zero;
			
			animation.wrapMode = WrapMode.Once;
			animation.Play ("Eat");
			
			yield return new WaitForSeconds (0.5f);
			yield break;
		}
		//hovering
		if(hitTarget.name != "bt0" && hitTarget.name != "bt6"){
			// The hover point is 3 units ahead of the bird's facing, except for bt0 and bt6, where
			// it is 3 units toward world -z; either way it is then raised 1 unit.
			hoveringPos = gameObject.transform.position + transform.forward * 3;
		}else{
			hoveringPos = gameObject.transform.position - Vector3.forward * 3;
		}
        hoveringPos.y = hoveringPos.y + 1;
		
		//lunch a butterfly
		Vector3 butterflyTarget = hoveringPos;
		butterflyTarget.y = butterflyTarget.y + 0.8f;
		
		var rndU = 0f;
		var rndR = 0f;
		if(standPos == "Branch"){
			// One float argument selects the float overload, so a branch bird can spawn the
			// butterfly below itself (-1 to 1.5); elsewhere it always spawns above.
			rndU = Random.Range(-1, 1.5f);
		}else{
			rndU = Random.Range(0.5f, 1.5f);
		}
		// Both arguments are ints, so this returns -2, -1, 0 or 1 sideways units.
		rndR = Random.Range(-2, 2);
		
		butterfly = Instantiate (	Resources.Load("Others/ButterflyPrefab"), 
							transform.position - transform.forward + transform.up * rndU + transform.right * rndR,
							Quaternion.identity
							) as GameObject;
		// Parented to the bird's parent, not the bird, so the butterfly does not move with the
		// bird.
		butterfly.transform.parent = transform.parent;
		butterflyController = butterfly.GetComponent(typeof(ButterflyController)) as ButterflyController;
		butterflyController.transform.LookAt(butterflyTarget);
		butterflyController.setTargetPos(butterflyTarget);
		
		animation.wrapMode = WrapMode.Once;
		animation.Play("CatchWait");
		
		//wait
		yield return new WaitForSeconds(Vector3.Distance(butterflyTarget, transform.position) * 0.5f);
        
        //catch
        isFlying = true;
        gameObject.layer = 15;
        controller.transform.LookAt(hoveringPos);
        
        animation.wrapMode = WrapMode.Loop;
        animation.Play("Flap");

        gravity = 0;
        float dist;
		Vector3 preyPos;
		
		// The aim point is 0.5 below and 0.5 ahead of the butterfly, taken once, so later
		// butterfly movement is not tracked.
		preyPos = butterfly.transform.position - new Vector3(0, 0.5f, 0) + butterfly.transform.forward * 0.5f;
        controller.transform.LookAt(preyPos);
        dist = Vector3.Distance(preyPos, transform.position);
		if(dist > 6){
            isFlying = false;
            gameObject.layer = 9;
            yield break;
        }
        while (isFlying)
        {

            dropBirdShadow();
            // Speed 6 along the facing set just above; the heading is not updated inside the loop.
            moveDir = transform.TransformDirection(Vector3.forward * 6);
            dist = Vector3.Distance(preyPos, transform.position);
            // Within 1.2 the catch animation plays and within 0.5 the catch lands; a start
            // distance between 5 and 6 passes the check above but exits here on the first frame.
            if (dist <= 1.2f)
            {
                animation.wrapMode = WrapMode.Loop;
                animation.CrossFade("FlyCatch", 0.1f);
                if (dist <= 0.5f)
                {
					peckParticle.Play();
                    moveDir = Vector3.zero;

                    isFlying = false;
					yield return new WaitForSeconds(0.1f);
                    break;
                }
            }else if(dist > 5){
                isFlying = false;
                break;
            }
            yield return null;
        }
		
		//destroy butterfly
		Destroy (butterfly);
		peckParticle.Stop();
		
		//back
        yield return StartCoroutine(Back());
        yield return new WaitForSeconds(0.3f);
        yield return StartCoroutine(Turn());

        yield return new WaitForSeconds(1);

    }
	
	public override IEnumerator Back(){
    	
        trophyController.Ficedula_narcissina(true);

        animation.wrapMode = WrapMode.Loop;
        animation.CrossFade("Flap");
        bool isBack = false;
        float dist;
        // Heading and speed 4 are set once; inside the loop the speed only decays.
        controller.transform.LookAt(targetPos);

        moveDir = transform.TransformDirection(Vector3.forward * 4);
        while (!isBack)
        {
            dropBirdShadow();
            dist = Vector3.Distance(targetPos, transform.position);
            if (dist <= 1.2f)
            {
                gameObject.layer = 10;

                Quaternion rotation = transform.localRotation;
                rotation.x = Quaternion.identity.x;
                rotation.z = Quaternion.identity.z;
                // Zeroing the x and z quaternion parts and lerping at 12 per second eases pitch
                // and roll out before landing.
                controller.transform.localRotation = Quaternion.Lerp(transform.localRotation, rotation, Time.deltaTime * 12);
                // Speed loses 2·deltaTime of itself per frame, about 3% at 60 fps.
                moveDir -= moveDir * Time.deltaTime * 2;

                //Landing
                animation.wrapMode = WrapMode.Loop;
                animation.CrossFade("Flap", 0.1f);
                if (dist <= 0.3f)
                {
                    // If Landing leaves the bird ungrounded, the loop continues and Landing runs
                    // again on a later frame.
                    yield return StartCoroutine(Landing());

                    if (controller.isGrounded)
                    {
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
	//this function return new rotation
	public override Quaternion getLookDirection(Quaternion q, Vector3 axis, Vector3 direction){
        // The bird's axis is rotated by q and then turned onto direction by the angle between
        // them, about their cross product; forward turned to up gives 90 degrees.
        Vector3 rotatedAxis = q * axis;
        Vector3 cross = Vector3.Cross(rotatedAxis, direction);
        float angle = Vector3.Angle(rotatedAxis, direction);
        return Quaternion.AngleAxis(angle, cross) * q;
    }
}
