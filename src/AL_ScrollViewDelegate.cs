/// <summary>
/// Single callback passing the scroll view that has just scrolled.
/// </summary>
public interface AL_ScrollViewDelegate {
	void scrollViewDidScroll(AL_ScrollView scrollView);
}
