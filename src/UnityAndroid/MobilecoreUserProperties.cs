/*
 * Holds age, age range and gender values behind chainable setters that return the same instance;
 * every value starts at 0, which equals GENDER_MALE.
 */
namespace UnityAndroid {
	public class MobilecoreUserProperties {
		public const int GENDER_MALE = 0;
		public const int GENDER_FEMALE = 1;
		public const int GENDER_BOTH = 3;

		int mAge = 0;
		int mAgeRangeMin = 0;
		int mAgeRangeMax = 0;
		int mGender = 0;

		/*
		 * Getters
		 */
		public int getAge() { return mAge; }
		public int getAgeRangeMin() { return mAgeRangeMin; }
		public int getAgeRangeMax() { return mAgeRangeMax; }
		public int getGender() { return mGender; }

		/*
		 * Setters
		 */
		public MobilecoreUserProperties setAge(int age) {
			mAge = age;
			return this;
		}

		public MobilecoreUserProperties setAgeRange(int ageRangeMin, int ageRangeMax) {
			mAgeRangeMin = ageRangeMin;
			mAgeRangeMax = ageRangeMax;
			return this;
		}

		public MobilecoreUserProperties setGender(int gender) {
			// Any value other than the three constants is ignored and the previous gender stays,
			// while age values are stored unchecked.
			if (gender == GENDER_MALE || gender == GENDER_FEMALE || gender == GENDER_BOTH) {
				mGender = gender;
			}
			return this;
		}
	}
}
