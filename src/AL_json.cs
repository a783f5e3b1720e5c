/*
 * Writes Hashtable trees as indented JSON text and checks Hashtables for keys. getString walks
 * each entry and picks the output form from the value's runtime type. It calls itself for nested
 * Hashtables and for Hashtable elements of ArrayLists, passing a depth that sets the indentation.
 * Entries come out in the Hashtable's enumeration order.
 */
using UnityEngine;
using System;
using System.Collections;

public class AL_json {
	// Use this for initialization
	void Start (){
		
	}

	//json情報に指定キーが含まれているか
	public static bool ContainsKey(Hashtable jt,string[] key, bool all = false){
		
		// A null table gives false. Every listed key must be present, and an empty key array gives
		// true.
		if(jt == null) return false;
		foreach(string k in key){
			if(jt.ContainsKey(k)){
				continue;
			}
			return false;
		}
		return true;
	}
	//HashTableを文字列にする
	public static string getString(Hashtable jt){
		return getString(jt,1);
	}
	
	/// <summary>
	/// count is the nesting depth: entries get four spaces per level and the closing brace one
	/// level less. So count 1 with one int entry a = 1 gives an opening brace, then "a":1 indented
	/// four spaces, then a closing brace.
	/// </summary>
	public static string getString(Hashtable jt,int count){
		
		if(jt == null) return null;
		string outData = string.Empty;
		
		outData += "{";
		
		bool isFirst = true;
		foreach(DictionaryEntry data in jt){
			
			if(isFirst){
				isFirst = false;
				outData += "\n";
			}else{
				outData += ",\n";
			}
			
			for(int i =0 ;i < count;i++){
				outData += "    ";
			}
			
			// A null value skips the type checks and is written as null.
			if (jt[data.Key.ToString()] != null){
				if(data.Value.GetType() == typeof(Hashtable))
				{
					Hashtable subData = (Hashtable)data.Value;
					
					outData += "\"" + data.Key.ToString() + "\":";
					outData += getString(subData,count + 1);
				}
				else if(data.Value.GetType() == typeof(string))
				{
					string subData = jt[data.Key.ToString()].ToString();
					
					outData += "\"" + data.Key.ToString() + "\":" + "\""+subData+"\"";
				}
				else if(data.Value.GetType() == typeof(int))
				{
					int subData = (int)jt[data.Key.ToString()];
					
					outData += "\"" + data.Key.ToString() + "\":" + subData;
				}
				else if(data.Value.GetType() == typeof(float))
				{
					float subData = (float)jt[data.Key.ToString()];
					
					outData += "\"" + data.Key.ToString() + "\":" + subData.ToString(System.Globalization.CultureInfo.InvariantCulture);
				}
				else if(data.Value.GetType() == typeof(bool))
				{
					bool subData =(bool)jt[data.Key.ToString()];
					if(subData){
						outData += "\"" + data.Key.ToString() + "\":true";
					}else{
						outData += "\"" + data.Key.ToString() + "\":false";
					}
				}
				else if(data.Value.GetType() == typeof(ArrayList))
				{
					ArrayList subData = (ArrayList)data.Value;
					
					outData += "\"" + data.Key.ToString() + "\":";
					outData += "[";
					
					bool debug = true;
					// A list's element format is chosen from its first element, and every element
					// is cast to that type. Elements that are not float, int, string or bool are
					// cast to Hashtable and nested. An empty list gives [].
					if(subData.Count >0){
						if(subData[0].GetType() == typeof(float)){
							for(int i=0;i<subData.Count;i++){
								if(debug){
									debug = false;
								}else{
									outData += ",";
								};
								// The F format with invariant culture writes two decimals, so 1.5
								// becomes 1.50; float values outside lists keep their shortest
								// form.
								outData += ((float)subData[i]).ToString("F", System.Globalization.CultureInfo.InvariantCulture);
							}
						}else if(subData[0].GetType() == typeof(int)){
							for(int i=0;i<subData.Count;i++){
								if(debug){
									debug = false;
								}else{
									outData += ",";
								}
								outData += ((int)subData[i]);
							}
						}else if(subData[0].GetType() == typeof(string)){
							for(int i=0;i<subData.Count;i++){
								if(debug){
									debug = false;
								}else{
									outData += ",";
								}
								outData += "\"" + ((string)subData[i]) + "\"";
							}
						}else if(subData[0].GetType() == typeof(bool)){
							for(int i=0;i<subData.Count;i++){
								if(debug){
									debug = false;
								}else{
									outData += ",";
								}
								outData += ((bool)subData[i]) ? "true" : "false";
							}
						}else
						{
							for(int i=0;i<subData.Count;i++){
								if(debug){
									debug = false;
								}else{
									outData += ",";
								}
								outData += getString((Hashtable)subData[i],count + 1);
							}
						}
					}
					
					outData += "]";
				}
			}else{
				outData += "\"" + data.Key.ToString() + "\":" + "null";
			}
		}
		
		outData += "\n";
		for(int i =0;i < count -1;i++){
			outData += "    ";
		}
		
		outData += "}";
		
		return outData;
	}
	
	public static bool ContainsKey(Hashtable jt,string key, bool all = false){
		if(jt == null) return false;
		foreach(DictionaryEntry data in jt){
			// Matches on each key's text, so a non-string key such as the int 5 matches "5". It
			// returns at the first equal key.
			if(data.Key.ToString().CompareTo(key) ==0){
				return true;
			}
		}
		return false;
	}
}
