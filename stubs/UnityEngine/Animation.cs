// Stand-in for Unity's legacy Animation component: named clips with lengths, play states and
// wrap modes, advanced by the frame loop in scaled time. Nothing is drawn; written for this project.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AnimationBlendMode { Blend, Additive }

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		internal Animation owner;
		public AnimationClip clip;
		public string name;
		public float time;
		public float speed = 1;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public float length { get { return clip.length; } }
		internal WrapMode Mode
		{
			get { return wrapMode != WrapMode.Default ? wrapMode : clip.wrapMode != WrapMode.Default ? clip.wrapMode : owner.wrapMode; }
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		public WrapMode wrapMode;
		public AnimationClip clip;
		[System.NonSerialized] internal List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { owner = this, clip = clip, name = newName });
			if (this.clip == null) this.clip = clip;
		}
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }

		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play() { return clip != null && Play(states.First(s => s.clip == clip).name); }
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in states) if (o != s && o.layer == s.layer) { o.enabled = false; o.time = 0; }
			if (!s.enabled) { s.enabled = true; s.time = 0; }
			return true;
		}
		/// <summary>
		/// Both CrossFade overloads switch to the new state at once in this stub, and fadeLength is
		/// ignored; Unity blends from the playing state to the new one over fadeLength seconds, 0.3
		/// by default.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }

		internal void Advance(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in states.Where(x => x.enabled))
			{
				s.time += dt * s.speed;
				WrapMode m = s.Mode;
				if ((m == WrapMode.Once || m == WrapMode.Default) && s.time >= s.length) { s.enabled = false; s.time = 0; }
				else if (m == WrapMode.Loop || m == WrapMode.PingPong) s.time = s.length > 0 ? s.time % (s.length * (m == WrapMode.PingPong ? 2 : 1)) : 0;
			}
		}

		internal override void Copied(Component original)
		{
			states = ((Animation)original).states.Select(s => new AnimationState { owner = this, clip = s.clip, name = s.name, speed = s.speed, layer = s.layer, wrapMode = s.wrapMode, blendMode = s.blendMode }).ToList();
		}
	}
}
