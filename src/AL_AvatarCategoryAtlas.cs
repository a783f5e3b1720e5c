/*
 * Builds one UIAtlas at runtime the first time atlas is read, then returns the same object. It
 * loads a texture from Resources, gives it a material on the "AL_Base" shader, and registers named
 * sprite rectangles for the category buttons and the two arrows. spriteName and pressedSpriteName
 * build the names that both the atlas and the buttons use, so the two always match. release
 * destroys the object, and the next read of atlas builds it again.
 */
using UnityEngine;

public class AL_AvatarCategoryAtlas 
{	
	static GameObject s_atlasObj = null;
	
	public static UIAtlas atlas {
		get {
			if( s_atlasObj == null ){
				s_atlasObj = new GameObject( "AvatarCategoryAtlas" );
				s_atlasObj.transform.localPosition = Vector3.zero;
				s_atlasObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
				// DontDestroyOnLoad keeps the atlas alive across scene loads, so only release
				// removes it.
				GameObject.DontDestroyOnLoad( s_atlasObj );
				
				UIAtlas atlasComp = s_atlasObj.AddComponent<UIAtlas>();
				atlasComp.spriteMaterial = new Material( Shader.Find( "AL_Base" ) );
				atlasComp.spriteMaterial.mainTexture = Resources.Load("MyRoom/myRoom_collection_list") as Texture;
				// This walks TYPE values 0 to 13; a value with no case in setAtlasCategory adds no
				// sprites.
				for( int i = 0; i < 14; i++ ){
					setAtlasCategory( atlasComp, (AL_Collection.TYPE)i );
				}
				addArrowSprite( atlasComp );
			}
			
			// GetComponent runs on every read, including reads after the atlas already exists.
			return s_atlasObj.GetComponent<UIAtlas>();
		}
	}
	
	public static void release()
	{
		if( s_atlasObj ){
			GameObject.Destroy( s_atlasObj );
			s_atlasObj = null;
		}
	}
	
	static void setAtlasCategory( UIAtlas atlas, AL_Collection.TYPE category )
	{
		UIAtlas.Sprite spriteOFF = null;
		UIAtlas.Sprite spriteON = null;
		UIAtlas.Sprite spritePressed = null;
		
		Vector2 origin;
		Vector2 size;
		// Each button cell is 160x66, and the columns start 170 apart, which leaves a 10-pixel gap
		// between them.
		size.x = 160.0f;
		size.y = 66.0f;
		
		// -1 marks a category with no layout, and the check below skips it.
		origin.x = -1;
		origin.y = -1;
		switch( category ){
		case AL_Collection.TYPE.HAIR:
			origin.x = 0.0f;
			origin.y = 0.0f;
			break;
		case AL_Collection.TYPE.FACE:
			origin.x = 170.0f;
			origin.y = 0.0f;
			break;
		case AL_Collection.TYPE.TOPS:
			origin.x = 340.0f;
			origin.y = 0.0f;
			break;
		case AL_Collection.TYPE.ONEP:
			origin.x = 510.0f;
			origin.y = 0.0f;
			break;
		case AL_Collection.TYPE.BOTTOMS:
			origin.x = 680.0f;
			origin.y = 0.0f;
			break;
		case AL_Collection.TYPE.SHOES:
			origin.x = 850;
			origin.y = 0.0f;
			break;
		case AL_Collection.TYPE.ACCE1:
			origin.x = 0.0f;
			origin.y = 228.0f;
			break;
		case AL_Collection.TYPE.ACCE2:
			origin.x = 170.0f;
			origin.y = 228.0f;
			break;
		case AL_Collection.TYPE.ACCE3:
			origin.x = 340.0f;
			origin.y = 228.0f;
			break;
		case AL_Collection.TYPE.ROOM:
			origin.x = 510.0f;
			origin.y = 228.0f;
			break;
		case AL_Collection.TYPE.ORNA:
			origin.x = 680.0f;
			origin.y = 228.0f;
			break;
		}
		
		// Each category uses three stacked cells: off at origin y, pressed at y+76 and on at
		// y+152. For ACCE1 (y 228) that gives 228, 304 and 380.
		if( origin.x != -1.0f && origin.y != -1.0f ){
			spriteOFF = new UIAtlas.Sprite();
			spriteOFF.name = AL_AvatarCategoryAtlas.spriteName( category, false );
			spriteOFF.outer = new Rect( origin.x, origin.y, size.x, size.y );
						
			spriteON = new UIAtlas.Sprite();
			spriteON.name = AL_AvatarCategoryAtlas.spriteName( category, true );
			spriteON.outer = new Rect( origin.x, origin.y + 152, size.x, size.y );
			
			spritePressed = new UIAtlas.Sprite();
			spritePressed.name = AL_AvatarCategoryAtlas.pressedSpriteName( category );
			spritePressed.outer = new Rect( origin.x, origin.y + 76, size.x, size.y );
			
			atlas.spriteList.Add( spriteOFF );
			atlas.spriteList.Add( spriteON );
			atlas.spriteList.Add( spritePressed );
		}
	}
	
	static void addArrowSprite( UIAtlas atlas ) 
	{
		// The arrows are 44x48 cells on row y 916, with the left arrow at x 0 and the right at x
		// 54.
		atlas.addSprite( AL_AvatarCategoryAtlas.leftArrowSpriteName, new Rect( 0.0f, 916, 44.0f, 48.0f ) );
		atlas.addSprite( AL_AvatarCategoryAtlas.rightArrowSpriteName, new Rect( 54, 916, 44.0f, 48.0f ) );
	}
	
	public static string spriteName( AL_Collection.TYPE category, bool on )
	{
		// The sprite name is the enum name plus a suffix, for example "HAIR_on" or "HAIR_off".
		return on ? category.ToString() + "_on" : category.ToString() + "_off";
	}
	
	public static string pressedSpriteName( AL_Collection.TYPE category )
	{
		return category.ToString() + "_press";
	}
	
	public static string leftArrowSpriteName {
		get {
			return "leftArrow";
		}
	}
	
	public static string rightArrowSpriteName {
		get {
			return "rightArrow";
		}
	}
}
