/**
 *  @class AL_PossessionItemType
 *  @brief 持ちアイテムのカテゴリー
 *  @note 持ちアイテムの種類を管理しています
 */
public class AL_PossessionItemType {
    
    /**
     *  @fn TYPE
     *  @brief 持ち物カテゴリ
     */
	/** @brief MAX */
	public const int MAX_TYPE_COUNT = 14;
		/*
		0: hair
		1: face
		2: tops
		3: onep
		4: bottoms
		5: shoes
		6:acce1
		7:acce2
		8:acce3
		9:room
		10:orna
		11:event
		12: present
		13: usable
		*/
	
	/** @brief カテゴリ値   */
	public enum TYPE {
		/** @brief ヘアー            */
		HAIR = 0,
		/** @brief 顔            */
		FACE,
		/** @brief トップス          */
		TOPS,
		/** @brief オールインワン          */
		ONEP,
		/** @brief ボトムズ          */
		BOTTOMS,
		/** @brief シューズ          */
		SHOES,
		/** @brief アクセサリー1     */
		ACCE1,
		/** @brief アクセサリー2     */
		ACCE2,
		/** @brief アクセサリー3     */
		ACCE3,
		/** @brief ルーム            */
		ROOM,
		/** @brief 家具              */
		ORNA,
		/** @brief イベント(非表示)  */
		EVENT,
		/** @brief おみやげ(非表示)  */
		PRESENT,
		/** @brief 消費アイテム(非表示)  */
		USABLE
	}
	
	/**
	 *  @brief カテゴリ変換
	 *  @details カテゴリをAL_AvatarItem.CATEGORYに変換します
	 *  
	 *  @param[in] type TYPE
	 *  @return AL_AvatarItem.CATEGORY
	 */
	public static AL_AvatarItem.CATEGORY convert(TYPE type){
		// EVENT, PRESENT and USABLE have no case, so they map to UNKNOWN. So does any value
		// outside the enum.
		AL_AvatarItem.CATEGORY cat = AL_AvatarItem.CATEGORY.UNKNOWN;
		switch(type){
		// Each case pairs a TYPE value with its avatar category. When TYPE changes, this switch
		// and MAX_TYPE_COUNT need to change with it.
		case TYPE.HAIR:		cat = AL_AvatarItem.CATEGORY.HEIRDO;					break;
		case TYPE.FACE:		cat = AL_AvatarItem.CATEGORY.FACE;						break;
		case TYPE.TOPS:		cat = AL_AvatarItem.CATEGORY.TOPS;						break;
		case TYPE.ONEP:		cat = AL_AvatarItem.CATEGORY.ONEPIECE;					break;
		case TYPE.BOTTOMS:	cat = AL_AvatarItem.CATEGORY.BOTTOMS;					break;
		case TYPE.SHOES:	cat = AL_AvatarItem.CATEGORY.SHOES;						break;
		case TYPE.ACCE1:	cat = AL_AvatarItem.CATEGORY.HAIR_ACCESSORY;			break;
		case TYPE.ACCE2:	cat = AL_AvatarItem.CATEGORY.ACCESSORIES;				break;
		case TYPE.ACCE3:	cat = AL_AvatarItem.CATEGORY.ACCESSORY;					break;
		case TYPE.ROOM:		cat = AL_AvatarItem.CATEGORY.BG;						break;
		case TYPE.ORNA:		cat = AL_AvatarItem.CATEGORY.INTERIOR;					break;
		}
		
		return cat;
	}
}
