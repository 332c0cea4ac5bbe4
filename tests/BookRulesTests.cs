/*
 * Checks the rules under the shop, trophy and ending screens by calling game methods directly
 * after a start from a seeded save, with few or no clicks. Each theory row sets a save, takes one
 * step and reads back one or two stored values, so a failing row points at the rule it names.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Rules the shop, trophy and ending jobs rest on: trophy counts, WP caps, stage steps, unlock chains.</summary>
public class BookRulesTests
{
	// The nuthatch is matched by its scientific name, so it makes the third group here.
	[Theory]
	[InlineData("Sitta_europaea_C", 3)]
	[InlineData("Parus_minor_M", 2)]
	public void FeedingPartyNeedsSixBirdsOfThreeGroups(string sixth, int stage)
	{
		// Feeding_Party is seeded at stage 2, so a passing check lifts it to 3.
		Play.StartInGame("trophy_Feeding_Party", "2");
		Play.Run("wait 1", "click StartButton", "wait 1");
		ViewController vc = Play.Get<ViewController>();
		// Female and male tits count as one group and the white-eye as a second, so the sixth bird
		// decides whether there is a third; another male tit leaves the stage at 2.
		foreach (string b in new[] { "Parus_minor_F", "Parus_minor_M", "Parus_minor_F", "Parus_minor_M", "Zosterops_japonicus_C", sixth })
			Play.Get<BirdFactory>().spawnBirds((GameObject)Object.Instantiate(Resources.Load(vc.getBirdResourcePath(b))));
		// The short wait lets the spawned birds settle before Feeding_Party reads them.
		Play.Run("wait 0.1");
		Play.Get<TrophyController>().Feeding_Party();
		Assert.Equal(stage, Play.Get<TrophyInventory>().getTrophyValue(InventoryTrophy.Feeding_Party));
	}

	// Twenty achieved records award Trophy20; all 44 counted ones award AllTrophyAchieve.
	[Theory]
	[InlineData(19, 2, 0)]
	[InlineData(20, 3, 2)]
	[InlineData(44, 3, 3)]
	public void AchievedRecordsAwardTrophy20AndAllTrophies(int achieved, int trophy20, int all)
	{
		// Trophies with enum values 1 to achieved are saved at stage 3.
		Play.StartInGame(Enumerable.Range(1, achieved).SelectMany(i => new[] { "trophy_" + (InventoryTrophy)i, "3" }).ToArray());
		TrophyInventory ti = Play.Get<TrophyInventory>();
		Play.Get<TrophyController>().checkTrophyAchieve();
		// 19 achieved leave Trophy20 at 2; 20 lift it to 3 and AllTrophyAchieve to 2; 44 lift both
		// to 3.
		Assert.Equal(new[] { trophy20, all }, new[] { ti.getTrophyValue(InventoryTrophy.Trophy20), ti.getTrophyValue(InventoryTrophy.AllTrophyAchieve) });
	}

	// Bought items come back from the save: the vat's third tray and the microphone's hint for an unrecorded bird's feed.
	[Fact]
	public void SavedVatAndMicrophoneGiveTrayThreeAndTheFeedHint()
	{
		Play.StartInGame("item_BASKET", "2", "item_VAT", "2", "item_MICROPHONE", "2", "feed_NUTS", "1", "bird_Hypsipetes_amaurotis_C", "1", "watchPoint", "100");
		// Tray three's button opens the feed choice and NUTS is picked while the bulbul is still
		// at stage 1, which is when the hint panel opens.
		Play.Run("wait 1", "click StartButton", "wait 3", "click MixButton", "wait 0.5", "click Feed03Button", "wait 0.5", "click NUTS", "wait 0.5");
		Assert.True(Play.Get<ViewController>().feedInfoPanel.activeSelf);
	}

	[Theory]
	[InlineData(999990, 0, 100, 999999, 100)]
	[InlineData(500, 9999990, 100, 600, 9999999)]
	[InlineData(500, 1000, -200, 300, 1000)]
	public void WatchPointsAreCappedAndSpendingKeepsTheTotal(int wp, int total, int add, int expectWp, int expectTotal)
	{
		// Row one: 999990 + 100 is capped at 999999 while the total becomes 100. Row two: 600,
		// with the total capped at 9999999. Row three: spending 200 gives 300 and leaves the total
		// at 1000.
		Play.StartInGame("watchPoint", wp.ToString(), "totalWP", total.ToString());
		GameController gc = Play.Get<GameController>();
		gc.setWatchPoint(add);
		Assert.Equal(new[] { expectWp, expectTotal }, new[] { gc.getWatchPoint(), gc.getTotalWatchPoint() });
		// The on-screen counter shows the capped value.
		Assert.Equal(expectWp.ToString(), gc.wpCounter.GetComponent<UILabel>().text);
	}

	[Theory]
	[InlineData(0, "awake", 1)]
	[InlineData(2, "awake", 2)]
	[InlineData(0, "unlock", 0)]
	[InlineData(1, "unlock", 2)]
	[InlineData(1, "achieve", 1)]
	[InlineData(2, "achieve", 3)]
	public void TrophyStagesStepOnlyFromTheStageBelow(int stage, string step, int expected)
	{
		Play.StartInGame("trophy_Motacilla", stage.ToString());
		TrophyInventory ti = Play.Get<TrophyInventory>();
		// Each step moves a trophy only from the stage just below: awake 0 to 1, unlock 1 to 2,
		// achieve 2 to 3; from any other stage it changes nothing.
		if (step == "awake") ti.trophyAwake(InventoryTrophy.Motacilla);
		else if (step == "unlock") ti.trophyUnlock(InventoryTrophy.Motacilla);
		else ti.trophyAchieve(InventoryTrophy.Motacilla);
		Assert.Equal(expected, ti.getTrophyValue(InventoryTrophy.Motacilla));
	}

	[Theory]
	[InlineData("item_BASKET=2", "bird_Hypsipetes_amaurotis_C", 1)]
	[InlineData("bird_Hypsipetes_amaurotis_C=2", "bird_Parus_minor_M", 1)]
	[InlineData("trophy_AllBirds=3", "bird_Accipiter_gularis_M", 1)]
	[InlineData("bird_Terpsiphone_atrocaudata_F=2", "bird_Terpsiphone_atrocaudata_M", 1)]
	[InlineData("item_TROWEL=2,bird_Dendrocopos_kizuki_M=2,bird_Dendrocopos_kizuki_F=2", "bird_Dendrocopos_major_M", 1)]
	[InlineData("bird_Dendrocopos_kizuki_M=2,bird_Dendrocopos_kizuki_F=2", "bird_Dendrocopos_major_M", 0)]
	[InlineData("item_POND_WATER=2,bird_Alcedo_atthis_M=2,bird_Alcedo_atthis_F=2", "bird_Halcyon_coromando_C", 1)]
	[InlineData("bird_Alcedo_atthis_M=2,bird_Alcedo_atthis_F=2", "bird_Halcyon_coromando_C", 0)]
	[InlineData("trophy_Passer_montanus=3,trophy_Sturnus_cineraceus=3", "trophy_Passer_and_Sturnus", 2)]
	[InlineData("item_TROWEL=2,bird_Cettia_diphone_C=2", "trophy_ThreeSingers", 0)]
	[InlineData("bird_Cettia_diphone_C=2,bird_Cyanoptila_cyanomelana_M=2,bird_Luscinia_akahige_M=2", "trophy_ThreeSingers", 2)]
	public void UnlockChainsFollowItemsBirdsAndTrophies(string saved, string target, int expected)
	{
		// A row such as item_TROWEL=2,bird_Dendrocopos_kizuki_M=2 becomes the flat key, value list
		// that StartInGame takes.
		Play.StartInGame(saved.Split(',').SelectMany(p => p.Split('=')).ToArray());
		// One unlock pass; the rows with and without the trowel or the pond water show the item is
		// needed along with both sexes.
		Play.Get<UnlockContnroller>().birdUnlockCheck();
		// Drops the prefix up to the first underscore: bird_Parus_minor_M gives Parus_minor_M.
		string name = target.Substring(target.IndexOf('_') + 1);
		int value = target.StartsWith("bird_")
			? Play.Get<BirdInventory>().getBirdValue((InventoryBird)System.Enum.Parse(typeof(InventoryBird), name))
			: Play.Get<TrophyInventory>().getTrophyValue((InventoryTrophy)System.Enum.Parse(typeof(InventoryTrophy), name));
		Assert.Equal(expected, value);
	}
}
