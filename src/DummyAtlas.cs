/*
 * Lazily builds one shared UIAtlas holding a single sprite, named by spriteName, that covers a 1x1
 * white texture on an AL_Base material. The first read of atlas creates the object, and it
 * survives scene loads. release destroys it, and the next read builds a new one.
 */
using UnityEngine;

//=========================================================================
/**
* カスタムアトラス用疑似atlas
*/
//=========================================================================
class DummyAtlas
{
	const string spriteNameConst = "dummy";
	
	/// <summary>
	/// Null means the next atlas read builds the object.
	/// </summary>
	static GameObject s_atlasObj = null;
	
	//=========================================================================
	/**
	* atlas
	*/
	//=========================================================================
	static public UIAtlas atlas
	{
		get
		{
			if( s_atlasObj == null )
			{
				// 疑似ダミーオブジェクトを作成
				s_atlasObj = new GameObject( "DummyAtlas" );
				s_atlasObj.transform.localPosition = Vector3.zero;
				s_atlasObj.transform.localScale    = new Vector3( 1.0f, 1.0f, 1.0f );

				// シーン跡はしない
				UnityEngine.Object.DontDestroyOnLoad( s_atlasObj );

				// 白いテクスチャを生成する
				var texture2D = new Texture2D( 1, 1, TextureFormat.RGBA32, false );

				texture2D.SetPixel( 0, 0, Color.white );
				texture2D.Apply();

				// アトラスを作成する
				UIAtlas uiatlas = s_atlasObj.AddComponent<UIAtlas>();

				// 編集不可にする
				uiatlas.hideFlags = HideFlags.NotEditable;

				// スプライト
				UIAtlas.Sprite sprite = new UIAtlas.Sprite();
				sprite.name  = spriteName;
				// The rect covers the texture's single pixel.
				sprite.outer = new Rect( 0.0f , 0.0f , 1.0f, 1.0f );
				uiatlas.spriteList.Add( sprite );

				// マテリアル
				uiatlas.spriteMaterial = new Material( Shader.Find("AL_Base") );
				uiatlas.spriteMaterial.mainTexture = texture2D;
			}
			
			// Looks up the component again on each read and returns the one added when the object
			// was built.
			return s_atlasObj.GetComponent<UIAtlas>();
		}
	}
	
	//=========================================================================
	/**
	* スプライト名
	*/
	//=========================================================================
	static public string spriteName
	{
		get
		{
			return spriteNameConst;
		}
	}
	
	//=========================================================================
	/**
	* リリース
	*/
	//=========================================================================
	static public void release()
	{
		if( s_atlasObj != null )
		{
			// Unity defers Destroy to the end of the frame, but the field is cleared at once, so
			// the next read builds a fresh object.
			UnityEngine.Object.Destroy( s_atlasObj );
			
			s_atlasObj = null;
		}
	}
}
