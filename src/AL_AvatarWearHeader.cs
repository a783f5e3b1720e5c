/*
 * Shows two three-digit numbers over a background taken from the closet top texture, using the
 * digit layout set by the AL_NumberSpriteInfo subclass below. Awake builds the atlas, both number
 * objects and the background widget, then resets both numbers to 0. Start assigns the per-instance
 * background sprite name and sizes the widget. Callers change the numbers only through the
 * write-only numberBunshi and numberBunbo setters.
 */
using UnityEngine;

public class AL_NumberSpriteInfo_AvatarWearHeader : AL_NumberSpriteInfo {

	/// <summary>
	/// Digit names are this class name plus the digit, e.g.
	/// "AL_NumberSpriteInfo_AvatarWearHeader7". The digit cells are 14x20 starting at (616,0) with
	/// a spacing of 1. The comma position and size are both set to zero.
	/// </summary>
	protected override void
	init()
	{
		for( int i = 0; i < 10; ++i ){
			setNumberSpriteName( i, "AL_NumberSpriteInfo_AvatarWearHeader" + i );
		}
		setCommaSpriteName( "AL_NumberSpriteInfo_AvatarWearHeader_comma" );
		m_startNumberPos.Set( 616,0 );
		m_numberSize.Set( 14,20 );
		m_numberSpaceWidth = 1;
		m_startCommaPos.Set( 0,0 );
		m_commaSize.Set( 0,0 );
	}


}

public class AL_AvatarWearHeader : MonoBehaviour
{
	private Transform	m_trans;

	private UIAtlas		m_atlas;
	private UISprite	m_spriteBG;
	private AL_Number	m_numberBunshi;
	private AL_Number	m_numberBunbo;

	private string m_bgSpriteName;

	/// <summary>
	/// A single info instance is shared by both number objects.
	/// </summary>
	private AL_NumberSpriteInfo_AvatarWearHeader	m_numberInfo = new AL_NumberSpriteInfo_AvatarWearHeader();



	void Awake(){
		
		// The name is unique per instance, e.g. instance ID -1234 gives "background_-1234"; Start
		// uses the same string to pick the sprite.
		m_bgSpriteName = "background_" + GetInstanceID();

		m_trans = gameObject.transform;
		
		//リソースからテクスチャを取得
		Texture texture = Resources.Load("MyRoom/myRoom_closet_top") as Texture;
		
		GameObject atlasObj;
		atlasObj = new GameObject("atlasObj");
		atlasObj.transform.parent = m_trans;
		atlasObj.transform.localPosition = Vector3.zero;
		atlasObj.transform.localScale = new Vector3(1, 1, 1);
		m_atlas = atlasObj.AddComponent<UIAtlas>();
		m_atlas.spriteMaterial = new Material ( Shader.Find( "AL_Base" ) );
		
		//背景
		UIAtlas.Sprite atlasSp;
		atlasSp = new UIAtlas.Sprite();
		atlasSp.name = m_bgSpriteName;
		// The background region is 302x110 at (304,0) on the closet top texture.
		atlasSp.outer = new Rect( 304, 0, 302, 110 );
		m_atlas.spriteList.Add(atlasSp);



		m_atlas.spriteMaterial.mainTexture = texture;
		
		
		
		//分子
		GameObject numberBunshiObj;
		numberBunshiObj = new GameObject("number_bunshi");
		numberBunshiObj.transform.parent = m_trans;
		numberBunshiObj.transform.localPosition = new Vector3( 0, 0, -1 ); 
		numberBunshiObj.transform.localScale = new Vector3( 1, 1, 1 );
		m_numberBunshi = numberBunshiObj.AddComponent<AL_Number>();
		// Each number is set up for three digits and reads its glyphs from the same texture as the
		// background.
		m_numberBunshi.init( 3 );
		// The right-pivoted left number ends at x 217 and the left-pivoted right number starts at
		// x 244, so both grow away from the 27-unit gap between them.
		m_numberBunshi.pivot = AL_Number.Pivot.Right;
		m_numberBunshi.loadFromNumberSpriteInfo(m_numberInfo,texture);
		m_numberBunshi.position = new Vector3( 217, -66, -10 );
		m_numberBunshi.spaceSize = 2;

		
		GameObject numberBunboObj;
		numberBunboObj = new GameObject("number_bunbo");
		numberBunboObj.transform.parent = m_trans;
		numberBunboObj.transform.localPosition = new Vector3( 0, 0, -1 ); 
		numberBunboObj.transform.localScale = new Vector3( 1, 1, 1 );
		m_numberBunbo = numberBunboObj.AddComponent<AL_Number>();
		m_numberBunbo.init( 3 );
		m_numberBunbo.pivot = AL_Number.Pivot.Left;
		m_numberBunbo.loadFromNumberSpriteInfo(m_numberInfo,texture);
		m_numberBunbo.position = new Vector3( 244, -66, -10 );
		m_numberBunbo.spaceSize = 2;


		GameObject spriteObj;
		spriteObj = new GameObject("background");
		spriteObj.transform.parent = m_trans;
		spriteObj.transform.localPosition = Vector3.zero; 
		spriteObj.transform.localScale = new Vector3( 1, 1, 1 );
		m_spriteBG = spriteObj.AddComponent<UISprite>();
		m_spriteBG.pivot = UIWidget.Pivot.TopLeft;
		m_spriteBG.atlas = m_atlas;

		//リセット
		m_numberBunshi.number = 0;
		m_numberBunbo.number = 0;
	}
	
	// Use this for initialization
	void Start () {
		// Runs after Awake has registered the region under m_bgSpriteName; MakePixelPerfect sizes
		// the widget to 302x110.
		m_spriteBG.spriteName = m_bgSpriteName;
		m_spriteBG.MakePixelPerfect();
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Write-only setter that passes the value straight to the number object.
	/// </summary>
	public int numberBunshi
	{
		set { m_numberBunshi.number = value; }
	}

	public int numberBunbo 
	{
		set { m_numberBunbo.number = value; }
	}


}
