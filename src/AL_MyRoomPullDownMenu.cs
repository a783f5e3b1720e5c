/*
 * Pull-down menu whose atlas is created once and shared by every instance across scene loads.
 * createAtlas builds it for the first instance and flags that its texture must be loaded; later
 * instances reuse it without the flag. create turns a packed UV layout into the base class's
 * region arguments, and clearCache destroys the shared atlas.
 */
using UnityEngine;

public class AL_MyRoomPullDownMenu : AL_PullDownMenu
{
	//---------------------------------------

	private bool	m_needUpdateTexture;

	static UIAtlas	s_menuAtlas	= null;

	protected override void createAtlas()
	{
		if( s_menuAtlas == null )
		{
			GameObject atlasObj			= new GameObject( "myRoomMenuAtlas" );
			// Kept across scene loads so later instances can reuse it.
			GameObject.DontDestroyOnLoad( atlasObj );

			m_atlas						= atlasObj.AddComponent< UIAtlas >();
			m_atlas.spriteMaterial		= new Material( Shader.Find( "AL_Base" ) );
			s_menuAtlas					= m_atlas;

			m_needUpdateTexture			= true;
		} else
		{
			m_atlas		= s_menuAtlas;
			m_needUpdateTexture			= false;
		}
	}

	/// <summary>
	/// Reports whether this instance created the shared atlas and so must load its texture.
	/// </summary>
	protected virtual bool isNeedUpdateTexture()
	{
		return m_needUpdateTexture;
	}

	public void create( string path, int[] contentsIndexArray, Vector2 startUVPos, Vector2 buttonUVSize, Vector2 closeUVSize, Vector2 menuUVSize )
	{
		// A null array builds nothing.
		if( contentsIndexArray == null ){
			return;
		}
		
		System.Collections.Generic.List< int >	indexList	= new System.Collections.Generic.List<int>();
		
		for( int i=0; i<contentsIndexArray.Length; ++i )
		{
			indexList.Add( contentsIndexArray[i] );
		}

		//-------
		
		Vector2	menuButtonUV;
		// Layout from startUVPos: menu strip, close strip below it, buttons below both. For
		// example, start (0,0), menu height 300 and close height 50 give the close strip at y 300
		// and both buttons at y 350, with the close button one button width to the right.
		menuButtonUV.x	= startUVPos.x;
		menuButtonUV.y	= startUVPos.y + menuUVSize.y + closeUVSize.y;
		
		Vector2 closeButtonUV;
		closeButtonUV.x	= startUVPos.x + buttonUVSize.x;
		closeButtonUV.y	= menuButtonUV.y;
		
		Vector2 menuUV;
		menuUV.x	= startUVPos.x;
		menuUV.y	= startUVPos.y;
		
		Vector2 closeUV;
		// The close strip starts at the same x as the menu strip.
		closeUV.x	= menuUV.x;
		closeUV.y	= menuUV.y + menuUVSize.y;
		
		create( pathFromTexture(path), indexList, menuButtonUV, closeButtonUV, buttonUVSize, closeUV, closeUVSize, menuUV, menuUVSize );
	
		setMenuStatus( false );
	}

	public static void clearCache()
	{
		if( s_menuAtlas != null )
		{
			// The next createAtlas builds a fresh atlas.
			UnityEngine.Object.Destroy( s_menuAtlas.gameObject );
			
			s_menuAtlas	= null;
		}
	}
}
