/*
 * Holds the persistent game state: watch points, lifetime totals, bird count, the feed gauge and
 * three feed slots. Start loads this state from PlayerPrefs, and it is written back only when
 * saveGameData is called. Each frame it sends back-key input to ViewController, drains the feed
 * gauge in proportion to BirdFactory's bird count, resizes the feed bar and may spawn a butterfly
 * in the Game view. Other components change the state through the setters, and setWatchPoint also
 * refreshes and pulses the on-screen counter.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {

	private int watchPoint;

	public Transform feedBar;

	public Transform wpCounter;

	private UILabel wpLabel;

	private TweenScale wpTween;

	private int totalWP;

	public string[] currentFeed;

	private int totalBird;

	private float feed;

	private float feedBarSize;

	private bool onFeedCountUp;

	private int maxBirdNum;

	private BirdInventory bi;
	
	private GameObject[] preloadBirds;
	
	private InventoryBird[] allDataTypes;

	private BirdFactory birdFactory;

	private TrophyController trophyController;
	
	private TrophyInventory ti;

	private ViewController viewController;

	public GameObject butterflyFolder;

	private bool isButterflySpawn;
	
	private GameObject butterfly;

	private ButterflyController butterflyController;
	
	private Vector3 flyAwayPos;

	private int tutorial;

	private int ending;

	private bool sameVersion;

	public void Awake () {
		// Awake runs before any Start, so BirdFactory is already disabled when other components
		// start; CleanCache empties Unity's asset bundle cache on every launch.
		Caching.CleanCache();
		birdFactory = (BirdFactory)transform.GetComponent("BirdFactory");
		birdFactory.enabled=false;
	}

	// Use this for initialization
	void Start () {
		if (Application.platform == RuntimePlatform.Android)
		{
			AdvertisementHandler.Instantiate("YOUR_AD_PUBLISHER_ID", AdvertisementHandler.AdvSize.BANNER, AdvertisementHandler.AdvOrientation.HORIZONTAL_BOTTOM,
			                                 AdvertisementHandler.Position.LEFT, AdvertisementHandler.Position.BOTTOM, false, string.Empty, AdvertisementHandler.AnimationInType.NONE,
			                                 AdvertisementHandler.AnimationOutType.FADE_OUT, AdvertisementHandler.LevelOfDebug.FULL_DEBUG);
			AdvertisementHandler.EnableAds();
		}
		totalBird = PlayerPrefs.GetInt("totalBird");
		watchPoint=PlayerPrefs.GetInt("watchPoint");
		totalWP=PlayerPrefs.GetInt("totalWP");
		feed=PlayerPrefs.GetFloat("feedGage");
		tutorial=PlayerPrefs.GetInt("tutorial");
		ending=PlayerPrefs.GetInt("ending");
		viewController=(ViewController)gameObject.GetComponent(typeof(ViewController));
		
		// A missing key reads as 1.1.6; a mismatch with the BundleVersion component clears
		// sameVersion and overwrites the stored value at once.
		string prefVer = PlayerPrefs.GetString("BundleVersion","1.1.6");
		string currentVer = ((BundleVersion)gameObject.GetComponent(typeof(BundleVersion))).version;
		
		if(prefVer != currentVer){
			sameVersion = false;
			PlayerPrefs.SetString("BundleVersion",currentVer);
		}else{
			sameVersion = true;
		}

		// The update explanation appears only once tutorial is 1 and while the stored updateExp
		// value is under 120.
		if(PlayerPrefs.GetInt("updateExp",0)<120 && tutorial == 1)
			viewController.setUpdateExplain(true);
		
		wpLabel = (UILabel)wpCounter.GetComponent(typeof(UILabel));
		wpLabel.text = watchPoint.ToString();
		
		// The full bar width is captured before the bar collapses to zero, because Update rescales
		// from this width every frame.
		feedBarSize = feedBar.transform.localScale.x;
		Vector3 scale = feedBar.transform.localScale;
		scale.x = 0f;
		feedBar.transform.localScale=scale;
		currentFeed = new string[3];
		// Missing slot keys read as empty strings, which getCurrentFeedLength counts as unused.
		for(int cnt = 0;	cnt < currentFeed.Length;	cnt++)
			currentFeed[cnt] = PlayerPrefs.GetString("currentFeed_"+cnt);
		
		ti = (TrophyInventory)transform.GetComponent(typeof(TrophyInventory));
		trophyController = (TrophyController)transform.GetComponent(typeof(TrophyController));

		if(ending == 1){
			viewController.setExtraBirdNum(0);
		}
		birdPreLoad();
	}
	
	// Update is called once per frame
	void Update () {
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKeyDown(KeyCode.Home)) { 
				Application.Quit(); 
				return;
			}
			
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu)) {
				StartCoroutine(viewController.OnViewBack());
			}
		} else {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				StartCoroutine(viewController.OnViewBack());
			}
		}
		
		// The drain pauses while countUpFeed is refilling. For example, 3 birds drain 0.06 per
		// second, and at feed 50 the bar is half its full width plus 0.1.
		if (feed > 0) {
			if(!onFeedCountUp)
				setFeedCount(-0.02f * Time.deltaTime * birdFactory.getBirdCount());

			Vector3 scale = feedBar.transform.localScale;
			scale.x = feedBarSize * (feed/100)+0.1f;
			feedBar.transform.localScale=scale;
		} else {
			Vector3 scale = feedBar.transform.localScale;
			scale.x = 0.1f;
			feedBar.transform.localScale=scale;
		}


		//Butterfly Spawn
		if (isButterflySpawn && viewController.getViewState () == "Game" && Random.Range (0, 5000) == 0) {
			// Integer Random.Range excludes 5000, so each Game-view frame has a 1 in 5000 chance
			// after setButterflySpawn(true).
			butterflySpawn();
		}
	}

	public void setFlyAwayPos(Vector3 pos){
		flyAwayPos=pos;
	}

	public Vector3 getFlyAwayPos(){
		return flyAwayPos;
	}

	public int getTutorial(){
		return tutorial;
	}

	public void setTutorial(int t){
		tutorial=t;
	}

	public int getEnding(){
		return ending;
	}
	
	public void setEnding(int t){
		ending=t;
	}

	public void setButterflySpawn(bool b){
		isButterflySpawn=b;
	}


	/// <summary>
	/// This only sets keys, and currentFeed must already hold three entries.
	/// </summary>
	public void saveGameData(){
		PlayerPrefs.SetInt("watchPoint", watchPoint);
		PlayerPrefs.SetInt("totalWP", totalWP);
		PlayerPrefs.SetInt("totalBird", totalBird);
		
		PlayerPrefs.SetFloat("feedGage", feed);
		PlayerPrefs.SetString("currentFeed_0", currentFeed[0]);
		PlayerPrefs.SetString("currentFeed_1", currentFeed[1]);
		PlayerPrefs.SetString("currentFeed_2", currentFeed[2]);
		PlayerPrefs.SetInt("tutorial", tutorial);
		PlayerPrefs.SetInt("ending", ending);
	}

	public void birdPreLoad(){
		bi = (BirdInventory)GetComponent(typeof(BirdInventory));
		// The first InventoryBird value is skipped, so slot i holds enum value i+1, and the length
		// expects one birdInventory entry per enum value.
		preloadBirds = new GameObject[(bi.birdInventory.Length-1)];
		
		allDataTypes = (InventoryBird[]) System.Enum.GetValues (typeof (InventoryBird));
		
		for (int i=0; i < bi.birdInventory.Length-1; i++) {
			InventoryBird type = allDataTypes[i+1];
			
			string birdName = type+"";
			string[] names = birdName.Split ('_');
			// Each enum name needs at least two underscore-separated parts, and the path becomes
			// Birds/part0_part1/fullName.
			string form=names[0]+"_"+names[1];
			
			GameObject bird=(GameObject)Resources.Load("Birds/"+form+"/"+birdName);
			preloadBirds[i]=bird;
		}
	}
	public void countUpTotalBird(int count ,InventoryBird birdType){
		// Adding stops once the total reaches 99999, though one add can carry it past; the
		// per-type count always updates.
		if(totalBird < 99999){
			totalBird+=count;
		}
		bi.setBirdCount(birdType);

		trophyController.watchCountTrophy(totalBird, bi.getBirdCount(birdType));

	}
	public int getTotalBird(){
		return totalBird;
	}
	public GameObject[] getPreloadBirds(){
		return preloadBirds;
	}
	public float getFeedCount(){
		return feed;
	}

	public void setFeedCount(float f){
		// The delta is added and the result clamped to 0..100: 95 plus 10 gives 100, and 0.01
		// minus 0.05 gives 0.
		feed += f;
		if(feed > 100f){
			feed = 100f;
		}else if(feed < 0f){
			feed = 0f;
		}
	}

	public IEnumerator countUpFeed () {
		// The gauge gains 1 per frame until full, so from 40 it takes 60 frames.
		int max = 100;
		onFeedCountUp = true;
		while(feed < max)
		{
			setFeedCount(1f);
			yield return null;
		}
		onFeedCountUp = false;
	}
	
	public void setCurrentFeed(int slot, string feedName){
		currentFeed[slot] = feedName;
	}
	
	public string[] getCurrentFeed(){
		return currentFeed;
	}
	
	public int getCurrentFeedLength(){
		int count=0;
		for (int i = 0; i<currentFeed.Length; i++)
			if(currentFeed[i] != null && currentFeed[i] != string.Empty)
				count++;
		
		return count;
	}
	public void resetFeed(int pt){
		// The amount is subtracted with no lower bound and no tween.
		watchPoint -= pt;
		wpLabel.text = watchPoint.ToString();
	}
	
	
	public void setWatchPoint(int pt){
		// Negative amounts lower only watchPoint, while positive ones also raise the lifetime
		// totalWP; both values are capped.
		watchPoint += pt;
		if(watchPoint>999999)
			watchPoint=999999;
		if(pt > 0){
			totalWP += pt;
			if(totalWP>9999999)
				totalWP=9999999;
		}
		
		wpLabel.text = watchPoint.ToString();
		
		addCountTween();
	}
		
	
	public int getWatchPoint(){
		return watchPoint;
	}
	
	public int getTotalWatchPoint(){
		return totalWP;
	}
	
	public void addCountTween(){
		// Each call adds a new TweenScale that shrinks the counter's parent from 1.2 to 1 over one
		// second, then calls removeCountTween by name to destroy itself.
		wpTween = (TweenScale)wpCounter.parent.gameObject.AddComponent(typeof(TweenScale));
		wpTween.duration = 1;
		wpTween.eventReceiver = gameObject;
		wpTween.callWhenFinished = "removeCountTween";
		wpTween.from = new Vector3(1.2f,1.2f,1);
		wpTween.to = new Vector3(1,1,1);
	}
	
	public void removeCountTween(TweenScale e){
		Destroy (e);
	}
	
	public void butterflySpawn(){
		// The butterfly faces p and stores it as its target, but it spawns at a separate random
		// point in the same box.
		Vector3 p=new Vector3(Random.Range (-3.5f, 3.5f), Random.Range (0.5f, 1.5f), Random.Range (0f, 3.5f));
		butterfly=(GameObject)Instantiate (Resources.Load("Others/ButterflyPrefab"), new Vector3(Random.Range (-3.5f, 3.5f), Random.Range (0.5f, 1.5f), Random.Range (0f, 3.5f)),Quaternion.identity);
		butterfly.transform.parent=butterflyFolder.transform;
		butterflyController = (ButterflyController)butterfly.GetComponent (typeof(ButterflyController));
		butterflyController.transform.LookAt(p);
		butterflyController.setTargetPos(p);
		butterflyController.setSpeed (0.5f);
	}
}
