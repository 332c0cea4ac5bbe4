/*
 * Each test starts a game, plays it through commands and then checks view state, time scale,
 * volume, saved prefs, scene objects and the log. Fed seeds bread crumbs on tray 0 with a full
 * gauge so birds arrive during long waits, and the small helpers query the live scene on every
 * call rather than caching it. Progress packs the saved state into one string so a restart can be
 * compared with a single equality.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 10, 11, 12, 15, 16, 18, 20, 21, 23: options, save and load, away summary, help,
/// back key, update notice, sounds, ads and layout, each driven from the start like a player.</summary>
public class LifeJobsTests
{
	/// <summary>
	/// A fed tray with a full gauge is what lets birds spawn, so tests that need birds start from
	/// these four strings.
	/// </summary>
	static readonly string[] Fed = { "currentFeed_0", "BREAD_CRUMB", "feedGage", "100" };

	static ViewController View { get { return Play.Get<ViewController>(); } }
	static GameController Game { get { return Play.Get<GameController>(); } }
	/// <summary>
	/// FindGameObjectsWithTag returns only active objects, so destroyed or inactive birds are not
	/// counted.
	/// </summary>
	static GameObject[] Birds { get { return GameObject.FindGameObjectsWithTag("Bird"); } }
	/// <summary>
	/// Instantiated icons carry the (Clone) suffix, so callers pass that full name.
	/// </summary>
	static int Shown(string name) { return Engine.Objects.Count(g => g.name == name); }

	[Fact]
	public void OptionsPauseApplyOnOkToTheBirdsPresentAndSaveWhileCloseDiscards()
	{
		Play.StartInGame(Fed);
		Play.Run("wait 1", "click StartButton", "wait 20", "click OptionButton", "wait 1");
		Assert.Equal("Option", View.getViewState());
		// Opening options pauses the game while birds stay present.
		Assert.Equal(0, Time.timeScale);
		Assert.NotEmpty(Birds);
		Assert.Equal(0, Shown("IconUnknown(Clone)"));

		// OK applies both changes: sound muted, time resumed, one unknown mark per bird present,
		// and both choices saved.
		Play.Run("click SeOffButton", "click UnidentifiedOnButton", "click OptionOkButton");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(Birds.Length, Shown("IconUnknown(Clone)"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("option_mute", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("option_ubm", -1));

		// Close discards the new choices, so volume and saved prefs keep the values from the
		// earlier OK.
		Play.Run("click OptionButton", "wait 1", "click SeOnButton", "click UnidentifiedOffButton", "click OptionCloseButton");
		Assert.Equal("Game", View.getViewState());
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(0f, PlayerPrefs.GetFloat("option_mute", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("option_ubm", -1));

		// Marks saved off stay off through an OK that changes nothing.
		Play.Run("click OptionButton", "wait 1", "click UnidentifiedOffButton", "click OptionOkButton", "wait 1");
		Play.Run("click OptionButton", "wait 1", "click OptionOkButton", "wait 1");
		Assert.Equal(0, PlayerPrefs.GetInt("option_ubm", -1));
		Assert.Equal(0, Shown("IconUnknown(Clone)"));
	}

	/// <summary>
	/// Joins inventories, sighting counts, points, gauge, trays, tutorial and ending flags, the cap
	/// and the shown counter into one string, so one comparison covers them all.
	/// </summary>
	static string Progress()
	{
		GameObject gc = GameObject.Find("GameController");
		BirdInventory bi = gc.GetComponent<BirdInventory>();
		return string.Join(" ", new object[] {
			string.Join(",", bi.birdInventory), string.Join(",", bi.birdCount), string.Join(",", gc.GetComponent<FeedInventory>().feedInventory),
			string.Join(",", gc.GetComponent<ItemInventory>().itemInventory), string.Join(",", gc.GetComponent<TrophyInventory>().trophyInventory),
			Game.getWatchPoint(), Game.getTotalWatchPoint(), Game.getTotalBird(), Game.getFeedCount(), string.Join(",", Game.getCurrentFeed()),
			Game.getTutorial(), Game.getEnding(), gc.GetComponent<BirdFactory>().getMaxBirdCount(), Game.wpCounter.GetComponent<UILabel>().text });
	}

	[Fact]
	public void CaptureAndPauseSaveTheProgressThatARestartShows()
	{
		Play.StartInGame(Fed.Concat(new[] { "item_BUSH", "2" }).ToArray());
		Play.Run("wait 1", "click StartButton", "wait 20");
		// Tapping the first bird present opens the capture view.
		Play.Run("tap " + Birds[0].name, "wait 1");
		Assert.Equal("Capture", View.getViewState());
		// The capture OK and the pause both come before the snapshot, which the restart must
		// reproduce.
		Play.Run("click CapturePanel/OkButton", "wait 3", "pause");
		string saved = Progress();
		Assert.Contains(",2,", saved);

		Play.Restart();
		Play.Run("wait 1");
		Assert.Equal(saved, Progress());
		Assert.True(PlayerPrefs.HasKey("datetime"));
		// The bought bush gives a cap of 5, saved under maxBird.
		Assert.Equal(5, PlayerPrefs.GetInt("maxBird"));
	}

	[Fact]
	public void AwaySummaryDrawsSightingsForTheTimeAwayAndCloseResumes()
	{
		// 1000 s away with a full gauge: 10 sightings; the cap of 4 live, 6 in three summary rows.
		string away = (DateTime.Now.Ticks - 1000 * TimeSpan.TicksPerSecond).ToString();
		Play.StartInGame(Fed.Concat(new[] { "maxBird", "4", "datetime", away }).ToArray());
		Play.Run("wait 1", "click StartButton", "wait 2");
		Assert.Equal("AutoWatch", View.getViewState());
		Assert.Equal(0, Time.timeScale);
		// The cap of 4 keeps four birds live; the other six sightings fill three summary rows, two
		// per row.
		Assert.Equal(4, Birds.Length);
		Assert.Equal(3, View.autoWatchGrid.transform.childCount);
		UILabel[] points = View.autoWatchGrid.GetComponentsInChildren<UILabel>().Where(l => l.name.StartsWith("BirdPoint_")).ToArray();
		Assert.Equal(6, points.Length);
		Assert.Equal(6, View.autoWatchGrid.GetComponentsInChildren<BirdStatus>().Length);
		// The points gained are the live birds' points plus every summary row's points.
		Assert.Equal(Birds.Sum(b => b.GetComponent<BirdStatus>().wp) + points.Sum(l => int.Parse(l.text)), Game.getWatchPoint());
		Assert.Equal(10, Game.getTotalBird());
		// The gauge falls from 100 to 80 over the time away.
		Assert.Equal(80, Game.getFeedCount(), 1);

		Play.Run("click CloseAutoWatchButton", "wait 1");
		Assert.Equal("Game", View.getViewState());
		Assert.Equal(1, Time.timeScale);
		// Closing removes the summary panel and resumes time.
		Assert.Null(GameHost.Named("AutoWatchPanel"));
	}

	[Fact]
	public void HelpShowsTheNotesAndGoesBackToTheTitle()
	{
		Play.Start();
		Play.Run("wait 1", "click HelpButton", "wait 1");
		Assert.Equal("Help", View.getViewState());
		string help = GameHost.Named("HelpMessage").GetComponent<UILabel>().text;
		// The help text holds five sections, each opened by the same marker.
		Assert.Equal(5, help.Count(c => c == '▼'));
		Assert.StartsWith("▼このゲームは、すべて無料でプレイできます。", help);

		Play.Run("click BackTitleButton", "wait 1");
		Assert.Equal("Title", View.getViewState());
		Assert.Null(GameHost.Named("HelpMessage"));
		Assert.NotNull(GameHost.Named("StartButton"));
	}

	[Fact]
	public void BackKeyClosesTheScreenOrAsksBeforeQuitting()
	{
		Play.StartInGame();
		// Escape on the book returns to the game and removes the book.
		Play.Run("wait 1", "click StartButton", "wait 2", "click BookButton", "wait 1", "key escape", "wait 1");
		Assert.Equal("Game", View.getViewState());
		Assert.Null(GameHost.Named("BirdBook"));
		Assert.NotNull(GameHost.Named("BookButton"));

		// Escape in the game asks first: the quit panel opens and pauses; Cancel closes it and
		// resumes without quitting, and its OK quits.
		Play.Run("key escape", "wait 1");
		Assert.NotNull(GameHost.Named("GameQuitPanel"));
		Assert.Equal(0, Time.timeScale);
		Play.Run("click CancelButton");
		Assert.Null(GameHost.Named("GameQuitPanel"));
		Assert.Equal(1, Time.timeScale);
		Assert.False(Application.quitting);

		Play.Run("key escape", "wait 1", "click GameQuitPanel/OkButton");
		Assert.True(Application.quitting);
	}

	[Fact]
	public void UpdateNoticeRunsOnceOnEnteringTheGame()
	{
		// updateExp 100 is below the 120 the notice saves, so the notice runs on entering the
		// game.
		Play.Start(false, null, "tutorial", "1", "updateExp", "100");
		Play.Run("wait 1", "click StartButton", "wait 3");
		Assert.NotNull(GameHost.Named("TutorialPanel"));
		Assert.Equal(0, Time.timeScale);
		Assert.NotEqual("", GameHost.Named("SpeechLabel").GetComponent<UILabel>().text);
		// Next is clicked at most ten times, stopping once the panel has closed.
		for (int i = 0; i < 10 && GameHost.Named("TutorialPanel") != null; i++) Play.Run("click NextButton", "wait 0.5");
		Assert.Null(GameHost.Named("TutorialPanel"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(120, PlayerPrefs.GetInt("updateExp"));

		// Going to the book and back does not show the notice again.
		Play.Run("click BookButton", "wait 1", "click BirdBook/BackButton", "wait 2");
		Assert.Equal("Game", View.getViewState());
		Assert.Null(GameHost.Named("TutorialPanel"));
	}

	[Fact]
	public void CaptureOkAndTrophySoundsPlayThroughTheSoundController()
	{
		Play.StartInGame(Fed);
		Play.Run("wait 1", "click StartButton", "wait 20");
		GameObject bird = Birds[0];
		// The species is read from the bird so its book entry can be opened later.
		string species = bird.GetComponent<BirdStatus>().birdType.ToString();
		Play.Run("tap " + bird.name);
		Assert.True(Play.Logged("[sound] CaptureSE"));
		// Clearing the log makes the trophy sound check count only what follows the capture OK.
		Play.Log.Clear();
		Play.Run("wait 1", "click CapturePanel/OkButton", "wait 6");
		Assert.True(Play.Logged("[sound] TrophyAchieveSE"));
		Play.Run("click BookButton", "wait 1", "click " + species);
		Assert.True(Play.Logged("[sound] OkeySE"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AdBannerIsSetUpAtStartOnAndroidOnly(bool android)
	{
		// The flag sets the platform; the banner and ads lines are logged only on Android.
		Play.Start(android);
		Play.Run("wait 1");
		Assert.Equal(android, Play.Logged("[ads] banner set up: BANNER HORIZONTAL_BOTTOM LEFT/BOTTOM"));
		Assert.Equal(android, Play.Logged("[ads] ads enabled"));
	}

	[Fact]
	public void LayoutHelpersFitTheirObjectsToTheScreenAtStart()
	{
		// A tall phone (480x960); "?" marks on, and 400 s away so four birds are there at once.
		string away = (DateTime.Now.Ticks - 400 * TimeSpan.TicksPerSecond).ToString();
		Play.StartInGame(Fed.Concat(new[] { "maxBird", "4", "datetime", away, "option_ubm", "1", "ending", "1" }).ToArray());
		// Restarting with height 960 gives a 480x960 screen.
		Play.Restart(960);
		Play.Run("wait 3");
		Assert.Null(GameHost.Named("BlackOut"));
		// The title background is scaled to the full screen size.
		Assert.Equal(new Vector3(480, 960, 1), GameHost.Named("StartPanel/Background").transform.localScale);
		Assert.Equal(5 * Engine.FrameStep, GameHost.Named("Pond").GetComponent<Animation>()["WaterAnimation"].speed, 4);

		Play.Run("click StartButton", "wait 2");
		// On entering, the point counter is placed for this screen and unknown marks are sized
		// under UI Root; after a shake, exclamation marks appear with their own size.
		Assert.Equal(new Vector3(-140, 465, 0), GameHost.Named("WatchPoint").transform.localPosition);
		Transform unknown = GameHost.Named("IconUnknown(Clone)").transform;
		Assert.Equal("UI Root", unknown.parent.name);
		Assert.Equal(new Vector3(20, 27, 1), unknown.localScale);
		Play.Run("shake", "wait 1");
		Assert.Equal(new Vector3(20, 28, 1), GameHost.Named("IconExc(Clone)").transform.localScale);

		Play.Run("click ItemShopButton", "wait 1");
		// The shop list background is stretched to 810 for this screen height.
		Assert.Equal(810, GameHost.Named("ListBackground").transform.localScale.y);
		Play.Run("click ItemShopPanel/BackButton", "wait 1", "click BookButton", "wait 1");
		Assert.True(GameHost.Named("Terpsiphone_atrocaudata_M/Armature/Hips/TailBone/Tail").GetComponent<MeshRenderer>().enabled);
	}
}
