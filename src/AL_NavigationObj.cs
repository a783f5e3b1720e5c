/// <summary>
/// Write-only select flag, letting a caller set an object's selected state without reading it back.
/// </summary>
public interface AL_NavigationObj {
	bool select { set;}
}
