/*
 * Status bar digits: ten digit names plus a comma name, with 20x26 digits starting at (8,89) and a
 * zero comma rect.
 */
using UnityEngine;

public class AL_NumberSpriteInfo_StatusBar : AL_NumberSpriteInfo {

	protected override void
	init()
	{
		for( int i = 0; i < 10; ++i ){
			setNumberSpriteName( i, "AL_NumberSpriteInfo_StatusBar" + i );
		}
		setCommaSpriteName( "AL_NumberSpriteInfo_StatusBar_comma" );
		m_startNumberPos.Set( 8,89 );
		m_numberSize.Set( 20,26 );
		m_startCommaPos.Set( 0,0 );
		m_commaSize.Set( 0,0 );
	}

}
