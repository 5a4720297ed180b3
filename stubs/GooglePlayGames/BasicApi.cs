// Stand-in for the Google Play Games plug-in for Unity: the app-state client interfaces.
namespace GooglePlayGames.BasicApi {
	public interface AppStateClient {
		void LoadState(int slot, OnStateLoadedListener listener);

		void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);
	}

	public interface OnStateLoadedListener {
	}
}
