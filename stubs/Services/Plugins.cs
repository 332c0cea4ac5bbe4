// Stand-ins for two phone plug-ins the game calls: the ad plug-in (AdvertisementHandler) and the
// posting plug-in (SocialConnector). No ad network and no social network here: each records the
// request and prints it.
using System;
using UnityEngine;

public static class AdvertisementHandler
{
	public enum AdvSize { BANNER, IAB_MRECT, IAB_BANNER, IAB_LEADERBOARD, SMART_BANNER }
	public enum AdvOrientation { HORIZONTAL_TOP, HORIZONTAL_BOTTOM, VERTICAL }
	public enum Position { LEFT, CENTER, RIGHT, TOP, MIDDLE, BOTTOM }
	public enum AnimationInType { NONE, FADE_IN, SLIDE_IN }
	public enum AnimationOutType { NONE, FADE_OUT, SLIDE_OUT }
	public enum LevelOfDebug { NONE, LOW, FULL_DEBUG }

	/// <summary>The banner last set up, or null.</summary>
	public static string Banner;
	public static bool Enabled;

	public static void Instantiate(string publisherId, AdvSize size, AdvOrientation orientation, Position horizontal, Position vertical,
		bool test, string keywords, AnimationInType animIn, AnimationOutType animOut, LevelOfDebug debug)
	{
		Banner = size + " " + orientation + " " + horizontal + "/" + vertical + " for " + publisherId;
		Debug.Log("[ads] banner set up: " + Banner);
	}

	public static void EnableAds()
	{
		Enabled = true;
		Debug.Log("[ads] ads enabled");
	}
}

public static class SocialConnector
{
	public enum ServiceType { Twitter, Facebook }

	/// <summary>The last post made, or null.</summary>
	public static string LastPost;

	public static void PostMessage(ServiceType type, string text, string url)
	{
		LastPost = type + ": " + text + " " + url;
		Debug.Log("[post] " + LastPost);
	}
}
