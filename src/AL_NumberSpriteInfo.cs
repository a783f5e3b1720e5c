/*
 * Describes where digit, comma, front and back images lie inside an atlas texture. A subclass
 * fills the positions, sizes and names in init, which the base constructor calls. addSprite then
 * appends matching sprite entries to the atlas list. Names are kept in a Hashtable keyed by the
 * digit as an int, or by the string keys ",", "front" and "back".
 */
using System.Collections;
using UnityEngine;

public abstract class AL_NumberSpriteInfo
{
	private Hashtable m_table=new Hashtable();
	protected Vector2 m_startNumberPos;
	protected Vector2 m_numberSize;
	protected float m_numberSpaceWidth;

	protected Vector2 m_startCommaPos;
	protected Vector2 m_commaSize=Vector2.zero;
	
	protected Vector2 m_frontImagePos=Vector2.zero;
	protected Vector2 m_frontImageSize=Vector2.zero;
	
	protected Vector2 m_backImagePos=Vector2.zero;
	protected Vector2 m_backImageSize=Vector2.zero;

	/// <summary>
	/// Field initializers run before this constructor, so values set in init are not overwritten by
	/// the zero defaults above.
	/// </summary>
	public AL_NumberSpriteInfo()
	{
		init();	
	}

	protected abstract void init ();


	public Vector2 startNumberPos
	{
		get
		{
			return m_startNumberPos;
		}
	}
	
	public Vector2 numberSize
	{
		get
		{
			return m_numberSize;
		}
	}
	
	public Vector2 startCommaPos
	{
		get
		{
			return m_startCommaPos;
		}
	}
	
	public Vector2 commaSize
	{
		get
		{
			return m_commaSize;
		}
	}

	public Vector2 frontImagePos
	{
		get
		{
			return m_frontImagePos;
		}
	}
	
	public Vector2 frontImageSize
	{
		get
		{
			return m_frontImageSize;
		}
	}

	public Vector2 backImagePos
	{
		get
		{
			return m_backImagePos;
		}
	}
	
	public Vector2 backImageSize
	{
		get
		{
			return m_backImageSize;
		}
	}
	

	protected void setNumberSpriteName(int number, string spriteName)
	{
		if( m_table.ContainsKey(number) )
		{
			m_table[number] = spriteName;
		}
		else
		{
			m_table.Add(number,spriteName);
		}
	}
	protected void setCommaSpriteName( string spriteName )
	{
		if( m_table.ContainsKey(",") )
		{
			m_table[","] = spriteName;
		}
		else
		{
			m_table.Add(",",spriteName);
		}
	}
	protected void setFrontImageSpriteName( string spriteName )
	{
		if( m_table.ContainsKey("front") )
		{
			m_table["front"] = spriteName;
		}
		else
		{
			m_table.Add("front",spriteName);
		}
	}
	protected void setBackImageSpriteName( string spriteName )
	{
		if( m_table.ContainsKey("back") )
		{
			m_table["back"] = spriteName;
		}
		else
		{
			m_table.Add("back",spriteName);
		}
	}
	
	
	public void addSprite(UIAtlas atlas)
	{
		
		if(atlas==null)
		{
			return ;
		}
		
		addNumberSprite(atlas  );
		
		addCommaSprite(atlas  );
		
		addFrontSprite(atlas  );
		
		addBackSprite(atlas  );
	}
		
	
	/// <summary>
	/// Appends an entry for each digit from 0 to 9, even when no name is set. Digit x is start.x +
	/// ii*(width+space): with start 10, width 20 and space 2, digit 3 sits at 76.
	/// </summary>
	protected virtual void addNumberSprite(UIAtlas atlas)
	{
		string sname;
		UIAtlas.Sprite sprite;
		for(int ii=0;ii<10;ii++)
		{
			sprite = new UIAtlas.Sprite();
			sname = getSpriteNameToNumber(ii);
			if(sname!=null)
			{
				sprite.name = sname;
				sprite.outer = new Rect(m_startNumberPos.x+ii*(m_numberSize.x+m_numberSpaceWidth),m_startNumberPos.y,m_numberSize.x,m_numberSize.y);
			}
			atlas.spriteList.Add(sprite);
		}
		
	}
	
	void addCommaSprite(UIAtlas atlas)
	{
		// The comma, front and back images are added only when both of their dimensions are
		// nonzero.
		if(m_commaSize.x!=0.0f && m_commaSize.y!=0.0f)
		{
			string sname;

		
			UIAtlas.Sprite sprite = new UIAtlas.Sprite();
			sname = getCommaSpriteName();
			if(sname!=null)
			{
				sprite.name = sname;
				sprite.outer = new Rect(m_startCommaPos.x,m_startCommaPos.y,m_commaSize.x,m_commaSize.y);
			}
			atlas.spriteList.Add(sprite);
		}
	}
	
	
	void addFrontSprite(UIAtlas atlas)
	{
		if(m_frontImageSize.x!=0.0f && m_frontImageSize.y!=0.0f)
		{
			string sname;
			
			UIAtlas.Sprite sprite = new UIAtlas.Sprite();
			sname = getFrontImageSpriteName();
			if(sname!=null)
			{
				sprite.name = sname;
				sprite.outer = new Rect(m_frontImagePos.x,m_frontImagePos.y,m_frontImageSize.x,m_frontImageSize.y);
			}
			atlas.spriteList.Add(sprite);
		}
	}
	
	void addBackSprite(UIAtlas atlas)
	{
		if(m_backImageSize.x!=0.0f && m_backImageSize.y!=0.0f)
		{
			string sname;
			
			
			UIAtlas.Sprite sprite = new UIAtlas.Sprite();
			sname = getBackImageSpriteName();
			if(sname!=null)
			{
				sprite.name = sname;
				sprite.outer = new Rect(m_backImagePos.x,m_backImagePos.y,m_backImageSize.x,m_backImageSize.y);
			}
			atlas.spriteList.Add(sprite);
		}
	}
	
	public string getSpriteNameToNumber(int n)
	{
		// A missing key yields null, because the Hashtable indexer returns null for absent keys.
		return (m_table[n] as string);
		
	}
	
	public string getCommaSpriteName()
	{
		return (m_table[","] as string);
	}
	
	public string getFrontImageSpriteName()
	{
		return (m_table["front"] as string);
	}
	
	public string getBackImageSpriteName()
	{
		return (m_table["back"] as string);
	}

}
