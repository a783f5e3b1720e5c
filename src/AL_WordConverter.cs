/*
 * Maps keys to values read from text lines of the form key,value. Lines can also be added one at a
 * time or taken from another dictionary. get returns null for a missing key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/*
語句を変換するために使用する汎用クラス

Format	:	key,value
Example	:	"キー文言,サーバから来たKEY"

*/
public class AL_WordConverter
{

	private Dictionary<string, string>	m_dic	= new Dictionary<string, string>();

	private static readonly char[] s_defaultSeparator = { ','};

	protected char[] getSeparator() {
		return s_defaultSeparator;
	}

	public bool loadData(byte[] bin)
	{
		// The dictionary is cleared before the null check, so a failed load leaves it empty.
		m_dic.Clear();

		if (bin == null) {
			Debug.LogWarning("AL_WordConverter loadData faild. bin is NULL");
			return false;
		}

		ByteReader br = new ByteReader(bin);

		if (br == null)
		{
			return false;
		}

		char[] separator = getSeparator();

		while (br.canRead)
		{
			string line = br.ReadLine();

			if (line != null)
			{
				// Empty fields are dropped and only the first two kept. "a,,b ,c" gives key "a"
				// and value "b", and a line with fewer than two fields is skipped.
				string[] strs = line.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
				if (strs.Length >= 2)
				{
					string key = strs[0].Trim();
					string val = strs[1].Trim();
					// A key that repeats, within one load or against an earlier entry, makes
					// Dictionary.Add throw ArgumentException. The same holds for put and
					// setWithDictionary.
					m_dic.Add(key, val);
				}
			}
		}

		return true;
	}


	public	string	get(string key)
	{
		string ret = null;
		m_dic.TryGetValue(key, out ret);
		return ret;
	}

	public	void	put(string key,string val)
	{
		m_dic.Add(key,val);
		return ;
	}
	public	void	clear()
	{
		m_dic.Clear();
		return ;
	}
	public	void	setWithDictionary(Dictionary<string, string> dic)
	{
      m_dic.Clear();
      foreach (string key in dic.Keys) {
      	m_dic.Add(key, dic[key]);
      }
		return ;
	}
}
