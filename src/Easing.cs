using UnityEngine;

/// <summary>
/// Ease-out curves: t runs from 0 to 1 (clamped), the result from exactly 0 to exactly 1.
/// </summary>
public static class Easing {

	public static class Exponential {

		public static float easeOut (float t) {
			t = Mathf.Clamp(t, 0, 1);
			return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
		}
	}

	// Bounces three times on the way in, each bounce smaller than the one before.
	public static class Bounce {

		public static float easeOut (float t) {
			t = Mathf.Clamp(t, 0, 1);
			if (t >= 1) {
				return 1;
			} else if (t < 1 / 2.75f) {
				return 7.5625f * t * t;
			} else if (t < 2 / 2.75f) {
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			} else if (t < 2.5f / 2.75f) {
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
