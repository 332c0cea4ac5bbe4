// Builds in code the scene the game's scripts look up (what the Unity editor's scene file held):
// the GameController object and its components, the world (perches, scenery, spawn and fly-away
// points), the two cameras and the NGUI interface, with every public field wired; and registers
// the non-bird assets at their Resources paths. Bird prefabs are registered by BirdPrefabs.cs.
using UnityEngine;

public static class Scene
{
	static GameObject gc;

	public static void Build()
	{
		// The project's layer collision matrix: birds in flight (10) or on a special flight such
		// as a hunter's dive (15) pass through the trigger spheres of birds on the ground (9), and
		// those two and birds flying away (13) pass through one another; a hunter touches its prey
		// once it lands (Landing puts it on 9).
		Physics.IgnoreLayerCollision(9, 10);
		Physics.IgnoreLayerCollision(9, 15);
		Physics.IgnoreLayerCollision(10, 10);
		Physics.IgnoreLayerCollision(10, 13);
		Physics.IgnoreLayerCollision(10, 15);
		Physics.IgnoreLayerCollision(13, 15);
		// World camera first (Camera.main, allCameras[0]), looking along +z at the perches; then
		// the UI camera (allCameras[1]), orthographic, in a UI root far off to the side whose
		// scale (NGUI's 2/height) makes its children's units pixels. Panels are the root's children.
		GameObject worldCam = Go("Main Camera", null, 0, 2.5f, -10);
		worldCam.tag = "MainCamera";
		worldCam.AddComponent<Camera>().fieldOfView = 60;
		GameObject ui = Go("UI Root", null, 1000, 0, 0);
		ui.transform.localScale = Vector3.one * (2f / Screen.height);
		Camera uiCam = Go("UICamera", ui, 0, 0, -400).AddComponent<Camera>();
		uiCam.orthographic = true;
		uiCam.orthographicSize = 1;

		// Components in this order give the start order the scripts need: GameController
		// (birdPreLoad) before ViewController (bookPages); BirdFactory is disabled in
		// GameController.Awake and starts when EnterGame enables it.
		gc = new GameObject("GameController");
		gc.tag = "GameController";
		gc.AddComponent<BirdInventory>();
		gc.AddComponent<FeedInventory>();
		gc.AddComponent<ItemInventory>();
		gc.AddComponent<TrophyInventory>();
		GameController game = gc.AddComponent<GameController>();
		BirdFactory factory = gc.AddComponent<BirdFactory>();
		ViewController vc = gc.AddComponent<ViewController>();
		TrophyController trophies = gc.AddComponent<TrophyController>();
		ItemController items = gc.AddComponent<ItemController>();
		gc.AddComponent<BirdDetail>();
		gc.AddComponent<SaveSettingController>();
		gc.AddComponent<UnlockContnroller>();
		TutorialController tc = gc.AddComponent<TutorialController>();
		OnShakeEvent shake = gc.AddComponent<OnShakeEvent>();
		OnTouchEvent touch = gc.AddComponent<OnTouchEvent>();
		gc.AddComponent<BundleVersion>().version = "1.2.0";
		SoundController sound = gc.AddComponent<SoundController>();
		OptionController oc = gc.AddComponent<OptionController>();

		GameObject sounds = Go("Sounds", null);
		sound.trophyAchieveSE = Source(sounds, "TrophyAchieveSE");
		sound.captureSE = Source(sounds, "CaptureSE");
		sound.okeySE = Source(sounds, "OkeySE");

		// ---- World. Birds' shadows go under the Birds folder's parent (GameStage).
		GameObject stage = Go("GameStage", null);
		GameObject birds = Go("Birds", stage);
		GameObject butterflies = Go("Butterfly", stage); // ButterflyController expires those under "Butterfly"
		GameObject ground = Tag(Go("Ground", stage), "Ground");
		// Just wider than where birds walk: one that slides off it (a landing gone long) falls
		// below -1.5 and is removed, as the scripts do with fallen birds.
		Box(ground, new Vector3(0, -0.5f, 0.5f), new Vector3(14, 1, 11), false);

		// Branch perches: bt0/bt1 on the higher branch (y > 4.2), bt2..bt5 side by side (the
		// neighbour pairs the white-eye checks), bt6/bt7 on the rock, off until it is bought.
		GameObject higher = Tag(Go("HigherBranch", stage), "HigherBranch");
		GameObject branch = Tag(Go("Branch", stage), "Branch");
		GameObject rock = Tag(Go("Rock", stage), "Rock");
		Vector3[] btPos = { V(-1.2f, 4.6f, 2.5f), V(1.2f, 4.6f, 2.5f), V(-2.1f, 3, 1), V(-0.7f, 3, 1), V(0.7f, 3, 1), V(2.1f, 3, 1), V(-1.9f, 1.2f, -1), V(-1.1f, 1.2f, -1.3f) };
		GameObject[] bt = new GameObject[8];
		for (int i = 0; i < 8; i++) bt[i] = Target("bt" + i, i < 2 ? higher : i < 6 ? branch : rock, "BranchTarget", btPos[i], true);
		Off(bt[6]); Off(bt[7]);
		// Ground spots on the ground collider, kept out from under the branch perches; gt4 is the
		// tutorial bird's, gt9 the bush's (off until the bush is bought).
		Vector3[] gtPos = { V(-1.8f, 0.2f, 0.2f), V(-0.6f, 0.2f, 0.3f), V(0.6f, 0.2f, 0.3f), V(1.8f, 0.2f, 0.2f), V(0, 0.2f, -0.8f), V(-0.3f, 0.2f, -1.9f), V(0.5f, 0.2f, -1.8f), V(-2, 0.2f, 1.9f), V(2, 0.2f, 1.9f), V(-2.6f, 0.2f, 1.5f) };
		GameObject[] gt = new GameObject[10];
		for (int i = 0; i < 10; i++) gt[i] = Target("gt" + i, ground, "GroundTarget", gtPos[i], false);
		Off(gt[9]);
		// Hover points in open air above their perches (so the flights there climb): trunks
		// (Sitta reads [0] as the upper one), food spots for the crest and the tit.
		Tag(Go("TrunkTarget0", stage, 0, 5.1f, 2), "TrunkTarget");
		Tag(Go("TrunkTarget1", stage, 0, 3.6f, 1.2f), "TrunkTarget");
		Tag(Go("EatTarget0", stage, 0.4f, 5, 2.9f), "EatTarget");
		Tag(Go("EatTarget1", stage, 1.4f, 3.5f, 0.9f), "EatTarget");
		Tag(Go("DiveTarget", stage, 1.5f, 0.3f, -1), "DiveTarget");
		Go("DiveSplash", stage, 1.5f, 0.3f, -1).AddComponent<ParticleSystem>();
		GameObject[] spawn = { Go("SpawnPoint0", stage, -14, 5, 2), Go("SpawnPoint1", stage, 14, 5, 2) };
		GameObject[] flyAway = { Go("FlyAwayPoint0", stage, -12, 6, 3), Go("FlyAwayPoint1", stage, 12, 6, 3) };

		GameObject pond = Shape(Go("Pond", stage, 1.5f, 0.01f, -1), false);
		pond.AddComponent<Animation>().AddClip(new AnimationClip { name = "WaterAnimation" }, "WaterAnimation");
		pond.AddComponent<AnimSpeed>();
		Shape(Go("Tree", stage, 0, 0, 1.8f), true);
		GameObject scenery = Shape(Go("Scenery", stage), true);
		GameObject bush = Shape(Go("BushMesh", stage, -2.8f, 0, 1.6f), false);
		GameObject rockMesh = Shape(Go("RockMesh", stage, -1.5f, 0, -1.1f), false);

		// ---- Interface.
		Add<BlackOutPanel>(Sprite("BlackOut", ui, "black"));

		GameObject startPanel = Off(Go("StartPanel", ui));
		Add<FillBackGround>(Sprite("Background", startPanel, "title_bg"));
		Btn("StartButton", startPanel, "OnViewChange", 0, -150);
		Btn("HelpButton", startPanel, "OnViewChange", 0, -230);
		GameObject versionLabel = Label("VersionLabel", startPanel, "", 0, -370).gameObject;

		GameObject helpPanel = Off(Go("HelpPanel", ui));
		Btn("BackTitleButton", helpPanel, "OnViewChange", 0, -350);
		UILabel helpText = Label("HelpMessage", helpPanel, "", 0, 50);
		helpText.gameObject.AddComponent<HelpMessage>().help = helpText;

		// The feed dialog's trays come before the HUD's of the same names, so a look-up by name
		// finds the dialog's while it is open. Trays: a collider (off = locked), Background first.
		GameObject feedDialog = Off(Go("FeedDialogPanel", ui, 0, 0, -1));
		Label("Cost", feedDialog, "0", 60, -80);
		GameObject[] dialogTrays = new GameObject[3];
		for (int i = 0; i < 3; i++) dialogTrays[i] = Btn("Feed0" + (i + 1) + "Button", feedDialog, "OnOpenFeed", -110 + 110 * i, 20, gc, i == 0, "feed_EMPTY");
		Btn("OkButton", feedDialog, "OnCalcFeed", 60, -150);
		Btn("CloseFeedDialogButton", feedDialog, "OnCloseFeedDialog", 190, 150);
		GameObject feedInfo = Off(Go("FeedInfoPanel", feedDialog, 0, -230));
		Label("Label", feedInfo, "");
		Sprite("Background", feedInfo, "feed_info"); // the hint is a fixed picture: show lists it while it is on

		GameObject hudPanel = Go("HUDPanel", ui); // stays on: the "!" and "?" icons go under its parent
		GameObject hud = Off(Go("HUD", hudPanel));
		GameObject bookButton = Btn("BookButton", hud, "OnViewChange", -190, -360);
		GameObject trophyButton = Btn("TrophyButton", hud, "OnViewChange", -110, -360);
		GameObject shopButton = Btn("ItemShopButton", hud, "OnViewChange", -30, -360);
		GameObject mixButton = Btn("MixButton", hud, "OnActiveFeedDialog", 190, -290);
		GameObject optionButton = Btn("OptionButton", hud, "OnActiveOptionPanel", -205, 365);
		GameObject completeButton = Off(Btn("CompleteButton", hud, "OnViewChange", 190, 250));
		GameObject[] hudTrays = new GameObject[3];
		for (int i = 0; i < 3; i++) hudTrays[i] = Btn("Feed0" + (i + 1) + "Button", hud, "OnOpenFeed", 70 + 55 * i, -360, gc, i == 0, "feed_s_EMPTY");
		GameObject watchPoint = Go("WatchPoint", hud); // wpCounter's parent: GameController tweens its scale
		WidgetPos wpPos = watchPoint.AddComponent<WidgetPos>();
		wpPos.xScale = 120; wpPos.yScale = 30; wpPos.xOffset = 40; wpPos.horizontalPos = HorizontalPos.Left; wpPos.verticalPos = VerticalPos.Top;
		Transform wpCounter = Label("WPCounter", watchPoint, "0").transform;
		GameObject gauge = Go("FeedGauge", hud, -120, 345);
		Sprite("Frame", gauge, "gauge_frame");
		Transform feedBar = Sprite("FeedBar", gauge, "gauge_bar", -50, 0).transform;
		feedBar.localScale = new Vector3(100, 10, 1); // x is the full gauge, read by GameController.Start
		GameObject nameList = Go("BirdNameList", hud);
		WidgetPos listPos = nameList.AddComponent<WidgetPos>();
		listPos.xScale = 180; listPos.yScale = 20; listPos.horizontalPos = HorizontalPos.Right; listPos.verticalPos = VerticalPos.Top;

		GameObject feedPanel = Off(Go("FeedPanel", ui, 0, 0, -1.5f));
		int[] costs = { 0, 0, 20, 10, 50, 100, 30, 200 }; // BIRD_CAKE..SMALL_FISH; bread is free
		for (int i = 0; i < costs.Length; i++)
		{
			InventoryFeed type = (InventoryFeed)(i + 1);
			GameObject icon = Btn(type.ToString(), feedPanel, "OnSetFeed", -120 + 120 * (i % 3), 200 - 130 * (i / 3), gc, true, "feed_" + type);
			FeedStatus status = icon.AddComponent<FeedStatus>();
			status.feedType = type;
			status.cost = costs[i];
			status.feedLock = Sprite("FeedLock", icon, "feed_lock").GetComponent<UISprite>();
			Label("Label", icon, "", 0, -45);
		}
		BoxCollider empty = Col(Btn("EMPTY", feedPanel, "OnSetFeed", 120, -190, gc, true, "feed_EMPTY"));
		Btn("CloseFeedButton", feedPanel, "OnCloseFeed", 190, 330);

		GameObject feedUnlock = Off(Go("FeedUnlockPanel", ui, 0, 0, -2));
		Sprite("FeedIcon", feedUnlock, "feed_NUTS", 0, 60);
		Label("Label", feedUnlock, "", 0, -20);
		Btn("OkButton", feedUnlock, "OnCloseFeedUnlock", 0, -100, gc, false); // on once shown
		BoxCollider[] sns = new BoxCollider[6];
		Sns(feedUnlock, sns, 0, -170);

		GameObject capture = Off(Go("CapturePanel", ui, 0, 0, -2));
		Label("BirdName", capture, "", 0, 150); // the panel's first UILabel: the bird's name
		Btn("OkButton", capture, "OnCloseBirdCapture", 0, -150, gc, false);
		Sns(capture, sns, 2, -220);

		GameObject birdBook = Off(Go("BirdBook", ui));
		Btn("BackButton", birdBook, "OnViewChange", -190, -360); // the book's first BoxCollider
		UILabel bookRate = Label("BookCompRate", birdBook, "0%", 180, 350);
		GameObject indicator = Go("Indicator", birdBook, 0, 295);
		GameObject bookRoot = Go("BookRoot", birdBook);
		GameObject bookGrid = Go("BirdBookGrid", bookRoot);
		OnSwipe swipe = bookGrid.AddComponent<OnSwipe>();
		swipe.gameController = gc;
		swipe.indicator = indicator;
		swipe.buttonRight = Btn("ButtonRight", birdBook, "OnClickRightButton", 210, 0, bookGrid);
		swipe.buttonLeft = Off(Btn("ButtonLeft", birdBook, "OnClickLeftButton", -210, 0, bookGrid));

		GameObject detail = Off(Go("DetailPanel", ui, 0, 0, -3));
		string[] detailLabels = { "BirdName", "SciName", "Explain", "Feed", "Watch", "WP", "Season" };
		for (int i = 0; i < detailLabels.Length; i++) Label(detailLabels[i], detail, "", 0, 20 - 40 * i);
		Sprite("RareIcon", detail, "icon_rare_1", 150, 20);
		Btn("GoogleButton", detail, "OnGoogle", 150, -60);
		Sns(detail, sns, 4, -300);
		Btn("CloseDetailButton", detail, "OnCloseDetail", 190, 350);

		GameObject trophyPanel = Off(Go("TrophyPanel", ui));
		Btn("BackButton", trophyPanel, "OnViewChange", -190, -360);
		UILabel trophyRate = Label("TrophyCompRate", trophyPanel, "0%", 180, 350);
		GameObject trophyGrid = Go("TrophyGrid", trophyPanel, 0, 300);
		GameObject achieve = Off(Go("TrophyAchievePanel", ui, 0, 300));
		UILabel achieveLabel = Label("Label", achieve, "");

		GameObject shopPanel = Off(Go("ItemShopPanel", ui));
		Btn("BackButton", shopPanel, "OnViewChange", -190, -360);
		Off(Label("hFEED", shopPanel, "材料").gameObject); // headers: moved into the grid when shown
		Off(Label("hITEM", shopPanel, "観察アイテム").gameObject);
		Off(Label("hSCENERY", shopPanel, "設置オブジェ").gameObject);
		Add<WidgetResize>(Sprite("ListBackground", shopPanel, "list_bg"));
		GameObject shopGrid = Go("ItemShopGrid", shopPanel, 0, 300);

		GameObject autoWatch = Off(Go("AutoWatchPanel", ui, 0, 0, -2));
		GameObject autoGrid = Go("AutoWatchGrid", autoWatch, 0, 250);
		Btn("CloseAutoWatchButton", autoWatch, "OnCloseAutoWatch", 0, -350);

		GameObject quitPanel = Off(Go("GameQuitPanel", ui, 0, 0, -3));
		Label("Label", quitPanel, "", 0, 50);
		Btn("OkButton", quitPanel, "OnGameQuit", -70, -50, gc, false);
		Btn("CancelButton", quitPanel, "OnCloseQuitPanel", 70, -50);

		// Its own parent: opening it from CheckWallpaper makes that parent the "clicked panel".
		GameObject wallpaper = Off(Go("Wallpaper", Go("WallpaperRoot", ui)));
		Sprite("Image", wallpaper, "wallpaper");
		Btn("BackButton", wallpaper, "OnViewChange", -190, -360);
		Btn("DownloadButton", wallpaper, "DownloadWallpaper", 150, -360);
		GameObject wallDialog = Off(Go("Dialog", wallpaper, 0, 0, -1));
		Label("Label", wallDialog, ""); // before okButton: the dialog's first UILabel
		Btn("okButton", wallDialog, "OnCloseDownloadDialog", 0, -60, gc, false);

		GameObject optionPanel = Off(Go("OptionPanel", ui, 0, 0, -3));
		GameObject seOn = Btn("SeOnButton", optionPanel, "SoundOn", 40, 80), seOff = Btn("SeOffButton", optionPanel, "SoundOff", 160, 80);
		GameObject seCheck = Sprite("SeCheck", optionPanel, "check", 0, 80);
		GameObject ubmOn = Btn("UnidentifiedOnButton", optionPanel, "UnidentifyOn", 40, -20), ubmOff = Btn("UnidentifiedOffButton", optionPanel, "UnidentifyOff", 160, -20);
		GameObject ubmCheck = Sprite("UbmCheck", optionPanel, "check", 0, -20);
		GameObject optionOk = Btn("OptionOkButton", optionPanel, "OnSetOption", -70, -150, gc, false);
		GameObject optionClose = Btn("OptionCloseButton", optionPanel, "OnCloseOption", 70, -150, gc, false);

		GameObject tutorial = Off(Go("TutorialPanel", ui, 0, 0, -4));
		GameObject speech = Label("SpeechLabel", tutorial, "", 0, -280).gameObject;
		GameObject next = Btn("NextButton", tutorial, "Speech", 0, -250);
		GameObject shakeIcon = Off(Sprite("Shake", tutorial, "icon_shake", 0, 100));
		GameObject arrow = Off(Sprite("Arrow", ui, "arrow")); // a sibling of the tutorial panel

		GameObject curtain = Go("Curtain", ui, 0, 0, -10); // the fade: TweenAlpha on it, sprite below
		GameObject black = Sprite("Sprite", curtain, "black");
		black.GetComponent<UISprite>().alpha = 0;
		Add<FillBackGround>(black);

		// ---- Wiring of the public fields.
		vc.curtain = curtain; vc.hud = hud; vc.startPanel = startPanel; vc.helpPanel = helpPanel;
		vc.feedPanel = feedPanel; vc.feedUnlockPanel = feedUnlock; vc.feedDialogPanel = feedDialog; vc.feedInfoPanel = feedInfo;
		vc.detailPanel = detail; vc.birdBook = birdBook; vc.birdBookRoot = bookRoot; vc.birdBookGrid = bookGrid;
		vc.indicator = indicator; vc.bookCompRate = bookRate.gameObject; vc.capturePanel = capture;
		vc.trophyPanel = trophyPanel; vc.trophyGrid = trophyGrid; vc.trophyCompRate = trophyRate.gameObject;
		vc.trophyAchievePanel = achieve; vc.trophyAchievePanelLabel = achieveLabel;
		vc.itemShopPanel = shopPanel; vc.itemShopGrid = shopGrid; vc.autoWatchPanel = autoWatch; vc.autoWatchGrid = autoGrid;
		vc.gameQuitPanel = quitPanel; vc.wallpaper = wallpaper; vc.versionLabel = versionLabel; vc.birdNameList = nameList;
		vc.gameStage = stage; vc.sceneryObjects = new GameObject[] { pond }; vc.completeButton = completeButton;
		vc.feedButton = hudTrays; vc.feedDialogButtons = dialogTrays; vc.empty = empty;
		vc.guiButtons = new BoxCollider[] { Col(bookButton), Col(trophyButton), Col(shopButton), Col(mixButton), Col(optionButton), Col(hudTrays[0]), Col(hudTrays[1]) };

		game.feedBar = feedBar; game.wpCounter = wpCounter; game.butterflyFolder = butterflies;
		factory.spawnPoint = spawn; factory.birdsFolder = birds;
		trophies.birdFolder = birds;
		items.birdFolder = birds; items.scenery = scenery;
		items.bushMesh = bush.GetComponent<MeshFilter>(); items.rockMesh = rockMesh.GetComponent<MeshFilter>();
		items.branchTarget6 = bt[6]; items.branchTarget7 = bt[7]; items.groundTarget9 = gt[9];
		shake.flyAwayPos = flyAway; touch.flyAwayPos = flyAway; touch.viewController = vc;

		oc.optionButton = optionButton; oc.optionPanel = optionPanel; oc.okButton = Col(optionOk); oc.closeButton = Col(optionClose);
		oc.seOnButton = Col(seOn); oc.seOffButton = Col(seOff); oc.seCheck = seCheck;
		oc.unidentifiedOn = Col(ubmOn); oc.unidentifiedOff = Col(ubmOff); oc.ubmCheck = ubmCheck; oc.birdsFolder = birds;

		tc.tutorialPanel = tutorial; tc.speechLabel = speech; tc.nextButton = Col(next); tc.arrow = arrow; tc.shake = shakeIcon;
		tc.birdBookButton = Col(bookButton); tc.trophyButton = Col(trophyButton); tc.itemShopButton = Col(shopButton);
		tc.mixButton = Col(mixButton); tc.optionButton = Col(optionButton);
		tc.feedButton = Col(dialogTrays[0]); // enabled by FeedExp once the dialog is open
		tc.snsButtons = sns; tc.birdsFolder = birds; tc.spawnPoint = spawn[1];

		Engine.MakingAssets = true;
		try { Assets(); }
		finally { Engine.MakingAssets = false; }
	}

