/*
 * Runs the game without the engine: Main reads option pairs into HostOptions, Start resets the
 * engine, sets the screen, platform, data folder, download host mapping and prefs, registers the
 * bird prefabs, builds the scene and runs one frame. After that, each stdin line is echoed and
 * given to Do, which turns it into simulated touches, keys, acceleration or messages, and then
 * steps the engine. Show reports the screen as text. Quit runs only once per Start; it sets
 * Application.quitting, which ends Main's loop and any Wait.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Settings of one run: what the phone and the engine would give the game.</summary>
public class HostOptions
{
	public string Prefs;
	public bool Android;
	public int Width = 480, Height = 800;
	/// <summary>
	/// Start creates this folder if needed and uses it as both dataPath and persistentDataPath.
	/// </summary>
	public string DataFolder = Path.Combine(Path.GetTempPath(), "game-data");
	/// <summary>Where the wallpaper host resolves: an address on this machine, as "127.0.0.1:PORT".</summary>
	public string Downloads;
	/// <summary>
	/// When null, Start leaves Random's seed as it is.
	/// </summary>
	public int? Seed;
}

/// <summary>
/// The start: does the engine's part. Builds the scene and assets, runs frames at a fixed real
/// step, turns typed commands into the input the engine would deliver, and prints the screen.
/// </summary>
public static class GameHost
{
	public const string WallpaperHost = "www.birdapp.example";
	/// <summary>
	/// The acceleration at rest; shake adds 3 on x for one frame.
	/// </summary>
	static readonly Vector3 Rest = new Vector3(0, 0, -1);
	/// <summary>
	/// Makes a second Quit do nothing, e.g. the one Main runs after a "quit" command; Start clears
	/// it.
	/// </summary>
	static bool quitDone;

	/// <summary>
	/// Bird prefabs are registered before the scene is built, and the final Step runs the first
	/// frame.
	/// </summary>
	public static void Start(HostOptions o)
	{
		Engine.Reset();
		quitDone = false;
		if (o.Seed.HasValue) UnityEngine.Random.seed = o.Seed.Value;
		Screen.width = o.Width; Screen.height = o.Height;
		Application.platform = o.Android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		Directory.CreateDirectory(o.DataFolder);
		Application.dataPath = Application.persistentDataPath = o.DataFolder;
		// Cleared on every Start, so a mapping from an earlier run does not remain.
		WWW.HostMap.Clear();
		if (o.Downloads != null) WWW.HostMap[WallpaperHost] = o.Downloads;
		PlayerPrefs.Open(o.Prefs);
		Input.acceleration = Rest;
		BirdPrefabs.Register(Path.Combine(AppContext.BaseDirectory, "birds.tsv"));
		Engine.LoadScene(Scene.Build);
		Engine.Step();
	}

	public static void Wait(float seconds)
	{
		// Rounds up to whole frames (with a 0.02 step, 0.05 s gives ceil(2.5) = 3 frames) and
		// stops early once quitting; zero or negative seconds run no frame.
		for (int n = Mathf.CeilToInt(seconds / Engine.FrameStep); n > 0 && !Application.quitting; n--) Engine.Step();
	}

	/// <summary>
	/// Slash-joined names from the root, e.g. "UI Root/HUDPanel/HUD/BookButton".
	/// </summary>
	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	/// <summary>The active object of that name (or ending in that path), preferring one that can be clicked.</summary>
	public static GameObject Named(string name)
	{
		// A suffix such as "HUD/BookButton" picks one of several same-named objects; a clickable
		// match wins over the first match.
		List<GameObject> found = Engine.Objects.Where(g => g.name == name || PathOf(g.transform).EndsWith("/" + name)).ToList();
		return found.FirstOrDefault(Clickable) ?? found.FirstOrDefault();
	}

	static bool Clickable(GameObject g)
	{
		Collider c = g.GetComponent<Collider>();
		return c != null && c.enabled && g.activeInHierarchy;
	}

	static GameObject Bird(string name)
	{
		// The first "Bird"-tagged object whose name equals or starts with the text, so a prefix is
		// enough.
		return GameObject.FindGameObjectsWithTag("Bird").FirstOrDefault(b => b.name == name || b.name.StartsWith(name));
	}

	/// <summary>Runs one typed command; returns an error line, or null.</summary>
	public static string Do(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with '#' are ignored.
		if (w.Length == 0 || w[0].StartsWith("#")) return null;
		try
		{
			switch (w[0])
			{
				case "wait": Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); return null;
				case "click":
				{
					GameObject g = Named(w[1]);
					if (g == null || !Clickable(g)) return "not clickable now: " + w[1];
					g.SendMessage("OnClick");
					Engine.Step();
					return null;
				}
				case "tap":
				{
					GameObject b = Bird(w[1]);
					if (b == null) return "no bird here: " + w[1];
					// Clicks the screen point 0.3 units above the bird's position, as seen by the
					// main camera.
					Input.Click(Camera.main.WorldToScreenPoint(b.transform.position + Vector3.up * 0.3f));
					Engine.Step();
					return null;
				}
				case "swipe":
				{
					// Centred on the screen: with width 480 and dx 200, the touch begins at x 140,
					// moves through 190, 240, 290 and 340 (delta 50 each), and ends at 340, one
					// frame per phase, so six frames in all.
					float dx = float.Parse(w[1], CultureInfo.InvariantCulture), x = Screen.width / 2f - dx / 2, y = Screen.height / 2f;
					Input.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
					Engine.Step();
					for (int i = 1; i <= 4; i++)
					{
						Input.SetTouches(new Touch { position = new Vector2(x + dx * i / 4, y), deltaPosition = new Vector2(dx / 4, 0), phase = TouchPhase.Moved });
						Engine.Step();
					}
					Input.SetTouches(new Touch { position = new Vector2(x + dx, y), phase = TouchPhase.Ended });
					Engine.Step();
					return null;
				}
				case "drag":
				{
					GameObject g = Named(w[1]);
					if (g == null) return "not on screen: " + w[1];
					Vector2 d = new Vector2(float.Parse(w[2], CultureInfo.InvariantCulture), float.Parse(w[3], CultureInfo.InvariantCulture));
					// One Moved touch at the screen centre and an OnDrag message carry the same
					// delta.
					Input.SetTouches(new Touch { position = new Vector2(Screen.width / 2f, Screen.height / 2f), deltaPosition = d, phase = TouchPhase.Moved });
					g.SendMessage("OnDrag", d);
					Engine.Step();
					return null;
				}
				case "shake":
					Input.acceleration = Rest + new Vector3(3, 0, 0);
					Engine.Step();
					Input.acceleration = Rest;
					Engine.Step();
					return null;
				case "key":
				{
					// Only home, menu and escape are mapped; anything else is reported.
					KeyCode key = w[1] == "home" ? KeyCode.Home : w[1] == "menu" ? KeyCode.Menu : w[1] == "escape" ? KeyCode.Escape : KeyCode.None;
					if (key == KeyCode.None) return "unknown key: " + w[1];
					Input.PressKey(key);
					Engine.Step();
					return null;
				}
				case "pause": Broadcast("OnApplicationPause", true); Engine.Step(); return null;
				case "resume": Broadcast("OnApplicationPause", false); Engine.Step(); return null;
				case "quit": Quit(); return null;
				case "show": Engine.Log(Show()); return null;
				default: return "unknown command: " + w[0];
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
		{
			// A missing word (w[1] past the end) or an unparsable number lands here; other
			// exceptions propagate.
			return "bad command: " + line;
		}
	}

	static void Broadcast(string message, object arg)
	{
		// Walks a copy, so handlers that add or remove objects do not change the sequence being
		// walked.
		foreach (GameObject g in Engine.Objects.ToList()) g.SendMessage(message, arg);
	}

	/// <summary>What the engine does on quit: OnApplicationQuit to every object, then PlayerPrefs written.</summary>
	public static void Quit()
	{
		if (quitDone) return;
		quitDone = true;
		Broadcast("OnApplicationQuit", null);
		// One frame lets the OnApplicationQuit handlers run before the prefs are saved.
		Engine.Step();
		PlayerPrefs.Save();
		Application.quitting = true;
	}

	/// <summary>What the screen shows now.</summary>
	public static string Show()
	{
		List<string> o = new List<string>();
		// Needs the GameController object, which comes from the scene built in Start.
		GameObject gc = GameObject.Find("GameController");
		ViewController vc = gc.GetComponent<ViewController>();
		GameController game = gc.GetComponent<GameController>();
		o.Add(string.Format(CultureInfo.InvariantCulture, "view {0}, time scale {1}, WP {2}, feed gauge {3:0}", vc.getViewState(), Time.timeScale, game.getWatchPoint(), game.getFeedCount()));
		// The UI camera is the second camera; its root's children are the panels, skipping
		// inactive ones, those with zero x scale, and the camera itself.
		Camera ui = Camera.allCameras.Length > 1 ? Camera.allCameras[1] : null;
		if (ui != null)
			foreach (Transform panel in ui.transform.root)
			{
				if (!panel.gameObject.activeInHierarchy || panel.localScale.x == 0 || panel == ui.transform) continue;
				List<string> items = new List<string>();
				foreach (Transform t in panel.GetComponentsInChildren<Transform>())
				{
					UIWidget w = t.GetComponent<UIWidget>(); // a disabled widget is not drawn (the shop's lock icons)
					// Zero-scale, transparent and disabled widgets are left out because they are
					// not drawn.
					if (t.localScale.x == 0 || (w != null && (w.alpha == 0 || !w.enabled))) continue;
					UILabel l = t.GetComponent<UILabel>();
					if (l != null && l.text != "") items.Add(t.name + " \"" + l.text.Replace("\n", " / ") + "\"");
					UISprite s = t.GetComponent<UISprite>();
					if (s != null && s.spriteName != "") items.Add(t.name + " <" + s.spriteName + ">");
					if (t.GetComponent<UIButtonMessage>() != null && Clickable(t.gameObject)) items.Add("[" + t.name + "]");
				}
				o.Add(panel.name + ": " + string.Join("; ", items));
			}
		foreach (GameObject b in GameObject.FindGameObjectsWithTag("Bird"))
		{
			BirdController c = b.GetComponent<BirdController>();
			o.Add("bird " + b.name + " " + (c != null ? c.getActionStatus() : "") + " at " + b.transform.position);
		}
		foreach (GameObject b in GameObject.FindGameObjectsWithTag("Butterfly")) o.Add("butterfly at " + b.transform.position);
		return string.Join(Environment.NewLine, o);
	}

	public static int Main(string[] args)
	{
		HostOptions o = new HostOptions();
		// Arguments are read in pairs; a trailing unpaired argument is ignored, and an unknown
		// option exits with code 2.
		for (int i = 0; i + 1 < args.Length; i += 2)
			switch (args[i])
			{
				case "--prefs": o.Prefs = args[i + 1]; break;
				case "--platform": o.Android = args[i + 1] == "android"; break;
				// Takes the form "WIDTHxHEIGHT", e.g. "480x800".
				case "--screen": string[] s = args[i + 1].Split('x'); o.Width = int.Parse(s[0]); o.Height = int.Parse(s[1]); break;
				case "--data": o.DataFolder = args[i + 1]; break;
				case "--downloads": o.Downloads = args[i + 1]; break;
				case "--seed": o.Seed = int.Parse(args[i + 1]); break;
				default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		Start(o);
		string line;
		while (!Application.quitting && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			string error = Do(line);
			if (error != null) Console.WriteLine(error);
		}
		// Covers end of input; after a "quit" command this call does nothing.
		Quit();
		return 0;
	}
}
