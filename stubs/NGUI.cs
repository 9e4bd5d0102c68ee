// Stand-in for the NGUI library: widgets, the two tweens the game starts, and Localization.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1;
	// The widget on the parent object.
	public UIWidget parent { get { return transform.parent == null ? null : transform.parent.GetComponent<UIWidget>(); } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
	// Sizes the sprite to its art: nothing to draw here.
	public void MakePixelPerfect() { }
}

public abstract class UITweener : MonoBehaviour
{
	float duration, elapsed;

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener, new()
	{
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.duration = duration;
		tween.elapsed = 0;
		tween.enabled = true;
		return tween;
	}

	protected abstract void Sample(float factor);

	void Update()
	{
		elapsed += Time.deltaTime;
		Sample(elapsed >= duration ? 1 : elapsed / duration);
		if (elapsed >= duration) enabled = false;
	}
}

public class TweenPosition : UITweener
{
	Vector3 from, to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		return tween;
	}

	protected override void Sample(float factor) { transform.localPosition = from + new Vector3((to.x - from.x) * factor, (to.y - from.y) * factor, (to.z - from.z) * factor); }
}

public class TweenAlpha : UITweener
{
	float from, to;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.from = go.GetComponent<UIWidget>().alpha;
		tween.to = alpha;
		return tween;
	}

	protected override void Sample(float factor) { GetComponent<UIWidget>().alpha = from + (to - from) * factor; }
}

public static class Localization
{
	// Reloads the localized texts; the editor calls it, and there is nothing loaded here.
	public static void Reload() { }
}
