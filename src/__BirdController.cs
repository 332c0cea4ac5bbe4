/*
 * Moves a bird forward each frame through its CharacterController and keeps a spawned ground
 * shadow beneath it. Start caches the controller and creates the shadow. Update dereferences both
 * every frame, so it relies on Start having run first.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class __BirdController : MonoBehaviour
{
	// Movement Variable
	public float gravity = 20;
	public Vector3 moveDir = Vector3.zero;
	public GameObject branch;
	private CharacterController controller;
	// Status
	private BirdStatus status;
	// Vector Goal
	private Vector3 targetPos;
	private float lifeTime;
	//_______________________________________________//
	// First flight
	//_______________________________________________//
	
	// New Bird Behavioar
	private int rnd;
	
	// Action Pattern
	private ICallable[] actions;
	private InventoryAction actionType = InventoryAction.DEBUG_ACTION;
	
	private bool isFlying;
	private GameObject dropShadow;
	
	//=================================================//
	
	//_______________________________________________//
	// Initialize
	//_______________________________________________//
	public virtual void Awake()
	{
		isFlying = true;
	}
	
	//_______________________________________________//
	// Start
	//_______________________________________________//
	public virtual void Start()
	{
		// Integer Random.Range excludes the maximum, so x is a whole number from -4 to 3 and z is
		// one from -6 to 5.
		targetPos = new Vector3(Random.Range(-4, 4), 0, Random.Range(-6, 6));
		controller = (CharacterController)transform.GetComponent(typeof(CharacterController));
		branch = GameObject.Find("Branch");
		dropShadow = (GameObject)Object.Instantiate(Resources.Load("Shadow/DropShadow"), new Vector3(transform.position.x, 0.05f, transform.position.z), Quaternion.identity);
		moveDir = Vector3.zero;
	}
	
	//_______________________________________________//
	// Update
	//_______________________________________________//
	public virtual void Update()
	{
		lifeTime += Time.deltaTime;
		// Only x and z are copied, so the shadow keeps its 0.05 height and slides along the ground
		// under the bird.
		Vector3 position = dropShadow.transform.position;
		position.x = transform.position.x;
		dropShadow.transform.position = position;
		position = dropShadow.transform.position;
		position.z = transform.position.z;
		dropShadow.transform.position = position;
		moveDir = transform.TransformDirection(Vector3.forward * 0.5f);
		// Gravity subtracts only one frame's worth, for example 20 × 0.016 = 0.32 at 60 fps, and
		// Move then scales by deltaTime again.
		moveDir.y -= gravity * Time.deltaTime;
		controller.Move(moveDir * Time.deltaTime);
	}
}
