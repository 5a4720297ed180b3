// Stand-in for the Facebook SDK for Unity: the Facebook namespace's HttpMethod and FacebookDelegate.
namespace Facebook {
	public enum HttpMethod { GET, POST, DELETE }

	public delegate void FacebookDelegate(FBResult result);
}
