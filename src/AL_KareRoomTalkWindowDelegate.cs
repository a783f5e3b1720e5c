/// <summary>
/// Talk window callbacks: an action button tap with a string index, a close tap, and finished
/// opening and closing.
/// </summary>
public interface AL_KareRoomTalkWindowDelegate {
	void onActionButtonTaped(string index);
	void onCloseButtonTaped();
	void onOpenFinished();
	void onCloseFinished();
}
