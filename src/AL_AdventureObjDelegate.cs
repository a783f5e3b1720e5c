/// <summary>
/// Callbacks for advancing to the next command, ending a process or movie alpha, and reporting
/// per-axis quake offsets until quakeEnd.
/// </summary>
public interface AL_AdventureObjDelegate {
	void nextCommand();
	void endProcess();
	void endProcessMovieAlpha();
	void quakeX(float x);
	void quakeY(float y);
	void quakeEnd();
}
