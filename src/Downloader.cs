using UnityEngine;
using System.IO;
using System.Collections;

/// <summary>
/// Fetches a file (the wallpaper) and saves it under its own name: on Android in the folder that
/// the download dialog names, elsewhere under the persistent data path.
/// </summary>
public static class Downloader
{
	public static IEnumerator Download(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null)
		{
			Debug.Log("Download failed: " + www.error);
			yield break;
		}
		string folder = Application.platform == RuntimePlatform.Android ? "/sdcard/com.lorlelin.toriwatch" : Application.persistentDataPath;
		Directory.CreateDirectory(folder);
		string path = Path.Combine(folder, Path.GetFileName(new System.Uri(url).AbsolutePath));
		File.WriteAllBytes(path, www.bytes);
		Debug.Log("Saved " + path);
	}
}
