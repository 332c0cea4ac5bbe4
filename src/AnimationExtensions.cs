using UnityEngine;
using System.Collections;

namespace AnimationOrTween
{
	/// <summary>
	/// Plays a legacy clip to its end and then calls onComplete. With useTimeScale false the clip
	/// runs on real time, so the book's model still moves while the game is paused (timeScale 0).
	/// </summary>
	public static class AnimationExtensions
	{
		public static IEnumerator Play(Animation animation, string clipName, bool useTimeScale, System.Action onComplete)
		{
			AnimationState state = animation[clipName];
			if (state != null)
			{
				animation.Play(clipName);
				float start = Time.realtimeSinceStartup;
				float elapsed = 0;
				while (elapsed < state.length)
				{
					yield return null;
					elapsed = useTimeScale ? elapsed + Time.deltaTime : Time.realtimeSinceStartup - start;
					if (!useTimeScale) state.time = elapsed;
				}
				animation.Stop(clipName);
			}
			if (onComplete != null) onComplete();
		}
	}

	/// <summary>Held by the book's model controller; it plays its clips through AnimationExtensions.</summary>
	public class AnimationManager
	{
	}
}
