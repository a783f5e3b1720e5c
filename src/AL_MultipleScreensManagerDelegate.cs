/// <summary>
/// One parameterless callback for an implementer to handle the end of a transition.
/// </summary>
public interface AL_MultipleScreensManagerDelegate {
	void transitionEnded();
}
