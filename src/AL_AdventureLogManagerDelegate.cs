/// <summary>
/// Callback contract whose one parameterless method signals that the log was closed.
/// </summary>
public interface AL_AdventureLogManagerDelegate {
	void onLogClosed();
}
