/// <summary>
/// Supplies digit sprite names "itemStatusNumInfo0" to "itemStatusNumInfo9" and the start position,
/// glyph size and spacing for the try-on window's status numbers.
/// </summary>
public class UserStatusNumInfo : AL_NumberSpriteInfo
{
	public UserStatusNumInfo()
	{
	}
	
	
	protected override void init()
	{
		for( int i = 0; i < 10; ++i )
		{
			setNumberSpriteName( i, "itemStatusNumInfo" + i.ToString() );
		}		
		m_startNumberPos.Set( 731.0f, 1 );	// 左上から何ピクセル分あけて数字の描画を始めるか？(X, Y) 
		m_numberSize.Set( 20.0f, 26.0f );		// 数字1文字分のサイズ(幅, 高さ)
		m_numberSpaceWidth = 1.0f;						// 数字1文字の右にどれだけ余白を付けるか？(横方向)
	}
}
