/// <summary>
/// Callback contract for driving adventure commands: advance, fetch or jump to a file and event
/// key, set window and transition behaviour, and paired start and end hooks for movie, voice and
/// api phases.
/// </summary>
public interface AL_AdventureObjectManagerDelegate{
	void nextCommand();
	void endProcess();
	void getCommand();
	void startButtonMode();
	void setTransitionMode(bool flg);
	void jumpCommand(string fileName,string eventKey);
	void jumpCommandNumbar(string fileName,string eventKey);
	void setWindowProcessData(bool hidden,AL_SFR_S_Command.WINDOW_MOVE_TYPE type,int time,int wait);
	void movieStart();
	void movieEnd();
	void voiceStart();
	void voiceEnd();
	void apiStart();
	void apiEnd();
	void adventureEnded();
}
