using UnityEngine;

public class OnShakeEvent : MonoBehaviour {

	// The rate (in seconds) at which the Update() function will read a new accelerometer value.
	public float accelerometerUpdateInterval;
	// The size of the sample window that determines how much smoothing is performed on the accelerometer signal.
	public float lowPassKernelWidthInSeconds;
	// The magnitude of the change in acceleration that is registered as input.
	public float shakeDetectionThreshold;
	private float lowPassFilterFactor;
	private Vector3 lowPassValue;
	private Vector3 acceleration;
	private Vector3 deltaAcceleration;
	private BirdFactory bf;
	private GameController gc;
	private ViewController vc;
	private bool shaked;
	private float count;

	public GameObject[] flyAwayPos; 
	
	public OnShakeEvent() {
		// Higher frequency is better resolution, but uses more CPU.
		// Lower frequency is worse resolution, but cheaper on CPU.
		accelerometerUpdateInterval = 1.0f / 60.0f;
		
		// The wider the kernel the more smooth the result, but a too wide a kernel will lag too much behind the user input.
		// The more shakes we want to receive, the smaller value we should use.
		lowPassKernelWidthInSeconds = 1.0f;
		
		// The more shakes we want to receive, the smaller value we should use.
		shakeDetectionThreshold = 2.0f;
		
		// Computed from the values present at construction: the defaults give 1/60 ÷ 1 ≈ 0.0167
		// per frame.
		lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
		lowPassValue = Vector3.zero;
	}
	
	// Use this for initialization
	void Start() {
		// Squared once so it can be compared with sqrMagnitude. The default 2 becomes 4. Calling
		// Start again would square it again.
		shakeDetectionThreshold *= shakeDetectionThreshold;
		lowPassValue = Input.acceleration;
		bf = (BirdFactory)gameObject.GetComponent(typeof(BirdFactory));
		gc = (GameController)gameObject.GetComponent(typeof(GameController));
		vc = (ViewController)gameObject.GetComponent(typeof(ViewController));
	}
	
	// Update is called once per frame
	void Update() {
		
		
		acceleration = Input.acceleration;
		// The lerp tracks slow drift, so deltaAcceleration keeps only sudden changes.
		lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
		deltaAcceleration = acceleration - lowPassValue;
		
		
		if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold) {
			if(vc.getViewState() == "Game" || vc.getViewState() == "TutorialBack")
				if(!shaked)shakeEvent();	
		} else {
			// The calm time adds up across calm frames. The next shake is accepted only after more
			// than 1 second of them.
			count += Time.deltaTime;
			if(count > 1){
				shaked = false;
				count = 0;
			}
		}
	}
	
	public void shakeEvent(){
		shaked=true;
		
		// The int overload of Random.Range returns 0 or 1, so only the first two targets are ever
		// chosen.
		gc.setFlyAwayPos(flyAwayPos[Random.Range(0,2)].transform.position);

			GameObject[] birds=bf.getBirdsList();
			for (int i = 0; i < birds.Length; i++) {
				if(birds[i]==null) continue;
				
				((BirdStatus)birds[i].GetComponent (typeof(BirdStatus))).setShaked(true);
			}
	}

	public void AccipiterEvent(){
		shaked=true;
		
		gc.setFlyAwayPos(flyAwayPos[Random.Range(0,2)].transform.position);
		
		GameObject[] birds=bf.getBirdsList();
		for (int i = 0; i < birds.Length; i++) {
			// Birds with this scientific name are not scared, but every other bird is.
			if(birds[i]==null||((BirdStatus)birds[i].GetComponent (typeof(BirdStatus))).sciName=="Accipiter gularis") continue;
			
			((BirdStatus)birds[i].GetComponent (typeof(BirdStatus))).setShaked(true);
		}
	}
	
}
