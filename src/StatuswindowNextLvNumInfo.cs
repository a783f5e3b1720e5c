/// <summary>
/// Digit sprites StatuswindowNextLvNumInfo0–9 plus a comma sprite, with start position (0, 132),
/// digit size 30×38 and zero comma size.
/// </summary>
public class StatuswindowNextLvNumInfo : AL_NumberSpriteInfo {
	protected override void init(){
		for (int i = 0; i < 10; i++) {
			setNumberSpriteName(i, "StatuswindowNextLvNumInfo" + i);
		}

		setCommaSpriteName("StatuswindowNextLvNumInfo_comma");
		
		m_startNumberPos.Set(0.0f, 132.0f);
		m_numberSize.Set(30, 38);
		
		m_startCommaPos.Set(0, 0);
		m_commaSize.Set(0, 0);
	}
	
}
