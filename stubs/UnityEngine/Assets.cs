// Stand-ins for Unity's renderers, meshes, materials, textures, sounds and particles: state only,
// nothing is drawn or heard (a sound played is printed). Written for this project.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { mainTexture = source.mainTexture; name = source.name; }
	}

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] bool ownMaterial;
		/// <summary>As in Unity, the first use gives this renderer its own copy.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public void Play()
		{
			Debug.Log("[sound] " + (clip != null && clip.name != "" ? clip.name : name) + (AudioListener.volume == 0 ? " (muted)" : ""));
		}
		public void Stop() { isPlaying = false; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>A real HTTP GET, done in the background; the frame loop waits on isDone.</summary>
	public class WWW
	{
		/// <summary>Host setting: host names mapped to an address on this machine ("name" -> "127.0.0.1:8000").</summary>
		public static readonly System.Collections.Generic.Dictionary<string, string> HostMap = new System.Collections.Generic.Dictionary<string, string>();
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		public readonly string url;
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }

		public WWW(string url)
		{
			this.url = url;
			UriBuilder u = new UriBuilder(url);
			string mapped;
			if (HostMap.TryGetValue(u.Host, out mapped))
			{
				string[] parts = mapped.Split(':');
				u.Host = parts[0];
				if (parts.Length > 1) u.Port = int.Parse(parts[1]);
			}
			task = Fetch(u.Uri);
		}

		async Task Fetch(Uri uri)
		{
			try
			{
				HttpResponseMessage r = await client.GetAsync(uri).ConfigureAwait(false);
				if (!r.IsSuccessStatusCode) { error = (int)r.StatusCode + " " + r.ReasonPhrase; return; }
				bytes = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
			}
			catch (Exception e) { error = e.Message; }
		}

	}
}
