/// <summary>
/// Transition completion callbacks, where only the general transition carries an int action number.
/// </summary>
public interface AL_MultipleScreenTransitionDelegate {
	void generalTransitionEnded(int actionNo);
	void universalTransitionEnded();
	void crossFadeEnded();
}
