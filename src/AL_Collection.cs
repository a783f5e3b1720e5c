public class AL_Collection {
	/// <summary>
	/// Collection categories. Both FACE and ORNA have comments that differ from their names.
	/// </summary>
	public enum TYPE {
		HAIR,		// 髪
		FACE,		// 眉
		TOPS,		// トップス
		ONEP,		// ワンピース
		BOTTOMS,	// ボトムス
		SHOES,		// 靴
		ACCE1,		// アクセ1
		ACCE2,		// アクセ2
		ACCE3,		// アクセ3
		ROOM,		// 部屋
		ORNA,		// アクセ
		ITEM,		// アイテム
	}
}
