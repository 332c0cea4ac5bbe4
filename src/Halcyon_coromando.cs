/*
 * Runs a bird that dives at a fixed scene point, triggers a splash, then flies back to targetPos
 * and lands. Start finds the object tagged DiveTarget and the one named DiveSplash, so both must
 * exist in the scene. Eat accepts only bt1 or a target whose parent is tagged Rock, then runs Dive
 * followed by Turn and the eat animation.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Halcyon_coromando : BirdController {
	
	public GameObject diveTarget;
	public GameObject diveSplash;
	private ParticleSystem splashParticle;

	public override void Start()
	{
		diveTarget = GameObject.FindGameObjectWithTag("DiveTarget");
		diveSplash = GameObject.Find("DiveSplash");
		splashParticle = diveSplash.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		turnAnim = "Turn";
		StartCoroutine(init());
	}
	
	public override void Glide ()
	{
		// Gliding here only sets looping; the clip playing stays as it was.
		animation.wrapMode = WrapMode.Loop;
	}
	
	public override IEnumerator Eat (){
		//Eat Diving
		if(hitTarget.name != "bt1" && hitTarget.transform.parent.tag != "Rock"){
			yield break;
		}
		isFlying = true;
		gameObject.layer = 15;
		
		// The hover point is over the dive target but at the bird's own height.
		Vector3 hoveringPos = new Vector3(diveTarget.transform.position.x, transform.position.y, diveTarget.transform.position.z);
		controller.transform.LookAt(hoveringPos);
		
		animation.wrapMode = WrapMode.Loop;
		animation.Play("Flap");
		
		gravity = 0;
		moveDir = transform.TransformDirection(Vector3.forward * 8);
		
		yield return StartCoroutine(Dive());
		
		//KeepBack
		yield return new WaitForSeconds(0.3f);
       	yield return StartCoroutine(Turn());
		
		//Eat
		animation.Play("Eat");

		yield return new WaitForSeconds(1);
	}
	
	public override IEnumerator Dive(){

		bool isDived = false;
		float dist = 0f;
		// The dive point is read once, so moving the target mid-dive has no effect.
		Vector3 divePos = diveTarget.transform.position;
		dropBirdShadow();
		controller.transform.LookAt(new Vector3(divePos.x, transform.position.y, divePos.z));
		moveDir = transform.TransformDirection (Vector3.forward * 8);
		
		// isDived stays false here, so the loop ends only by coming within 1 unit; each frame the
		// heading lerps toward the point at a rate of 10, curving the flight down.
		while (!isDived) {
			dist = Vector3.Distance(divePos, transform.position);
			if(dist < 1){
				splashParticle.Play();
				break;
			}
			moveDir = transform.TransformDirection (Vector3.forward * 8);
			var dirOfBird = divePos - transform.position;
			controller.transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.LookRotation(dirOfBird), Time.deltaTime * 10);
			yield return null;
		}
		
		trophyController.Halcyon_coromando(true);

        // The bird first faces up toward height 10 above its current spot before the return loop
        // steers it toward targetPos.
        controller.transform.LookAt(new Vector3(transform.position.x, 10, transform.position.z));
        moveDir = transform.TransformDirection(Vector3.forward * 4);
        while (!isDived)
        {
            dropBirdShadow();
            dist = Vector3.Distance(targetPos, transform.position);
            // Beyond 1.2 units the bird keeps speed 4 and turns toward targetPos; inside that
            // range it levels, slows, and lands as in the return path of the other bird.
            if (dist > 1.2f)
            {
                moveDir = transform.TransformDirection(Vector3.forward * 4);
                var dirOfBird = targetPos - transform.position;
                controller.transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.LookRotation(dirOfBird), Time.deltaTime * 8);
            }
            else
            {
                gameObject.layer = 10;

                Quaternion rotation = transform.localRotation;
                rotation.x = Quaternion.identity.x;
                rotation.z = Quaternion.identity.z;
                controller.transform.localRotation = Quaternion.Lerp(transform.localRotation, rotation, Time.deltaTime * 12);
                moveDir -= moveDir * Time.deltaTime * 2;
                
                //Landing
                animation.wrapMode = WrapMode.Loop;
                animation.CrossFade("Flap", 0.1f);
                if (dist <= 0.3f)
                {
                    yield return StartCoroutine(Landing());

                    if (controller.isGrounded)
                    {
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
