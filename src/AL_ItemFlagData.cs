/*
 * Keeps a process-wide table from item key to NEW flag, where keys never set count as new. The
 * table can be written to and read from a binary file under FlagData, or turned into and rebuilt
 * from a colon- and comma-separated string. Rebuilding from a string also writes the binary file.
 * Both load paths clear the table before filling it.
 */
using UnityEngine;
using System.Collections;
using System.IO;

/*
アイテム用NEWフラグを管理
*/
public class AL_ItemFlagData
{
	private static Hashtable		s_itemData		= new Hashtable();
	private	static	string		rootPath
	{
		get {
			return "FlagData";
		} 
	}	

	private static string		dataPath
	{
		get {
			return rootPath + "/" + "item.dat";
		}
	}
	//書くアイテムのNEWフラグをtrue/falseで設定
	public static void	setNewItemFlag(string item_key,bool flag)
	{
		if(item_key==null)	return;
		
		if(!s_itemData.ContainsKey(item_key))	
		{
			s_itemData.Add(item_key,flag);
			return;
		}
		s_itemData[item_key]		= flag;
		return;
	}
	//アイテムのNEWフラグを
	public static bool	isNewItem(string item_key)
	{
		if(item_key==null)	return false;
		
		// A key that was never set counts as new. Only an explicit false flag marks an item as
		// seen.
		if(!s_itemData.ContainsKey(item_key))	return	true;
		return	(bool)s_itemData[item_key];
	}	
	
	//ハッシュテーブルをバイナリに変換
	private static byte[] savaData()
	{
		MemoryStream	ms				= new MemoryStream();
		BinaryWriter	bw				= new BinaryWriter(ms);
		// The layout is an Int32 entry count, then for each entry a length-prefixed string and a
		// one-byte bool. loadData reads the fields back in this order.
		bw.Write(s_itemData.Count);
		foreach(string key in s_itemData.Keys)
		{
			bw.Write(key);
			bool	flag	= (bool)s_itemData[key];
			bw.Write(flag);
		}
		byte[]	data		= ms.ToArray();
		bw.Close();
		return data;
	}
	//バイナリをハッシュテーブルに変換
	private static bool	loadData(byte[] data)
	{
		// On null the method returns before Clear, so the current table is kept. load() ignores
		// the return value.
		if(data==null)	return false;
		
		MemoryStream	ms		= new MemoryStream(data);
		BinaryReader	br		= new BinaryReader(ms);
		s_itemData.Clear();
		
		int	num	= br.ReadInt32();//bw.Write(itemData.Count);
		for(int i = 0;i < num ;i++ )
		{
			string	key		= br.ReadString();//bw.Write(key);
			bool	flag	= br.ReadBoolean();//bw.Write(flag);
			s_itemData.Add(key,flag);
			
		}
		br.Close();
		return true;
	}

	//セーブ
	public static void save()
	{
		byte[]	data	= savaData();
		AL_FileManager.Save(dataPath,data);
	}
	//ロード
	public static void load()
	{
		byte[]	data	= AL_FileManager.Load(dataPath);
		loadData(data);
	}

	//セーブ文字列取得
	public static string getStringData()
	{
		string	save_data	= string.Empty;
		
		foreach(string key in s_itemData.Keys)
		{
			bool	flag		= (bool)s_itemData[key];
			if(save_data.Length > 0){
				save_data	+= ":";
			}
			// Two entries a=true and b=false give "a,True:b,False", in the order the Hashtable
			// enumerates its keys.
			save_data	+= key +","+ flag.ToString();
		}
		
		return save_data;
	}
	//セーブ文字列を設定
	public	static void loadFromStringData(string stringData)
	{
		if(stringData==null)	stringData	= string.Empty;
		// An empty or null input splits into one empty piece. That piece has no two fields, so the
		// table ends up empty and the empty table is saved.
		string[]	data_array	= stringData.Split(':');
		s_itemData.Clear();
		
		for(int i=0;i < data_array.Length;i++){
			string[]	unit_data	= data_array[i].Split(',');
			//データ数は2つあるハズ
			if(unit_data.Length == 2){
				s_itemData.Add(unit_data[0],bool.Parse(unit_data[1]));
			}
		}
		save();
	}
}
