/*
 * Holds the plugin's version constants and an app-state client for builds without app-state
 * support. UnsupportedAppStateClient keeps a message given at construction. Both LoadState and
 * UpdateState throw NotImplementedException with that message instead of doing any work.
 */
using UnityEngine;
using GooglePlayGames.Native;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PluginVersion {
        public const string VersionKeyCPP = "00911";
        public const string VersionKeyU5 = "00915";
        public const int VersionInt = 2325;
        public const string VersionString = "0.9.15";
        /// <summary>
        /// VersionKey aliases VersionKeyU5 ("00915"), which is VersionString 0.9.15 without the
        /// dots.
        /// </summary>
        public const string VersionKey = VersionKeyU5;

		public const int MinGmsCoreVersionCode = 0;
    }
}

namespace GooglePlayGames.Native
{
    internal class UnsupportedAppStateClient : AppStateClient
    {
		private readonly string mMessage;

        internal UnsupportedAppStateClient(string message)
        {
            // The message passes through CheckNotNull before it is stored for every later throw.
            mMessage = GooglePlayGames.OurUtils.Misc.CheckNotNull(message);
        }

        public void LoadState(int slot,
                         GooglePlayGames.BasicApi.OnStateLoadedListener listener)
        {
            // The listener is never invoked, so callers get this exception instead of a callback.
            throw new System.NotImplementedException(mMessage);
        }

        public void UpdateState(int slot,
                       byte[] data,
                       GooglePlayGames.BasicApi.OnStateLoadedListener listener)
        {
            throw new System.NotImplementedException(mMessage);
        }
    }  // class UnsupportedAppStateClient
}  // namespace GooglePlayGames.Native  
