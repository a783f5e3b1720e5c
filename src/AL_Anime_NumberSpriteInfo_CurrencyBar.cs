/*
 * Configures the base number-sprite display with this bar's ten digit sprites, its comma sprite,
 * and their start positions, sizes and spacing.
 */
using UnityEngine;

public class AL_Anime_NumberSpriteInfo_CurrencyBar : AL_NumberSpriteInfo {

	protected override void init() {

		for(int i=0;i<10;i++) {
			setNumberSpriteName(i, "AL_NumberSpriteInfo_CurrencyBar" + i.ToString());
		}
		setCommaSpriteName("AL_NumberSpriteInfo_CurrencyBar_comma");

		m_startNumberPos			= new Vector2(721, 0);
		m_numberSize				= new Vector2(26, 36);
		m_numberSpaceWidth			= 1;

		m_startCommaPos				= new Vector2(721, 37);
		m_commaSize					= new Vector2(12, 36);
	}
}
