/*
 * Turns a mouse click on a bird into a capture or a scare by raycasting from the main camera. It
 * relies on ViewController, OnShakeEvent, BirdInventory and GameController sitting on the same
 * object.
 */
using UnityEngine;

public class OnTouchEvent : MonoBehaviour {
	public ViewController viewController;

	public GameObject[] flyAwayPos;

	private OnShakeEvent onShakeEvent;

	private float touchTime;
	// Use this for initialization
	void Start () {
		viewController = (ViewController)gameObject.GetComponent(typeof(ViewController));
		onShakeEvent = (OnShakeEvent)gameObject.GetComponent(typeof(OnShakeEvent));
	}
	
	// Update is called once per frame
	void Update () {
		// Update runs only the mouse path; OnTouch is never called from it.
		OnClick ();
	}

	public void OnTouch () {
		if(Input.touchCount>0){
			Touch t = Input.GetTouch(0);
			if (t.phase == TouchPhase.Began)
			{
				Vector2 touchPosition = t.position;
				
				RaycastHit hit = new RaycastHit();
	
				Ray ray = Camera.main.ScreenPointToRay(touchPosition);
				
				if(Camera.main == null) ray = Camera.current.ScreenPointToRay(touchPosition);
				
				if(Physics.Raycast(ray, out hit)){
					
					hit.transform.gameObject.SendMessage("Capture");
				}
			}
		}
	}

	public void OnClick(){
		
		if (Input.GetMouseButtonDown(0))
		{
			
			Vector2 touchPosition = Input.mousePosition;
			
			RaycastHit hit = new RaycastHit();
			
			Ray ray = Camera.main.ScreenPointToRay(touchPosition);
			
			if(Camera.main == null) ray = Camera.current.ScreenPointToRay(touchPosition);
			
			if(Physics.Raycast(ray, out hit) && hit.transform.gameObject.tag == "Bird" && viewController.getViewState() == "Game"){

				BirdStatus hb = (BirdStatus)hit.transform.GetComponent(typeof(BirdStatus));
				BirdInventory bi = (BirdInventory)GetComponent (typeof(BirdInventory));
				
				// A bird whose inventory value is above 1 is scared, not captured. Two such taps
				// less than three seconds apart trigger the full shake event; otherwise only this
				// bird flies toward flyAwayPos 0 or 1.
				if(bi.getBirdValue(hb.birdType)>1){
					
					// touchTime starts at 0, so a tap within three seconds of level load also
					// counts as a quick repeat.
					float diff = Time.timeSinceLevelLoad - touchTime;
					touchTime = Time.timeSinceLevelLoad;
					
					if(diff < 3){
						onShakeEvent.shakeEvent();
					}else{
						GameController gc = (GameController)gameObject.GetComponent (typeof(GameController));
						gc.setFlyAwayPos(flyAwayPos[Random.Range(0,2)].transform.position);
						hb.setShaked(true);
					}
				}else{
					// Capture records the bird and requests the sound by message.
					bi.birdCapture(hb.birdType);
					gameObject.SendMessage("PlayCaptureSE");
					viewController.OnBirdCapture(hit.transform.gameObject, hb.birdName);
				}
			}
			
		}
	}
}
