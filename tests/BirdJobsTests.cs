/*
 * Tests that play the game through Play: each starts a game from key/value pairs given as strings,
 * runs scripted commands such as "wait", "click", "tap" and "shake", then checks controller
 * getters, tagged objects and label texts. Until is the shared way to wait: it steps the game in
 * half-second waits until a condition holds, so every waiting assertion has a time limit instead
 * of a fixed pause. Birds, Names and Landed read the scene for the other tests: birds by the
 * "Bird" tag, the texts of the labels under BirdNameList, and whether a bird's controller reports
 * "Idle". The tests cover feeding, birds arriving and leaving, recording by tap, scaring,
 * butterflies and the behaviour of each species.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 3, 4, 5, 6, 19 and 22: feed, arriving birds, recording, scaring, butterflies, species behaviours.</summary>
public class BirdJobsTests
{
	/// <summary>Runs "wait 0.5" until the condition holds or the time is up; returns the condition.</summary>
	internal static bool Until(Func<bool> done, float seconds)
	{
		// The condition is checked before each wait, and once more after the loop so a change on
		// the last step still counts. With seconds 2, t runs 0, 0.5, 1 and 1.5, giving at most
		// four waits.
		for (float t = 0; t < seconds && !done(); t += 0.5f) Play.Run("wait 0.5");
		return done();
	}

	internal static GameObject[] Birds() { return GameObject.FindGameObjectsWithTag("Bird"); }

	internal static string[] Names()
	{
		// GameObject.Find only returns an active object, and GetComponentsInChildren skips
		// inactive labels, so hidden rows are not counted; a missing or inactive list throws here.
		return GameObject.Find("BirdNameList").GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
	}

	/// <summary>
	/// Reads whether the named object's BoxCollider is enabled; the feed test uses this to tell
	/// which choices are offered.
	/// </summary>
	static bool On(string name) { return GameHost.Named(name).GetComponent<BoxCollider>().enabled; }

	internal static bool Landed(GameObject b)
	{
		BirdController c = b.GetComponent<BirdController>(); // added by BirdStatus.Start to species without a class
		// A bird with no BirdController never counts as landed.
		return c != null && c.getActionStatus() == "Idle";
	}

	[Fact]
	public void MixFeedPutsOwnedAffordableFeedsOnTheTraysChargesThemAndFillsTheGauge()
	{
		// Starts with 15 watch points and nuts owned; bread crumbs are offered without being set
		// here.
		Play.StartInGame("watchPoint", "15", "feed_NUTS", "1");
		GameController game = Play.Get<GameController>();
		Play.Run("wait 2", "click StartButton", "wait 3", "click MixButton", "click Feed01Button");
		Assert.Equal("Feed", Play.Get<ViewController>().getViewState());
		Assert.True(On("BREAD_CRUMB") && On("NUTS"));
		Assert.False(On("FRUITS") || On("EMPTY")); // not owned; tray 1 can't be emptied
		Play.Run("click NUTS", "click Feed02Button");
		Assert.True(On("EMPTY") && On("BREAD_CRUMB"));
		Assert.False(On("NUTS")); // 10 + 10 would pass the 15 WP
		Play.Run("click BREAD_CRUMB");
		Assert.Equal("10", GameHost.Named("FeedDialogPanel/Cost").GetComponent<UILabel>().text);
		Play.Run("click OkButton", "wait 4");
		// Tray 1 got nuts and tray 2 bread crumbs; tray 3 was never set, so it stays null.
		Assert.Equal(new[] { "NUTS", "BREAD_CRUMB", null }, game.getCurrentFeed());
		// 15 watch points minus the cost of 10 shown in the dialog leaves 5.
		Assert.Equal(5, game.getWatchPoint());
		Assert.Equal(100, game.getFeedCount());
		// The gauge starts full at 100 and must drop within 40 seconds.
		Assert.True(Until(() => game.getFeedCount() < 100, 40)); // birds eat it
		Assert.NotEmpty(Birds());
	}

	[Fact]
	public void BirdsComeToTheFeedAreCountedLiveTheirDayAndLeave()
	{
		Play.StartInGame("currentFeed_0", "BREAD_CRUMB", "feedGage", "100");
		BirdFactory factory = Play.Get<BirdFactory>();
		GameController game = Play.Get<GameController>();
		Play.Run("wait 2", "click StartButton");
		Assert.True(Until(() => Birds().Length > 0, 20));
		GameObject bird = Birds()[0];
		BirdStatus status = bird.GetComponent<BirdStatus>();
		BirdController life = bird.GetComponent<BirdController>();
		Assert.Equal(1, Play.Get<BirdInventory>().birdInventory[(int)status.birdType]); // unlocked, not recorded
		Assert.Contains(status.getFeeds()[0], new[] { "BREAD_CRUMB", "DEBUG_ACTION" });
		// After one arrival, the bird count and the total are both 1, and the watch points equal
		// this bird's wp.
		Assert.Equal(new[] { 1, status.wp, 1 }, new[] { factory.getBirdCount(), game.getWatchPoint(), game.getTotalBird() });
		// An unrecorded bird is listed as "?????" in place of its name, followed by its wp.
		Assert.Equal(new[] { "?????・・・・" + status.wp + "WP" }, Names());
		HashSet<string> seen = new HashSet<string>();
		// Samples the bird's action every half second until it is destroyed, for up to 240
		// seconds; a state that lasts less than a sample may be missed.
		Assert.True(Until(() => { if (bird) seen.Add(life.getActionStatus()); return !bird; }, 240));
		Assert.Superset(new HashSet<string> { "Fly", "Landing", "Idle", "Turn", "Eat", "Tweet", "Walk", "FlyAway" }, seen);
		// Once it has left, the list rows and the factory count match the birds still in the
		// scene.
		Assert.Equal(Birds().Length, Names().Length);
		Assert.Equal(Birds().Length, factory.getBirdCount());
	}

	[Fact]
	public void TappingAnUnrecordedBirdRecordsItAndOkClosesThePanel()
	{
		Play.StartInGame("currentFeed_0", "BREAD_CRUMB", "feedGage", "100");
		ViewController view = Play.Get<ViewController>();
		Play.Run("wait 2", "click StartButton");
		Assert.True(Until(() => Birds().Any(Landed), 30));
		BirdStatus status = Birds().First(Landed).GetComponent<BirdStatus>();
		Play.Run("tap " + status.name, "wait 1");
		Assert.Equal("Capture", view.getViewState());
		Assert.Equal(status.birdName, GameHost.Named("CapturePanel/BirdName").GetComponent<UILabel>().text);
		// The value goes from 1 (unlocked, as the arrival test shows) to 2 when the bird is
		// recorded, and the first trophy of the bird goes to 2 as well.
		Assert.Equal(2, Play.Get<BirdInventory>().getBirdValue(status.birdType));
		Assert.Equal(2, PlayerPrefs.GetInt("bird_" + status.birdType)); // saved
		Assert.Equal(2, Play.Get<TrophyInventory>().getTrophyValue(status.trophies[0]));
		Assert.True(Play.Logged("[sound] CaptureSE"));
		Play.Run("click CapturePanel/OkButton", "wait 1");
		Assert.Equal("Game", view.getViewState());
		Assert.False(view.capturePanel.activeSelf);
		// Now that the bird is recorded, its name replaces the question marks in the list.
		Assert.Contains(status.birdName + "・・・・" + status.wp + "WP", Names());
	}

	[Theory]
	[InlineData("shake")]
	[InlineData("tap twice")]
	[InlineData("tap")]
	public void AShakeOrTwoQuickTapsScareEveryBirdAndOneTapScaresThatBird(string how)
	{
		// These species start recorded (value 2), so tapping them scares them instead of opening
		// the Capture panel.
		Play.StartInGame("currentFeed_0", "BREAD_CRUMB", "feedGage", "100",
			"bird_Passer_montanus_C", "2", "bird_Sturnus_cineraceus_M", "2", "bird_Sturnus_cineraceus_F", "2");
		Play.Run("wait 2", "click StartButton");
		// At least two birds must be landed so that landed[1] exists, and there must be more than
		// two birds, so one of them is never tapped.
		Assert.True(Until(() => Birds().Length > 2 && Birds().Count(Landed) >= 2, 40)); // an untapped one too
		GameObject[] landed = Birds().Where(Landed).ToArray();
		Play.Run(how == "shake" ? "shake" : "tap " + landed[0].name);
		// The second tap hits a different bird one second after the first.
		if (how == "tap twice") Play.Run("wait 1", "tap " + landed[1].name);
		GameObject[] all = Birds(), scared = all.Where(b => b.GetComponent<BirdStatus>().getShaked()).ToArray();
		// A shake or two quick taps must scare every bird present, in the order Birds returns
		// them; a single tap scares only landed[0].
		Assert.Equal(how == "tap" ? new[] { landed[0] } : all, scared);
		// One exclamation icon is expected for each scared bird, and all of them are gone once
		// those birds have left.
		Func<int> icons = () => Engine.Objects.Count(g => g.name == "IconExc(Clone)");
		Assert.Equal(scared.Length, icons());
		Assert.Equal("Game", Play.Get<ViewController>().getViewState()); // recorded birds are not captured again
		Assert.True(Until(() => scared.All(b => !b), 15));
		Assert.Equal(0, icons());
		// landed[1] is still alive only in the single-tap case; its implicit bool is false once it
		// has been destroyed.
		Assert.Equal(how == "tap", (bool)landed[1]);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void WithTheBushBoughtButterfliesAppearNowAndThenAndFlyOff(bool boughtBefore)
	{
		// Either the bush is already owned, or there are 1000 watch points to buy it through the
		// item shop.
		if (boughtBefore) Play.StartInGame("item_BUSH", "2");
		else Play.StartInGame("watchPoint", "1000");
		Play.Run("wait 2", "click StartButton", "wait 1");
		if (!boughtBefore)
			Play.Run("click ItemShopButton", "wait 2", "click BUSH/PurchaseButton", "wait 2", "click FeedUnlockPanel/OkButton", "wait 1", "click ItemShopPanel/BackButton");
		Func<GameObject[]> flies = () => GameObject.FindGameObjectsWithTag("Butterfly");
		Assert.True(Until(() => flies().Length > 0, 60));
		GameObject butterfly = flies()[0];
		Vector3 at = butterfly.transform.position;
		Assert.Equal("Butterfly", butterfly.transform.parent.name);
		Play.Run("wait 1");
		// Assert.NotEqual uses Vector3.Equals, which treats points closer than about 1e-5 as
		// equal, so the butterfly has to move visibly within one second.
		Assert.NotEqual(at, butterfly.transform.position);
		// The same butterfly must be destroyed within two more seconds.
		Assert.True(Until(() => !butterfly, 2));
	}

	[Theory]
	[InlineData("Sitta_europaea_C", "GRAIN", "Sitta_europaea", "")] // trunk climbing
	[InlineData("Cyanoptila_cyanomelana_M", "WORM", "Cyanoptila_cyanomelana", "")] // special song
	[InlineData("Aegithalos_caudatus_C", "GRAIN", "Aegithalos_caudatus", "")] // hovering at the food
	[InlineData("Ficedula_narcissina_M", "INSECT", "Ficedula_narcissina", "item_BUSH")] // flycatching
	[InlineData("Alcedo_atthis_M", "SMALL_FISH", "Alcedo_atthis", "item_ROCK")] // diving from the rock
	[InlineData("Lanius_bucephalus_M", "WORM", "Lanius_Hunting", "")] // hunting a sparrow
	public void EachSpeciesRunsItsOwnBehaviourAndEarnsItsTrophy(string bird, string feed, string trophy, string item)
	{
		// Feed on tray 1, owned, full gauge, sparrow and tested bird recorded, trophy at 2, plus
		// the item at 2; for an empty item the pair is "" and "2".
		Play.StartInGame("currentFeed_0", feed, "feed_" + feed, "1", "feedGage", "100", "bird_Passer_montanus_C", "2",
			"bird_" + bird, "2", "trophy_" + trophy, "2", item, "2");
		Play.Run("wait 2", "click StartButton");
		TrophyInventory trophies = Play.Get<TrophyInventory>();
		// Enum.Parse throws if the trophy string is not an InventoryTrophy member.
		InventoryTrophy earned = (InventoryTrophy)Enum.Parse(typeof(InventoryTrophy), trophy);
		// The trophy starts at 2, so reaching 3 marks it as earned; this can take up to 600
		// seconds.
		Assert.True(Until(() => trophies.getTrophyValue(earned) == 3, 600));
		Assert.True(Play.Logged("[sound] TrophyAchieveSE"));
		if (trophy != "Lanius_Hunting") return;
		// The hunter is the Lanius whose "meet" field is true; First throws if there is no such
		// bird.
		GameObject hunter = Birds().First(b => b.GetComponent<Lanius>() && (bool)BirdRulesTests.Field(b.GetComponent<Lanius>(), "meet"));
		Assert.True(Until(() => !hunter, 60)); // it leaves after its hunt
	}
}
