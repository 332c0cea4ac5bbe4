/*
 * Drives the game's interface screens from one MonoBehaviour: title and help, the game HUD, the
 * bird book, trophy list, item shop, feed trays, the capture and detail pop-ups, the auto-watch
 * summary shown after time away, and the wallpaper reward. Full-screen switches go through a
 * curtain: OnViewChange or OnViewBack sets the string ViewState, OnSetCurtain fades the curtain
 * in, and OnBlackOut, fired when that fade ends, opens the screen ViewState names and clears the
 * curtain. Pop-ups open with a scale or position tween whose finish callback is the panel's name
 * plus "Showed". Game data lives in sibling components fetched in Start, and the inventory loops
 * here start at index 1. Most screens pause with Time.timeScale = 0, and the handlers that return
 * to play set it back to 1.
 */
using UnityEngine;
using System.Collections;
using System;


public class ViewController : MonoBehaviour {

	/// <summary>
	/// Full-screen overlay faded in by OnSetCurtain; OnBlackOut sets its child UISprite's alpha
	/// back to 0 once the view has switched.
	/// </summary>
	public GameObject curtain;
	public GameObject hud;
	public GameObject startPanel;
	public GameObject feedPanel;
	public GameObject feedUnlockPanel;
	public GameObject feedDialogPanel;
	public GameObject detailPanel;
	public GameObject birdBook;
	public GameObject capturePanel;
	public GameObject trophyPanel;
	public GameObject trophyGrid;
	public GameObject trophyAchievePanel;
	public UILabel trophyAchievePanelLabel;
	public GameObject itemShopPanel;
	public GameObject itemShopGrid;
	public GameObject autoWatchPanel;
	public GameObject autoWatchGrid;
	public GameObject gameQuitPanel;
	public GameObject helpPanel;
	public GameObject wallpaper;
	public GameObject versionLabel;
	public GameObject birdNameList;
	public GameObject gameStage;
	public GameObject[] sceneryObjects;
	public GameObject birdBookRoot;
	public GameObject birdBookGrid;
	public GameObject[] bookPages;
	public BirdDetail birdDetail;
	public GameObject indicator;
	public GameObject[] indicateButtons;
	private int currentBookPage = 0;
	/// <summary>
	/// True when the book pages must be destroyed and rebuilt. It is set after the ending so the
	/// extra birds get pages, and cleared at the end of createBirdBook.
	/// </summary>
	private bool bookCreation = false;

	public GameObject bird;

	public GameObject bookCompRate;

	public GameObject selectFeedSlot;
	public GameObject[] feedButton;
	public GameObject[] feedDialogButtons;
	public BoxCollider empty;
	public GameObject feedInfoPanel;

	/// <summary>
	/// Name of the current screen or pop-up. OnBlackOut and OnViewBack switch on these exact
	/// strings, so a new state has to be handled in both where it applies.
	/// </summary>
	private string ViewState = "START";
	/// <summary>
	/// Parent of the button behind the last view change, or the panel OnViewBack chose; the Enter
	/// methods and the TutorialBack case hide it.
	/// </summary>
	private GameObject clickedPanel;
	public  BoxCollider[] guiButtons;
	private BirdFactory birdFactory;

	private BirdInventory bi;
	/// <summary>
	/// Same array as bi.birdInventory, indexed by InventoryBird. Above 0 lets a bird appear in auto
	/// watch, above 1 means identified and named, exactly 2 also shows the New icon, and exactly 1
	/// is what checkUncapturedBirdFeed looks for.
	/// </summary>
	private int[] birds;
	private ItemInventory ii;
	/// <summary>
	/// Indexed by InventoryItem: setItemTable treats 0 as locked, 1 as for sale and 2 as bought.
	/// </summary>
	private int[] items;
	private ItemController itemController;
	private GameObject[] itemRows;

	private TrophyInventory ti;
	/// <summary>
	/// Indexed by InventoryTrophy: setTrophyTable shows the title at 1, title and act above 1, and
	/// counts 3 as achieved.
	/// </summary>
	private int[] trophies;
	private TrophyController trophyController;
	private GameObject[] trophyRows;
	public GameObject trophyCompRate;

	/// <summary>
	/// Birds currently in the scene, in name-label order; BirdNameListUpdate replaces it with the
	/// caller's array.
	/// </summary>
	private GameObject[] currentBirds = new GameObject[6];
	public GameObject[] nameLabels = new GameObject[6];
	/// <summary>
	/// Local y of name label slots 0 to 5, 18 units apart; the label in slot i sits at
	/// nameLabelPos[i].
	/// </summary>
	int[] nameLabelPos = new int[]{-10,-28,-46,-64,-82,-100};
	
	private UILabel birdDetailName;
	private UILabel birdDetailSci;
	private UILabel birdDetailExp;
	private UILabel birdDetailFeed;
	private UILabel birdDetailWatch;
	private UILabel birdDetailWP;
	private UISprite birdDetailRare;
	private UILabel birdDetailSeason;

	private GameObject[] preloadBirds;
	private string birdResourcePath;
	/// <summary>
	/// Real textures of birds shown blacked out in the book, indexed by inventory index (one more
	/// than preloadBirds) so activeBirdBook can restore them.
	/// </summary>
	private Texture2D[] birdTexture;
	private Texture2D blackTexture;

	private FeedInventory fi;
	private int[] feeds;
	/// <summary>
	/// Feed objects, children of feedPanel, picked for the three trays while the feed dialog is
	/// open; only OnCalcFeed commits them to GameController.
	/// </summary>
	private GameObject[] feedOnTray = new GameObject[3]{null,null,null};
	/// <summary>
	/// Set by setUnlockMicrophone; turns on the hint panel driven by checkUncapturedBirdFeed.
	/// </summary>
	private bool microphone = false;
	/// <summary>
	/// Feed names per bird at inventory index minus 1, filled while the book is built and for the
	/// extra birds at the ending.
	/// </summary>
	private string[][] birdFeed;

	private GameController gameController;

	private OnSwipe onSwipe;
	private SaveSettingController ssc;

	public GameObject completeButton;
	/// <summary>
	/// Mirrors the wallpaperShowed PlayerPrefs key; 0 until the wallpaper has been shown.
	/// </summary>
	private int wallpaperShowed;

	/// <summary>
	/// Number of birds at the end of the inventory left out of the book and the feed hint until the
	/// ending sets it to 0.
	/// </summary>
	private int extraBirdNum = 4;

	//Start
	public IEnumerator Start () {
		// Unity runs this Start as a coroutine. It caches sibling components and detail labels,
		// sizes the page and texture arrays and sets up the third tray. It then fades the curtain
		// with ViewState still START, so OnBlackOut builds the bird book.
		var version = this.gameObject.GetComponent<BundleVersion>().version;
		versionLabel.GetComponent<UILabel>().text = "version " + version;
		// diff becomes whole seconds since the saved datetime ticks; ticks count 100 ns, so a gap
		// of 36,000,000,000 ticks gives 3600. With no saved value diff stays 0 and EnterGame runs
		// no auto watch.
		string dateString = PlayerPrefs.GetString("datetime");
		if(!String.IsNullOrEmpty(dateString)){
			long oldTicks = Convert.ToInt64(dateString);
			long newTicks = DateTime.Now.Ticks;
			diff = (newTicks - oldTicks)/TimeSpan.TicksPerSecond;
		}

		// A nonzero flag means the wallpaper was already earned, so the button that reopens it is
		// shown from the start.
		wallpaperShowed = PlayerPrefs.GetInt("wallpaperShowed");
		if(wallpaperShowed != 0)completeButton.SetActive(true);

		ssc = (SaveSettingController)this.transform.GetComponent("SaveSettingController");
		
		gameController = (GameController)this.transform.GetComponent("GameController");
		bi = (BirdInventory)this.transform.GetComponent("BirdInventory");
		birds = bi.birdInventory;
		
		ii = (ItemInventory)this.transform.GetComponent("ItemInventory");
		items = ii.itemInventory;
		itemController = (ItemController)this.transform.GetComponent("ItemController");
		
		ti = (TrophyInventory)this.transform.GetComponent("TrophyInventory");
		trophies = ti.trophyInventory;
		trophyController = (TrophyController)this.transform.GetComponent("TrophyController");
		
		birdDetail = (BirdDetail)this.transform.GetComponent("BirdDetail");
		// Detail labels are found by child name; a field whose child name is absent stays null.
		foreach(Transform detail in detailPanel.transform){
			if(detail.name == "BirdName"){
				birdDetailName = detail.GetComponent("UILabel") as UILabel;
			}else if(detail.name == "SciName"){
				birdDetailSci = detail.GetComponent("UILabel") as UILabel;
			}else if(detail.name == "Explain"){
				birdDetailExp = detail.GetComponent("UILabel") as UILabel;
			}else if(detail.name == "Feed"){
				birdDetailFeed = detail.GetComponent("UILabel") as UILabel;
			}else if(detail.name == "Watch"){
				birdDetailWatch = detail.GetComponent("UILabel") as UILabel;
			}else if(detail.name == "WP"){
				birdDetailWP = detail.GetComponent("UILabel") as UILabel;
			}else if(detail.name == "RareIcon"){
				birdDetailRare = detail.GetComponent("UISprite") as UISprite;
			}else if(detail.name == "Season"){
				birdDetailSeason = detail.GetComponent("UILabel") as UILabel;
			}
		}

		preloadBirds = ((GameController)this.transform.GetComponent("GameController")).getPreloadBirds();

		// bookPages is sized for all birds at 8 per page: 45 inventory slots give 44 birds and 6
		// pages.
		birdTexture = new Texture2D[preloadBirds.Length + 1];
		int bLength = birds.Length - 1;
		bookPages = new GameObject[Mathf.CeilToInt(bLength / 8f)];
		indicateButtons = new GameObject[bookPages.Length];
		onSwipe = birdBookGrid.GetComponent("OnSwipe") as OnSwipe;

		birdFeed = new string[bi.birdInventory.Length][];
		

		fi = (FeedInventory)this.transform.GetComponent("FeedInventory");
		feeds = fi.feedInventory;

		// The third tray is usable only when the VAT item has state 2, which is the value
		// setItemTable treats as bought.
		if(items[(int)InventoryItem.VAT] == 2){
			feedButton[2].GetComponent<BoxCollider>().enabled = true;
			feedDialogButtons[2].GetComponent<BoxCollider>().enabled = true;
		}else{
			feedButton[2].GetComponent<BoxCollider>().enabled = false;
			feedDialogButtons[2].GetComponent<BoxCollider>().enabled = false;
		}

		// OnSetCurtain only adds the fade tween, so loadViewData runs while the curtain fades. It
		// must follow the VAT block because it reads the tray colliders to choose lock or empty
		// sprites.
		yield return StartCoroutine(OnSetCurtain());
		yield return StartCoroutine(loadViewData());
		// Shared black texture put on unidentified birds; createBirdBook also loads it if it is
		// still null there.
		blackTexture = (Texture2D)Instantiate(Resources.Load("Birds/blackout"));
	}

