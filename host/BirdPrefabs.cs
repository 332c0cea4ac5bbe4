// Builds the 68 bird prefabs the repository lacks from host/birds.tsv (placeholder data, one row per
// InventoryBird) and registers each at Birds/<Genus_species>/<enum name>.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class BirdPrefabs
{
	/// <summary>
	/// Every bird gets these empty one-second clips, followed by its own "clips" list.
	/// </summary>
	static readonly string[] CommonClips = { "Idle", "Walk", "Flap", "Glide", "Landing", "Eat", "Tweet", "HabitAction" };

	/// <summary>
	/// MakingAssets is restored in finally, even when a row fails to parse.
	/// </summary>
	public static void Register(string dataFile)
	{
		bool wasMaking = Engine.MakingAssets;
		Engine.MakingAssets = true;
		try
		{
			string[] head = null;
			foreach (string line in File.ReadAllLines(dataFile))
			{
				// '#' comments only at the very start of a line; the first remaining row is the
				// header.
				if (line.Trim().Length == 0 || line[0] == '#') continue;
				string[] f = line.Split('\t');
				if (head == null) { head = f; continue; }
				// Columns are looked up by header name, so their order is free; a missing column
				// gives index -1 and throws.
				Func<string, string> v = col => f[Array.IndexOf(head, col)].Trim();
				Func<string, float> num = col => float.Parse(v(col), CultureInfo.InvariantCulture);
				string name = v("enum");

				GameObject go = new GameObject(name);
				BirdStatus bs = go.AddComponent<BirdStatus>();
				bs.birdType = (InventoryBird)Enum.Parse(typeof(InventoryBird), name);
				bs.birdName = v("birdName");
				bs.sciName = v("sciName");
				// The last letter of the enum name picks the sex: "_F" gives F, "_M" gives M, any
				// other letter gives C.
				char sex = name[name.Length - 1];
				bs.sexType = sex == 'F' ? SexTypes.F : sex == 'M' ? SexTypes.M : SexTypes.C;
				bs.season = (Seasons)Enum.Parse(typeof(Seasons), v("season"));
				// Whole-number fields are parsed as floats and truncated, so "2.9" gives 2.
				bs.rareLevel = (int)num("rareLevel");
				bs.wp = (int)num("wp");
				bs.bodySize = num("bodySize");
				bs.spawnRate = num("spawnRate");
				bs.groundRate = num("groundRate");
				bs.tweetRate = num("tweetRate");
				bs.flyRate = num("flyRate");
				bs.walkSpeed = num("walkSpeed");
				bs.allowSameBird = (int)num("allowSameBird");
				// Comma lists ("-" or empty means none); each entry must be an enum name, or
				// Enum.Parse throws.
				bs.feeds = Names<InventoryFeed>(v("feeds"));
				bs.bonusBirds = Names<InventoryBird>(v("bonusBirds"));
				bs.weakBirds = Names<InventoryBird>(v("weakBirds"));
				bs.trophies = Names<InventoryTrophy>(v("trophies"));

				go.AddComponent<CharacterController>();
				Animation anim = go.AddComponent<Animation>();
				foreach (string clip in CommonClips.Concat(Names(v("clips"))))
					anim.AddClip(new AnimationClip { name = clip, length = 1 }, clip);
				// The type must exist in BirdStatus's assembly, or GetType throws.
				if (v("controller") != "-") go.AddComponent(typeof(BirdStatus).Assembly.GetType(v("controller"), true));

				GameObject body = new GameObject("Body");
				body.transform.parent = go.transform;
				body.AddComponent<SkinnedMeshRenderer>().material = new Material { mainTexture = new Texture2D(1, 1) };

				if (name == "Terpsiphone_atrocaudata_M") Tail(go);

				string[] parts = name.Split('_');
				// "Terpsiphone_atrocaudata_M" registers at
				// "Birds/Terpsiphone_atrocaudata/Terpsiphone_atrocaudata_M"; a name needs at least
				// two parts.
				Resources.Add("Birds/" + parts[0] + "_" + parts[1] + "/" + name, go);
			}
		}
		finally { Engine.MakingAssets = wasMaking; }
	}

	/// <summary>The male's long tail: a mesh four levels under the bird, which TailMesh shows or hides at start.</summary>
	static void Tail(GameObject bird)
	{
		// Each new object is parented to the previous one, which makes
		// Armature/Hips/TailBone/Tail.
		Transform at = bird.transform;
		foreach (string n in new[] { "Armature", "Hips", "TailBone", "Tail" })
		{
			GameObject g = new GameObject(n);
			g.transform.parent = at;
			at = g.transform;
		}
		at.gameObject.AddComponent<MeshRenderer>().enabled = false;
		at.gameObject.AddComponent<TailMesh>();
	}

	static string[] Names(string list)
	{
		// "a, b" gives ["a", "b"].
		return list == "-" || list == "" ? new string[0] : list.Split(',').Select(s => s.Trim()).ToArray();
	}

	static T[] Names<T>(string list)
	{
		return Names(list).Select(s => (T)Enum.Parse(typeof(T), s)).ToArray();
	}
}
