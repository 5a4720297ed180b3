using UnityEngine;

/// <summary>
/// Tweens its object's local scale or local position from one value to another in unscaled time,
/// so it runs while the game is paused. It leaves the value alone until the delay has passed.
/// </summary>
public class DUITween : UITweener {

	/// <summary>
	/// True: the local position; false: the local scale.
	/// </summary>
	public bool position;
	public Vector3 from;
	public Vector3 to;
	public float duration;
	public float delay;
	public Style style;
	public System.Func<float, float> easing;

	float elapsed;

	void Update () {
		elapsed += Time.unscaledDeltaTime;
		float t = elapsed - delay;
		if (t < 0) {
			return;
		}
		float f = duration > 0 ? t / duration : 1;
		if (style == Style.Once && f >= 1) {
			// Ends exactly at the target and removes itself.
			Set(to);
			enabled = false;
			Destroy(this);
			return;
		}
		if (style == Style.Loop) {
			f = f % 1;
		} else if (style == Style.PingPong) {
			f = f % 2;
			if (f > 1) {
				f = 2 - f;
			}
		}
		Set(Vector3.Lerp(from, to, easing != null ? easing(f) : f));
	}

	void Set (Vector3 value) {
		if (position) {
			transform.localPosition = value;
		} else {
			transform.localScale = value;
		}
	}
}