	public void Update() { }

	public void setExtraBirdNum(int n){
		extraBirdNum = n;
	}
	public int getExtraBirdNum(){
		return extraBirdNum;
	}

	public void setUnlockMicrophone(){
		microphone = true;
	}

	public GameObject[] getBookPages(){
		return bookPages;
	}
	public string getViewState () {
		return ViewState;
	}
	public void setViewState (string state) {
		ViewState = state;
	}
	public GameObject[] getFeedOnTray() {
		return feedOnTray;
	}

	/// <summary>
	/// Restores the trays from GameController's saved feed names. A named feed is looked up as a
	/// child of feedPanel and both sprites are set; an empty slot gets the empty sprite if its
	/// button is enabled, else the lock sprite.
	/// </summary>
	public IEnumerator loadViewData () {
		// Initial Feed
		string[] currentFeed = gameController.getCurrentFeed();
		for (int fb = 0; fb < feedDialogButtons.Length; fb++) {
			UISprite sprite = feedButton[fb].transform.FindChild("Background").GetComponent("UISprite") as UISprite;
			UISprite dialogSprite = feedDialogButtons[fb].transform.FindChild("Background").GetComponent("UISprite") as UISprite;
			if (!String.IsNullOrEmpty (currentFeed [fb])) {
				feedOnTray[fb] = feedPanel.transform.FindChild(currentFeed[fb]).gameObject;
				sprite.spriteName = "feed_s_"+currentFeed [fb];
				dialogSprite.spriteName = "feed_"+currentFeed [fb];
			} else {
				feedOnTray[fb] = null;
				if(feedButton[fb].GetComponent<BoxCollider>().enabled){
					sprite.spriteName = "feed_s_EMPTY";
					dialogSprite.spriteName = "feed_EMPTY";
				}else{
					sprite.spriteName = "feed_s_lock";
					dialogSprite.spriteName = "feed_lock";
				}
			}
		}
		//Scenery

		if(ii.itemInventory[(int)InventoryItem.POND_WATER] == 2)ShowSceneryObject(0);

		yield return null;
	}

	/// <summary>
	/// Only the renderer is switched, so the object has to be active already for it to appear.
	/// </summary>
	public void ShowSceneryObject(int index){
		(sceneryObjects[index].GetComponent("MeshRenderer") as MeshRenderer).enabled = true;
	}

