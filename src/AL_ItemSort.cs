using UnityEngine;
using System.Collections;

/**
 *  @class AL_ItemSort
 *  @brief アイテムのソートアルゴリズム管理クラス
 *  @note アイテムの並び変えのアルゴリズムをまとめたクラス
 */
public class AL_ItemSort
{
	public AL_ItemSort()
	{}

	/**
	 *  @brief inc_date順で比較
	 *  @details inc_date降順となるように比較を行う。
	 *  
	 *  @param[in] a Hashtable。アイテム情報
	 *  @param[in] b Hashtable。アイテム情報
	 *  
	 *  @return int
	 */
	public static int incDate(Hashtable a, Hashtable b)
	{
		// Sorts newest first. A value that is missing or not a whole number counts as 0, so such
		// items sort last.
		string incDate_a = (string)a["inc_date"];
		string incDate_b = (string)b["inc_date"];
		
		long a_l;
		if(!long.TryParse(incDate_a, out a_l)){
			a_l = 0;
		}
		
		long b_l;
		if(!long.TryParse(incDate_b, out b_l)){
			b_l = 0;
		}
		
		// Positive when b is newer, so b sorts before a. For example, a=100 and b=200 gives 1.
		return b_l.CompareTo(a_l);
	}
	
	/**
	 *  @brief 愛ポ順で比較
	 *  @details 愛ポ降順となるように比較を行う。
	 *  
	 *  @param[in] a Hashtable。アイテム情報
	 *  @param[in] b Hashtable。アイテム情報
	 *  
	 *  @return int
	 */
	public static int lovePoint(Hashtable a, Hashtable b)
	{
		string item_key_a = (string)a["item_key"];
		string item_key_b = (string)b["item_key"];
		
		// Love points come from the item header file, not from the owned-item table.
		Hashtable item_header_a = AL_PlayerItemJsonListReader.getItemHeaderJson(item_key_a);
		Hashtable item_header_b = AL_PlayerItemJsonListReader.getItemHeaderJson(item_key_b);
		
		int famepoint_a = 0;
		int famepoint_b = 0;
		
		if(item_header_a != null && item_header_a.ContainsKey("additional_love_point")){
			object object_a = item_header_a["additional_love_point"];
			// Only a boxed int is counted. Null, a missing key or any other numeric type counts as
			// 0.
			if(object_a != null && object_a.GetType() == typeof(int))
			{
				famepoint_a = (int)item_header_a["additional_love_point"];
			}
		}
		
		if(item_header_b != null && item_header_b.ContainsKey("additional_love_point")){
			object object_b = item_header_b["additional_love_point"];
			if(object_b != null && object_b.GetType() == typeof(int))
			{
				famepoint_b = (int)item_header_b["additional_love_point"];
			}
		}
		
		// Descending. For example, a=5 and b=8 gives 3, so b comes first.
		return (int)(famepoint_b - famepoint_a);
	}
}
