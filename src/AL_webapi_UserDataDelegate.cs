/// <summary>
/// One Complete callback giving an error code, the work object and a download flag.
/// </summary>
public interface AL_webapi_UserDataDelegate {
	void Complete(int error_code,AL_webapi.Work s,bool download_flag);
}
