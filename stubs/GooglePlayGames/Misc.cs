// Stand-in for the Google Play Games plug-in for Unity: the null-check helper.
using System;

namespace GooglePlayGames.OurUtils {
	public static class Misc {
		public static T CheckNotNull<T>(T value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			return value;
		}
	}
}
