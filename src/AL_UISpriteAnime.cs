/*
 * Plays frame animations on the UISprite of the same GameObject by swapping its sprite name. Each
 * motion is a list of frames, each naming an atlas sprite and a hold count in ticks of 1/30
 * second. Update watches for a change of current motion, then advances, loops or ends the current
 * list, and while stopped pins the sprite to a stop frame. load builds a single motion from
 * AL_SpriteAnimeData, and the SBX block edits the motion list by index.
 */
using UnityEngine;
using System.Collections ;
using System.Collections.Generic;

[System.Serializable]
[RequireComponent(typeof(UISprite))]
[ExecuteInEditMode]
public class AL_UISpriteAnime : MonoBehaviour
{
	[System.Serializable]
	public class MotionData
	{
		[SerializeField]
		public string name;
			
		[SerializeField]
		private List<FrameData> m_frameList = new List<FrameData>();
		
		public MotionData()
		{
			name = System.String.Empty;
		}
		public List<FrameData> frameList()
		{
			return m_frameList;
		}
	}
		
	[System.Serializable]
	public class FrameData
	{
		public string sprite_name;
		public int dispFrame;
		public int selectIndex;
		
		public FrameData()
		{
			sprite_name = System.String.Empty;
			dispFrame = 1;
			selectIndex = 0;
		}
		public int getDispFrame()
		{
			return dispFrame;
		}
	}
	
	
	public delegate void animeFunc(AL_UISpriteAnime anime);
	public animeFunc OnAnimeEnd;
	
	private UISprite m_sprite;
	[SerializeField]
	public bool m_playing, m_loop;
	
	[System.NonSerialized]
	private int m_anmIndex;
	private float m_deltaTime;
	private bool m_anmEnd;

	private List<string> m_spriteNameList = new List<string>();
	private int m_frameCount;
	
	private bool m_updateSprite;
	
	private int m_stopIndex;
	
	[SerializeField]
	private List<MotionData> m_motionList = new List<MotionData>();
	[SerializeField]
	public int m_currentMotionIndex = -1;
	
	private float m_frameRate = (1f/30);
	
	//@[231]特定の条件下でモーションの切り替えが絶対に発生するようにするため.
	private int m_playMotionIndex = -1;

	// Use this for initialization
	void Start ()
	{
		makeSpriteNameList();
		
		if (m_sprite != null)
		{
			List<FrameData> plist = getCurrentFrameList();
			if( plist != null )
			{
				if (m_anmIndex < plist.Count)
				{
					FrameData vd = plist[m_anmIndex];
					m_sprite.spriteName = vd.sprite_name;
				}
			}
		}
	}
	public void updateSprite() {
		List<FrameData> plist = getCurrentFrameList();
		if (m_sprite != null && 
			plist != null && 
			plist.Count > 0
		) {
			FrameData vd = plist[m_anmIndex];
			m_sprite.spriteName = vd.sprite_name;
			m_sprite.MakePixelPerfect();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_sprite != null)
		{
			List<FrameData> plist = getCurrentFrameList();
			if( plist != null )
			{
				//@[231]特定の条件下でモーションの切り替えが絶対に発生するようにするため.
				if (m_playMotionIndex != m_currentMotionIndex) {
					m_anmEnd = false;
					m_anmIndex = 0;
					
					m_deltaTime = 0;
					m_frameCount = 0;
				}
			
				updateSpriteAnimation(plist);
				
				//@[231]
				m_playMotionIndex = m_currentMotionIndex;
			}
		}
	}

