/// <summary>
/// One parameterless End callback through which an implementer learns the animation has ended.
/// </summary>
public interface AL_Animation_JsonAnimeDelegate {
	void End();
}
