using UnityEngine;

/// <summary>
/// Starts tweens (DUITween). The target value is taken at the call: the callers set the starting
/// look right after.
/// </summary>
public static class DUIAnimation {

	public static void ScaleFromTo (GameObject target, float duration, Vector3 from, Vector3 to, System.Func<float, float> easing, UITweener.Style style = UITweener.Style.Once, float delay = 0) {
		Begin(target, false, duration, from, to, easing, style, delay);
	}

	public static void ScaleFromTo (Component target, float duration, Vector3 from, Vector3 to, System.Func<float, float> easing, UITweener.Style style = UITweener.Style.Once, float delay = 0) {
		ScaleFromTo(target.gameObject, duration, from, to, easing, style, delay);
	}

	/// <summary>
	/// From the given scale to the current one.
	/// </summary>
	public static void ScaleFrom (GameObject target, float duration, Vector3 from, System.Func<float, float> easing) {
		ScaleFromTo(target, duration, from, target.transform.localScale, easing);
	}

	public static void ScaleFrom (Component target, float duration, Vector3 from, System.Func<float, float> easing) {
		ScaleFrom(target.gameObject, duration, from, easing);
	}

	/// <summary>
	/// From the given local position to the current one.
	/// </summary>
	public static void PositionFrom (GameObject target, float duration, Vector3 from, System.Func<float, float> easing, UITweener.Style style = UITweener.Style.Once, float delay = 0) {
		Begin(target, true, duration, from, target.transform.localPosition, easing, style, delay);
	}

	public static void PositionFrom (Component target, float duration, Vector3 from, System.Func<float, float> easing, UITweener.Style style = UITweener.Style.Once, float delay = 0) {
		PositionFrom(target.gameObject, duration, from, easing, style, delay);
	}

	static void Begin (GameObject target, bool position, float duration, Vector3 from, Vector3 to, System.Func<float, float> easing, UITweener.Style style, float delay) {
		DUITween tween = target.AddComponent<DUITween>();
		tween.position = position;
		tween.duration = duration;
		tween.from = from;
		tween.to = to;
		tween.easing = easing;
		tween.style = style;
		tween.delay = delay;
	}
}
