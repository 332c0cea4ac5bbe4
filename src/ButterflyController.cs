/*
 * Drives a butterfly straight along its own forward axis every frame through its
 * CharacterController, and destroys it once two seconds have passed if its parent object is named
 * Butterfly.
 */
using UnityEngine;

public class ButterflyController : MonoBehaviour {
	private CharacterController controller;
	private Vector3 targetPos;
	private Vector3 moveDir;
	private float speed = 1;
	private float lifeTime;

	// Use this for initialization
	void Start () {
		gameObject.layer = 18;
		gameObject.tag = "Butterfly";
		controller = (CharacterController)transform.GetComponent(typeof(CharacterController));
		animation.wrapMode=WrapMode.Loop;
	}
	
	// Update is called once per frame
	void Update () {
		move();

		lifeTime += Time.deltaTime;
		if (transform.parent.name == "Butterfly" && lifeTime > 2)
			Destroy (gameObject);
	}

	public void setTargetPos(Vector3 p){
		targetPos = p;
	}

	public void setSpeed(float s){
		speed = s;
	}

	public void move(){
		// The offset is forward × 2 × speed, so at speed 0.5 the butterfly covers 1 unit per
		// second.
		moveDir = transform.TransformDirection(Vector3.forward * 2 * speed);
		controller.Move(moveDir * Time.deltaTime);
	}
}
