/// <summary>
/// Single parameterless callback through which an implementer receives a reload request.
/// </summary>
public interface AL_KareRoomLvDataDelegate {
	void reloadRequest();
}
