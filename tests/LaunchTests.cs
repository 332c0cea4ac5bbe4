using UnityEngine;
using System.Linq;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void FreshInventoriesUnlockTheFirstSpeciesAndBreadCrumb()
	{
		Engine.Reset();
		PlayerPrefs.Open(null);
		GameObject gc = new GameObject("GameController");
		BirdInventory birds = gc.AddComponent<BirdInventory>();
		FeedInventory feeds = gc.AddComponent<FeedInventory>();
		Assert.Equal(new[] { 1, 4, 5 }, System.Linq.Enumerable.Range(1, 68).Where(i => birds.birdInventory[i] > 0));
		Assert.True(feeds.feedInventory[(int)InventoryFeed.BREAD_CRUMB] > 0);
	}
}
