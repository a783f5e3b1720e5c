/// <summary>
/// Web view callbacks: one carries a url string, the other is a parameterless close.
/// </summary>
public interface AL_WebViewDelegate {
	void url(string url);
	void close();
}
