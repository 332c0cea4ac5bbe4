/*
 * Drives the book, shop, trophy, wallpaper, share and ending screens the way a player would,
 * through scripted clicks, swipes, taps and waits, then reads labels, sprites, view states,
 * inventories, saved prefs and the play log to check what each screen did. Every test starts its
 * own game from seeded save values given as key and value pairs, so the tests share nothing but
 * the two static helpers. The waits between commands let panels and animations settle before an
 * assertion reads state. The wallpaper test also runs a loopback HTTP listener that serves a blank
 * 16-byte body, so the download needs no outside network.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Jobs 7, 8, 9, 13, 14 and 17: book, shop, trophies, wallpaper, share and ending.</summary>
public class BookJobsTests
{
	/// <summary>
	/// Looks up a direct child by name and returns its UILabel text; with a wrong name FindChild
	/// returns null, and the test fails with a null reference instead of an assertion message.
	/// </summary>
	static string Text(GameObject root, string name) { return root.transform.FindChild(name).GetComponent<UILabel>().text; }
	/// <summary>
	/// Counts a button as usable only when its BoxCollider is enabled and the object is active in
	/// the hierarchy, so a visible button whose collider is off still reads as off.
	/// </summary>
	static bool On(GameObject g) { BoxCollider c = g.GetComponent<BoxCollider>(); return c.enabled && g.activeInHierarchy; }

	[Fact]
	public void BookPagesAndAnimatedDetail()
	{
		// The sparrow is seeded at stage 2 with three sightings, and the detail panel later shows
		// that 3 as the watch count.
		Play.StartInGame("bird_Passer_montanus_C", "2", "birdCount_Passer_montanus_C", "3");
		Play.Run("wait 1", "click StartButton", "wait 3", "click BookButton", "wait 1");
		ViewController vc = Play.Get<ViewController>();
		GameObject page = vc.getBookPages()[0];
		Assert.Equal(8, page.GetComponentsInChildren<BirdStatus>().Length);
		Assert.Equal("スズメ", Text(page, "Label_Passer_montanus_C"));
		// An unrecorded species on the same page shows the placeholder instead of its name.
		Assert.Equal("?????", Text(page, "Label_Passer_rutilans_F"));
		// Only the sparrow is recorded, so the completion label reads 1%.
		Assert.Equal("1%", vc.bookCompRate.GetComponent<UILabel>().text);
		OnSwipe book = vc.birdBookGrid.GetComponent<OnSwipe>();
		// The moves are cumulative from page 1: a left swipe gives 2, the right button 3,
		// indicator 5 jumps to 6 because indicators count from zero, the left button 5, a right
		// swipe 4 and indicator 0 back to 1.
		int[] pages = { 2, 3, 6, 5, 4, 1 };
		string[] moves = { "swipe -300", "click ButtonRight", "click Indicate_5", "click ButtonLeft", "swipe 300", "click Indicate_0" };
		for (int i = 0; i < moves.Length; i++)
		{
			Play.Run(moves[i], "wait 0.5");
			Assert.Equal(pages[i], book.getCurrentPage());
		}

		Play.Run("click Passer_montanus_C", "wait 0.5");
		Assert.Equal("Detail", vc.getViewState());
		string[] shown = new[] { "BirdName", "SciName", "Feed", "Watch", "WP", "Season" }.Select(n => Text(vc.detailPanel, n)).ToArray();
		Assert.Equal(new[] { "スズメ", "Passer montanus", "なんでも食べる", "3", "10", "[留鳥]" }, shown);
		Assert.StartsWith("もっとも身近な小鳥", Text(vc.detailPanel, "Explain"));
		// The detail view pauses the game with timeScale 0, yet the Walk clip must be playing with
		// its time past zero, so the model's animation runs apart from scaled time.
		Animation model = vc.bird.animation;
		Assert.True(Time.timeScale == 0 && model.IsPlaying("Walk") && model["Walk"].time > 0);
		Quaternion before = vc.bird.transform.rotation;
		// Dragging the thumbnail 40 units sideways turns the model.
		Play.Run("drag BirdThumb 40 0");
		Assert.NotEqual(before, vc.bird.transform.rotation);

		Play.Run("click CloseDetailButton", "wait 0.5");
		Assert.Equal("Book", vc.getViewState());
		// Closing hides the detail panel and shows the book page again.
		Assert.False(vc.detailPanel.activeSelf);
		Assert.True(page.activeInHierarchy);
	}

	[Fact]
	public void ShopPurchaseUnlocksFeedBirdAndCap()
	{
		// 2000 WP covers the basket (100) and the bush (1000) together, but not the vat (7000).
		Play.StartInGame("watchPoint", "2000");
		Play.Run("wait 1", "click StartButton", "wait 3", "click ItemShopButton", "wait 1");
		ViewController vc = Play.Get<ViewController>();
		Func<string, GameObject> row = n => vc.itemShopGrid.transform.FindChild(n).gameObject;
		Assert.Equal("100", Text(row("BASKET"), "ItemCost"));
		Assert.Equal("「木の実」を使用できる", Text(row("BASKET"), "ItemExp"));
		Assert.True(row("BUTTERFLY_NET").transform.FindChild("LockIcon").GetComponent<UISprite>().enabled);
		Assert.False(On(row("VAT").transform.FindChild("PurchaseButton").gameObject)); // 7000 WP: too dear

		// The basket costs 100, so 2000 - 100 = 1900; the same purchase unlocks the nuts feed,
		// sets the bulbul and its trophy to stage 1, gives the basket's button the bought sprite
		// and makes the net, locked before, purchasable.
		Play.Run("click BASKET/PurchaseButton", "wait 0.5");
		Assert.Equal(1900, Play.Get<GameController>().getWatchPoint());
		Assert.Equal(1, Play.Get<FeedInventory>().feedInventory[(int)InventoryFeed.NUTS]);
		Assert.Equal(1, Play.Get<BirdInventory>().getBirdValue(InventoryBird.Hypsipetes_amaurotis_C));
		Assert.Equal(1, Play.Get<TrophyInventory>().getTrophyValue(InventoryTrophy.Hypsipetes_amaurotis));
		Assert.Equal("btn_bought", row("BASKET").transform.FindChild("PurchaseButton").GetComponentInChildren<UISprite>().spriteName);
		Assert.True(On(row("BUTTERFLY_NET").transform.FindChild("PurchaseButton").gameObject));
		// The unlock panel shows the new feed's icon; the test dismisses it with its OK button
		// before the next purchase click.
		Assert.Equal("feed_NUTS", vc.feedUnlockPanel.transform.FindChild("FeedIcon").GetComponent<UISprite>().spriteName);

		Play.Run("click FeedUnlockPanel/OkButton", "click BUSH/PurchaseButton", "wait 0.5");
		// The bush costs 1000 (1900 - 1000 = 900) and raises the bird cap to 5, and the same
		// unlock panel now carries the cap message.
		Assert.Equal(900, Play.Get<GameController>().getWatchPoint());
		Assert.Equal(5, Play.Get<BirdFactory>().getMaxBirdCount());
		Assert.Equal("上限が5羽になりました", Text(vc.feedUnlockPanel, "Label"));
		Play.Run("click FeedUnlockPanel/OkButton");
		Assert.Equal("Shop", vc.getViewState());
	}

	[Fact]
	public void AchievementBannerAndTrophyList()
	{
		// Bread crumbs and a full gauge let birds arrive during the wait; by its end Watch1 has
		// reached stage 3.
		Play.StartInGame("currentFeed_0", "BREAD_CRUMB", "feedGage", "100", "trophy_Passer_montanus", "3", "trophy_Sturnus_cineraceus", "1");
		Play.Run("wait 1", "click StartButton", "wait 3");
		ViewController vc = Play.Get<ViewController>();
		Assert.Equal(3, Play.Get<TrophyInventory>().getTrophyValue(InventoryTrophy.Watch1));
		Assert.True(vc.trophyAchievePanel.activeSelf);
		Assert.Equal("観察記録：最初の小鳥", vc.trophyAchievePanelLabel.text);
		// The banner's sound is logged and the new stage is already written to the prefs.
		Assert.True(Play.Logged("[sound] TrophyAchieveSE"));
		Assert.Equal(3, PlayerPrefs.GetInt("trophy_Watch1"));
		// After 4.5 more seconds the banner has hidden itself.
		Play.Run("wait 4.5");
		Assert.False(vc.trophyAchievePanel.activeSelf);

		Play.Run("click TrophyButton", "wait 1");
		// Rows are read in grid order: row 0, achieved, shows its check mark and share button; row
		// 1 shows its title but a placeholder action; row 2 hides its title.
		Transform[] rows = vc.trophyGrid.transform.Cast<Transform>().ToArray();
		Assert.Equal(new[] { "No.1", "鈴なりスズメ" }, new[] { Text(rows[0].gameObject, "Num"), Text(rows[0].gameObject, "Title") });
		Assert.True(rows[0].FindChild("Checked").gameObject.activeSelf && rows[0].FindChild("ButtonTwitter").gameObject.activeSelf);
		Assert.Equal(new[] { "押し寄せるムクドリ", "?????" }, new[] { Text(rows[1].gameObject, "Title"), Text(rows[1].gameObject, "Act") });
		Assert.Equal("?????", Text(rows[2].gameObject, "Title"));
		// The rate is a whole percent: 2/45 is about 4.4 and reads 4%.
		Assert.Equal("4%", vc.trophyCompRate.GetComponent<UILabel>().text); // 2 of 45
	}

	[Fact]
	public void WallpaperOpensAndDownloads()
	{
		// Binding port 0 makes the system pick a free loopback port; the probe is stopped at once
		// so the HttpListener can take that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		byte[] blank = new byte[16];
		using (HttpListener server = new HttpListener())
		{
			server.Prefixes.Add("http://127.0.0.1:" + port + "/");
			server.Start();
			// BeginGetContext is called once, so the server answers a single request with the
			// blank body and closes the response.
			server.BeginGetContext(r =>
			{
				HttpListenerContext c = server.EndGetContext(r);
				c.Response.OutputStream.Write(blank, 0, blank.Length);
				c.Response.Close();
			}, null);
			// The old file is removed first so the byte comparison below checks what this run
			// wrote.
			string saved = Path.Combine(Path.GetTempPath(), "game-data-tests", "wallpaper.jpg");
			File.Delete(saved);

			// Play.Start gets the non-Android flag and the local server's address before the
			// seeded pairs; the tutorial is done, updateExp 120 keeps the update notice away, and
			// AllTrophyAchieve at stage 3 opens the wallpaper on entering.
			Play.Start(false, "127.0.0.1:" + port, "tutorial", "1", "updateExp", "120", "trophy_AllTrophyAchieve", "3");
			Play.Run("wait 1", "click StartButton", "wait 3");
			ViewController vc = Play.Get<ViewController>();
			Assert.Equal("Wallpaper", vc.getViewState());
			Assert.True(vc.completeButton.activeSelf);
			Play.Run("click DownloadButton");
			GameObject dialog = vc.wallpaper.transform.FindChild("Dialog").gameObject, ok = dialog.transform.FindChild("okButton").gameObject;
			// The server answers on a background thread, so each pass sleeps 10 ms and advances
			// the game 0.1 s until OK is usable, giving up after 500 passes.
			for (int i = 0; i < 500 && !On(ok); i++) { Thread.Sleep(10); Play.Run("wait 0.1"); }
			Assert.StartsWith("ダウンロード完了", Text(dialog, "Label"));
			Assert.Equal(blank, File.ReadAllBytes(saved));
			// While the dialog is up, the wallpaper's back button stays disabled.
			Assert.False(On(vc.wallpaper.transform.FindChild("BackButton").gameObject));
			Play.Run("click okButton", "click Wallpaper/BackButton", "wait 1");
			Assert.Equal("Game", vc.getViewState());
			// With all trophies achieved, the complete button reopens the wallpaper from the game.
			Play.Run("click CompleteButton", "wait 1");
			Assert.Equal("Wallpaper", vc.getViewState());
		}
	}

	[Fact]
	public void ShareButtonsPostAndOpenUrls()
	{
		Play.StartInGame("bird_Passer_montanus_C", "2", "birdCount_Passer_montanus_C", "3", "trophy_Passer_montanus", "3");
		Play.Run("wait 1", "click StartButton", "wait 3", "click TrophyButton", "wait 1", "click ButtonTwitter", "click ButtonFacebook");
		// Twitter posts show up as [post] lines and Facebook shares as [url] lines to the mobile
		// sharer, both carrying the trophy text.
		Assert.Contains(Play.Log, l => l.StartsWith("[post] Twitter:") && l.Contains("『鈴なりスズメ』を達成しました。 #tori_watch"));
		Assert.Contains(Play.Log, l => l.StartsWith("[url] https://m.facebook.com/sharer.php") && l.Contains("『鈴なりスズメ』を達成しました。"));
		Play.Run("click TrophyPanel/BackButton", "wait 1", "click BookButton", "wait 1", "click Passer_montanus_C", "wait 0.5");
		Play.Run("click DetailPanel/ButtonTwitter", "click DetailPanel/ButtonFacebook", "click GoogleButton");
		Assert.Contains(Play.Log, l => l.StartsWith("[post] Twitter:") && l.Contains("スズメ を3羽観察しました。"));
		Assert.Contains(Play.Log, l => l.StartsWith("[url] https://m.facebook.com/") && l.Contains("スズメ を3羽観察しました。"));
		// The search button opens a search URL with the species' Japanese name as the query.
		Assert.Contains("[url] http://www.google.co.jp/search?q=スズメ", Play.Log);
	}

	[Fact]
	public void LastBirdStartsEndingAndExtraBirdsJoinTheBook()
	{
		// Species 1 to 64 are seeded at stage 2 except Sturnus_cineraceus_M at 1, so capturing
		// that one bird completes the set; AllBirds starts at 2 so it can step to 3.
		string[] saved = Enumerable.Range(1, 64).SelectMany(i => new[] { "bird_" + (InventoryBird)i, (InventoryBird)i == InventoryBird.Sturnus_cineraceus_M ? "1" : "2" })
			.Concat(new[] { "currentFeed_0", "BREAD_CRUMB", "feedGage", "100", "trophy_AllBirds", "2" }).ToArray();
		Play.StartInGame(saved);
		Play.Run("wait 1", "click StartButton", "wait 2", "tap Sturnus_cineraceus_M", "wait 1");
		Assert.Equal(3, Play.Get<TrophyInventory>().getTrophyValue(InventoryTrophy.AllBirds));
		// The speech opens while the game is still paused, so its first line waits for a tap.
		Play.Run("click CapturePanel/OkButton", "wait 1", "click NextButton");
		Assert.Equal("ありがとう！", Play.Get<TutorialController>().speechLabel.GetComponent<UILabel>().text);
		// The ending stays 0 while the speech runs; four more Next clicks finish it, set it to 1
		// and save it.
		Assert.Equal(0, Play.Get<GameController>().getEnding());
		Play.Run("click NextButton", "click NextButton", "click NextButton", "click NextButton", "wait 1");
		Assert.Equal(1, Play.Get<GameController>().getEnding());
		Assert.Equal(1, PlayerPrefs.GetInt("ending"));
		Assert.Equal("Game", Play.Get<ViewController>().getViewState());
		Play.Run("shake"); // the speech is over: a shake scares the birds again
		Assert.Contains(BirdJobsTests.Birds(), b => b.GetComponent<BirdStatus>().getShaked());

		// Indicator 8 opens the ninth page, which the ending adds; its hawk, never captured, shows
		// the placeholder name.
		Play.Run("click BookButton", "wait 1", "click Indicate_8", "wait 0.5");
		ViewController vc = Play.Get<ViewController>();
		Assert.Equal(9, vc.birdBookGrid.GetComponent<OnSwipe>().getCurrentPage());
		Assert.Equal("?????", Text(vc.getBookPages()[8], "Label_Accipiter_gularis_M"));
	}
}