	void	updateSpriteAnimation( List<FrameData> frameList)
	{
		if (frameList.Count > 0)
		{
			bool chg = false;
			FrameData vd = frameList[0];
			if (m_playing)
			{
				if (!m_anmEnd)
				{
					vd = frameList[m_anmIndex];
					
					// At most one tick is taken per Update and the remainder carries over, so a
					// long frame delay slows the animation rather than skipping frames.
					m_deltaTime += Time.deltaTime;
					
					if (m_frameRate <	m_deltaTime)
					{
						m_deltaTime = m_deltaTime - m_frameRate;
						m_frameCount++;
						
						// A frame holds for dispFrame ticks. With three frames and no loop, the
						// index runs 0, 1, 2, then clamps at 2; the motion ends, hides the sprite
						// and raises OnAnimeEnd.
						if (m_frameCount >= vd.getDispFrame() ) {
							m_frameCount = 0;
							
							m_anmIndex++;
							if (m_anmIndex > frameList.Count-1)
							{
								if (m_loop)
								{
									m_anmIndex = 0;
								}
								else
								{
									m_anmIndex = frameList.Count-1;
									m_anmEnd = true;
									m_sprite.enabled = false;
									
									if (OnAnimeEnd !=	null)
									{
										OnAnimeEnd(this);
									}
								}
							}
							chg = true;
						}
					}
				}
				else if ( m_loop )
				{
					// Turning m_loop on after a finished one-shot restarts it from frame 0.
					m_anmEnd = false;
					m_anmIndex = 0;
					
					chg = true;
				}
			}
			else
			{
				// While stopped, every Update re-pins the stop frame and clears the tick counters,
				// so after a stopped Update, play starts counting ticks from zero.
				m_anmEnd = false;
				m_anmIndex = Mathf.Min(m_stopIndex, frameList.Count-1);
				
				m_deltaTime = 0;
				m_frameCount = 0;
				
				chg = true;
			}
				
			if (chg)
			{
				vd = frameList[m_anmIndex];
				m_sprite.spriteName = vd.sprite_name;
			}
		}
	}

	public void play()
	{
		if (m_sprite != null)
		{
			m_sprite.enabled = true;
		}

		m_playing = true;
		
		m_anmIndex = 0;
		m_anmEnd = false;
	}
	public void stop()
	{
		stop(0);
	}
	public void stop(int index)
	{
		List<FrameData> pvdList = getCurrentFrameList();
		if (pvdList!=null) {
			// Clamps into the current frame range, so stopping a 4-frame motion at 7 shows frame
			// 3.
			index = Mathf.Max(index, 0);
			m_stopIndex = Mathf.Min(index, pvdList.Count-1);
		} else {
			m_stopIndex = 0;
		}
		m_playing = false;
	}

	void makeSpriteNameList()
	{
		// RequireComponent guarantees a UISprite here; the name list is rebuilt from its atlas on
		// each call.
		if (m_sprite == null)
			m_sprite = gameObject.GetComponent<UISprite>();
			
		m_spriteNameList.Clear();
		
		if( m_sprite != null)
		{
			if( m_sprite.atlas != null)
			{
				List<UIAtlas.Sprite> spriteList = m_sprite.atlas.spriteList;
				for( int i = 0; i < spriteList.Count;i++)
				{
					UIAtlas.Sprite sp = spriteList[i];
					m_spriteNameList.Add(sp.name);
				}
			}
		}
	}
	
	//+[SBX]---------------------------------------------
	public MotionData addMotionData()
	{
		MotionData md = new MotionData();
		m_motionList.Add(md);
		
		MotionData cm = getCurrentMotionData();
		if ( cm != null )
		{
			md.name = "Copy of " + cm.name;
		}
		else
		{
			md.name = "New Motion";
			m_currentMotionIndex = 0;
		}

		return md;
	}

	public void deleteCurrentMotion()
	{
		MotionData md = getCurrentMotionData();
		
		if ( md != null )
		{
			m_motionList.Remove(md);
			// Selects the last remaining motion, or -1 when the list is now empty.
			m_currentMotionIndex = m_motionList.Count - 1;
		}
	}
	
	public string[] getMotionNames()
	{
		string[] nameList = new string[m_motionList.Count];
		for(int i = 0; i < m_motionList.Count; i++)
		{
			nameList[i] = m_motionList[i].name;
		}
		return nameList;
	}
	
	public MotionData getCurrentMotionData()
	{
		// -1 means no motion; any other value must be a valid index into m_motionList.
		return (m_currentMotionIndex != -1) ? m_motionList[m_currentMotionIndex] : null;
	}
	
