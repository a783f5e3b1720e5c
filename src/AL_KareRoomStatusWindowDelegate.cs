/// <summary>
/// One parameterless callback an implementer receives for a tap on the status window.
/// </summary>
public interface AL_KareRoomStatusWindowDelegate {
	void tapStatusWindow();
}
