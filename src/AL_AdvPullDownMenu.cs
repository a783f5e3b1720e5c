using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The story screen's pull-down menu, laid out from ADV_UI menu.json. The texture rows hold one
/// button per AL_AdventureMenuLoader.BUTTON flag in flag order (AUTO, LOG, SETTEI, HELP, STOP,
/// SKIP); hidden flags drop their row, so the rows after it move up.
/// </summary>
public class AL_AdvPullDownMenu : AL_PullDownMenu
{
	/// <summary>
	/// menuJson: "base" {"UV_X","UV_Y"} is the menu tab's corner in the texture (the layout of
	/// AL_MyRoomPullDownMenu: menu tab, close tab under it, then the button rows, off and on side by
	/// side); "button", "close" and "menu" hold {"UV_W","UV_H"}.
	/// </summary>
	public void create( Texture texture, Hashtable menuJson, int hiddenMask )
	{
		List< int >	indexList	= new List< int >();
		int			row			= 0;
		foreach( int flag in System.Enum.GetValues( typeof( AL_AdventureMenuLoader.BUTTON ) ) )
		{
			if( ( hiddenMask & flag ) == 0 )
			{
				indexList.Add( row );
			}
			++row;
		}

		Hashtable	baseData		= (Hashtable)menuJson["base"];
		Vector2		startUVPos		= new Vector2( (int)baseData["UV_X"], (int)baseData["UV_Y"] );
		Vector2		buttonUVSize	= getSize( menuJson, "button" );
		Vector2		closeUVSize		= getSize( menuJson, "close" );
		Vector2		menuUVSize		= getSize( menuJson, "menu" );

		Vector2 menuButtonUV;
		menuButtonUV.x	= startUVPos.x;
		menuButtonUV.y	= startUVPos.y + menuUVSize.y + closeUVSize.y;

		Vector2 closeButtonUV;
		closeButtonUV.x	= startUVPos.x + buttonUVSize.x;
		closeButtonUV.y	= menuButtonUV.y;

		Vector2 closeUV;
		closeUV.x	= startUVPos.x;
		closeUV.y	= startUVPos.y + menuUVSize.y;

		create( texture, indexList, menuButtonUV, closeButtonUV, buttonUVSize, closeUV, closeUVSize, startUVPos, menuUVSize );

		setMenuStatus( false );
	}

	Vector2 getSize( Hashtable json, string key )
	{
		Hashtable data = (Hashtable)json[key];
		return new Vector2( (int)data["UV_W"], (int)data["UV_H"] );
	}
}
