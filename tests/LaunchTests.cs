/*
 * Checks a fresh launch from the default save up to the title screen, then replays the tutorial
 * lines of the example session file to reach the game.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void FreshLaunchLoadsTheSaveAndShowsTheTitle()
	{
		Play.Start();
		Play.Run("wait 3");
		ViewController vc = Play.Get<ViewController>();
		// In the default save only birds 1, 4 and 5 are unlocked among indices 1 to 68.
		Assert.Equal(new[] { 1, 4, 5 }, Enumerable.Range(1, 68).Where(i => Play.Get<BirdInventory>().birdInventory[i] > 0));
		Assert.Equal(1, Play.Get<FeedInventory>().feedInventory[(int)InventoryFeed.BREAD_CRUMB]);
		Assert.Equal(new[] { InventoryItem.BASKET, InventoryItem.VAT, InventoryItem.BUSH },
			Enumerable.Range(0, 10).Where(i => Play.Get<ItemInventory>().itemInventory[i] == 1).Select(i => (InventoryItem)i));
		// The title view is up with the start panel shown and the curtain fully transparent.
		Assert.Equal("START", vc.getViewState());
		Assert.True(vc.startPanel.activeInHierarchy);
		Assert.Equal("version 1.2.0", vc.versionLabel.GetComponent<UILabel>().text);
		Assert.False(vc.birdBook.activeSelf);
		// the four extra birds join the book only after the ending
		Assert.Equal(64, vc.birdBookGrid.GetComponentsInChildren<BirdStatus>(true).Length);
		Assert.Equal(0, vc.curtain.GetComponentInChildren<UISprite>().alpha);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>The README's example session: its tutorial part, as a player types it.</summary>
	[Fact]
	public void TutorialRunsToTheGame()
	{
		Play.Start();
		string[] session = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "example.txt"));
		// Lines are replayed up to the marker comment, so the session's later part is not run.
		Play.Run(session.TakeWhile(l => !l.StartsWith("# the tutorial ends")).ToArray());
		Assert.Equal(1, Play.Get<GameController>().getTutorial());
		Assert.Equal("Game", Play.Get<ViewController>().getViewState());
		Assert.True(Play.Get<BirdFactory>().enabled);
		Assert.Equal(3, Play.Get<BirdInventory>().birdInventory[(int)InventoryBird.Passer_montanus_C]);
		// The prefs file stores each key and value on one tab-separated line.
		Assert.Contains("tutorial\t1", File.ReadAllLines(Play.PrefsFile));
	}
}