	/// <summary>Prefabs and textures at the Resources paths the scripts load (birds aside).</summary>
	static void Assets()
	{
		Resources.Add("Birds/blackout", new Texture2D(1, 1) { name = "blackout" }); // copies are "blackout(Clone)"
		Resources.Add("Shadow/DropShadow", Shape(Go("DropShadow", null), true));

		GameObject butterfly = Go("ButterflyPrefab", null);
		butterfly.AddComponent<ButterflyController>();
		CharacterController body = butterfly.AddComponent<CharacterController>();
		body.radius = 0.1f; body.height = 0.2f; body.center = new Vector3(0, 0.1f, 0);
		butterfly.AddComponent<Animation>().AddClip(new AnimationClip { name = "Fly" }, "Fly");
		Resources.Add("Others/ButterflyPrefab", butterfly);

		foreach (string p in new[] { "OnpuPrefab2", "OnpuPrefab3", "SaezuriPrefab", "ScreamPrefab", "UmePrefab", "PeckPrefab", "DrummingPrefab", "FeatherPrefab", "ThreeLightsPrefab" })
		{
			GameObject particle = Go(p, null);
			particle.AddComponent<ParticleSystem>();
			Resources.Add("Particle/" + p, particle);
		}

		GameObject exc = Sprite("IconExc", null, "icon_exc");
		exc.AddComponent<IconExcStatus>();
		Resources.Add("GUI/IconExc", exc);
		GameObject unknown = Sprite("IconUnknown", null, "icon_unknown");
		unknown.AddComponent<IconUnknownStatus>();
		Resources.Add("GUI/IconUnknown", unknown);

		GameObject nameLabel = Go("NameLabel", null);
		Label("Label", nameLabel, "");
		Resources.Add("GUI/NameLabel", nameLabel);
		GameObject page = Go("BookPage", null);
		page.AddComponent<UIButtonMessage>();
		Resources.Add("GUI/BookPage", page);
		GameObject indicate = Btn("IndicateButton", null, "OnClickIndicator", 0, 0, null, true, "indicator");
		Label("Label", indicate, "");
		Resources.Add("GUI/IndicateButton", indicate);
		Resources.Add("GUI/BirdThumbBG", Sprite("BirdThumbBG", null, "thumb_bg"));
		Resources.Add("GUI/BirdLabel", Label("BirdLabel", null, "").gameObject);
		Resources.Add("GUI/IconNew", Sprite("IconNew", null, "icon_new"));

		GameObject trophyRow = Go("TrophyRow", null);
		Sprite("Background", trophyRow, "gray_round_bg");
		Label("Num", trophyRow, "", -180, 0);
		Label("Title", trophyRow, "", 0, 15);
		Label("Act", trophyRow, "", 0, -15);
		Off(Sprite("Checked", trophyRow, "check", 180, 0));
		Off(Btn("ButtonFacebook", trophyRow, "OnSNS", 130, -20, null));
		Off(Btn("ButtonTwitter", trophyRow, "OnSNS", 180, -20, null));
		Resources.Add("GUI/TrophyRow", trophyRow);

		GameObject itemRow = Go("ItemRow", null);
		Sprite("ItemIcon", itemRow, "item_", -180, 0);
		Sprite("LockIcon", itemRow, "lock", -180, 0);
		Label("ItemExp", itemRow, "", 0, 10);
		Label("ItemCost", itemRow, "0", 0, -15);
		Btn("PurchaseButton", itemRow, "purchaseItem", 170, 0, null, true, "btn_purchase");
		Resources.Add("GUI/ItemRow", itemRow);

		GameObject autoRow = Go("AutoWatchRow", null);
		for (int i = 0; i < 2; i++)
		{
			float x = -110 + 220 * i;
			Sprite("Background_" + i, autoRow, "white_round_bg", x, 0);
			Sprite("BirdBG_" + i, autoRow, "thumb_bg", x, 20);
			Label("BirdName_" + i, autoRow, "", x, -40);
			Label("BirdPoint_" + i, autoRow, "", x - 10, -60);
			Label("WP_" + i, autoRow, "WP", x + 40, -60);
		}
		Resources.Add("GUI/AutoWatchRow", autoRow);
	}

