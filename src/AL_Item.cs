/// <summary>
/// Abstract base for items, holding a name, medal price, held count and new flag; only newItem can
/// be set from outside. create builds an AL_AvatarItem with a held count of 1, and typeToString
/// defaults to the empty string.
/// </summary>
public abstract class AL_Item
{
	//! アイテム名
	protected string m_name = string.Empty;
	
	//! 価格(メダル)
	protected int m_salePrice = 0;
	//! 所持数
	protected int m_haveCount = 0;
	
	protected bool m_new = false;
	
	
	/*! コンストラクタ
	 */   
	protected AL_Item(){}
	
	public static AL_Item create( string name, int salePrice )
	{
		AL_AvatarItem item = new AL_AvatarItem();
		item.m_name = name;
		item.m_salePrice = salePrice;
		item.m_haveCount = 1;
		item.m_new = false;
		return item;
	}
			
	public string name{
		get{
			return m_name;
		}
	}
	
	public int salePrice{
		get{
			return m_salePrice;
		}
	}
	public int haveCount{
		get{
			return m_haveCount;
		}
	}

	public bool newItem {
		get{
			return m_new;
		}
		set{
			m_new = value;
		}
	}
	
	public virtual string typeToString()
	{
		return string.Empty;
	}
};
