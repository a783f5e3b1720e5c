/*
 * Maps digits 0–9 to atlas sprite names and sets the digits' start position (0, 130) and 20×24
 * size.
 */
using UnityEngine;

/// <summary>
/// ページ数の数字情報.
/// </summary>
public class PageNumInfo : AL_NumberSpriteInfo
{
	protected override void init (){
		for (int i = 0; i < 10; ++i) {
			setNumberSpriteName (i, "pageStatusNumInfo" + i);
		}

		m_startNumberPos.Set (0.0f, 130.0f);
		m_numberSize.Set (20.0f,    24.0f);
	}
}
