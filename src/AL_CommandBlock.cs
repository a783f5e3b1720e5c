/*
 * Sorts parsed script commands into two lists. An ordinary command whose label matches one of the
 * first 38 entries of AL_SFR_S_Command.Table gets the matched index stored under COMMAND_TYPE_STR,
 * has its options converted by AL_CommandOptionAnalyzer.analyze, and joins the command list. Text,
 * line, name and position tags go unchanged into the text list. The anchor records where the block
 * came from, and -1 is used for blocks built from loose text.
 */
using UnityEngine;
using System.Collections.Generic;

public class AL_CommandBlock
{
	private int m_anchor;
	private bool m_needSaving;
	private List<AL_SFR_S_Command> m_commandArray = new List<AL_SFR_S_Command>();
	private List<AL_SFR_S_Command> m_textCommandArray = new List<AL_SFR_S_Command>();
	public AL_CommandBlock(int anchor)
	{
		m_anchor = anchor;
	}
	public AL_CommandBlock(int anchor,bool needSaving)
	{
		m_anchor = anchor;
		m_needSaving = needSaving;
	}
	public int anchor{
		get{return m_anchor;}
	}
	public bool needSaving{
		get{return m_needSaving;}
	}
	public void Add(AL_SFR_S_Command command)
	{
		switch(command.type){
		case AL_SFR_S_Command.COMMAND_TYPE.COMMAND:
			var searchID = -1;
			// Labels are compared case-insensitively. An unmatched label leaves searchID at -1, so
			// the command is dropped without any message.
			for(int index = 0;index < 38;index++){
				if(string.Compare(command.label,AL_SFR_S_Command.Table[index],true) == 0){
					searchID = index;
					break;
				}
			}
			if(searchID != -1){
				// The type has to be stored before analyze runs, because analyze reads it back to
				// pick the keyword table for the keyName[34] option.
				command.process.Add(AL_SFR_S_Command.COMMAND_TYPE_STR,(AL_SFR_S_Command.TABLE)searchID);
				command.process = AL_CommandOptionAnalyzer.analyze(command.process);
				m_commandArray.Add(command);
			}
			break;
		case AL_SFR_S_Command.COMMAND_TYPE.TAG_TEXT:
			m_textCommandArray.Add(command);
			break;
		case AL_SFR_S_Command.COMMAND_TYPE.TAG_LINE:
			m_textCommandArray.Add(command);
			break;
		case AL_SFR_S_Command.COMMAND_TYPE.TAG_NAME:
			m_textCommandArray.Add(command);
			break;
		case AL_SFR_S_Command.COMMAND_TYPE.TAG_POSITION:
			m_textCommandArray.Add(command);
			break;
		}
	}
	public List<AL_SFR_S_Command> getCommandArray()
	{
		return m_commandArray;
	}
	public List<AL_SFR_S_Command> getTextCommandArray()
	{
		return m_textCommandArray;
	}
	
	/// <summary>
	/// Returns null when makeCommand gives null; otherwise it returns a block with anchor -1
	/// holding that one command.
	/// </summary>
	public static AL_CommandBlock makeFromText(string text)
	{
		AL_CommandBlock block = null;
		AL_SFR_S_Command command = AL_SFR_S_Command.makeCommand(text);
		if(command!=null){
			block = new AL_CommandBlock(-1);
			block.Add(command);
		}
		return block;
	}
}