	public List<FrameData> getCurrentFrameList()
	{
		MotionData md = getCurrentMotionData();
		
		if ( (m_motionList.Count == 0)||(md == null) )
		{
			return null;
		}
		
		return md.frameList();
	}
	
	public string[] getSpriteNames()
	{
		string []sNames = new string[m_spriteNameList.Count];
		
		for( int i = 0; i < m_spriteNameList.Count;i++)
		{
			sNames[i] = m_spriteNameList[i];
		}
		
		return sNames;
	}
	
    public UISprite getUISprite()
	{
		return m_sprite;
	}
	
	//-[SBX]---------------------------------------------

	public UIAtlas.Sprite getSprite(string sprite_name)
	{
		if (m_sprite != null)
		{
			if( m_sprite.atlas != null)
			{
				List<UIAtlas.Sprite> spriteList = m_sprite.atlas.spriteList;
				for( int i = 0; i < spriteList.Count;i++)
				{
					UIAtlas.Sprite item = spriteList[i];
					// Returns the first atlas sprite whose name compares equal, or null when none
					// matches or there is no sprite or atlas.
					if ( item.name.CompareTo(sprite_name)==0 )
					{
						return item;
					}
				}
			}
		}
		return null;
	}
	
	public void load(UISprite ui_sprite, AL_SpriteAnimeData spriteAnmData)
	{
		load(ui_sprite, spriteAnmData, true);
	}
	
	public void load(UISprite ui_sprite, AL_SpriteAnimeData spriteAnmData, bool loop)
	{
		// Clears motions and names and takes the given sprite. If that sprite is null, nothing
		// else is built and looping stays off.
		m_motionList.Clear();
		m_currentMotionIndex = -1;
		m_spriteNameList.Clear();
		
		m_sprite = ui_sprite;
		
		m_playing = false;
		m_loop = false;

		MotionData md;
		UIAtlas vibAtlas;
		int loopNum;
		
		if (m_sprite != null)
		{
			// With the list just cleared, addMotionData makes this motion current at index 0.
			md = addMotionData();
			md.name = "spriteAnmMotion";
			vibAtlas= ui_sprite.atlas;
			switch (spriteAnmData.type)
			{
			case AL_SpriteAnimeData.TYPE.UV_SIMPLE:
				
				// Time becomes a hold count in 1/30-second ticks by integer division: 100 gives 3,
				// about 0.1 second per frame. Values under 30 give 0, which still advances the
				// frame on each tick.
				loopNum = (int)(spriteAnmData.time / 30);
				
				// Every sprite in the atlas becomes a frame, in atlas order.
				for (int i = 0;i < vibAtlas.spriteList.Count;i++)
				{
					UIAtlas.Sprite sp = vibAtlas.spriteList[i];
					
					FrameData vd = new FrameData();
					vd.dispFrame = loopNum;
					vd.selectIndex = i;
					vd.sprite_name = sp.name;
					
					md.frameList().Add(vd);
				}
				break;
					
			case AL_SpriteAnimeData.TYPE.UV_DETAIL:
				
				List<Hashtable> data = spriteAnmData.data;
				foreach( Hashtable dataItem in data )
				{
					// Both fields are read as strings and parsed; entries with an index outside
					// the atlas are skipped.
					int index = System.Int32.Parse(dataItem["index"] as string);
					int loopNum2 = (int)(System.Int32.Parse(dataItem["time"] as string) / 30);
					
					if (index >= 0 && index < vibAtlas.spriteList.Count )
					{
						{
							UIAtlas.Sprite sp = vibAtlas.spriteList[index];
							
							FrameData vd = new FrameData();
							vd.dispFrame = loopNum2;
							vd.selectIndex = index;
							vd.sprite_name = sp.name;
							
							md.frameList().Add(vd);
						}
					}
				}
				break;
			}

			m_playing = false;
			m_loop = loop;
			
			if (m_sprite != null)
			{
				// The sprite stays hidden until play enables it.
				m_sprite.enabled = false;
			}
		}
	}
}
