// Stand-ins for two phone plug-ins the game calls: the ad plug-in (AdvertisementHandler) and the
// posting plug-in (SocialConnector). No ad network and no social network here: each prints
// what it is asked to do.
using UnityEngine;

public static class AdvertisementHandler
{
	public enum AdvSize { BANNER, IAB_MRECT, IAB_BANNER, IAB_LEADERBOARD, SMART_BANNER }
	public enum AdvOrientation { HORIZONTAL_TOP, HORIZONTAL_BOTTOM, VERTICAL }
	public enum Position { LEFT, CENTER, RIGHT, TOP, MIDDLE, BOTTOM }
	public enum AnimationInType { NONE, FADE_IN, SLIDE_IN }
	public enum AnimationOutType { NONE, FADE_OUT, SLIDE_OUT }
	public enum LevelOfDebug { NONE, LOW, FULL_DEBUG }


	public static void Instantiate(string publisherId, AdvSize size, AdvOrientation orientation, Position horizontal, Position vertical,
		bool test, string keywords, AnimationInType animIn, AnimationOutType animOut, LevelOfDebug debug)
	{
		Debug.Log("[ads] banner set up: " + size + " " + orientation + " " + horizontal + "/" + vertical + " for " + publisherId);
	}

	public static void EnableAds()
	{
		Debug.Log("[ads] ads enabled");
	}
}

public static class SocialConnector
{
	public enum ServiceType { Twitter, Facebook }

	public static void PostMessage(ServiceType type, string text, string url)
	{
		Debug.Log("[post] " + type + ": " + text + " " + url);
	}
}
