using UnityEngine;

/// <summary>
/// The news feed plug-in (Android): shows the feed and tells whether an app is installed.
/// </summary>
public static class GameNewsFeed {

	public static void ShowFeed()
	{
		AndroidJNI.AttachCurrentThread();
		using (AndroidJavaClass class2 = new AndroidJavaClass("com.darkd.gamenewsfeed.GameNewsFeed"))
		{
			class2.CallStatic("ShowFeed");
		}
	}

	public static bool IsPackageInstalled(string package)
	{
		AndroidJNI.AttachCurrentThread();
		using (AndroidJavaClass class2 = new AndroidJavaClass("com.darkd.gamenewsfeed.GameNewsFeed"))
		{
			return class2.CallStatic<bool>("IsPackageInstalled", new object[] { package });
		}
	}
}
