using UnityEngine;
using Xunit;

/// <summary>The rules jobs 11 and 16 rest on: a save while the tutorial is 0 wipes the data; the
/// quit dialog's second back press quits (Home at once on Android).</summary>
public class LifeRulesTests
{
	[Theory]
	[InlineData(0, false)]
	[InlineData(1, true)]
	public void ASaveWipesTheDataWhileTheTutorialIsZero(int tutorial, bool kept)
	{
		Play.Start(false, null, "tutorial", tutorial.ToString(), "watchPoint", "500", "bird_Parus_minor_F", "2");
		Play.Run("wait 1", "pause");
		Assert.Equal(kept ? 500 : 0, PlayerPrefs.GetInt("watchPoint"));
		Assert.Equal(kept ? 2 : 0, PlayerPrefs.GetInt("bird_Parus_minor_F"));
		Assert.Equal(kept, PlayerPrefs.HasKey("tutorial"));
	}

	[Theory]
	[InlineData(false, "escape", 2)]
	[InlineData(true, "menu", 2)]
	[InlineData(true, "home", 1)]
	public void QuitComesOnTheSecondBackPressOrAtOnceOnHome(bool android, string key, int presses)
	{
		Play.Start(android);
		Play.Run("wait 1");
		for (int i = 1; i < presses; i++)
		{
			Play.Run("key " + key, "wait 1");
			Assert.NotNull(GameHost.Named("GameQuitPanel"));
			Assert.False(Application.quitting);
		}
		Play.Run("key " + key);
		Assert.True(Application.quitting);
	}
}
