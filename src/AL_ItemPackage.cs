/*
 * Loads one item's definition from its downloaded header JSON, together with its small and large
 * sprite objects. create fills the fields from the JSON, adds love points for type 2 and avatar
 * type and values for type 1, then loads both images. deleteItem destroys those image objects.
 */
using UnityEngine;
using System.Collections;


public class AL_ItemPackage
{
    const string ITEM_BASE_PATH = "item/";

	private GameObject m_imageS = null;

	public GameObject ImageObject_S {
		get{
			return m_imageS;
		}
	}

	
	private GameObject m_imageL = null;
	
	public GameObject ImageObject_L {
		get{
			return m_imageL;
		}
	}
	
	private int m_itemType = -1;
	
	public int ItemType {
		get{
			return m_itemType;
		}
	}
	

	
	private string m_title = string.Empty;
	
	public string Title {
		get{
			return m_title;
		}
	}
	
	private string m_typeText = string.Empty;
	
	public string TypeText {
		get{
			return m_typeText;
		}
	}
	
	private int m_salePrice = -1;
	
	public int SalePrice {
		get{
			return m_salePrice;
		}
	}
	
	
	private int m_reality = -1;
	
	public int Reality {
		get{
			return m_reality;
		}
	}

	
	private string m_detailText = string.Empty;
	
	public string DetailText {
		get{
			return m_detailText;
		}
	}
	
	
	private int m_accessoryType = -1;	
	public int AccessoryType {		
		get{			
			return m_accessoryType;		
		}
	}	
	
	private int m_lovePoint = 0;
	public int LovePoint {		
		get{			
			return m_lovePoint;		
		}
	}	
	
	/// <summary>
	/// Four slots, -1 when unset. create fills only as many as the JSON supplies and leaves the
	/// rest, e.g. values [3,7] give {3,7,-1,-1} on a fresh object.
	/// </summary>
	private int[] m_accessoryValues = new int [] { -1, -1, -1, -1 };
	
	public int[] AccessoryValues {		
		get{			
			return m_accessoryValues;		
		}
	}
		
	public bool create( string key  ) {		
		
		// Returns false when no header JSON loads, before any field changes.
		Hashtable jsonObj = getJosn( key );
		if( jsonObj == null ) {
			return false;
		}
		
		m_itemType = (int)jsonObj[ "item_type" ];
		m_title = (string)jsonObj[ "title" ];
		m_typeText = (string)jsonObj[ "type_text" ];
		m_salePrice = (int)jsonObj[ "sale_price"] ;
		m_reality = (int)jsonObj[ "rarity"] ;
		m_detailText = (string)jsonObj[ "detail_text" ] ;
		
		if( m_itemType == 2 ) { // 飴の場合の親密度取得する
			
			var tables = jsonObj[ "additional_love_point" ];
			
			// A missing love point key gives 0; other item types keep the previous value.
			if( tables != null ) {						
				m_lovePoint = (int)jsonObj[ "additional_love_point" ];
			}
			else {				
				m_lovePoint = 0;
			}
		}
		if( m_itemType == 1 )	{			
			m_accessoryType = (int)jsonObj["avator_type"];
			ArrayList avatorvaluearray = (ArrayList)jsonObj["avator_values"];			
			// At most four values are copied, even if the array is longer.
			int vaguevaluecnt = Mathf.Min(avatorvaluearray.Count, 4);			
			for (int i = 0; i < vaguevaluecnt; i++)			
			{				
				m_accessoryValues[i] = (int)avatorvaluearray[i];			
			}		
		}
		
		// イメージ取得		
		if( !createImages( key ) ) {
			return false;
		}
		
		return true;
	}
	
	
	private bool createImages( string key ) {
		
		// Each sprite object is renamed with its size letter and the item key.
		m_imageS = AL_RoomManager.loadSimpleSpriteDownloadPath( ITEM_BASE_PATH + key + "/item_image_s" );
        m_imageS.name = "ITEM_IMAGE_S__" + key;
        

		
		m_imageL = AL_RoomManager.loadSimpleSpriteDownloadPath( ITEM_BASE_PATH + key + "/item_image_l" );
        m_imageL.name = "ITEM_IMAGE_L__" + key;
        
		return true;
	}
	
	private Hashtable getJosn( string key ) {
		
		Hashtable jsonObj  = AL_RoomManager.loadJsonDownload( ITEM_BASE_PATH + key + "/header.json" );
		
		return jsonObj;
	}
	
	public void deleteItem()
	{
		// The null checks let deleteItem run when create stopped early or was never called.
		if( m_imageS != null ) {
			GameObject.Destroy( m_imageS );
		}
		if( m_imageL != null ) {
			GameObject.Destroy( m_imageL );
		}
	}

}
