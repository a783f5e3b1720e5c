/// <summary>
/// Callback reporting a tab tap, identifying the tab by its TAB_TYPE value.
/// </summary>
public interface AL_KareRoomTabMenuDelegate {
	void onTabTap(AL_KareRoomTabMenu.TAB_TYPE type);
}
