/*
 * A MonoBehaviour wrapper around an AL_SFR_Manager. The load methods report success as a non-null
 * result, and labelJump and the command index read or move the manager's anchor. getCommand turns
 * the manager's command Hashtable, with its "commandArray" list and "labelJump" flag, into an
 * AL_CommandBlock whose Add sorts each sub-command. The Unity lifecycle methods are empty.
 */
using UnityEngine;
using System.Collections;

public class AL_Scenario : MonoBehaviour {
	// カウント用変数
	private int m_command_no;

	private AL_SFR_Manager SFRMg = new AL_SFR_Manager();

	// Use this for initialization
	void Start () {
	}
	
	void Awake () {
	}

	void Update () {

	}

	public void set_start(){
	}

	public bool load(string path){
		return SFRMg.loadFromResource(path) != null;
	}

	public bool loadFromText(string text)
	{
		return SFRMg.loadFromText(text) != null;
	}

	public bool loadScenario(string path){
		return SFRMg.loadFromServerPath(path) != null;
	}
	
	void mode_init(){
	}
	
	public AL_CommandBlock getCommand()
	{
		AL_CommandBlock adv_command = null;
		int index = SFRMg.anchor;
		Hashtable command = SFRMg.getCurrentCommand();
		if(command!=null){
			BetterList<AL_SFR_S_Command> command_array = command["commandArray"] as BetterList<AL_SFR_S_Command>;
			if(command_array != null)
			{
				// When a command array exists, "labelJump" must hold a bool or this cast throws.
				// Its value becomes the block's needSaving flag.
				adv_command = new AL_CommandBlock (index,(bool)command["labelJump"]?true:false);
				foreach(AL_SFR_S_Command subcommand in command_array){
					adv_command.Add(subcommand);
				}
			}else{
				// For the current command, null means either no command or a command without an
				// array.
				adv_command = null;
			}
		}
		
		return adv_command;
	}
	
	public AL_CommandBlock getCommand(int index)
	{
		AL_CommandBlock adv_command = null;
		// Unlike the current-command overload, a command without an array yields an empty block
		// with anchor -1. Null still means there is no command at that index.
		Hashtable command = SFRMg.getCommand(index);
		if(command != null){
			BetterList<AL_SFR_S_Command> command_array = command["commandArray"] as BetterList<AL_SFR_S_Command>;
			if(command_array != null)
			{
				adv_command = new AL_CommandBlock (index,(bool)command["labelJump"]?true:false);
				foreach(AL_SFR_S_Command subcommand in command_array){
					adv_command.Add(subcommand);
				}
			}else{
				// Anchorを設定する
				adv_command = new AL_CommandBlock(-1);
			}
		}
		return adv_command ;
	}
	
	public bool labelJump(string eventID)
	{
		return SFRMg.labelJump(eventID, null);
	}
	
	public bool labelJump(string eventID,string fileName)
	{
		return SFRMg.labelJump(eventID,fileName);
	}
	
	public int getCommandIndex()
	{
		return SFRMg.anchor;
	}
	public void setCommandIndex(int index)
	{
		SFRMg.anchor = index;
	}
	void mode_move(){
	}
	
	void command_action(AL_SFR_S_Command command){
	}


	void tag_action(AL_SFR_S_Command command){
	}
}
