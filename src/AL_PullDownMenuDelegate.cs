/// <summary>
/// Pull-down menu callbacks, each passing the menu itself: a button press with its index, plus
/// begin and finish hooks for opening and closing.
/// </summary>
public interface AL_PullDownMenuDelegate {
	void pullDownMenuOnButtonPressed(AL_PullDownMenu menu,int index);
	void pullDownMenuOnBeginOpen(AL_PullDownMenu menu);
	void pullDownMenuOnBeginClose(AL_PullDownMenu menu);
	void pullDownMenuOnOpenFinish(AL_PullDownMenu menu);
	void pullDownMenuOnCloseFinish(AL_PullDownMenu menu);
}
