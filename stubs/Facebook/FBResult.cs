// Stand-in for the Facebook SDK for Unity: FBResult, the answer handed to every callback.
public class FBResult {
	private readonly string text;
	private readonly string error;

	public FBResult(string text, string error) {
		this.text = text;
		this.error = error;
	}

	public string Text { get { return text; } }

	public string Error { get { return error; } }
}
