/*
 * Parses a JSON-like object text into a Hashtable whose values are nested Hashtables, ArrayLists,
 * strings, bools, ints, floats or nulls. getData_sai keeps the text between the first { and the
 * last }. get_word_list then cuts that text into top-level "key":value members. getHash_ChangeData
 * splits each member with getKeyValue and picks the value type by whichever of {, [ or a double
 * quote comes first, recursing into getData_sai for objects and using getArrayList for lists.
 * Every helper is static and works on substrings, with counters tracking quote and bracket depth.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;

public class AL_jsonmap : MonoBehaviour
{
	//配列に対応していません

	public static Hashtable getData(string scheme)
	{
		scheme.Replace ("\t",string.Empty);
		// Returns null when the text has no { or no }; errors from int.Parse, float.Parse and from
		// Hashtable.Add on a duplicate key reach the caller.
		Hashtable ht = getData_sai (scheme);
		return ht;
	}

	private static Hashtable getData_sai(string scheme)
	{
		// Using the first { and the last } drops any wrapper text, so for x={"a":1}; the inner
		// text is "a":1.
		int s = scheme.IndexOf ("{");
		int e = scheme.LastIndexOf ("}");

		if (s == -1 || e == -1) {
			return null;
		}

		string comScheme = scheme.Substring (s + 1, e - s - 1);
		string[] words = get_word_list (comScheme);

		Hashtable ht = getHash_ChangeData (words);

		return ht;
	}
	
	private static string[] get_word_list(string com)
	{
		var list = new ArrayList();
		
		// Each pass takes one member from the front of com, then removes it and a single following
		// , or . separator; the loop ends when a member comes back empty or nothing is left after
		// it.
		while(true){
			
			var w = get_word(com);
			var len = w.Length;
			
			if(w.Length > 0){
				list.Add(w);
			}
			
			if((com.Length - len) > 0 && len != 0){
				com = com.Substring(len, com.Length - len);
				if(string.Compare(com.Substring(0,1),",") == 0){
					com = com.Substring(1, com.Length - 1);
				}else if(string.Compare(com.Substring(0,1),".") == 0){
					com = com.Substring(1, com.Length - 1);
				}
				
			}else{
				break;
			}
			
		}
		
		return (string[])list.ToArray (typeof(string));
	}
	
	private static string get_word(string com)
	{
		var jdg_wd = string.Empty;
		int iCnt = 0;
		int squote_cnt = 0;
		// The first {, [ or , found outside double quotes picks the cut mode: for
		// "a":{"b":1},"c":2 the { comes first, so the member runs to its matching }.
		for(iCnt = 0; iCnt < com.Length; iCnt++){
			var jd_str = com.Substring(iCnt,1);
			if(jd_str == "\""){
				if(squote_cnt > 0){
					squote_cnt--;
				}else{
					squote_cnt++;
				}
			}
			
			if(squote_cnt <= 0){
				if(jd_str == "{"){
					return seatch_isword(com,"{");
				}else if(jd_str == "["){
					return seatch_isword(com,"[");
				}else if(jd_str == ","){
					return seatch_isword(com,",");
				}
			}
		}

		jdg_wd = seatch_isword(com,",");
		// Text with neither a quote nor a colon, such as trailing whitespace, is not a member, so
		// an empty string is returned and get_word_list stops.
		if(jdg_wd.IndexOf("\"") == -1 && jdg_wd.IndexOf(":") == -1){
			return string.Empty;
		}

		return jdg_wd;
	}
	
	private static string seatch_isword(string word , string seatch_word)
	{
		// In { and [ modes sikaku_cnt is the bracket depth and quotes are not tracked; in , mode
		// it toggles on quotes while kaku_cnt counts [ ] depth, so commas inside strings or lists
		// do not end the member.
		int sikaku_cnt = 0;
		int kaku_cnt = 0;
		
		for(int i = 0; i < word.Length; i++){
			var jdg_str = word.Substring(i,1);
			
			if(string.Compare(seatch_word,"{") == 0){
				if(string.Compare(jdg_str,"{") == 0){
					sikaku_cnt++;
				}else if(string.Compare(jdg_str,"}") == 0){
					sikaku_cnt--;
					if(sikaku_cnt <= 0){
						// The closing bracket is included, so {"a":1},x in { mode gives {"a":1}.
						var jdg_wd = word.Substring(0,i+1);
						return jdg_wd;
					}
				}
			}else if(string.Compare(seatch_word,"[") == 0){
				if(string.Compare(jdg_str,"[") == 0){
					sikaku_cnt++;
				}else if(string.Compare(jdg_str,"]") == 0){
					sikaku_cnt--;
					if(sikaku_cnt <= 0){
						var jdg_wd = word.Substring(0,i+1);
						return jdg_wd;
					}
				}
			}else{
				if(kaku_cnt == 0){
					if(jdg_str == "\""){
						if(sikaku_cnt > 0){
							sikaku_cnt--;
						}else{
							sikaku_cnt++;
						}
					}
				}
				if(sikaku_cnt == 0){
					if(jdg_str == "["){
						kaku_cnt++;
					}
					if(jdg_str == "]"){
						kaku_cnt--;
					}
				}
				if(sikaku_cnt <= 0 && kaku_cnt <= 0){
					if(string.Compare(jdg_str ,seatch_word) == 0){
						
						// The separator itself is left out here; get_word_list removes it
						// afterwards.
						var jdg_wd = word.Substring(0,i);
						
						return jdg_wd;
						
					}else if(i == word.Length -1){
						var jdg_wd = word.Substring(0,i+1);
						return jdg_wd;
					}
				}
			}
		}
		
		return word;
	}
	
	private static Hashtable getHash_ChangeData(string[] com)
	{
		Hashtable ht = new Hashtable();
		
		//情報を各データごとに切り離し
		//キーと情報を切り離し
		//情報が配列ならArrayListへ
		//ハッシュならHashtableへ
		
		for (int ii = 0; ii < com.Length; ii++) {
			// words holds the key without its quotes and the raw value text.
			string[]words = getKeyValue(com[ii]);
			
			int i_hash = -1;
			int i_array = -1;
			int i_string = -1;
			
			i_hash = words[1].IndexOf("{");	//hash
			i_array = words[1].IndexOf("[");
			i_string = words[1].IndexOf("\"");
			
			
			// A missing marker becomes 99999 so the smallest real index wins; for the value "a[1]"
			// the quote comes before [, so it is stored as the string a[1].
			if(i_hash < 0){
				i_hash = 99999;
			}
			if(i_array < 0){
				i_array = 99999;
			}
			if(i_string < 0){
				i_string = 99999;
			}
			
			if(i_hash < i_array && i_hash < i_string){
				//ハッシュ
				
				Hashtable cht = getData_sai(words[1]);
				// A nested value without braces gives null, and its key is not added.
				if(cht != null){
					ht.Add(words[0],cht);
				}
			}else if(i_array < i_hash && i_array < i_string){
				//配列
				ArrayList al = new ArrayList();
				
				string[] array_words = getArrayList(words[1]);
				
				// An empty [] yields no elements, so the key is not added at all.
				if(array_words.Length > 0){
					
					//最初の物を見て調べる
					int iwh = array_words[0].IndexOf("{");
					int iws = array_words[0].IndexOf("\"");
					
					// The first element alone decides the element type for the whole list.
					if(iwh == -1){
						iwh = 999999;
					}
					if(iws == -1){
						iws = 999999;
					}
					
					if(iwh < iws){
						//ハッシュ配列
						for(int iii = 0; iii < array_words.Length;iii++){
							iwh = array_words[iii].ToString().IndexOf("{");
							
							int ill = array_words[iii].ToString().LastIndexOf("}")+1;
							
							// Each element is cut from its first { to its last }, which drops
							// surrounding spaces before recursing.
							string chs = array_words[iii].ToString().Substring(iwh,ill-iwh);
							Hashtable cht = getData_sai(chs);
							if(cht != null){
								al.Add(cht);
							}
						}
					}else{
						if(iws != 999999){
							//文字配列
							for(int iii = 0; iii < array_words.Length;iii++){
								int iii_c = array_words[iii].ToString().IndexOf("\"")+1;
								int iii_l = array_words[iii].ToString().LastIndexOf("\"");
								// Only the text between the first and the last quote is kept;
								// escape sequences are left as written.
								string csr = array_words[iii].ToString().Substring(iii_c,iii_l-iii_c);
								al.Add(csr);
							}
						}
						else{
							for(int iii = 0; iii < array_words.Length;iii++){
								array_words[iii] = array_words[iii].Replace(" ",string.Empty);
								array_words[iii] = array_words[iii].Replace("\n",string.Empty);
								array_words[iii] = array_words[iii].Replace("\r",string.Empty);
								array_words[iii] = array_words[iii].Replace("\t",string.Empty);
							}

							var st = array_words[0];
							
							if(st == "null"){
								for(int iii = 0; iii < array_words.Length;iii++){
									al.Add(null);
								}
							}else if(st == "true" || st == "false"){

								// Only elements that are exactly true or false are added, so the
								// list can be shorter than the source.
								for(int iii = 0; iii < array_words.Length;iii++){

									if(array_words[iii] == "true"){
										bool bl = true;
										al.Add(bl);
									}else if(array_words[iii] == "false"){
										bool bl = false;
										al.Add(bl);
									}
								}
							}else if(st.IndexOf(".") >= 0){
								// A dot in the first element makes every element a float, so [1.5,
								// 2] gives 1.5 and 2.0.
								for(int iii = 0; iii < array_words.Length;iii++){
									al.Add(float.Parse(array_words[iii], CultureInfo.InvariantCulture));
								}
							}else{
								for(int iii = 0; iii < array_words.Length;iii++){
									if(array_words[iii].ToString().Length > 0){
										al.Add(int.Parse(array_words[iii]));
									}
								}
							}
						}
					}
					// Hashtable.Add throws if the key already exists, so a duplicate key stops the
					// parse.
					ht.Add(words[0],al);
					
				}
			}else if(i_string < i_array && i_string < i_hash){
				//文字列
				
				int i_cut = words[1].ToString().IndexOf("\"")+1;
				int i_clast = words[1].ToString().LastIndexOf("\"");
				// Only the outer quotes are stripped; no unescaping is done.
				words[1] = words[1].ToString().Substring(i_cut,i_clast-i_cut);
				ht.Add(words[0],words[1]);
				
			}else{ 

				// Whitespace is removed so that a value written as " 12" followed by a newline
				// compares and parses as 12.
				words[1] = words[1].Replace(" ",string.Empty);
				words[1] = words[1].Replace("\n",string.Empty);
				words[1] = words[1].Replace("\r",string.Empty);
				words[1] = words[1].Replace("\t",string.Empty);
				var s = words[1];
				
				if(s == "null"){
					ht.Add(words[0],null);
				}else if(s == "true"){
					bool bl = true;
					ht.Add(words[0],bl);
				}else if(s == "false"){
					bool bl = false;
					ht.Add(words[0],bl);
				}else if(s.IndexOf(".") >= 0){
					// The invariant culture makes 1.5 parse the same way under every device
					// locale.
					ht.Add(words[0],float.Parse(words[1], CultureInfo.InvariantCulture));
				}else{
					ht.Add(words[0],int.Parse(words[1]));
				}
				
				
			}
			
		}
		
		return ht;
	}

	/// <summary>
	/// Recursively walks a parsed table, descending into nested Hashtables and into Hashtable
	/// elements of ArrayLists, with count raised by one per level; other values are passed over.
	/// </summary>
	private static void Debugp(Hashtable ht ,int count)
	{
		if(ht != null){
			foreach(DictionaryEntry hs in ht)
			{
				if(hs.Value == null){
					
				}else if(hs.Value.GetType() == typeof(Hashtable)){
					Debugp((Hashtable)hs.Value,count+1);
				}else if(hs.Value.GetType() == typeof(ArrayList)){
					ArrayList ary = (ArrayList)hs.Value;
					for(int ii = 0; ii < ary.Count; ii++){
						if(ary[ii].GetType() == typeof(Hashtable)){
							Debugp((Hashtable)ary[ii],count+1);
						}
						else{
						}
					}
				}else{
				}
			}
		}
	}
	
	
	private static string[] getKeyValue(string str)
	{
		string[] s = getKeyValue_ (str);

		string w = s [0].ToString ();
		// The key is the text between the first and the last quote of the part before the colon,
		// so "id" gives id.
		int ii = w.IndexOf ("\"")+1;
		int il = w.LastIndexOf("\"");
		s [0] = w.Substring (ii, il - ii);

		return s;
	}
	
	private static string[] getKeyValue_(string str)
	{
		// Braces are counted only outside quotes and quotes only outside braces, so the first
		// colon at depth zero ends the key; for "a":{"b":1} the cut falls at index 3.
		int ii_cut_dq = 0;
		
		int ii_cut_sikaku = 0;
		
		
		int i_cut = 0;
		
		for(int i = 0; i < str.Length; i++){
			
			var word = str.Substring(i,1);
			
			if(ii_cut_dq == 0){
				if(string.Compare(word,"{") == 0){
					ii_cut_sikaku ++;
				}
				if(string.Compare(word,"}") == 0){
					ii_cut_sikaku --;
				}
			}
			
			if(ii_cut_sikaku == 0){
				if(string.Compare(word,"\"") == 0){
					if(ii_cut_dq > 0){
						ii_cut_dq--;
					}else{
						ii_cut_dq++;
					}
				}
			}
			
			if(ii_cut_sikaku == 0 && ii_cut_dq == 0){
				if(word == ":"){
					//区切り
					i_cut = i;
					break;
				}
			}
			
		}
		
		string[] words = new string[2];
		
		words [0] = str.Substring (0, i_cut);
		
		// Skipping the colon makes the value start right after it.
		i_cut++;
		
		words [1] = str.Substring (i_cut, str.Length - i_cut);
		
		return words;
		
		
	}
	
	
	
	/// <summary>
	/// Splits name(args) into the text before the first ( and the text between it and the last ),
	/// so f(a,b) gives f and a,b, and f() gives f and an empty string; returns null when either
	/// parenthesis is missing.
	/// </summary>
	private static string[] getSeparationString(string str)
	{
		string[] re_str = new string[2];
		
		int ii_ss_s = str.IndexOf ("(");
		int ii_ss_e = str.LastIndexOf(")");
		
		if(ii_ss_s == -1 || ii_ss_e == -1){
			return null;
		}
		
		re_str[0] = str.Substring (0, ii_ss_s);
		
		if(ii_ss_s+1 == ii_ss_e){
			re_str[1] = string.Empty;
			
			return re_str;
		}
		
		re_str [1] = str.Substring (ii_ss_s + 1, ii_ss_e - (ii_ss_s + 1));
		
		return re_str;
		
		
	}
	
	
	
	private static string[] getArrayList(string str)
	{
		int ii_ss_s = str.IndexOf ("[")+1;
		int ii_ss_e = str.LastIndexOf("]");
		
		
		str = str.Substring (ii_ss_s, ii_ss_e - (ii_ss_s));
		
		
		ArrayList ary = new ArrayList();
		
		string cut_str = string.Empty;
		
		int ii_cut = 0;
		
		// Each pass cuts one element at the first comma outside braces and quotes, or at the end
		// of the text, then removes it and one more character; [1, 2] gives "1" and " 2", and
		// callers strip the space.
		while (str.Length > 0) {
			
			//　{}　か　""　の中にあるカンマはその他と判定する
			
			int ii_cut_sikaku = 0;
			int ii_cut_dq = 0;
			
			
			for(int i = 0; i < str.Length; i++){
				
				var word = str.Substring(i,1);
				
				if(ii_cut_dq == 0){
					if(string.Compare(word,"{") == 0){
						ii_cut_sikaku ++;
					}else if(string.Compare(word,"}") == 0){
						ii_cut_sikaku --;
					}
				}
				
				if(ii_cut_sikaku == 0){
					if(string.Compare(word,"\"") == 0){
						if(ii_cut_dq > 0){
							ii_cut_dq--;
						}else{
							ii_cut_dq++;
						}
					}
				}
				
				if(ii_cut_sikaku == 0 && ii_cut_dq == 0){
					// A comma at position 0 does not cut; position 0 cuts only when it is also the
					// last character.
					if(i > 0){
						if(string.Compare(word , ",") == 0 ||  i == str.Length -1)
						{
							if(i == str.Length - 1){
								cut_str = str.Substring(0,i+1);
							}else{
								cut_str = str.Substring(0,i);
							}
							break;
						}
					}
					else{
						if( i == str.Length -1){
							cut_str = str.Substring(0,i+1);
							break;
						}
					}
				}
			}

			ary.Add(cut_str);

			str = str.Substring(cut_str.Length,str.Length - cut_str.Length);

			if(str.Length > 0){
				str = str.Substring(1,str.Length-1);
			}
		}
		
		
		string[] re_str = new string[ary.Count];
		
		for (int ii = 0; ii < ary.Count; ii++) {
			re_str[ii] = ary[ii].ToString();
		}
		
		return re_str;
		
		
	}
	
	
}
