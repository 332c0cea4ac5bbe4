// Stand-in for the NGUI 2.x user-interface library: widgets keep their state (text, sprite, alpha)
// without drawing; buttons pass clicks on as messages; tweens really run on unscaled time.
// NGUI is not available here; only the members the scripts call, written for this project.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
	/// <summary>Nothing is drawn here, so the widget keeps its transform as it is.</summary>
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UIButtonColor : MonoBehaviour
{
	public Color disabledColor = Color.gray;
}

public class UIButton : UIButtonColor
{
}

/// <summary>On a click delivered to its object, sends functionName to target (its own object if none).</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		(target != null ? target : gameObject).SendMessage(functionName, gameObject);
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public Method method = Method.Linear;
	public float duration = 1;
	public GameObject eventReceiver;
	public string callWhenFinished;
	[System.NonSerialized] float elapsed;

	float Eased(float t)
	{
		switch (method)
		{
			case Method.EaseIn: return 1 - Mathf.Sin(0.5f * Mathf.PI * (1 - t));
			case Method.EaseOut: return Mathf.Sin(0.5f * Mathf.PI * t);
			case Method.EaseInOut: return t - Mathf.Sin(t * 2 * Mathf.PI) / (2 * Mathf.PI);
			default: return t;
		}
	}

	protected abstract void Apply(float factor);

	/// <summary>Runs on unscaled time, so panels still move while the game is paused.</summary>
	void Update()
	{
		elapsed += Time.unscaledDeltaTime;
		float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
		Apply(Eased(t));
		if (t < 1) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Apply(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Apply(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;
	protected override void Apply(float f)
	{
		UIWidget w = GetComponent<UIWidget>() ?? GetComponentInChildren<UIWidget>();
		if (w != null) w.alpha = Mathf.Lerp(from, to, f);
	}
}

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}
