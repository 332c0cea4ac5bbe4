using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules the bird jobs rest on: feed matching, the same-species limit, perches, the feed gauge.</summary>
public class BirdRulesTests
{
	/// <summary>
	/// A game entered with no feed out (so nothing spawns on its own) and the tit unlocked, set to
	/// come surely when its feeds match; the sparrow, who eats anything, seldom.
	/// </summary>
	static BirdStatus EnterWithTit(string feeds, int allowSameBird)
	{
		Play.StartInGame("bird_Passer_montanus_C", "2", "bird_Parus_minor_M", "1");
		Play.Run("wait 2", "click StartButton", "wait 1");
		GameObject[] prefabs = Play.Get<GameController>().getPreloadBirds();
		prefabs[(int)InventoryBird.Passer_montanus_C - 1].GetComponent<BirdStatus>().spawnRate = 0.05f;
		BirdStatus tit = prefabs[(int)InventoryBird.Parus_minor_M - 1].GetComponent<BirdStatus>();
		tit.feeds = feeds.Split(',').Select(f => (InventoryFeed)Enum.Parse(typeof(InventoryFeed), f)).ToArray();
		tit.spawnRate = 1;
		tit.allowSameBird = allowSameBird;
		return tit;
	}

	static int SpawnFiveAndCountTits(string trays)
	{
		string[] on = trays.Split(',');
		for (int t = 0; t < 3; t++) Play.Get<GameController>().setCurrentFeed(t, t < on.Length ? on[t] : null);
		for (int i = 0; i < 5; i++) Play.Get<BirdFactory>().spawnBird(); // the sparrow comes when the tit does not
		return BirdJobsTests.Birds().Count(b => b.name.StartsWith("Parus_minor_M"));
	}

