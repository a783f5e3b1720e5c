/// <summary>
/// Single parameterless MovieStop callback for implementers to handle stopping a movie.
/// </summary>
public interface AL_MovieStopDelegate {
	void MovieStop();
}
