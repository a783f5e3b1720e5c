/*
 * Maps each digit n to sprite "KareNumInfo"+n as 20×30 glyphs starting at x 746, with a 25×30
 * front image at x 720.
 */
using UnityEngine;

public class KareNumInfo: AL_NumberSpriteInfo {
	public KareNumInfo() : base(){
	}
	
	protected override void init(){
		// NumberSprite
		for(int num = 0; num < 10; ++num){
			setNumberSpriteName(num, "KareNumInfo"+num);
		}
		
		m_startNumberPos.Set(746,    0);
		m_numberSize.Set(20, 30);
		
		// FrontImageSprite
		m_frontImagePos.Set(720, 0);
		m_frontImageSize.Set(25, 30);
		setFrontImageSpriteName("KareNumInfo_Front");
	}
}
