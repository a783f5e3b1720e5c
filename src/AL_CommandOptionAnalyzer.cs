/*
 * Converts a command's raw string options into typed values. analyze walks every key of the option
 * Hashtable and acts on whichever keyName entry the key equals. It parses booleans, maps keywords
 * to enum values through lookup tables, turns "{(r,g,b)}" into a Color, "{(x,y)(x,y)...}" into a
 * list of Vector2, and "{(x,y,a,s)...}" into a table of position, alpha and scale lists; other
 * keys are copied unchanged. The keyword tables are built on first use by createKeywordTable and
 * shared statically, and clear drops them so the next analyze rebuilds them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AL_CommandOptionAnalyzer
{
	/// <summary>
	/// Maps a category name to a Hashtable of keyword to enum value. It stays null until the first
	/// analyze or createKeywordTable call.
	/// </summary>
	private static Hashtable s_keyWordTable = null;
	
	public static Hashtable analyze(Hashtable command)
	{
		if(s_keyWordTable == null) createKeywordTable();
		
		Hashtable retList = new Hashtable();
		ICollection keyList = command.Keys;
		// Stays -1 when the command carries no type. In that case no table is chosen for the
		// keyName[34] option, which keeps its raw text and logs a warning.
		int type = -1;
		if(command.ContainsKey(AL_SFR_S_Command.COMMAND_TYPE_STR)){
			type = (int)command[AL_SFR_S_Command.COMMAND_TYPE_STR];
		}
		foreach(string key in keyList)
		{
			object value = command[key];
			if(key.CompareTo(AL_SFR_S_Command.keyName[ 8]) == 0){
				// bool.Parse accepts "true" or "false" in any letter case, with surrounding
				// whitespace. Any other text throws FormatException, and a null value throws
				// ArgumentNullException.
				value = bool.Parse(value as string);
			}else if(key.CompareTo(AL_SFR_S_Command.keyName[25]) == 0 ||
			         key.CompareTo(AL_SFR_S_Command.keyName[26]) == 0 ){
				value = bool.Parse(value as string);
			}else if(key.CompareTo(AL_SFR_S_Command.keyName[33]) == 0){
				value = bool.Parse(value as string);
			}else if(key.CompareTo(AL_SFR_S_Command.keyName[36]) == 0){
				value = bool.Parse(value as string);
			}else if(key.CompareTo(AL_SFR_S_Command.keyName[51]) == 0){
				value = bool.Parse(value as string);
			}else if(key.CompareTo(AL_SFR_S_Command.keyName[21]) == 0 ||
			         key.CompareTo(AL_SFR_S_Command.keyName[22]) == 0){
				Hashtable hash = s_keyWordTable["space_type"] as Hashtable;
				if(hash!=null){
					// A keyword missing from the table yields null. The null check at the end of
					// the loop then skips it, so the option vanishes from the result rather than
					// keeping its text.
					value = hash[value as string];
				}
			}else if(key.CompareTo(AL_SFR_S_Command.keyName[17]) == 0){
				Hashtable hash = s_keyWordTable["screen_type"] as Hashtable;
				if(hash!=null){
					value = hash[value as string];
				}
			}else if(key.CompareTo(AL_SFR_S_Command.keyName[13]) == 0){
				Hashtable hash = s_keyWordTable["repeat_type"] as Hashtable;
				if(hash!=null){
					value = hash[value as string];
				}
			}else if(key.CompareTo(AL_SFR_S_Command.keyName[15]) == 0){
				Hashtable hash = s_keyWordTable["ease_type"] as Hashtable;
				if(hash!=null){
					value = hash[value as string];
				}
			}else if(key.CompareTo(AL_SFR_S_Command.keyName[32]) == 0){
				Hashtable hash = s_keyWordTable["vector_type"] as Hashtable;
				if(hash!=null){
					value = hash[value as string];
				}
			}else if(key.CompareTo(AL_SFR_S_Command.keyName[47]) == 0){
				// Color option: "{(255,128,0)}" divides each integer by 255, giving r=1, g≈0.502,
				// b=0 and alpha 1. Only the first parenthesised group is read. A group with fewer
				// than three numbers adds nothing, and the continue skips the raw text as well. A
				// value without braces falls through and is stored as the raw string.
				string param = value as string;
				if(param.StartsWith("{") && param.EndsWith("}")){
					param = param.Replace("{","");
					param = param.Replace("}","");
					param = param.Trim();
					List<Vector2> keyVectors = new List<Vector2>();
					int s = param.IndexOf("(");
					if(s != -1){
						int e = param.IndexOf(")");
						if(e != -1){
							string str = param.Substring((s+1),(e-(s+1)));
							string[] pair = str.Split(',');
							if(pair.Length >= 3){
								float r = int.Parse(pair[0]) / 255f;
								float g = int.Parse(pair[1]) / 255f;
								float b = int.Parse(pair[2]) / 255f;
								Color color;
								color.r = r;
								color.g = g;
								color.b = b;
								color.a = 1f;
								retList.Add(key,color);
							}
						}
					}
					continue;
				}
			}else if(key.CompareTo(AL_SFR_S_Command.keyName[34]) == 0){
				Hashtable hash = null;
				// When analyze is called from AL_CommandBlock.Add, this is the index the label
				// matched in AL_SFR_S_Command.Table. Only types 20, 21, 22, 26, 27, 28, 29 and 34
				// have a table here.
				switch(type){
				case 21:// QUAKE
				case 22:
					hash = s_keyWordTable["queake_type"] as Hashtable;
					break;
				case 20: // WindowView
					hash = s_keyWordTable["window_view_type"] as Hashtable;
					break;
				case 26:
					hash = s_keyWordTable["calc_type"] as Hashtable;
					break;
				case 27:
				case 28:
					hash = s_keyWordTable["compare_type"] as Hashtable;
					break;
				case 34:
					hash = s_keyWordTable["album_type"] as Hashtable;
					break;
				case 29:
					hash = s_keyWordTable["transition_type"] as Hashtable;
					break;
				}
				if(hash!=null){
					value = hash[value as string];
				}else{
					Debug.LogWarning("type analyze faild. val="+value);
				}
			}else if(key.CompareTo(AL_SFR_S_Command.keyName[6]) == 0 ||
			         key.CompareTo(AL_SFR_S_Command.keyName[57]) == 0 ||
			         key.CompareTo(AL_SFR_S_Command.keyName[58]) == 0 ||
			         key.CompareTo(AL_SFR_S_Command.keyName[59]) == 0){
				string param = value as string;
				
				// Example: "{(0,0)(1.5,2)}" loops twice. Each pass reads the first "(...)" group
				// as invariant-culture floats, then cuts the text after its ")", giving
				// [(0,0),(1.5,2)]. Groups with fewer than two numbers are skipped, and an unclosed
				// "(" ends the loop. Braced text always yields a list, possibly empty.
				if(param.StartsWith("{") && param.EndsWith("}")){
					param = param.Replace("{","");
					param = param.Replace("}","");
					param = param.Trim();
					List<Vector2> keyVectors = new List<Vector2>();
					int s;
					while((s = param.IndexOf("(")) != -1){
						int e = param.IndexOf(")");
						if(e != -1){
							string str = param.Substring((s+1),(e-(s+1)));
							string[] pair = str.Split(',');
							if(pair.Length >= 2){
								keyVectors.Add(new Vector2(float.Parse(pair[0], System.Globalization.CultureInfo.InvariantCulture),float.Parse(pair[1], System.Globalization.CultureInfo.InvariantCulture)));
							}
							// Cutting off everything up to the closing parenthesis lets the next
							// IndexOf calls find the following group. It also guarantees the loop
							// shrinks the text on every pass.
							param = param.Substring((e+1),(param.Length - (e+1)));
						}else{
							break;
						}
					}
					retList.Add(key,keyVectors);
					continue;
				}
			}else if(key.CompareTo(AL_SFR_S_Command.keyName[7]) == 0){
				// Unlike the other brace formats, this key always produces a Hashtable. With
				// braces it holds "pos", "alpha" and "scale" lists of equal length, one element
				// per group of at least four numbers; for example, "{(10,20,0.5,1)}" gives pos
				// [(10,20)], alpha [0.5] and scale [1]. Without braces the table is empty and the
				// original text is discarded.
				string param = value as string;
				Hashtable retHash = new Hashtable();
				if(param.StartsWith("{") && param.EndsWith("}")){
					param = param.Replace("{","");
					param = param.Replace("}","");
					param = param.Trim();
					List<Vector2> posVectors = new List<Vector2>();
					List<float> alphaVec = new List<float>();
					List<float> scaleVec = new List<float>();
					int s;
					while((s = param.IndexOf("(")) != -1){
						int e = param.IndexOf(")");
						if(e != -1){
							string str = param.Substring((s+1),(e-(s+1)));
							string[] pair = str.Split(',');
							if(pair.Length >= 4){
								posVectors.Add(new Vector2(float.Parse(pair[0], System.Globalization.CultureInfo.InvariantCulture),float.Parse(pair[1], System.Globalization.CultureInfo.InvariantCulture)));
								alphaVec .Add(float.Parse(pair[2], System.Globalization.CultureInfo.InvariantCulture));
								scaleVec .Add(float.Parse(pair[3], System.Globalization.CultureInfo.InvariantCulture));
							}
							param = param.Substring((e+1),(param.Length - (e+1)));
						}else{
							break;
						}
					}
					retHash.Add("pos",posVectors);
					retHash.Add("alpha",alphaVec);
					retHash.Add("scale",scaleVec);
				}
				retList.Add(key,retHash);
				continue;
			}
			// Values left null by a failed keyword lookup are dropped here instead of being added.
			if(key != null && value != null){
				retList.Add(key,value);
			}
		}
		return retList;
	}
	public static void createKeywordTable()
	{
		// Keywords are matched case-sensitively by the default Hashtable comparer, so "Center" or
		// "InOut" find nothing. The same word can map to different enums in different categories:
		// "left" is a SPACE_TYPE or a VECTOR_TYPE, and "slide" is a WINDOW_MOVE_TYPE or a
		// TRANSITION_TYPE.
		s_keyWordTable = new Hashtable();
		// 汎用キーワード（型定義）キーの作成
		Hashtable space_table = new Hashtable();
		space_table.Add("center",AL_SFR_S_Command.SPACE_TYPE.CENTER);
		space_table.Add("left"  ,AL_SFR_S_Command.SPACE_TYPE.LEFT);
		space_table.Add("right" ,AL_SFR_S_Command.SPACE_TYPE.RIGHT);
		s_keyWordTable.Add("space_type",space_table);
		
		Hashtable repeat_table = new Hashtable();
		repeat_table.Add("restart",AL_SFR_S_Command.REPEAT_TYPE.RESTART);
		repeat_table.Add("roundtrip",AL_SFR_S_Command.REPEAT_TYPE.ROUNDTRIP);
		s_keyWordTable.Add("repeat_type",repeat_table);
		
		Hashtable ease_table = new Hashtable();
		ease_table.Add("in"   ,AL_SFR_S_Command.EASE_TYPE.IN);
		ease_table.Add("out"  ,AL_SFR_S_Command.EASE_TYPE.OUT);
		ease_table.Add("inout",AL_SFR_S_Command.EASE_TYPE.IN_OUT);
		ease_table.Add("none" ,AL_SFR_S_Command.EASE_TYPE.NONE);
		s_keyWordTable.Add("ease_type",ease_table);
		
		Hashtable screen_table = new Hashtable();
		screen_table.Add("front",AL_SFR_S_Command.SCREEN_TYPE.ACTIVE);
		screen_table.Add("back" ,AL_SFR_S_Command.SCREEN_TYPE.NON_ACTIVE);
		s_keyWordTable.Add("screen_type",screen_table);
		
		Hashtable vector_table = new Hashtable();
		vector_table.Add("left"  ,AL_SFR_S_Command.VECTOR_TYPE.LEFT);
		vector_table.Add("up"    ,AL_SFR_S_Command.VECTOR_TYPE.UP);
		vector_table.Add("right" ,AL_SFR_S_Command.VECTOR_TYPE.RIGHT);
		vector_table.Add("down"  ,AL_SFR_S_Command.VECTOR_TYPE.DOWN);
		s_keyWordTable.Add("vector_type",vector_table);
		
		Hashtable quake_table = new Hashtable();
		quake_table.Add("all",AL_SFR_S_Command.QUAKE_TYPE.ALL);
		quake_table.Add("bg",AL_SFR_S_Command.QUAKE_TYPE.BG);
		quake_table.Add("window",AL_SFR_S_Command.QUAKE_TYPE.WINDOW);
		// The category key is spelled "queake_type" and must match the lookup in analyze exactly.
		s_keyWordTable.Add("queake_type",quake_table);
		Hashtable windowviewtype_table = new Hashtable();
		windowviewtype_table.Add("alpha",AL_SFR_S_Command.WINDOW_MOVE_TYPE.ALPHA);
		windowviewtype_table.Add("slide",AL_SFR_S_Command.WINDOW_MOVE_TYPE.MOVE);
		s_keyWordTable.Add("window_view_type",windowviewtype_table);
		
		Hashtable calc_table = new Hashtable();
		calc_table.Add("plus",AL_SFR_S_Command.CALC_TYPE.PLUS);
		calc_table.Add("minus",AL_SFR_S_Command.CALC_TYPE.MINUS);
		calc_table.Add("multiplied",AL_SFR_S_Command.CALC_TYPE.MULTIPLIED);
		calc_table.Add("divided",AL_SFR_S_Command.CALC_TYPE.DIVIDED);
		calc_table.Add("equal",AL_SFR_S_Command.CALC_TYPE.EQUAL);
		s_keyWordTable.Add("calc_type",calc_table);
		
		Hashtable campare_table = new Hashtable();
		campare_table.Add("high",AL_SFR_S_Command.COMPARE_TYPE.HIGH);
		campare_table.Add("highEqual",AL_SFR_S_Command.COMPARE_TYPE.HIGH_EQUAL);
		campare_table.Add("equal",AL_SFR_S_Command.COMPARE_TYPE.EQUAL);
		campare_table.Add("lowEqual",AL_SFR_S_Command.COMPARE_TYPE.LOW_EQUAL);
		campare_table.Add("low",AL_SFR_S_Command.COMPARE_TYPE.LOW);
		s_keyWordTable.Add("compare_type",campare_table);

		Hashtable album_table = new Hashtable();
		album_table.Add("voice",AL_SFR_S_Command.ALBUM_TYPE.VOICE);
		album_table.Add("still",AL_SFR_S_Command.ALBUM_TYPE.STILL);
		s_keyWordTable.Add("album_type",album_table);
		
		Hashtable transition_table = new Hashtable();
		transition_table.Add("fade",AL_SFR_S_Command.TRANSITION_TYPE.fade);
		transition_table.Add("push",AL_SFR_S_Command.TRANSITION_TYPE.push);
		transition_table.Add("slide",AL_SFR_S_Command.TRANSITION_TYPE.slide);
		s_keyWordTable.Add("transition_type",transition_table);
	}
	/// <summary>
	/// Only the shared keyword tables are released, and the next analyze call rebuilds them.
	/// </summary>
	public static void clear()
	{
		if(s_keyWordTable != null){
			s_keyWordTable.Clear();
			s_keyWordTable = null;
		}
	}
}