	/// <summary>
	/// Enables or disables the HUD colliders in guiButtons, doing nothing while getTutorial()
	/// returns 0. Each button is deactivated and reactivated so its components run their enable
	/// handling again and show the new state.
	/// </summary>
	public void enabledButtons(bool b){
		if(gameController.getTutorial() == 0)return;
		for(int i = 0;i < guiButtons.Length; i++){
			guiButtons[i].enabled = b;
			guiButtons[i].gameObject.SetActive(false);
			guiButtons[i].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Adds a 0.3 s TweenAlpha taking the curtain from transparent to opaque, which sends
	/// OnBlackOut to this object when it ends. ViewState must be set before the call, since
	/// OnBlackOut acts on it.
	/// </summary>
	public IEnumerator OnSetCurtain(){
		TweenAlpha ta = (TweenAlpha)curtain.AddComponent("TweenAlpha");
		ta.method = UITweener.Method.EaseIn;
		ta.duration = 0.3f;
		ta.eventReceiver = gameObject;
		ta.callWhenFinished = "OnBlackOut";
		ta.from = 0;
		ta.to = 1;
		yield return null;
	}

	/// <summary>
	/// Runs behind the opaque curtain: frees unused assets, opens the screen ViewState names, then
	/// clears the curtain and removes the tween. Under START the book is built and hidden straight
	/// away (destroyBirdBook only destroys pages when bookCreation is true), so later visits can
	/// use activeBirdBook.
	/// </summary>
	public IEnumerator OnBlackOut(TweenAlpha e){
		Resources.UnloadUnusedAssets();

		switch (ViewState) {
		case "Tutorial":
			gameObject.SendMessage("StartTutorial","Start");
			break;
		case "TutorialBack":
			gameObject.SendMessage("StartTutorial","Tutorial");
			clickedPanel.SetActive (false);
			break;
		case "Help":
			yield return StartCoroutine(EnterHelp());
			break;
		case "Game":
			yield return StartCoroutine(EnterGame());
			break;
		case "Book":
			yield return StartCoroutine(EnterBook());
			break;
		case "Trophy":
			yield return StartCoroutine(EnterTrophy());
			break;
		case "Shop":
			yield return StartCoroutine(EnterItemShop());
			break;
		case "Title":
			startPanel.SetActive(true);
			helpPanel.SetActive(false);
			break;
		case "Wallpaper":
			showWallpaper();
			break;
		case "START":
			yield return StartCoroutine (createBirdBook ());
			yield return StartCoroutine(destroyBirdBook());
			startPanel.SetActive(true);
			break;

		default:
			print ("ERROR!");
			break;
		}

		// The curtain is cleared at once instead of faded out; the tween is removed from the
		// sprite's parent, the object OnSetCurtain added it to.
		UISprite curtainSprite = curtain.transform.GetComponentInChildren(typeof(UISprite)) as UISprite;
		curtainSprite.alpha = 0;
		UnityEngine.Object.Destroy(curtainSprite.transform.parent.gameObject.GetComponent("TweenAlpha") as TweenAlpha);
	}

	/// <summary>
	/// Button handler: maps the pressed object's name to the next ViewState, stores its parent as
	/// clickedPanel to hide later, and starts the curtain. While the game is paused only BackButton
	/// gets through.
	/// </summary>
	public IEnumerator OnViewChange(GameObject e){
		if(Time.timeScale == 0 && e.name != "BackButton")yield break;
		switch(e.name){
		// Shop and trophy rows are built here before leaving the title; the Enter methods only
		// refresh them. A getTutorial() value of 1 goes straight to the game, any other value
		// starts the tutorial first.
		case "StartButton":
			yield return StartCoroutine(createItemTable());
			yield return StartCoroutine(createTrophyTable());
			
			if(gameController.getTutorial() == 1)ViewState = "Game";
			else ViewState = "Tutorial";
			break;
		case "HelpButton":
			ViewState = "Help";
			break;
		case "BookButton":
			ViewState = "Book";
			break;
		case "TrophyButton":
			ViewState = "Trophy";
			break;
		case "ItemShopButton":
			ViewState = "Shop";
			break;
		// Returns from book, trophies, shop or wallpaper to the game, or to TutorialBack when
		// getTutorial() is not 1.
		case "BackButton":
			if(gameController.getTutorial() == 1)ViewState = "Game";
			else ViewState = "TutorialBack";
			break;
		case "BackTitleButton":
			ViewState = "Title";
			break;
		case "Wallpaper":
		case "CompleteButton":
			ViewState = "Wallpaper";
			break;
		default:
			print("No Value!");
			break;
		}

		clickedPanel = e.transform.parent.gameObject;
		yield return StartCoroutine(OnSetCurtain());
	}


	/// <summary>
	/// Back action for the current ViewState. On top-level states the first press opens the quit
	/// dialog and a press while it shows quits. Pop-up states close directly without the curtain.
	/// Full-screen states pick the panel to hide and go through the curtain.
	/// </summary>
	public IEnumerator OnViewBack(){
		Resources.UnloadUnusedAssets();
		switch (ViewState) {
		case "START":
		case "Game":
		case "Title":
		case "Tutorial":
			if(gameQuitPanel.activeInHierarchy)OnGameQuit();
			else GameQuitDialogue();
			yield break ;
		case "Help":
			clickedPanel = helpPanel;
			break;
		case "Feed":
			OnCloseFeed();
			yield break ;
		case "FeedDialog":
			OnCloseFeedDialog();
			OnCloseFeedUnlock();
			yield break;
		case "FeedUnlock":
			OnCloseFeedUnlock();
			yield break;
		case "AutoWatch":
			OnCloseAutoWatch();
			yield break;

		case "Capture":
			// Closing uses the same coroutine as the OK button, passing that button so its parent
			// panel is found.
			GameObject btn = capturePanel.transform.FindChild("OkButton").gameObject;
			StartCoroutine(OnCloseBirdCapture(btn));
			yield break ;

		case "Detail":
			OnCloseDetail();
			yield break ;
		case "Book":
			clickedPanel = birdBook;
			break;

		case "Trophy":
			clickedPanel = trophyPanel;
			break;

		case "Shop":
			clickedPanel = itemShopPanel;
			break;

		case "Wallpaper":
			clickedPanel = wallpaper;
			break;

		default:
			print ("ERROR " + ViewState);
			break;
		}
		
		// Help returns to the title; Book, Trophy, Shop and Wallpaper return to the game, where
		// EnterGame hides clickedPanel.
		if (ViewState == "Help")
			ViewState = "Title";
		else
			ViewState = "Game";
		
		yield return StartCoroutine(OnSetCurtain());
	}

	/// <summary>
	/// Pauses and pops up the quit panel. Its OK collider stays off until GameQuitPanelShowed runs
	/// at the end of the scale tween, so it only becomes pressable once the panel is fully open.
	/// </summary>
	public void GameQuitDialogue(){
		Time.timeScale = 0;
		gameQuitPanel.SetActive(true);
		addPanelScaleTween(gameQuitPanel);
	}
	public void GameQuitPanelShowed(){
		GameObject okButton = gameQuitPanel.transform.FindChild("OkButton").gameObject;
		(okButton.GetComponent("BoxCollider") as BoxCollider).enabled = true;
		// for sprite
		okButton.SetActive(false);
		okButton.SetActive(true);
	}

	/// <summary>
	/// Goes back to START when the title panel is showing, otherwise to Game, turns the OK collider
	/// off again and unpauses.
	/// </summary>
	public void OnCloseQuitPanel(){
		if(startPanel.activeInHierarchy)ViewState = "START";
		else ViewState = "Game";
		gameQuitPanel.SetActive(false);
		(gameQuitPanel.transform.FindChild("OkButton").GetComponent("BoxCollider") as BoxCollider).enabled = false;
		Time.timeScale = 1f;
	}

	public void OnGameQuit(){
		Application.Quit();
	}

	//ゲーム開始
	public IEnumerator EnterGame () {
		// Shows stage and HUD, unlocks the second tray, hides the panel the player came from and
		// the book, and enables BirdFactory on first entry. Then the time away in diff is settled:
		// over 99 seconds runs AutoWatcher, otherwise the feed gauge is adjusted directly. diff is
		// zeroed afterwards so a later entry does not repeat this.
		ViewState = "Game";
		
		if (!gameStage.activeInHierarchy) {
			gameStage.SetActive(true);
		}
		hud.SetActive(true);

		feedPalletUnlock(1);

		// An enabled tray from the second on with no saved feed gets the empty sprite, replacing
		// the lock sprite loadViewData may have set before feedPalletUnlock(1) enabled it.
		feedDialogPanel.SetActive(true);
		string[] currentFeed = gameController.getCurrentFeed();
		for(int fb = 1; fb < feedButton.Length; fb++){
			if(feedButton[fb].GetComponent<BoxCollider>().enabled && String.IsNullOrEmpty(currentFeed[fb])){
				(feedButton[fb].GetComponentInChildren(typeof(UISprite)) as UISprite).spriteName = "feed_s_EMPTY";
				(feedDialogButtons[fb].GetComponentInChildren(typeof(UISprite)) as UISprite).spriteName = "feed_EMPTY";
			}
		}
		feedDialogPanel.SetActive(false);

		clickedPanel.SetActive (false);
		birdBook.SetActive(false);

		if (birdFactory == null){			
			birdFactory = (BirdFactory)this.transform.GetComponent("BirdFactory");
			birdFactory.enabled = true;
		}

		Time.timeScale = 1f;
		// Example: 50 seconds away passes 50 * -0.02 = -1 to setFeedCount; 300 seconds go to
		// AutoWatcher, which passes -6 itself.
		if(diff > 99){

			if(autoWatchPanel != null)
			yield return StartCoroutine(AutoWatcher());
		}else{
			Time.timeScale = 1;
			gameController.setFeedCount(diff * -0.02f);
			UpdateInfo();
			CheckWallpaper();
		}
		blackTexture = null;
		diff = 0;
		yield return null;
	}

	/// <summary>
	/// Opens the wallpaper the first time the AllTrophyAchieve value exceeds 2. OnViewChange
	/// switches on the passed object's name, so this relies on the wallpaper object being named
	/// Wallpaper.
	/// </summary>
	public void CheckWallpaper(){
		if(wallpaperShowed == 0 && ti.getTrophyValue(InventoryTrophy.AllTrophyAchieve)>2){
			StartCoroutine(OnViewChange (wallpaper));
		}
	}

	/// <summary>
	/// Simulates birds that came while the app was closed. It picks watchCount birds from those
	/// available: the first maxBird are spawned into the scene, the rest shown as thumbnails two
	/// per row on the auto-watch panel. Each adds its wp through setWatchPoint and is counted with
	/// countUpTotalBird. The game stays paused with buttons off until OnCloseAutoWatch.
	/// </summary>
	public IEnumerator AutoWatcher () {
		GameObject row = null;
		Transform bg = null;
		float feedGageCount = gameController.getFeedCount();
		// An empty feed gauge means no visits, so nothing is shown or counted.
		if (feedGageCount <= 0){
			yield break ;
		}else {
			gameController.setFeedCount(diff * -0.02f);
		}
		Time.timeScale = 0;
		ViewState = "AutoWatch";

		GameObject[] autoWatchedBird = null;
		enabledButtons (false);

		int watchPoint = 0; 
		int maxBird = PlayerPrefs.GetInt("maxBird");
		// diff / 100 is integer division on the seconds. Example: 3600 s with a gauge of 50 gives
		// 36 * 0.5 = 18 birds; with maxBird 4 any count above 13 becomes 14.
		int watchCount = Mathf.FloorToInt(diff / 100 * (feedGageCount/100));
		if(watchCount > maxBird + 9) watchCount = maxBird + 10;

		ArrayList arrPre = new ArrayList();
		// Only birds with an inventory value above 0 can appear; preloadBirds sits one index below
		// the inventory.
		for(int unlock = 1; unlock < (int)InventoryBird.COUNT_NUM_BIRDS; unlock ++){
			if(birds[unlock]>0){
				arrPre.Add(preloadBirds[unlock-1]);
			}
		}
		GameObject[] preloads = arrPre.ToArray(typeof(GameObject)) as GameObject[];
		string[] currentFeed = gameController.getCurrentFeed();
		int p = 0;
		for (int w = 0; w < watchCount; w++) {
			int cnt = 0;
			int rnd;
			BirdStatus status = null;
			// Draws random candidates until one is accepted, giving up after six rejections and
			// taking preloads[0]. A candidate passes when its feed count reaches its feed total
			// and a random number in [0,1] falls below its nonzero spawn rate. DEBUG_ACTION, or
			// BIRD_CAKE with at least two feeds set, sets the count to 1 and ends counting; hit
			// keeps the last tray matched so the next feed skips that tray.
			while (true) {
				if (cnt > 5) {
					rnd = 0;
					break ;
				}
				rnd = UnityEngine.Random.Range (0, preloads.Length);
				GameObject testLoad = preloads[rnd];
				status = testLoad.transform.GetComponent("BirdStatus") as BirdStatus;
				string[] feeds = status.getFeeds();
				int feedCount = gameController.getCurrentFeedLength();
				float feedBonus = 0;
				int hit = -1;
				for (int f = 0; f < feeds.Length; f++) {
					if(feeds[f] == "DEBUG_ACTION"){
						feedBonus = 1;
						break;
					}else if (feeds [f] == "BIRD_CAKE" && feedCount >= 2) {
						feedBonus = 1;
						break;
					} else {
						for (int c = 0; c < currentFeed.Length; c++) {
							if (feeds [f] == currentFeed [c] && c != hit) {
								feedBonus += 1; 
								hit = c;
								break;
							}
						}
					}
				}
				if (feedBonus < feeds.Length) {
					cnt++;
				} else {
					float spawnChance = UnityEngine.Random.Range (0, 1.0f);
					float rate = status.getSpawnRate(birdFactory.getBirdsList());
					if(rate == 0){
						cnt++;
					}else{
						if (rate > spawnChance) {
							break;
						} else {
							cnt++;
						}
					}
				}
			}
			// The chosen prefab is instantiated for either destination, since both need its
			// BirdStatus and Body mesh.
			GameObject birdThumb = Instantiate (preloads[rnd], Vector3.zero, Quaternion.identity) as GameObject;

			//ゲット時の詳細
			status = birdThumb.transform.GetComponent ("BirdStatus") as BirdStatus;
			GameObject body = null;
			foreach(SkinnedMeshRenderer m in birdThumb.GetComponentsInChildren<SkinnedMeshRenderer>()){
				if(m.gameObject.name == "Body") body = m.gameObject;
			}

			// The first maxBird birds join the live scene; one with a value below 2 is marked
			// unknown.
			if (w < maxBird) {
				birdThumb.transform.position = new Vector3 (UnityEngine.Random.Range (-3, 3), UnityEngine.Random.Range (2, 5), UnityEngine.Random.Range (-1, 4));
				birdFactory.spawnBirds (birdThumb);
				if(bi.getBirdValue(status.birdType) < 2)status.setUnknown();
			} else {
				// Thumbnails fill two columns: an even p starts a new AutoWatchRow, and pos 0 or 1
				// selects the _0 or _1 children. Layer 16, scale and angles match the book
				// thumbnails.
				int pos = p%2;
				if (p % 2 == 0) {
					row = Instantiate (Resources.Load ("GUI/AutoWatchRow"), Vector3.zero, Quaternion.identity) as GameObject;
					row.transform.parent = autoWatchGrid.transform;
					row.transform.localScale = new Vector3(1,1,1);
				}
				birdThumb.layer = 16;
				body.layer = 16;
				birdThumb.transform.parent = autoWatchPanel.transform;
				birdThumb.transform.localScale = new Vector3 (50, 50, 50);
				birdThumb.transform.localEulerAngles = new Vector3 (5, 240, 10);
				birdThumb.animation.Play ("Idle");
				UnityEngine.Object.Destroy (birdThumb.GetComponent ("CharacterController") as CharacterController);
				foreach(Transform t in row.transform){
					if(t.name ==  "BirdPoint_"+pos){
						(t.GetComponent ("UILabel") as UILabel).text = status.wp.ToString ();
					}else if(t.name == "BirdBG_"+pos){
						bg = t;
					}

				}
				// Unidentified birds get the ????? name and the black texture.
				if(birds[(int)status.birdType] > 1)
					(row.transform.FindChild("BirdName_"+pos).GetComponent ("UILabel") as UILabel).text = status.birdName;
				else{
					(row.transform.FindChild("BirdName_"+pos).GetComponent ("UILabel") as UILabel).text = "?????";
					body.renderer.material.mainTexture = blackTexture;
				}

				birdThumb.transform.parent = row.transform;
				birdThumb.transform.localPosition = bg.localPosition;
				birdThumb.transform.localPosition = new Vector3(birdThumb.transform.localPosition.x,birdThumb.transform.localPosition.y,-80);
				p++;
				
			}
			
			// After the last bird, an odd number of thumbnails leaves the final row's second
			// column empty, so its _1 parts are hidden. Example: maxBird 4 and watchCount 7 give 3
			// thumbnails in rows of 2 and 1. When watchCount is at most maxBird the difference is
			// zero or negative, its remainder is never 1, and row is not touched.
			if(w == watchCount-1 && (watchCount - maxBird)%2 == 1){
				foreach(Transform t in row.transform){
					if(
						t.name == "BirdBG_1" ||
						t.name == "BirdName_1" ||
						t.name == "BirdPoint_1" ||
						t.name == "WP_1" ||
						t.name == "Background_1"
					){
						t.gameObject.SetActive(false);
					}
				}
			}
			
			gameController.setWatchPoint (status.wp);
			gameController.countUpTotalBird (1, status.birdType);
			yield return null;
		}
		
		// The summary panel only opens when some birds went to it; otherwise the watch closes at
		// once.
		if(watchCount > maxBird){

			autoWatchPanel.SetActive(true);
		}else{
				OnCloseAutoWatch();
		}
		yield return null;
	}

	/// <summary>
	/// Re-enables buttons, unpauses and runs the update-info and wallpaper checks that EnterGame
	/// skips on this path. The panel is destroyed, and Unity's null comparison is true for a
	/// destroyed object, so EnterGame no longer starts AutoWatcher afterwards.
	/// </summary>
	public void OnCloseAutoWatch(){
		enabledButtons (true);
		UnityEngine.Object.Destroy (autoWatchPanel);
		ViewState = "Game";
		Time.timeScale = 1;
		UpdateInfo();
		CheckWallpaper();
	}

	//アイテムショップ
	public IEnumerator EnterItemShop () {
		// Opens the shop paused and refreshes each row; the rows must already exist from
		// createItemTable.
		Time.timeScale = 0;
		clickedPanel.SetActive (false);
		itemShopPanel.SetActive (true);
		yield return StartCoroutine(setItemTable());
	}

	/// <summary>
	/// Builds one ItemRow per item (row r is item r+1) plus the category headings. A heading moves
	/// into the grid when the category differs from the previous row's, so items are expected to be
	/// grouped by category. Each row is named after the item's Type, which purchaseItem hands back
	/// to ItemController.
	/// </summary>
	public IEnumerator createItemTable() {
		Transform hFeed = null;
		Transform hItem = null;
		Transform hScenery = null;

		itemRows = new GameObject[items.Length - 1];
		foreach (Transform title in itemShopPanel.transform) {
			if (title.name == "hFEED") {
				hFeed = title;
			} else if (title.name == "hITEM") {
				hItem = title;
			} else if (title.name == "hSCENERY") {
				hScenery = title;
			}
		}
		
		ItemCat currentCat = ItemCat.DEBUG_ITEMCAT;
		print (currentCat);
		for (int r = 0; r < itemRows.Length; r++) {
			Hashtable itemData = itemController.getItem ((InventoryItem)(r+1));
			ItemCat cat = (ItemCat)itemData ["Cat"];
			if (cat != currentCat) {
				if (cat == ItemCat.FEED) {
					hFeed.parent = itemShopGrid.transform;
					hFeed.gameObject.SetActive (true);
				} else if (cat == ItemCat.ITEM) {
					hItem.parent = itemShopGrid.transform;
					hItem.gameObject.SetActive (true);
				} else if (cat == ItemCat.SCENERY) {
					hScenery.parent = itemShopGrid.transform;
					hScenery.gameObject.SetActive (true);
				}
				currentCat = cat;
			}
			
			itemRows [r] = Instantiate (Resources.Load ("GUI/ItemRow"), Vector3.zero, Quaternion.identity) as GameObject;
			itemRows [r].transform.parent = itemShopGrid.transform;
			itemRows [r].transform.localScale = new Vector3 (1, 1, 1);
			foreach (Transform t in itemRows[r].transform) {
				if (t.name == "ItemExp") {
					(t.GetComponent("UILabel") as UILabel).text = itemData ["Exp"] as string;
				} else if (t.name == "ItemCost") {
					(t.GetComponent("UILabel") as UILabel).text = itemData ["Cost"].ToString ();
				} else if (t.name == "ItemIcon") {
					itemRows [r].name = itemData ["Type"].ToString ();
					(t.GetComponent ("UISprite") as UISprite).spriteName = "item_" + itemRows [r].name;
				}
			}
		} 
		yield return null;
	}

	/// <summary>
	/// Sets each row from the item's state and current WP: 0 shows the lock, 1 enables the button
	/// only if WP covers the cost, 2 shows the bought sprite with the disabled colour forced to
	/// white. yield return null is not slowed by timeScale 0, so rows update one per frame while
	/// paused.
	/// </summary>
	public IEnumerator setItemTable () {
		int currentWP = ((GameController)(this.gameObject.GetComponent("GameController"))).getWatchPoint ();

		for (int t = 0; t < itemRows.Length; t++) {
			GameObject row = itemRows [t];
			Hashtable itemData = itemController.getItem ((InventoryItem)(t+1));
			Transform button = row.transform.FindChild ("PurchaseButton");

			UISprite lockIcon = (UISprite)row.transform.FindChild ("LockIcon").GetComponent ("UISprite");
			BoxCollider collider = (BoxCollider)button.GetComponent ("BoxCollider");
			collider.enabled = false;
			lockIcon.enabled = false;
			if (items [t+1] == 0) {
				lockIcon.enabled = true;
			} else if (items [t+1] == 1) {
				(button.GetComponent ("UIButtonMessage") as UIButtonMessage).target = gameObject;
				int cost = (int)itemData ["Cost"];
				if (currentWP >= cost)
					collider.enabled = true;
			} else if (items [t+1] == 2) {
				(button.GetComponent ("UIButton") as UIButton).disabledColor = new Color32 (255, 255, 255, 255);
				UISprite sprite = button.GetComponentInChildren (typeof(UISprite)) as UISprite;
				sprite.spriteName = "btn_bought";
			}
			row.SetActive (false);
			row.SetActive (true);
			yield return null;
		} 
		yield return null;
	}
	/// <summary>
	/// Purchase handler; e is the button and its parent the row named by item type. The cost is
	/// read back from the row's label and charged as a negative setWatchPoint, then item trophies
	/// and bird unlocks are checked and the table refreshed so other buttons reflect the lower WP.
	/// </summary>
	public void purchaseItem(GameObject e){
		itemController.checkItem(e.transform.parent.name); 
		string cost = (e.transform.parent.FindChild("ItemCost").GetComponent("UILabel") as UILabel).text;
		gameController.setWatchPoint(-int.Parse(cost));

		trophyController.checkItemUnlock();
		(gameObject.GetComponent("UnlockContnroller") as UnlockContnroller).birdUnlockCheck();

		StartCoroutine(setItemTable());
	}

	//トロフィー画面
	public IEnumerator EnterTrophy () {
		// Shows the trophy list paused; its rows come from createTrophyTable.
		Time.timeScale = 0;
		clickedPanel.SetActive (false);
		trophyPanel.SetActive (true);
		yield return StartCoroutine(setTrophyTable());
	}

	/// <summary>
	/// One row per trophy, numbered from No.1, with title and act hidden until setTrophyTable
	/// reveals them.
	/// </summary>
	public IEnumerator createTrophyTable() {
		trophyRows = new GameObject[trophies.Length - 1];
		
		for (int r = 0; r < trophyRows.Length; r++) {
			trophyRows [r] = Instantiate (Resources.Load ("GUI/TrophyRow"), Vector3.zero, Quaternion.identity) as GameObject;
			trophyRows [r].transform.parent = trophyGrid.transform;
			trophyRows [r].transform.localScale = new Vector3 (1, 1, 1);
			foreach (Transform t in trophyRows[r].transform) {
				if (t.name == "Num") {
					(t.GetComponent("UILabel") as UILabel).text = "No." + (r+1).ToString ();
				} else if (t.name == "Title" || t.name == "Act") {
					(t.GetComponent("UILabel") as UILabel).text = "?????";
				}
			}
		} 
		yield return null;
	}
	
	/// <summary>
	/// Reveals rows by state: 1 shows the title, above 1 title and act, and 3 also checks the row,
	/// enables its share buttons and counts it achieved. The rate is floored: 7 of 30 gives 23%.
	/// Cycling the panel's active state makes the changed rows refresh.
	/// </summary>
	public IEnumerator setTrophyTable () {

		float allTrophies = 0;
		float achieved = 0;
		for (int t = 0; t < trophyRows.Length; t++) {
			var row = trophyRows [t];
			Hashtable trophyData = trophyController.getTrophy ((InventoryTrophy)(t+1));
			// realease achievment
			if(trophies[t+1] == 1){
				UILabel title = (UILabel) row.transform.FindChild ("Title").GetComponent("UILabel");
				//Show Title
				title.text = trophyData ["Title"] as string;
			}else if(trophies[t+1] == 3){
				//Check Icon
				(row.transform.FindChild("Checked").gameObject).SetActive(true);
				GameObject fb = row.transform.FindChild("ButtonFacebook").gameObject;
				GameObject tw = row.transform.FindChild("ButtonTwitter").gameObject;
				fb.SetActive(true);
				tw.SetActive(true);
				(fb.GetComponent("UIButtonMessage") as UIButtonMessage).target = gameObject;
				(tw.GetComponent("UIButtonMessage") as UIButtonMessage).target = gameObject;
				(row.transform.FindChild("Background").GetComponent("UISprite") as UISprite).spriteName = "white_round_bg";
				//Count Trophy
				achieved += 1;
			}
			if(trophies[t+1] > 1){
				UILabel title = (UILabel) row.transform.FindChild ("Title").GetComponent("UILabel");
				UILabel act = (UILabel) row.transform.FindChild ("Act").GetComponent("UILabel");
				//Show Title
				title.text = trophyData ["Title"] as string;
				act.text = trophyData ["Act"] as string;
			}
			//Count All Trophy
			allTrophies += 1;
		}
		
		(trophyCompRate.GetComponent("UILabel") as UILabel).text = (Mathf.FloorToInt(achieved/allTrophies*100)).ToString() + "%";
		//Update
		trophyPanel.SetActive (false);
		trophyPanel.SetActive (true);
		yield return null;
	}

	//トロフィー達成時の動作
	public IEnumerator trophyAchieveInfo (InventoryTrophy trop) {
		// Saves, then waits until no other banner is up and the player is in the game, shows the
		// banner five seconds and checks for further achievement trophies. WaitForSeconds counts
		// scaled time, so the banner stays up while the game is paused.
		StartCoroutine(ssc.DataSave());
		while(trophyAchievePanel.activeInHierarchy || ViewState != "Game")yield return null;

		gameObject.SendMessage("PlayTrophyAchieveSE");
		Hashtable trophy = trophyController.getTrophy (trop);
		trophyAchievePanel.SetActive (true);
		trophyAchievePanelLabel.text = "観察記録：" + trophy ["Title"];
		yield return new WaitForSeconds (5f);
		trophyAchievePanel.SetActive (false);
		CheckWallpaper();
		trophyController.checkTrophyAchieve();
	}

	/// <summary>
	/// Reached from OnBlackOut; the persisted flag stops CheckWallpaper from opening it again and
	/// keeps the complete button available.
	/// </summary>
	public void showWallpaper(){
		Time.timeScale = 0;
		wallpaper.SetActive (true);
		wallpaperShowed = 1;
		PlayerPrefs.SetInt("wallpaperShowed", 1);
		completeButton.SetActive(true);
	}

	public IEnumerator EnterBook () {
		// Rebuilds the book only after the ending set bookCreation; otherwise refreshes the pages
		// built at startup.
		Time.timeScale = 0;
		clickedPanel.SetActive (false);
		delta = Time.deltaTime;
		if(bookCreation)yield return StartCoroutine (createBirdBook ());
		else yield return StartCoroutine (activeBirdBook ());

		yield return null;
	}

	/// <summary>
	/// Brings earlier pages up to date: a bird now identified that still wears the blackout clone
	/// texture gets its saved texture, the New icon, a clickable collider and its name. Children
	/// are found by tag, and their names must parse as InventoryBird. The rate is floored: 13 of 40
	/// gives 32%.
	/// </summary>
	public IEnumerator activeBirdBook(){
		float allBirds = 0;
		float findBirds = 0;

		foreach(Transform page in birdBookGrid.transform){
			page.gameObject.SetActive(true);
			foreach(Transform bird in page.transform){
				if(bird.tag != "BirdBookBird"){
					continue;
				}
				InventoryBird index = (InventoryBird) System.Enum.Parse (typeof(InventoryBird), bird.name);

				if( bi.birdInventory[(int)index] > 1){
					Transform birdMesh = bird.FindChild("Body");
					if(birdMesh.renderer.material.mainTexture.name == "blackout(Clone)"){
						birdMesh.renderer.material.mainTexture = birdTexture[(int)index];
						bird.FindChild("New").gameObject.SetActive(true);
						bird.GetComponent<SphereCollider>().enabled = true;
						(page.FindChild("Label_" + bird.name).GetComponent("UILabel")as UILabel).text = ((BirdStatus)bird.GetComponent("BirdStatus")).birdName;
					}
					findBirds ++;
				}
				allBirds ++;
			}
		}
		(bookCompRate.GetComponent("UILabel") as UILabel).text = (Mathf.FloorToInt(findBirds/allBirds*100)).ToString() + "%";

		foreach(Transform indicate in indicator.transform){
			indicate.gameObject.SetActive(true);
		}

		birdBookGrid.transform.localScale = new Vector3(1,1,1);
		birdBook.SetActive(true);

		yield return null;
	}

	//図鑑の作成
	public IEnumerator createBirdBook () {
		// Builds the book eight birds per page in two columns of four rows, skipping slot 0 and
		// the last ex birds (none after the ending). A page and its indicator are made when i % 8
		// == 1, yielding a frame and hiding the previous page.
		birdBook.SetActive(true);

		int p = 0;
		int j = 0;
		int ex = extraBirdNum;
		if(ViewState == "Book")
			ex = extraBirdNum;
		
		if(gameController.getEnding() == 1)
			ex = 0;
		int bLength =  birds.Length-ex;
		// Example: 45 inventory slots with ex 4 give bLength 41, birds 1 to 40 and 5 pages.
		int bookPageCount = UnityEngine.Mathf.CeilToInt((bLength-1)/8f);
		
		GameObject[] birdBody = new GameObject[bi.birdInventory.Length];
		for (int i = 1; i < bLength; i++) {
			if (i % 8 == 1) {
				yield return null;
				if (p > 0) {
					bookPages[p-1].SetActive (false);
				}
				bookPages [p] = Instantiate (Resources.Load ("GUI/BookPage"), Vector3.zero, Quaternion.identity) as GameObject;
				
				var buttonEvent = bookPages[p].transform.GetComponent ("UIButtonMessage") as UIButtonMessage;
				buttonEvent.target = birdBook;
				bookPages [p].transform.parent = birdBookGrid.transform;
				bookPages [p].transform.localScale = new Vector3 (1, 1, 1);
				bookPages [p].transform.localPosition = Vector3.zero;
				bookPages [p].transform.localPosition = new Vector3(bookPages [p].transform.localPosition.x,bookPages [p].transform.localPosition.y,0);
				bookPages [p].name = "BookPage_" + p;

				indicateButtons[p] = Instantiate (Resources.Load ("GUI/IndicateButton"), Vector3.zero, Quaternion.identity) as GameObject;

				var pageLabel = indicateButtons[p].transform.GetComponentInChildren (typeof(UILabel)) as UILabel;	
				pageLabel.text = (p+1).ToString ();
				
				var indicateEvent = indicateButtons[p].transform.GetComponent ("UIButtonMessage") as UIButtonMessage;
				indicateEvent.target = birdBookGrid;
				indicateButtons[p].transform.parent = indicator.transform;
				indicateButtons[p].transform.localScale = new Vector3 (1, 1, 1);
				indicateButtons[p].transform.localPosition = Vector3.zero;
				indicateButtons[p].transform.localPosition = new Vector3 (35 * p, 0, 0);
				indicateButtons[p].transform.localPosition = new Vector3(indicateButtons [p].transform.localPosition.x,indicateButtons [p].transform.localPosition.y,0);
				indicateButtons[p].name = "Indicate_" + p;

				if(onSwipe.getCurrentPage()==p+1)
					indicateButtons[p].GetComponent<BoxCollider>().enabled = false;
			}

			// Centres the row of 35-unit indicator buttons. The first term is integer arithmetic,
			// so 5 pages give -175 / 2 = -87, plus 17.5 is -69.5.
			indicator.transform.localPosition = new Vector3 (-35 * bookPageCount / 2 +17.5f, 295, 0);
			onSwipe.setIndicateButtons (indicateButtons);

			GameObject bg = Instantiate (Resources.Load ("GUI/BirdThumbBG"), Vector3.zero, Quaternion.identity) as GameObject;
			bg.transform.parent = bookPages [p].transform;
			bg.transform.localScale = new Vector3(64f,25,0);
			// Odd i sit at x -80, even at 80; j counts finished pairs, so j - p*4 is the row on
			// the page. Example: i = 3 has j 1 and p 0, giving (-80, 60); i = 9 starts page 1 at
			// row 0.
			bg.transform.localPosition = new Vector3 (80 - i % 2 * 160, 190 - (j - p * 4) * 130, 0);

			// Create Birds
			GameObject birdThumb;
			// A missing prefab falls back to preloadBirds[1] so the slot still gets a model.
			if(preloadBirds [i - 1] != null)
				birdThumb = Instantiate (preloadBirds [i - 1], Vector3.zero, Quaternion.identity) as GameObject;
			else
				birdThumb = Instantiate (preloadBirds [1], Vector3.zero, Quaternion.identity) as GameObject;
			BirdStatus birdStatus = birdThumb.transform.GetComponent ("BirdStatus") as BirdStatus;
			
			UnityEngine.Object.Destroy (birdThumb.GetComponent ("CharacterController") as CharacterController);


			// birdFeed is filled here for checkUncapturedBirdFeed, so the feed hint needs the book
			// built first.
			birdFeed[i-1] = birdStatus.getFeeds();

			foreach(SkinnedMeshRenderer m in birdThumb.GetComponentsInChildren<SkinnedMeshRenderer>()){
				if(m.gameObject.name == "Body") birdBody[i-1] = m.gameObject;
			}
			birdThumb.layer = 16;
			birdBody[i-1].layer = 16;
			birdThumb.tag = "BirdBookBird";
			
			// The thumbnail is named after its InventoryBird value, which activeBirdBook and
			// OnClick rely on; its label is named Label_ plus that name.
			birdThumb.name = birdStatus.birdType.ToString ();
			birdThumb.transform.parent = bookPages [p].transform;
			birdThumb.transform.localScale = new Vector3 (50, 50, 50);
			birdThumb.transform.localEulerAngles = new Vector3 (5, 240, 10);
			Vector3 bgPos = new Vector3 (80 - i % 2 * 160, 190 - (j - p * 4) * 130, 0);
			birdThumb.transform.localPosition = new Vector3(bgPos.x,bgPos.y+5,-80);

			// Idle starts at 1 second and, with WrapMode.Once, plays through once and stops.
			birdThumb.animation["Idle"].time = 1f;
			birdThumb.animation.wrapMode = WrapMode.Once;
			birdThumb.animation.Play("Idle");

			GameObject label = Instantiate (Resources.Load ("GUI/BirdLabel"), Vector3.zero, Quaternion.identity) as GameObject;
			var labelText = label.transform.GetComponent ("UILabel") as UILabel;
			
			label.transform.parent = bookPages [p].transform;
			label.transform.localScale = new Vector3 (14, 14, 0);
			label.transform.localPosition = bgPos + new Vector3(0,-24,-80);
			label.name = "Label_" + birdThumb.name;
			
			birdThumb.animation.Play("Idle");
			
			GameObject newIcon = Instantiate(Resources.Load("GUI/IconNew"), Vector3.zero, Quaternion.identity) as GameObject;
			newIcon.transform.parent = birdThumb.transform;
			newIcon.transform.localScale = new Vector3(0.86f,0.54f,0);
			newIcon.transform.position=new Vector3(birdThumb.transform.position.x+0.1f, birdThumb.transform.position.y+0.1f, birdThumb.transform.position.z-0.15f);
			newIcon.name = "New";
			newIcon.SetActive(false);

			// The sphere trigger and UIButtonMessage make the thumbnail call OnClick with itself;
			// unidentified birds get the collider turned off.
			var collider = birdThumb.AddComponent (typeof(SphereCollider)) as SphereCollider;
			collider.isTrigger = true;
			collider.radius = 1;
			var onClick = birdThumb.AddComponent (typeof(UIButtonMessage)) as UIButtonMessage;
			onClick.target = gameObject;
			onClick.functionName = "OnClick";
			// Identified birds show their name and, at state 2, the New icon; others store their
			// real texture in birdTexture[i] and wear the black texture.
			if(birds[i] > 1){
				labelText.text = birdStatus.birdName;
				if(birds[i] == 2)newIcon.SetActive(true);
			}else{
				collider.enabled = false;
				birdTexture[i] = (Texture2D)(birdBody[i-1].renderer.material.mainTexture);
				if(blackTexture == null)blackTexture = (Texture2D)Instantiate(Resources.Load("Birds/blackout"));
				birdBody[i-1].renderer.material.mainTexture = blackTexture;
				labelText.text = "?????";
			}

			if (i % 2 == 0)
				j++;
			
			if (i % 8 == 0)
				p++;
		}

		// getCurrentPage is 1-based, hence the pre-decrement. Pages are then laid side by side one
		// screen width apart.
		int showPage = onSwipe.getCurrentPage();
		bookPages[--showPage].SetActive(true);

		for (int page = 0; page < bookPageCount; page++) {
			bookPages[page].transform.localPosition=new Vector3(Screen.width * page,0,0);
			yield return null;
		}

		bookCreation = false;
		yield return null;
	}
	
	//図鑑の破棄
	public IEnumerator destroyBirdBook (){
		// Destroys pages and indicators only when bookCreation is true; otherwise it only hides
		// the book, keeping pages for activeBirdBook.
		if (bookCreation) {
			foreach(Transform page in birdBookGrid.transform){
				Destroy(page.gameObject);
			}
			foreach(Transform indicate in indicator.transform){
				Destroy(indicate.gameObject);
			}
		}
		birdBookGrid.transform.localScale = new Vector3(1,1,1);
		birdBook.SetActive(false);
		
		yield return null;
	}
	
	/// <summary>
	/// Thumbnail handler, ignored during a swipe or while a detail is open. A copy of the clicked
	/// thumbnail goes into the detail panel with labels from BirdDetail and the bird's status, the
	/// page labels and indicator are hidden behind it, and birdChecked is called for the bird.
	/// </summary>
	public void OnClick (GameObject e) {
		if (((OnSwipe)birdBookGrid.GetComponent("OnSwipe")).isSwipe || ViewState == "Detail")return;
		ViewState = "Detail";
		gameObject.SendMessage("PlayOkeySE");
		int currentPage = onSwipe.getCurrentPage();

		foreach (UILabel label in bookPages[currentPage-1].transform.GetComponentsInChildren<UILabel> ()){
			label.enabled = false;
		}

		indicator.SetActive(false);

		bird = Instantiate(e, Vector3.zero, Quaternion.identity) as GameObject;
		bird.transform.parent = detailPanel.transform;
		bird.AddComponent(typeof(BirdThumbController));

		(e.transform.FindChild("New").gameObject).SetActive(false);
		(bird.transform.FindChild("New").gameObject).SetActive(false);
		detailPanel.SetActive (true);
		addPanelScaleTween(detailPanel);
		
		BirdStatus bs = bird.transform.GetComponent("BirdStatus") as BirdStatus;
		Hashtable detail = birdDetail.Detail (e.name);//生き物図鑑から詳細を取得
		birdDetailName.text = detail["Name"] as string;
		birdDetailSci.text = detail["Sci"] as string;
		birdDetailExp.text = detail["Exp"] as string; 
		birdDetailSeason.text = getSeasonText(bs.season);
		birdDetailRare.spriteName ="icon_rare_" + bs.rareLevel.ToString();
		birdDetailRare.MakePixelPerfect();
		birdDetailWatch.text = bi.birdCount[(int)bs.birdType].ToString();
		birdDetailWP.text = bs.wp.ToString();

		// Feeds are joined with " + "; three species, matched by scientific name, get one more
		// item appended.
		string feed = string.Empty;
		for(int f = 0; f < bs.feeds.Length; f++){
			feed += getFeedName(bs.feeds[f]);
			if(f < bs.feeds.Length -1)
				feed += " + ";
		}
		if(bs.sciName == "Lanius bucephalus" || bs.sciName == "Lanius cristatus" || bs.sciName == "Accipiter gularis")
			feed += ", 小鳥";
		birdDetailFeed.text = feed;
		
		bi.birdChecked(bs.birdType);
	}

	public void DetailPanelShowed(){
	}

	/// <summary>
	/// Any season other than the three named gets the last label.
	/// </summary>
	public string getSeasonText(Seasons s){
		switch(s){
		case Seasons.YEARLY :return "[留鳥]"; break;
		case Seasons.SUMMER :return "[夏鳥]"; break;
		case Seasons.WINTER :return "[冬鳥]"; break;
		default : return "[迷鳥・旅鳥]";break ;
		}
	}
	
	/// <summary>
	/// Any feed value not listed gets the default label.
	/// </summary>
	public string getFeedName(InventoryFeed feed){
		switch(feed){
		case InventoryFeed.BREAD_CRUMB : return "パンくず"; break;
		case InventoryFeed.NUTS : return "木の実"; break;
		case InventoryFeed.GRAIN : return "穀物"; break;
		case InventoryFeed.WORM : return "イモムシ"; break;
		case InventoryFeed.INSECT : return "昆虫"; break;
		case InventoryFeed.SMALL_FISH : return "魚介類"; break;
		case InventoryFeed.BIRD_CAKE : return "材料2つ以上"; break;
		default : return "なんでも食べる";break;
		}
	}
	

	/// <summary>
	/// Undoes OnClick: shows the page labels and indicator again, destroys the copied bird and
	/// returns to the paused Book state.
	/// </summary>
	public void OnCloseDetail () {
		int currentPage = onSwipe.getCurrentPage();

		foreach (UILabel label in bookPages[currentPage-1].transform.GetComponentsInChildren<UILabel> ()){
			label.enabled = true;
		}
		
		indicator.SetActive(true);
		
		Time.timeScale = 0;
		ViewState = "Book";
		UnityEngine.Object.Destroy (bird);
		bird = null;
		detailPanel.SetActive(false);
	}
	

	/// <summary>
	/// Uses the first two underscore-separated parts as folder: A_B_C gives Birds/A_B/A_B_C. The
	/// name needs at least one underscore, or spName[1] is out of range.
	/// </summary>
	public string getBirdResourcePath (string birdName) {
		string[] spName = birdName.Split (new char[]{ '_' });
		string fileName = spName [0] + "_" + spName [1];
		return "Birds/" + fileName + "/" + birdName;
	}

	// Feed Panel
	public void OnOpenFeed (GameObject e) {
		// Tray button handler: pauses, opens the feed list for the chosen slot and enables each
		// owned feed the player can still afford. removeCost is the cost of the feed already in
		// this slot, which swapping it would free.
		if(feedPanel.active == true)return;

		Time.timeScale = 0;
		ViewState = "Feed";

		feedPanel.SetActive (true);
		
		selectFeedSlot = e;
		
		int t = 0;
		switch(selectFeedSlot.name){
		case "Feed01Button":t=0;break;
		case "Feed02Button":t=1;break;
		case "Feed03Button":t=2;break;
		default : print ("Error"); break;
		}

		int removeCost;
		if(feedOnTray[t] != null)
			removeCost = (feedPanel.transform.FindChild(feedOnTray[t].name).GetComponent("FeedStatus") as FeedStatus).cost;
		else
			removeCost = 0;


		enabledButtons(false);
		addPanelPositionTween(feedPanel, new Vector3 (-Screen.width / 2, 0, -1.5f), new Vector3 (0, 0, -1.5f));

		InventoryFeed[] feedList = (InventoryFeed[])System.Enum.GetValues (typeof(InventoryFeed));
		int currentWP = ((GameController)(this.gameObject.GetComponent("GameController"))).getWatchPoint ();
		// feedList[f] relies on InventoryFeed's order matching feedInventory's indices; owned
		// feeds have a value above 0.
		for (int f = 1; f < feeds.Length; f++) {
			if(feeds[f] > 0){
				Transform feedIcon = feedPanel.transform.FindChild(feedList[f].ToString());
				UIButton button = (UIButton)feedIcon.GetComponent ("UIButton");
				BoxCollider collider = (BoxCollider)feedIcon.GetComponent ("BoxCollider");
				UISprite background = (UISprite)feedIcon.FindChild ("Background").GetComponent ("UISprite");
				UISprite lockIcon = (UISprite)feedIcon.FindChild ("FeedLock").GetComponent("UISprite");
				lockIcon.enabled = false;
				collider.enabled = true;
				
				button.enabled = false;
				button.enabled = true;

				background.spriteName = "feed_" + feedIcon.name;

				// Affordability reads the dialog's Cost label, so OnActiveFeedDialog or OnSetFeed
				// must have written it. Example: WP 100, label 70, slot holding a 30 feed: a 50
				// feed totals 90 and stays enabled, a 70 feed totals 110 and is disabled. Free
				// feeds are never disabled.
				UILabel cost = feedDialogPanel.transform.FindChild("Cost").GetComponent("UILabel") as UILabel;
				int currentCost = int.Parse(cost.text);
				int feedCost = (feedIcon.gameObject.GetComponent("FeedStatus") as FeedStatus).cost;
				if(feedCost + currentCost - removeCost > currentWP && feedCost>0){
					collider.enabled = false;
					button.enabled = false;
					button.enabled = true;
				}
			}
		}
		// EMPTY is disabled for the first tray, so that tray cannot be cleared.
		if(selectFeedSlot.name == "Feed01Button"){
			empty.enabled = false;
		}else{
			empty.enabled = true;
		}
		empty.gameObject.SetActive(false);
		empty.gameObject.SetActive(true);
		feedDialogPanel.SetActive(false);
	}
	
	public void FeedPanelShowed(){
	}
	
	/// <summary>
	/// Leaves the list without a choice and returns to the tray dialog.
	/// </summary>
	public void OnCloseFeed () {
		feedPanel.SetActive(false);
		feedDialogPanel.SetActive(true);
		ViewState = "FeedDialog";
	}

	/// <summary>
	/// Pauses and shows the unlock notice with the unlocked thing's icon and a message chosen by
	/// its name; unlisted names get the generic message.
	/// </summary>
	public void feedUnlockInfo (string feed) {
		Time.timeScale = 0;
		feedUnlockPanel.SetActive(true);
		GameObject feedIcon = feedUnlockPanel.transform.FindChild("FeedIcon").gameObject;
		UISprite sprite = (UISprite)feedIcon.GetComponent("UISprite");
		sprite.spriteName = "feed_" + feed;

		UILabel label = feedUnlockPanel.transform.FindChild("Label").GetComponent("UILabel") as UILabel;
		switch(feed){
		case "BUSH":label.text="上限が5羽になりました";break;
		case "ROCK":label.text="上限が6羽になりました";break;
		case "VAT":label.text="トレイが3つになりました";break;
		case "MICROPHONE":label.text="材料選択で効果があります";break;
		default:label.text="調合パネルで使用できます";break;
		}

		addPanelScaleTween(feedUnlockPanel);
	}

	/// <summary>
	/// Scale tween callback: only from here does back close the notice, and its OK collider turns
	/// on.
	/// </summary>
	public void FeedUnlockPanelShowed(TweenScale e){

		ViewState = "FeedUnlock";
		StartCoroutine(ssc.DataSave());
		(e.transform.FindChild("OkButton").GetComponent("BoxCollider") as BoxCollider).enabled = true;
		UnityEngine.Object.Destroy(e);
	}

	/// <summary>
	/// A notice raised while the shop is open keeps the game paused in the Shop state; otherwise
	/// play resumes.
	/// </summary>
	public void OnCloseFeedUnlock () {
		if(!itemShopPanel.active){
			Time.timeScale = 1;
			ViewState = "Game";
		}else{
			ViewState = "Shop";
		}
		feedUnlockPanel.SetActive(false);
	}
	
	/// <summary>
	/// Feed choice handler: puts the chosen feed, or nothing for EMPTY, into the selected tray,
	/// sums the cost of all three trays into the label and enables OK only if WP covers it.
	/// </summary>
	public void OnSetFeed (GameObject e) {
		feedDialogPanel.SetActive(true);
		string sprite = "feed_" + e.name;
		
		int i;
		// Any slot button other than the first two maps to tray 2.
		if(selectFeedSlot.name == "Feed01Button")i = 0;
		else if(selectFeedSlot.name == "Feed02Button")i = 1;
		else i = 2;

		UISprite feedSprite = (UISprite)feedDialogButtons[i].transform.FindChild("Background").GetComponent("UISprite");
		feedSprite.spriteName = sprite;
		
		if(e.name != "EMPTY") feedOnTray[i] = e;
		else feedOnTray[i] = null;
		
		int currentCost = 0;
		for(int t = 0; t < feedOnTray.Length; t++){
			if(feedOnTray[t] != null){
				(feedDialogPanel.transform.FindChild("OkButton").GetComponent("BoxCollider") as BoxCollider).enabled = true;
				currentCost += (feedOnTray[t].GetComponent("FeedStatus") as FeedStatus).cost;
			}
		}
		UILabel cost = feedDialogPanel.transform.FindChild("Cost").GetComponent("UILabel") as UILabel;
		cost.text = currentCost.ToString();

		feedPanel.SetActive (false);
		
		int currentWP = ((GameController)(this.gameObject.GetComponent("GameController"))).getWatchPoint ();
		BoxCollider okButton = ((BoxCollider)feedDialogPanel.transform.FindChild("OkButton").GetComponent("BoxCollider"));
		if(currentCost > currentWP)okButton.enabled = false;
		else {
			okButton.enabled = true;
			// The else belongs to the inner if: with the microphone unlocked the info panel shows
			// exactly when checkUncapturedBirdFeed is true; without it the panel is left as it
			// was.
			if(microphone)if(checkUncapturedBirdFeed())feedInfoPanel.SetActive (true);
			else feedInfoPanel.SetActive(false);
		}

		okButton.gameObject.SetActive(false);
		okButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// True if some bird with value 1, outside the last extraBirdNum, has all its feeds among the
	/// tray object names, each tray used for at most one feed. Example: a bird needing NUTS and
	/// NUTS with trays NUTS, GRAIN and empty matches once and is not counted.
	/// </summary>
	public bool checkUncapturedBirdFeed(){
		for(int s = 1; s < bi.birdInventory.Length - extraBirdNum; s ++){
			if(bi.birdInventory[s] == 1){
				string[] feed = birdFeed[s-1];
				int f = 0;
				bool[] slot={false,false,false};
				for(int i=0;i<feed.Length;i++){
					for(int slotNum = 0; slotNum < feedOnTray.Length; slotNum++){
						if(feedOnTray[slotNum]==null) continue;
						else
							if(feed[i] == feedOnTray[slotNum].name && !slot[slotNum]){
								slot[slotNum]=true;
								f++;	
								break;
							}
					}
					if(f>=feed.Length){
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Opens the tray dialog paused, loading the committed feeds from GameController into
	/// feedOnTray and summing their costs into the Cost label OnOpenFeed reads. Locked slots keep
	/// their lock sprite.
	/// </summary>
	public void OnActiveFeedDialog () {
		Time.timeScale = 0;
		ViewState = "FeedDialog";
		
		enabledButtons (false);
		feedDialogPanel.SetActive(true);
		int currentWP = ((GameController)(this.gameObject.GetComponent("GameController"))).getWatchPoint ();
		BoxCollider okButton = ((BoxCollider)feedDialogPanel.transform.FindChild("OkButton").GetComponent("BoxCollider"));

		int currentCost = 0;
		string[] currentFeed = gameController.getCurrentFeed();
		for (int t = 0; t < currentFeed.Length; t ++) {
			UISprite feedSprite = (UISprite)feedDialogButtons [t].transform.GetComponentInChildren (typeof(UISprite));
			int cost;
			if (currentFeed [t] != String.Empty && currentFeed [t] != null) {
				cost = (feedPanel.transform.FindChild (currentFeed [t]).GetComponent ("FeedStatus") as FeedStatus).cost;
				feedSprite.spriteName = "feed_" + currentFeed [t];
				feedOnTray [t] = feedPanel.transform.FindChild (currentFeed [t]).gameObject;
			} else {
				feedOnTray [t] = null;
				if(feedSprite.spriteName != "feed_lock")feedSprite.spriteName = "feed_EMPTY";
				cost = 0;
			}
			currentCost += cost;
		}
		(feedDialogPanel.transform.FindChild("Cost").GetComponent("UILabel") as UILabel).text = currentCost.ToString();
		if(currentCost > currentWP)okButton.enabled = false;
		else {
			okButton.enabled = true;
			// Same hint rule as in OnSetFeed.
			if(microphone)if(checkUncapturedBirdFeed())feedInfoPanel.SetActive (true);
			else feedInfoPanel.SetActive(false);
		}
		okButton.gameObject.SetActive(false);
		okButton.gameObject.SetActive(true);
	}
	public void OnShowFeedDialog () {

	}
	
	/// <summary>
	/// Cancels: feedOnTray keeps the unconfirmed picks, but OnActiveFeedDialog reloads it from
	/// GameController next time.
	/// </summary>
	public void OnCloseFeedDialog () {
		Time.timeScale = 1;
		ViewState = "Game";
		feedInfoPanel.SetActive (false);
		feedDialogPanel.SetActive (false);
		enabledButtons (true);
	}
	
	/// <summary>
	/// Confirms the trays: each filled one is stored in GameController and resetFeed is called with
	/// its cost, empty unlocked ones are cleared, then countUpFeed starts on GameController.
	/// </summary>
	public void OnCalcFeed () {
		feedInfoPanel.SetActive (false);
		feedDialogPanel.SetActive (false);
		Time.timeScale = 1;
		ViewState = "Game";
		
		for (int t = 0; t < feedOnTray.Length; t++) {
			UISprite sprite = feedButton [t].transform.GetComponentInChildren (typeof(UISprite)) as UISprite;
			if (feedOnTray [t] != null) {
				gameController.setCurrentFeed (t, feedOnTray [t].name);
				FeedStatus fs = feedOnTray [t].GetComponent ("FeedStatus") as FeedStatus;
				gameController.resetFeed (fs.cost);
				sprite.spriteName = "feed_s_" + feedOnTray [t].name;
				feedButton[t].SetActive(false);
				feedButton[t].SetActive(true);
			} else {
				gameController.setCurrentFeed (t, null);
				if(sprite.spriteName != "feed_s_lock"){
					sprite.spriteName = "feed_s_EMPTY";
					feedButton[t].SetActive(false);
					feedButton[t].SetActive(true);
				}	
			}
		}
		StartCoroutine(gameController.countUpFeed());
		ViewState = "Game";
		enabledButtons (true);
	}
	
	/// <summary>
	/// Enables tray n on both the HUD and the dialog, cycling each object so it shows the change.
	/// </summary>
	public void feedPalletUnlock(int n){
		feedButton [n].GetComponent<BoxCollider>().enabled = true;
		feedButton [n].SetActive (false);
		feedButton [n].SetActive (true);
		feedDialogButtons [n].GetComponent<BoxCollider>().enabled = true;
		feedDialogButtons [n].SetActive (false);
		feedDialogButtons [n].SetActive (true);
	}
	
	
	//バードキャプチャの実行
	public void OnBirdCapture (GameObject bird, string birdName) {
		// Shows a copy of the captured bird in the capture panel, paused, and calls unlockTrophy
		// on its status. Two specific names are replaced by their half-width katakana spelling
		// before display, and refreshLabelText updates the scene name labels.
		Time.timeScale = 0;
		bird = Instantiate(bird, Vector3.zero, Quaternion.identity) as GameObject;
		bird.layer = 16;
		(bird.transform.FindChild("Body").gameObject).layer = 16;
		bird.tag = "BirdBookBird";
		bird.transform.parent = capturePanel.transform;
		bird.transform.localPosition = new Vector3(0,0,-85);
		bird.transform.localScale = new Vector3(80, 80, 80);
		bird.transform.localEulerAngles = new Vector3(5, 240, 10);
		bird.animation.Play("Idle");
		
		capturePanel.SetActive (true);
		enabledButtons (false);
		addPanelScaleTween(capturePanel);

		BirdStatus status = bird.transform.GetComponent("BirdStatus") as BirdStatus;
		status.unlockTrophy ();
		UILabel label = (UILabel)capturePanel.GetComponentInChildren(typeof(UILabel));
		if (birdName == "ホオジロハクセキレイ ♀") {
			birdName = "ﾎｵｼﾞﾛﾊｸｾｷﾚｲ ♀";	
		} else if (birdName == "ホオジロハクセキレイ ♂") {
			birdName = "ﾎｵｼﾞﾛﾊｸｾｷﾚｲ ♂";		
		}
		label.text=birdName;
		refreshLabelText ();
	}

	/// <summary>
	/// After the pop-up tween: save, enter the Capture state back understands, run bird unlock and
	/// trophy checks, and turn on OK.
	/// </summary>
	public void CapturePanelShowed(TweenScale e){
		StartCoroutine(ssc.DataSave());
		ViewState = "Capture";
		(gameObject.GetComponent("UnlockContnroller") as UnlockContnroller).birdUnlockCheck();
		trophyController.checkUnlockBirdTrophy();
		(e.transform.FindChild("OkButton").GetComponent("BoxCollider") as BoxCollider).enabled = true;
		UnityEngine.Object.Destroy(e);
	}

	/// <summary>
	/// Names identified birds in the scene list. The WP is left-padded with a dot character to six
	/// characters, so 120 becomes three dots then 120; deleteUnknown is called for each.
	/// </summary>
	public void refreshLabelText(){
		for(int i=0;i<currentBirds.Length;i++){
			if(currentBirds[i] == null)continue;
			BirdStatus status = (BirdStatus)currentBirds[i].GetComponent("BirdStatus");
			if(bi.birdInventory[(int)status.birdType] > 1){
				string wp = status.wp.ToString();
				while(wp.Length < 6){
					wp = "・" + wp;
				}
				var label = nameLabels[i].GetComponentInChildren(typeof(UILabel))as UILabel;
				label.text = status.birdName + wp + "WP";
				status.deleteUnknown();
			}
		}
	}
	
	//バードキャプチャ表示の終了
	public IEnumerator OnCloseBirdCapture(GameObject e) {

		// Removes the bird copy, taken as the first BirdStatus under the panel.
		UnityEngine.Object.Destroy((e.transform.parent.gameObject.GetComponentInChildren(typeof(BirdStatus)) as BirdStatus).gameObject);

		(e.transform.parent.FindChild("OkButton").GetComponent("BoxCollider") as BoxCollider).enabled = false;
		capturePanel.SetActive (false);

		// The AllBirds trophy at state 3 starts the ending the first time only. The code waits until
		// the tutorial sets the ending value.
		if(trophies[(int)InventoryTrophy.AllBirds] == 3 && gameController.getEnding() == 0){
			StartCoroutine(((TutorialController)this.transform.GetComponent("TutorialController")).StartTutorial("Ending"));
			while(gameController.getEnding() == 0)yield return null;

			bookCreation = true;
			StartCoroutine(destroyBirdBook());
			// The extra birds are the last extraBirdNum preload entries; their feeds are added so
			// the hint covers them, then extraBirdNum becomes 0 and the swipe page limit covers
			// all birds at 8 per page.
			int exLength = preloadBirds.Length;
			for(int ex = exLength - extraBirdNum; ex < exLength; ex ++){
				BirdStatus status = preloadBirds[ex].GetComponent("BirdStatus") as BirdStatus;
				birdFeed[ex] = status.getFeeds();
			}
			setExtraBirdNum(0);
			((OnSwipe)birdBookGrid.GetComponent("OnSwipe")).setMaxPage((int)UnityEngine.Mathf.Ceil((birds.Length-1)/8f));
			StartCoroutine(((SaveSettingController)gameObject.GetComponent("SaveSettingController")).DataSave());
		}

		enabledButtons (true);
		ViewState = "Game";
		Time.timeScale = 1;
	}
	
	//名前ラベルの出力
	public void BirdNameListUpdate (GameObject[] birds, GameObject bird) {
		// Adds a name label for a new bird. The caller's array becomes currentBirds; the label
		// goes to the slot before the first empty one, or slot 5 when all six are filled. Example:
		// birds in slots 0 to 2 put it at index 2, y -46. The label shrinks from 18 to 14 over
		// half a second.
		currentBirds = birds;
		BirdStatus status = bird.GetComponent("BirdStatus") as BirdStatus;
		int cnt;
		int index = 0;
		
		for(cnt = 0; cnt < currentBirds.Length; cnt ++){
			if(currentBirds[cnt] == null){
				index = cnt-1;
				break;
			}else{
				index = 5;
			}
		}
		GameObject nameLabel = Instantiate (Resources.Load ("GUI/NameLabel"), Vector3.zero, Quaternion.identity) as GameObject;
		nameLabel.transform.parent = birdNameList.transform;
		nameLabel.transform.localPosition = new Vector3 (0, nameLabelPos[index], -0.2f);
		nameLabel.transform.localScale = new Vector3 (18, 18, 1);
		nameLabel.name = "NameLabel"+index.ToString();
		nameLabels [index] = nameLabel;
		var label = nameLabel.GetComponentInChildren(typeof(UILabel))as UILabel;
		string wp = status.wp.ToString();
		while(wp.Length < 6){
			wp = "・" + wp;
		}
		if(this.birds[(int)status.birdType] > 1)
			label.text = status.birdName + wp + "WP";
		else
			label.text = "?????" + wp + "WP";
		
		var scale = nameLabel.AddComponent("TweenScale") as TweenScale;
		scale.method = UITweener.Method.Linear;
		scale.duration = 0.5f;
		scale.eventReceiver = gameObject;
		scale.callWhenFinished = "OnIntoView";
		scale.from = new Vector3(18,18,1);
		scale.to = new Vector3(14,14,1);
	}

	public void OnIntoView (TweenScale e) {
	}
	/// <summary>
	/// After a bird leaves, the label of each empty slot is destroyed and each later bird and label
	/// moves up one slot, its label tweening to the new height over 0.3 s.
	/// </summary>
	public void updateBirdNameList(int index){
		bool destroyed = false;
		for(int cnt = 0; cnt < currentBirds.Length; cnt ++){
			if(currentBirds[cnt] == null) {
				UnityEngine.Object.Destroy(nameLabels[cnt]);
				destroyed = true;
			}else if(destroyed){
				if(nameLabels[cnt] == null){
					continue;
				}
				nameLabels[cnt].name = "NameLabel"+(cnt-1).ToString();
				TweenPosition position = nameLabels[cnt].AddComponent("TweenPosition") as TweenPosition;
				position.method = UITweener.Method.Linear;
				position.duration = 0.3f;
				position.from = nameLabels[cnt].transform.localPosition;
				position.to = new Vector3(nameLabels[cnt].transform.localPosition.x,nameLabelPos[cnt-1],nameLabels[cnt].transform.localPosition.z);

				nameLabels[cnt-1] = nameLabels[cnt];
				nameLabels[cnt] = null;

				currentBirds[cnt-1] = currentBirds[cnt];
				currentBirds[cnt] = null;
			}
		}
	}

	public void OnUpdateList (TweenPosition e) {
	}

	/// <summary>
	/// Replaces any earlier position tween; on finishing it calls the method named panel name plus
	/// Showed, so renaming a panel object breaks that link.
	/// </summary>
	public void addPanelPositionTween(GameObject panel, Vector3 fromPos, Vector3 toPos){
		UnityEngine.Object.Destroy(panel.GetComponent("TweenPosition") as TweenPosition);	
		TweenPosition tween = panel.AddComponent("TweenPosition") as TweenPosition;
		tween.duration = 0.2f;
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = panel.name + "Showed";
		tween.from = fromPos;
		tween.to = toPos;
	}

	/// <summary>
	/// Same callback rule; the panel grows from a tenth of its width to full size in 0.1 s.
	/// </summary>
	public void addPanelScaleTween(GameObject panel){
		UnityEngine.Object.Destroy(panel.GetComponent("TweenScale") as TweenScale);
		TweenScale tween = panel.AddComponent("TweenScale") as TweenScale;
		tween.duration = 0.1f;
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = panel.name+"Showed";
		tween.from = new Vector3(0.1f,1,1);
		tween.to = new Vector3(1,1,1);
	}

	public IEnumerator EnterHelp (){
		helpPanel.SetActive(true);
		startPanel.SetActive(false);
		yield return null;
	}

	/// <summary>
	/// Closes help without the curtain and returns to START.
	/// </summary>
	public IEnumerator OnCloseHelp(){
		ViewState = "START";
		helpPanel.SetActive(false);
		startPanel.SetActive(true);
		yield return null;
	}

	/// <summary>
	/// Opens a web search with the detail panel's bird name appended to the query as it is.
	/// </summary>
	public void OnGoogle (GameObject e) {
		var birdName = e.transform.parent.FindChild("BirdName").GetComponent("UILabel") as UILabel;
		Application.OpenURL("http://www.google.co.jp/search?q=" + birdName.text);
	}

	/// <summary>
	/// Share handler: the button's parent name picks the message (a trophy row clone, or the
	/// capture, detail or feed unlock panel), and any other parent leaves it null. The button name
	/// chooses Twitter, which also gets hashtags, or Facebook.
	/// </summary>
	public void OnSNS (GameObject e) {
		string message = null;
		UILabel label = null;
		string parentName =  e.transform.parent.name;
		if(parentName == "TrophyRow(Clone)"){
			label = e.transform.parent.FindChild("Title").GetComponent("UILabel") as UILabel;
			message = "Androidゲーム【とりおっち】で『" + label.text + "』を達成しました。";
		}else if(parentName == "CapturePanel"){
			label = capturePanel.GetComponentInChildren (typeof(UILabel))as UILabel;
			message = "Androidゲーム【とりおっち】で " + label.text + " を観察しました。";
		}else if(parentName == "DetailPanel"){
			label = e.transform.parent.FindChild("BirdName").GetComponent("UILabel") as UILabel;
			UILabel watchCount = e.transform.parent.FindChild("Watch").GetComponent("UILabel") as UILabel;
			message = "Androidゲーム【とりおっち】で " + label.text + " を" + watchCount.text + "羽観察しました。";
		}else if(parentName == "FeedUnlockPanel"){
			GameObject feedIcon = feedUnlockPanel.transform.FindChild("FeedIcon").gameObject;
			UISprite sprite = (UISprite)feedIcon.GetComponent("UISprite");
			message = "Androidゲーム【とりおっち】で " + getFeedItemName(sprite.spriteName) +" を手に入れました。";
		}else{
			print("No Value!");
		}
		if(e.name == "ButtonTwitter")
			OnTwitter(message+" #tori_watch #とりおっち ");
		else
			OnFacebook (message);
	}
	
	public void OnTwitter (string txt) {
		SocialConnector.PostMessage(SocialConnector.ServiceType.Twitter, txt, "http://www.birdapp.example/toriwatch/");
	}

	public void OnFacebook (string txt) {
		Application.OpenURL("https://m.facebook.com/sharer.php?u=http://www.birdapp.example/toriwatch&t="+txt);
	}

	/// <summary>
	/// Maps a feed_ sprite name to its display name; unlisted names get the default.
	/// </summary>
	public string getFeedItemName (string n) {
		switch(n){
		case "feed_NUTS": return "木の実";
		case "feed_INSECT": return "昆虫";
		case "feed_GRAIN": return "穀物";
		case "feed_WORM": return "イモムシ";
		case "feed_SMALL_FISH": return "魚介類";
		case "feed_BUSH": return "草むら";
		case "feed_ROCK": return "岩のオブジェ";
		case "feed_VAT": return "調合トレイ";
		case "feed_MICROPHONE": return "集音機";
		default : return "パンくず";
		}
	}

	/// <summary>
	/// Locks the back and download buttons, shows a progress dialog, waits for the Downloader
	/// coroutine, then enables the dialog's OK; OnCloseDownloadDialog unlocks the rest.
	/// </summary>
	public IEnumerator DownloadWallpaper (GameObject e) {
		GameObject back = wallpaper.transform.FindChild("BackButton").gameObject;
		back.GetComponent<BoxCollider>().enabled = false;
		e.GetComponent<BoxCollider>().enabled = false;
		GameObject dialog = wallpaper.transform.FindChild("Dialog").gameObject;
		dialog.SetActive(true);
		UILabel dialogText = (UILabel)dialog.transform.GetComponentInChildren (typeof(UILabel));
		print(dialogText);
		dialogText.text="ダウンロードしています";
		yield return StartCoroutine(Downloader.Download("http://www.birdapp.example/wallpaper.jpg"));
		print("End");
		dialogText.text = "ダウンロード完了\n/sdcard/com.lorlelin.toriwatch";
		GameObject okButton = dialog.transform.FindChild("okButton").gameObject;
		okButton.GetComponent<BoxCollider>().enabled = true;
		okButton.SetActive(false);
		okButton.SetActive(true);
	}

	public void OnCloseDownloadDialog (GameObject e) {
		UILabel dialogText = (UILabel)e.transform.parent.GetComponentInChildren (typeof(UILabel));
		dialogText.text = string.Empty;
		e.transform.parent.gameObject.SetActive(false);
		wallpaper.transform.FindChild ("BackButton").GetComponent<BoxCollider>().enabled = true;
		wallpaper.transform.FindChild ("DownloadButton").GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Set through setUpdateExplain; UpdateInfo shows the update tutorial when it is true.
	/// </summary>
	private bool updateExp;
	/// <summary>
	/// Seconds since the saved datetime, set in Start and zeroed by EnterGame.
	/// </summary>
	private long diff;
	public float delta;
	public void setUpdateExplain(bool b){
		updateExp = b;
	}
	/// <summary>
	/// Starts the Update1.2.0 tutorial if requested, clears the request and stores 120 under
	/// updateExp.
	/// </summary>
	public void UpdateInfo(){
		if(updateExp)StartCoroutine(((TutorialController)this.transform.GetComponent("TutorialController")).StartTutorial("Update1.2.0"));
		updateExp = false;
		PlayerPrefs.SetInt("updateExp", 120);
	}
}
