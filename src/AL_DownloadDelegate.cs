/// <summary>
/// Download callbacks: a float progress value, a completed pack, and a final integer code.
/// </summary>
public interface AL_DownloadDelegate {
	void Advance(float ans);
	void Complete(AL_DownloadPack w);
	void finish(int code);
}
