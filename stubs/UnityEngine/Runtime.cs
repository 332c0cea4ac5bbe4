// Stand-ins for Unity's runtime services the scripts call: Time, Input, Screen, Application,
// PlayerPrefs, Resources, Debug, Caching. The host sets what a phone would (screen, platform,
// input, paths). Unity is not available here; written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1;
		public static float timeScale { get { return scale; } set { scale = value; } }
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get { return time; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		internal static void Advance(float step)
		{
			unscaledDeltaTime = step;
			realtimeSinceStartup += step;
			deltaTime = step * scale;
			time += deltaTime;
		}
		internal static void Reset() { scale = 1; deltaTime = time = unscaledDeltaTime = realtimeSinceStartup = 0; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode { None = 0, Escape = 27, Home = 278, Menu = 319 }

	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool mouseDown;
		static Touch[] touches = new Touch[0];
		/// <summary>The device's tilt: at rest the phone reads gravity only.</summary>
		public static Vector3 acceleration { get; set; }
		/// <summary>
		/// Settable here so the host can place the pointer; in Unity this property is read-only.
		/// </summary>
		public static Vector3 mousePosition { get; set; }

		/// <summary>Host side: a click at a screen point, seen during the next frame.</summary>
		public static void Click(Vector3 position) { mousePosition = position; mouseDown = true; }
		public static void PressKey(KeyCode key) { keys.Add(key); }
		public static void SetTouches(params Touch[] value) { touches = value; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int i) { return touches[i]; }

		internal static void EndFrame()
		{
			keys.Clear();
			mouseDown = false;
			touches = new Touch[0];
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable fields at 480 by 800 that the host may change; in Unity these are
		/// read-only and report the device's actual screen.
		/// </summary>
		public static int width = 480;
		public static int height = 800;
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string dataPath = Path.Combine(Path.GetTempPath(), "game-data");
		/// <summary>
		/// Both paths name the same temporary folder here, whereas in Unity the persistent path is
		/// a separate writable folder from the data path.
		/// </summary>
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
		/// <summary>Set by Quit; the host ends after the frame.</summary>
		public static bool quitting;

		public static void Quit() { quitting = true; Debug.Log("[app] quit"); }
		/// <summary>No browser here: the URL is printed.</summary>
		public static void OpenURL(string url) { Debug.Log("[url] " + url); }
	}

	/// <summary>Key-value store persisted to a file whose path the host sets.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		/// <summary>Host side: uses this file (loading what it holds) from now on.</summary>
		public static void Open(string path)
		{
			file = path;
			values.Clear();
			if (path != null && File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
				}
		}

		public static void Save()
		{
			if (file == null) return;
			File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value.Replace("\n", "\\n")));
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int d) { string v; int r; return values.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : d; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float d)
		{
			string v; float r;
			return values.TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : d;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string d) { string v; return values.TryGetValue(key, out v) ? v : d; }
		public static void SetInt(string key, int v) { values[key] = v.ToString(); }
		public static void SetFloat(string key, float v) { values[key] = v.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string v) { values[key] = v ?? ""; }
	}

	/// <summary>The assets the host registers at the paths the scripts load.</summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static void Add(string path, Object asset) { assets[path] = asset; }
		public static Object Load(string path) { Object o; return assets.TryGetValue(path, out o) ? o : null; }
		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}
		/// <summary>
		/// Does nothing here; in Unity this call frees assets that are no longer referenced.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Log("[error] " + message); }
	}

	public static class Caching
	{
		/// <summary>
		/// Always returns true and clears nothing, unlike Unity, which deletes its cached asset
		/// bundles.
		/// </summary>
		public static bool CleanCache() { return true; }
	}
}