	[Theory]
	[InlineData("NUTS", "NUTS", true)]
	[InlineData("NUTS", "BREAD_CRUMB", false)]
	[InlineData("NUTS,INSECT", "INSECT,NUTS", true)] // each feed on some tray, in any order
	[InlineData("NUTS,NUTS", "NUTS", false)] // one tray does not serve two feeds
	[InlineData("BIRD_CAKE", "NUTS,BREAD_CRUMB", true)] // cake: any two feeds out
	[InlineData("BIRD_CAKE", "NUTS", false)]
	public void ABirdComesOnlyWhenTheTraysHoldItsFeeds(string feeds, string trays, bool comes)
	{
		EnterWithTit(feeds, 3);
		Assert.Equal(comes, SpawnFiveAndCountTits(trays) > 0);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	public void NoMoreOfASpeciesComeOnceAllowSameBirdArePresent(int allowSameBird)
	{
		BirdStatus tit = EnterWithTit("NUTS", allowSameBird);
		Assert.Equal(allowSameBird, SpawnFiveAndCountTits("NUTS"));
		Assert.Equal(0, tit.getSpawnRate(Play.Get<BirdFactory>().getBirdsList()));
	}

	[Fact(Timeout = 10000)]
	public async System.Threading.Tasks.Task NoBirdComesWhenNoUnlockedSpeciesMatchesTheTrays()
	{
		EnterWithTit("NUTS", 3);
		Play.Get<GameController>().getPreloadBirds()[(int)InventoryBird.Passer_montanus_C - 1].GetComponent<BirdStatus>().feeds = new[] { InventoryFeed.NUTS };
		BirdFactory factory = Play.Get<BirdFactory>();
		Play.Get<GameController>().setCurrentFeed(0, "GRAIN");
		await System.Threading.Tasks.Task.Run(() => factory.spawnBird()); // it retried the first species forever
		Assert.Empty(BirdJobsTests.Birds());
	}

	[Fact]
	public void ABirdTakenOffTheListLeavesTheOthersOnItWhenTheNextComes()
	{
		EnterWithTit("NUTS", 6);
		BirdFactory factory = Play.Get<BirdFactory>();
		Play.Get<GameController>().setCurrentFeed(0, "NUTS");
		for (int i = 0; i < 3; i++) factory.spawnBird();
		GameObject first = factory.getBirdsList()[0];
		factory.setBirdsList(first); // as the tutorial's sparrow leaves: off the list, no name label moved
		UnityEngine.Object.Destroy(first);
		Play.Run("wait 0.1");
		factory.spawnBird();
		Assert.Equal(3, factory.getBirdCount());
		Assert.Equal(BirdJobsTests.Birds().OrderBy(b => b.name), factory.getBirdsList().Where(b => b != null).OrderBy(b => b.name));
	}

	[Fact]
	public void EachBonusBirdPresentRaisesTheSpawnRateByAFifth()
	{
		Play.StartInGame();
		Play.Run("wait 1", "click StartButton", "wait 1");
		ViewController vc = Play.Get<ViewController>();
		Play.Get<BirdFactory>().spawnBirds((GameObject)UnityEngine.Object.Instantiate(Resources.Load(vc.getBirdResourcePath("Sturnus_cineraceus_F"))));
		BirdStatus sparrow = Play.Get<GameController>().getPreloadBirds()[(int)InventoryBird.Passer_montanus_C - 1].GetComponent<BirdStatus>();
		Assert.Equal(sparrow.spawnRate * 1.2f, sparrow.getSpawnRate(Play.Get<BirdFactory>().getBirdsList()), 4);
	}

	// At this seed a dive's line misses the aim point (the shrike slid on its perch first) and reaches
	// ground level short of the landing band; the shrike lands there instead of hanging once braked.
	[Fact]
	public void AShrikeWhoseDiveEndsShortOfItsAimLandsAndHuntsOn()
	{
		Play.StartInGame("watchPoint", "100000", "feedGage", "100", "bird_Passer_montanus_C", "2", "bird_Lanius_bucephalus_F", "2",
			"bird_Lanius_bucephalus_M", "2", "trophy_Lanius_Hunting", "2", "currentFeed_0", "WORM", "item_ROCK", "2");
		Play.Restart(seed: 19);
		Play.Run("wait 2", "click StartButton", "wait 3");
		TrophyInventory trophies = Play.Get<TrophyInventory>();
		Assert.True(BirdJobsTests.Until(() => trophies.getTrophyValue(InventoryTrophy.Lanius_Hunting) == 3, 300));
	}

	internal static object Field(object o, string name)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (f != null) return f.GetValue(o);
		}
		throw new ArgumentException(name);
	}

	[Theory]
	[InlineData("leaves")]
	[InlineData("falls")]
	public void ABirdThatLeavesOrFallsFreesItsPerch(string how)
	{
		Play.StartInGame("currentFeed_0", "BREAD_CRUMB", "feedGage", "100");
		BirdFactory factory = Play.Get<BirdFactory>();
		Play.Run("wait 2", "click StartButton");
		Assert.True(BirdJobsTests.Until(() => BirdJobsTests.Birds().Any(BirdJobsTests.Landed), 30));
		GameObject bird = BirdJobsTests.Birds().First(BirdJobsTests.Landed);
		BirdController life = bird.GetComponent<BirdController>();
		bool[] perches = (bool[])Field(factory, life.getStandPos() == "Ground" ? "groundReservation" : "branchReservation");
		int perch = (int)Field(life, "reserveNum");
		Assert.True(perches[perch]);
		if (how == "leaves")
		{
			bird.GetComponent<BirdStatus>().setShaked(true);
			Assert.True(BirdJobsTests.Until(() => life.getActionStatus() == "FlyAway", 10));
		}
		else
		{
			bird.transform.position = new Vector3(0, -2, 0);
			Play.Run("wait 0.1");
			Assert.False(bird);
			Assert.Equal(BirdJobsTests.Birds().Length, factory.getBirdCount());
			Assert.Equal(BirdJobsTests.Birds().Length, BirdJobsTests.Names().Length);
		}
		Assert.False(perches[perch]);
	}

	[Fact]
	public void AHawkThatLeavesFreesTheGroundSpotItReserved()
	{
		Play.StartInGame("bird_Accipiter_gularis_M", "2"); // no feed out: the hawk comes alone, finds no prey and leaves
		Play.Run("wait 2", "click StartButton", "wait 1");
		GameObject hawk = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(Play.Get<ViewController>().getBirdResourcePath("Accipiter_gularis_M")));
		hawk.GetComponent<BirdStatus>().groundRate = 1;
		Play.Get<BirdFactory>().spawnBirds(hawk);
		Play.Run("wait 1");
		bool[] ground = (bool[])Field(Play.Get<BirdFactory>(), "groundReservation");
		int spot = (int)Field(hawk.GetComponent<BirdController>(), "reserveNum");
		Assert.True(ground[spot]);
		Assert.True(BirdJobsTests.Until(() => !hawk, 60));
		Assert.False(ground[spot]);
	}

	[Theory]
	[InlineData(90f, 30f, 100f, 100.1f)]
	[InlineData(10f, -30f, 0f, 0.1f)]
	public void TheFeedGaugeStaysWithin0And100(float saved, float change, float gauge, float bar)
	{
		Play.StartInGame("feedGage", saved.ToString(CultureInfo.InvariantCulture));
		GameController game = Play.Get<GameController>();
		game.setFeedCount(change);
		Play.Run("wait 0.1");
		Assert.Equal(gauge, game.getFeedCount());
		Assert.Equal(bar, game.feedBar.localScale.x, 3);
	}
}