	// ---- Small builders.

	static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

	static GameObject Go(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static GameObject Off(GameObject g) { g.SetActive(false); return g; }
	static GameObject Tag(GameObject g, string tag) { g.tag = tag; return g; }
	static void Add<T>(GameObject g) where T : Component { g.AddComponent<T>(); }
	static BoxCollider Col(GameObject g) { return g.GetComponent<BoxCollider>(); }

	static BoxCollider Box(GameObject g, Vector3 center, Vector3 size, bool trigger)
	{
		BoxCollider b = g.AddComponent<BoxCollider>();
		b.center = center; b.size = size; b.isTrigger = trigger;
		return b;
	}

	/// <summary>
	/// A perch marker: birds fly to it and, within 0.3, drop onto the solid top 0.2 below it (a
	/// perch box of its own, or the ground). The box is small so that a bird leaving it downwards
	/// slides little before it drops, and so still passes close to its next spot. A thin trigger
	/// at that top tells a landing bird which spot it is on (white-eye); it sits at foot height,
	/// clear of taps on the body.
	/// </summary>
	static GameObject Target(string name, GameObject parent, string tag, Vector3 pos, bool perch)
	{
		GameObject t = Tag(Go(name, parent, pos.x, pos.y, pos.z), tag);
		Box(t, new Vector3(0, -0.2f, 0), new Vector3(0.5f, 0.06f, 0.5f), true);
		if (perch) Box(Go("Perch", t, 0, -0.25f, 0), Vector3.zero, new Vector3(0.5f, 0.1f, 0.5f), false);
		return t;
	}

	static GameObject Shape(GameObject g, bool visible)
	{
		g.AddComponent<MeshFilter>().mesh = new Mesh { name = g.name };
		MeshRenderer r = g.AddComponent<MeshRenderer>();
		r.material = new Material { name = g.name };
		r.enabled = visible;
		return g;
	}

	static AudioSource Source(GameObject parent, string name)
	{
		AudioSource s = Go(name, parent).AddComponent<AudioSource>();
		s.clip = new AudioClip { name = name };
		return s;
	}

	static UILabel Label(string name, GameObject parent, string text, float x = 0, float y = 0)
	{
		UILabel l = Go(name, parent, x, y).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	static GameObject Sprite(string name, GameObject parent, string sprite, float x = 0, float y = 0)
	{
		GameObject g = Go(name, parent, x, y);
		g.AddComponent<UISprite>().spriteName = sprite;
		return g;
	}

	static GameObject Btn(string name, GameObject parent, string function, float x, float y) { return Btn(name, parent, function, x, y, gc); }

	/// <summary>An NGUI button: collider (on or off), UIButton, a UIButtonMessage sending function
	/// to target (its own object when null), and a Background sprite as its first child.</summary>
	static GameObject Btn(string name, GameObject parent, string function, float x, float y, GameObject target, bool on = true, string sprite = null)
	{
		GameObject b = Go(name, parent, x, y);
		Box(b, Vector3.zero, new Vector3(70, 50, 1), false).enabled = on;
		b.AddComponent<UIButton>();
		UIButtonMessage m = b.AddComponent<UIButtonMessage>();
		m.target = target; m.functionName = function;
		Sprite("Background", b, sprite ?? "btn_" + name);
		return b;
	}

	/// <summary>The Facebook and Twitter buttons of a panel (OnSNS reads the panel's name).</summary>
	static void Sns(GameObject panel, BoxCollider[] into, int at, float y)
	{
		into[at] = Col(Btn("ButtonFacebook", panel, "OnSNS", -60, y));
		into[at + 1] = Col(Btn("ButtonTwitter", panel, "OnSNS", 60, y));
	}
}
