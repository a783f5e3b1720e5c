/*
 * Represents an avatar item that adds a category and an equipped flag to the shared item fields.
 * Items are built through create, which sets every field, and typeToString turns the category into
 * a display label.
 */
using UnityEngine;

public class AL_AvatarItem : AL_Item
{
	public enum CATEGORY
	{
		UNKNOWN = -1,
		
		HEIRDO,  	///< 髪型
		FACE,   	///< 顔
		TOPS,		///< トップス
		ONEPIECE,	///< ワンピース
		BOTTOMS,	///< ボトムス
		SHOES,		///< 靴
		
		HAIR_ACCESSORY,	///< ヘアアクセ
		ACCESSORIES,	///< アクセサリー
		ACCESSORY,		///< 小物
		
		BG, 		///< 背景
		
		INTERIOR,	///< インテリア
		
		CATEGORY_MAX,
	}

	//! 分類
	private CATEGORY m_type;

	/// <summary>
	/// Only changed through the equip property; create starts every item unequipped.
	/// </summary>
	private bool m_equip = false;

	/*! 生成
	 *
	 *  @param[in] type         [分類]
	 *  @param[in] avatarName   [アバター名]
	 *  @param[in] salePrice    [メダル価格]
	 *
	 *  @retval [生成したアイテム]
	 */   
	
	public static AL_AvatarItem create( CATEGORY type, string avatarName, int salePrice )
	{
		// Every created item starts with a held count of 1, unequipped and not new.
		AL_AvatarItem item = new AL_AvatarItem();
		item.m_type = type;
		item.m_name = avatarName;
		item.m_salePrice = salePrice;
		item.m_haveCount = 1;
		item.m_equip = false;
		item.m_new = false;
		return item;
	}
		
	public override string typeToString ()
	{
		string type_str = string.Empty;
		// UNKNOWN, CATEGORY_MAX and any other value fall through to the empty string.
		switch( m_type )
		{
		case CATEGORY.HEIRDO:			type_str = "髪型";  		break;
		case CATEGORY.FACE: 			type_str = "フェイス";		break;
		case CATEGORY.BOTTOMS: 			type_str = "ボトムズ";		break;
		case CATEGORY.TOPS: 			type_str = "トップス";		break;
		case CATEGORY.ONEPIECE: 		type_str = "ワンピース";	break;
		case CATEGORY.SHOES: 			type_str = "シューズ";		break;
		case CATEGORY.HAIR_ACCESSORY: 	type_str = "ヘアアクセ"; 	break;
		case CATEGORY.ACCESSORIES: 		type_str = "アクセサリー";	break;
		case CATEGORY.ACCESSORY: 		type_str = "小物";			break;
		case CATEGORY.BG: 				type_str = "背景";			break;
		case CATEGORY.INTERIOR: 		type_str = "インテリア";	break;
		}
		return type_str;
	}
	
	public CATEGORY type{
		get{
			return m_type;
		}
	}
	
	public bool equip {
		get{
			return m_equip;
		}
		set{
			m_equip = value;
		}
	}
}
