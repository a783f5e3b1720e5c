/*
 * Draws one piece of text with a TextMesh added in Awake, copying its font and material from a
 * shared template object. setText starts a state machine that Update advances one step per frame:
 * glyphs are requested in the font texture by a coroutine at end of frame, then the text is put in
 * the mesh and the first character's info is cached, then DrawReady is reached. In DrawReady,
 * drawStart fades the alpha in until the label is fixed, and then a material keyed by colour from
 * the material manager replaces the label's own material. Bold, shadow and border effects are
 * child labels of this same class, kept in step by forwarding text, colour, visibility and draw
 * calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


//文字列オブジェクト
public class AL_LabelObject : MonoBehaviour
{
	/// <summary>
	/// Glyph preparation steps: ReqeustFontTexture starts the coroutine, RequestFontTextureWait
	/// holds until the coroutine sets SetFont, and SetFont puts the text in the mesh and moves on
	/// to DrawReady.
	/// </summary>
	enum FontStatus
	{
		None,
		ReqeustFontTexture,
		RequestFontTextureWait,
		SetFont,
		DrawReady,
		
	}
	
	/// <summary>
	/// Fade progress, handled only in DrawReady: Wait keeps the current alpha multiplier, Move
	/// raises it, and End holds it at 1 and uses the fixed material.
	/// </summary>
	public enum eStatus
	{
		eStatus_Wait,
		eStatus_Move,
		eStatus_End
		
	}
	
	/// <summary>
	/// Combined with the component's enabled flag to decide whether the renderer is shown in
	/// DrawReady.
	/// </summary>
	[SerializeField]
	private bool m_visible=true;
	
	private TextMesh m_textMesh=null;
	
	private MeshRenderer m_meshRenderer=null;
	private Transform m_trans=null;
	/// <summary>
	/// The shown colour is the channel-by-channel product of the text colour and the root colour;
	/// only the root colour is forwarded to child labels.
	/// </summary>
	private Color m_textColor=Color.white;
	private Color m_rootColor=Color.white;
	
	private AL_LabelObjectDelegate m_delegate=null;
	private string m_text;
	
	eStatus m_status=eStatus.eStatus_Wait;
	/// <summary>
	/// Incremented in the constructor and decremented in OnDestroy.
	/// </summary>
	static int s_labelObjectsCount=0;
	
	AL_TextMaterialManager m_textMaterialManager;
	/// <summary>
	/// Fade multiplier in the range 0 to 1, applied to alpha by getWorldColor; it is set back to 0
	/// whenever a glyph request starts.
	/// </summary>
	float m_mulAlpha=0;
	
	/// <summary>
	/// Info for the first character of the text; an index of -1 means it has not been looked up or
	/// was not found, and the size getters then look it up lazily.
	/// </summary>
	CharacterInfo m_charaInfo;
	
	FontStatus m_fontStatus=FontStatus.None;
	/// <summary>
	/// AL_TextView found on the grandparent transform; while it is null, Update searches for it
	/// again, and setText clears it to force a fresh search.
	/// </summary>
	AL_TextView m_parentTextView=null;
	
	public AL_LabelObject()
	{
		s_labelObjectsCount++;	
	}
	

	public bool isReady()
	{
		return ((m_fontStatus == FontStatus.DrawReady)?true:false);
	}
	
	public void setDelegate(AL_LabelObjectDelegate _delegate)
	{
		m_delegate=_delegate;
	}
	
	
	private bool m_bold=false;
	
	GameObject m_boldObject=null;
	AL_LabelObject m_boldObjectLabel=null;
	
	GameObject m_shadowObject=null;
	AL_LabelObject m_shadowObjectLabel=null;
	
	/// <summary>
	/// One slot for each of the four diagonal border offsets used by setBorder.
	/// </summary>
	GameObject[] m_borderObject=new GameObject[4]{null,null,null,null};
	AL_LabelObject[] m_borderObjectLabel=new AL_LabelObject[4]{null,null,null,null};
	
	
	/// <summary>
	/// The own material is a private copy recoloured every frame during the fade; the fixed
	/// material comes from the manager for the final colour and is assigned once the status is End.
	/// </summary>
	Material m_fixMaterial=null;
	Material m_ownMaterial=null;
	
	bool m_renderTextureEnable=false;
	public bool renderTextureEnable
	{
		set
		{
			m_renderTextureEnable = value;
		}
	}
	
	/// <summary>
	/// Shared template whose font, character size, anchor and material are copied by every label.
	/// </summary>
	static GameObject s_textMeshBaseObject=null;
	
	/*セットアップ*/
	void Awake()
	{
		//----------------------------------------/
		//オブジェクト内コンポーネントセットアップ
		m_charaInfo.index=-1;	
		
		// The character info index was set to -1 just above to mark it as not looked up.
		m_trans = this.gameObject.transform;
		//----テキストメッシュ追加
		m_textMesh = this.gameObject.AddComponent<TextMesh>();
		// Text is shown literally, so markup characters are not parsed.
		m_textMesh.richText = false;

		//---メッシュレンダラー追加
		m_meshRenderer = this.gameObject.GetComponent<MeshRenderer>();
		// Reuses a renderer already present on the object and adds one only if none exists.
		if(m_meshRenderer==null)
		{
			m_meshRenderer=this.gameObject.AddComponent<MeshRenderer>();
		}
		// The renderer stays hidden until the state machine reaches DrawReady.
		m_meshRenderer.enabled=false;
		
		//----------------------------------------/
		//基本的な文字表示初期設定
		if(s_textMeshBaseObject==null)
		{
			s_textMeshBaseObject = TextMeshPrefab.Instance;
		}

		TextMesh textMesh = s_textMeshBaseObject.GetComponent<TextMesh>();
		MeshRenderer meshRenderer = s_textMeshBaseObject.GetComponent<MeshRenderer>();
		
		m_textMaterialManager=AL_TextMaterialManager.instance;
		//フォント設定反映
		if(textMesh!=null)
		{
			m_textMesh.font = textMesh.font;
			m_textMesh.characterSize = textMesh.characterSize;
			// The size is fixed at 36 whatever the template holds; child labels copy this size.
			m_textMesh.fontSize = 36;
			m_textMesh.anchor = textMesh.anchor;
			
			// Registers the rebuild callback on the font, so that Update pauses for a frame after
			// the font texture is rebuilt.
			FontTextureRebuildChecker.setCallBackMesh(m_textMesh);
		}

		m_mulAlpha=0;
		//テキストメッシュと同じマテリアルを使用する。
		if(meshRenderer!=null)
		{
			// The copy starts clear, so nothing shows before the fade; the fixed material points
			// at this same copy until updateFixMaterial replaces it.
			m_ownMaterial = new Material(meshRenderer.material);
			m_meshRenderer.sharedMaterial = m_ownMaterial;
			m_fixMaterial = m_meshRenderer.sharedMaterial;
			m_meshRenderer.sharedMaterial.color = Color.clear;

		}
		
		
	}
	/// <summary>
	/// Rebuilds the own material from the template and destroys the previous copy first; the new
	/// copy takes the current world colour. Update calls it once after its first parent search, and
	/// again after Unload.
	/// </summary>
	void initMaterial()
	{
		if(s_textMeshBaseObject==null)
		{
			s_textMeshBaseObject = TextMeshPrefab.Instance;
		}
		MeshRenderer meshRenderer = s_textMeshBaseObject.GetComponent<MeshRenderer>();
		
		//テキストメッシュと同じマテリアルを使用する。
		if(meshRenderer!=null)
		{
			if(m_ownMaterial!=null)
			{
				Destroy(m_ownMaterial);
			}
			m_ownMaterial = new Material(meshRenderer.material);
			m_meshRenderer.sharedMaterial = m_ownMaterial;
			m_fixMaterial = m_meshRenderer.sharedMaterial;
			m_meshRenderer.sharedMaterial.color = getWorldColor();
		}
	}

	/// <summary>
	/// When true, the next Update that runs with no parent view calls initMaterial; Unload sets it
	/// back to true.
	/// </summary>
	bool m_initMaterial=true;
	//最初の１フレーム後
	void Start()
	{
	}
	
	/// <summary>
	/// Returns the label to a blank state for reuse: text, states and parent are cleared, and every
	/// effect child is destroyed.
	/// </summary>
	public void Unload()
	{
		m_charaInfo.index=-1;

		m_delegate=null;
		m_text="";
		m_fontStatus=FontStatus.None;
		m_status=eStatus.eStatus_Wait;
		m_bold=false;
		
		if(m_textMesh!=null)
		{
			m_textMesh.text="";
		}
		
		if(m_meshRenderer!=null)
		{
			m_meshRenderer.enabled=false;
		}
		m_parentTextView=null;
		m_initMaterial=true;
		releaseBoldObject();
		releaseShadowObject();
		releaseBorderObject();
		
	}
	
	void OnDestroy()
	{
		s_labelObjectsCount--;
		m_textMaterialManager = null;
		if(m_ownMaterial!=null)
		{
			Destroy(m_ownMaterial);
			m_ownMaterial=null;
		}
		m_renderTextureEnable=false;
		
		releaseBoldObject();
		releaseShadowObject();
		releaseBorderObject();
	}
	
	/// <summary>
	/// Runs the state machine while the font checker is not sleeping. After that, on every frame,
	/// it recolours the own material until the fade is fixed.
	/// </summary>
	void Update()
	{
		
		if(m_textMesh!=null)
		{
			if(m_parentTextView==null)
			{
				if(m_trans.parent!=null && m_trans.parent.parent!=null)
				{
					AL_TextView tv = (m_trans.parent.parent.GetComponent("AL_TextView") as AL_TextView);
					if(tv!= null)
					{
						// The render texture flag is copied before any material manager lookup
						// uses it.
						m_renderTextureEnable = tv.renderTextureEnable;
					}
					m_parentTextView=tv;
				}
				
				if(m_initMaterial)
				{
					initMaterial();
					m_initMaterial=false;
				}
			}
			if(FontTextureRebuildChecker.sleep==false)
			{
				switch(m_fontStatus)
				{
				case FontStatus.None:
					break;
				case FontStatus.ReqeustFontTexture:
					m_mulAlpha=0;
					// The Wait state that follows stops a second coroutine from starting; the
					// coroutine itself moves the state on to SetFont.
					StartCoroutine(reqeustFontTexture());
					m_fontStatus=FontStatus.RequestFontTextureWait;
					break;
				case FontStatus.RequestFontTextureWait:
					break;
				case FontStatus.SetFont:
					// The text reaches the mesh only after its glyphs were requested, so the mesh
					// is built from characters already in the font texture.
					m_textMesh.text=m_text;
					updateCharacterInfo();
					m_fontStatus=FontStatus.DrawReady;
					break;
				case FontStatus.DrawReady:
					
					switch(m_status)
					{
					case eStatus.eStatus_Wait:
						break;
					case eStatus.eStatus_Move:
					{
						
						// Alpha rises by 3 per second: at 30 fps deltaTime is about 0.033, so each
						// frame adds 0.1 and 1 is reached after ten frames.
						m_mulAlpha+=0.1f*Time.deltaTime*30.0f;
						if(m_mulAlpha>=1.0f)
						{
							m_mulAlpha=1.0f;
							m_status=eStatus.eStatus_End;
							// From here on the shared fixed material is used, and the recolouring
							// at the end of Update stops.
							m_meshRenderer.sharedMaterial = m_fixMaterial;
						}
					}
						break;
					case eStatus.eStatus_End:
						break;
					}
					
					if(m_meshRenderer!=null)
					{
						// Stays hidden while the parent view exists but is not ready.
						if(m_parentTextView!=null && !m_parentTextView.isReady() )
						{
							m_meshRenderer.enabled=false;
						}
						else
						{
							m_meshRenderer.enabled=m_visible && this.enabled;
						}
					}
					break;
				}
				// Children follow this renderer's visibility on every frame in which the checker
				// is not sleeping.
				if(m_boldObjectLabel!=null)
				{
					m_boldObjectLabel.visible=m_meshRenderer.enabled;
				}
				if(m_shadowObjectLabel!=null)
				{
					m_shadowObjectLabel.visible=m_meshRenderer.enabled;
				}
				for(int ii=0;ii<m_borderObjectLabel.Length;ii++)
				{
					if(m_borderObjectLabel[ii]!=null)
					{
						m_borderObjectLabel[ii].visible=m_meshRenderer.enabled;
					}
				}
			}
		}
		
		if(m_meshRenderer!=null)
		{
			// During Wait and Move the own material is reassigned and recoloured each frame, so
			// fade and colour changes show up.
			if(isFixed()==false)
			{
			
				Color c;
				c = getWorldColor();
		
					if(m_ownMaterial!=null)
					{
						m_meshRenderer.sharedMaterial = m_ownMaterial;
					}
					m_meshRenderer.sharedMaterial.color = c;
			}
		}
		
	}
	
	/// <summary>
	/// The component is destroyed first, then its GameObject.
	/// </summary>
	void releaseBoldObject()
	{
		if(m_boldObjectLabel!=null)
		{
			GameObject.Destroy(m_boldObjectLabel);
			m_boldObjectLabel=null;
		}
		if(m_boldObject!=null)
		{
			GameObject.Destroy(m_boldObject);
			m_boldObject=null;
		}
	}
	
	void releaseShadowObject()
	{
		if(m_shadowObjectLabel!=null)
		{
			GameObject.Destroy(m_shadowObjectLabel);
			m_shadowObjectLabel=null;
		}
		if(m_shadowObject!=null)
		{
			GameObject.Destroy(m_shadowObject);
			m_shadowObject=null;
		}
	}
	
	void releaseBorderObject()
	{
		for(int ii=0;ii<m_borderObjectLabel.Length;ii++)
		{
			if(m_borderObjectLabel[ii]!=null)
			{
				GameObject.Destroy(m_borderObjectLabel[ii]);
				m_borderObjectLabel[ii]=null;
			}
		}
		for(int ii=0;ii<m_borderObject.Length;ii++)
		{
			if(m_borderObject[ii]!=null)
			{
				GameObject.Destroy(m_borderObject[ii]);
				m_borderObject[ii]=null;
			}
		}
	}
	
	bool isFixed()
	{
		return ((m_status == eStatus.eStatus_End)?true:false);
	}
	
	
	/// <summary>
	/// Adds a copy of the label shifted 2 units right in local space, using the text, size and
	/// colour held at the time of the call. setText does not forward text to children, so call this
	/// after setting text. The bold state is also passed on to the shadow child.
	/// </summary>
	public void setBold(  bool bold )
	{
		if( m_textMesh == null)
		{
			return;
		}
		m_bold=bold;
		if(bold)
		{
			if(m_boldObject == null)
			{
				m_boldObject = new GameObject();
				m_boldObject.hideFlags = HideFlags.HideInHierarchy;
				
				m_boldObject.name=gameObject.name + " bold";
				m_boldObject.layer=this.gameObject.layer;
				m_boldObject.transform.parent = this.gameObject.transform;
				m_boldObjectLabel= m_boldObject.AddComponent<AL_LabelObject>() as AL_LabelObject;
			}		
			
			
			m_boldObjectLabel.setFontSize( m_textMesh.fontSize );
			m_boldObjectLabel.setText(m_text);
			m_boldObjectLabel.setTextColor( m_textColor );
	
	
			m_boldObject.transform.localScale=new Vector3( 1.0f, 1.0f, 1.0f );
			m_boldObject.transform.localPosition=new Vector3(2,0,0);
		}
		else
		{
			releaseBoldObject();
		}
		
		if(m_shadowObjectLabel!=null)
		{
			m_shadowObjectLabel.setBold(bold);
		}
	}

	
	/// <summary>
	/// Adds a half-transparent black copy at local offset (4,-4,2), with the same text and size as
	/// this label. The copy gets its own bold child when this label is bold.
	/// </summary>
	public void setShadow(bool shadow )
	{
		if( m_textMesh == null)
		{
			return;
		}
		if(shadow)
		{
			if(m_shadowObject == null)
			{
				m_shadowObject = new GameObject();
				m_shadowObject.hideFlags = HideFlags.HideInHierarchy;
				m_shadowObject.name=gameObject.name + " shadow";
				m_shadowObject.layer=this.gameObject.layer;
				m_shadowObject.transform.parent = this.gameObject.transform;
				m_shadowObjectLabel = m_shadowObject.AddComponent<AL_LabelObject>() as AL_LabelObject;
			}
			
			m_shadowObjectLabel.setFontSize( m_textMesh.fontSize );
			m_shadowObjectLabel.setText(m_text);
			m_shadowObjectLabel.setTextColor( new Color( 0.0f,0.0f,0.0f, 0.5f ) );
			
			
			m_shadowObject.transform.localScale=new Vector3( 1.0f, 1.0f, 1.0f );
			m_shadowObject.transform.localPosition=new Vector3(4,-4,2);
	
			m_shadowObjectLabel.setBold(m_bold);
		}
		else
		{
			releaseShadowObject();
		}
		
	}
	/// <summary>
	/// Adds four copies in the given colour at one-unit diagonal offsets with z 2; unlike bold and
	/// shadow, these are not hidden in the hierarchy.
	/// </summary>
	public void setBorder(bool border,Color color)
	{
		if( m_textMesh == null)
		{
			return;
		}
		if(border)
		{
			for(int ii=0;ii<4;ii++)
			{
				if(m_borderObject[ii] == null)
				{
					m_borderObject[ii] = new GameObject();
					m_borderObject[ii].name=this.gameObject.name + " border";
					m_borderObject[ii].transform.parent = this.gameObject.transform;
					m_borderObject[ii].layer=this.gameObject.layer;
					m_borderObjectLabel[ii]= m_borderObject[ii].AddComponent<AL_LabelObject>() as AL_LabelObject;
				}
				
				m_borderObjectLabel[ii].setFontSize( m_textMesh.fontSize );
				m_borderObjectLabel[ii].setText(m_text);
				m_borderObjectLabel[ii].setTextColor( color );
				
				
				m_borderObject[ii].transform.localScale=new Vector3( 1.0f, 1.0f, 1.0f );
				switch(ii)
				{
				case 0:
					m_borderObject[ii].transform.localPosition=new Vector3(-1,1,2);
					break;
				case 1:
					m_borderObject[ii].transform.localPosition=new Vector3(1,1,2);
					break;
				case 2:
					m_borderObject[ii].transform.localPosition=new Vector3(-1,-1,2);
					break;
				case 3:
					m_borderObject[ii].transform.localPosition=new Vector3(1,-1,2);
					break;
				}
			}
		}
		else
		{
			releaseBorderObject();
		}
	}
	
	//セッター
	
	public void setText(string text)
	{
		// Restarts glyph preparation from the request step; the renderer is hidden until
		// DrawReady.
		m_text=text;

		m_fontStatus=FontStatus.ReqeustFontTexture;


		if(m_meshRenderer!=null)
		{
			m_meshRenderer.enabled=false;	
		}
		
		m_parentTextView=null;

	}
	
	

	/// <summary>
	/// Waits for the end of the frame, requests the text's glyphs at the current font size, and
	/// then lets Update move on to SetFont.
	/// </summary>
	IEnumerator reqeustFontTexture()
	{
		yield return new WaitForEndOfFrame();
		
		
		m_textMesh.font.RequestCharactersInTexture(m_text,m_textMesh.fontSize);
		
		m_fontStatus=FontStatus.SetFont;
		yield break;
		
	}
	
	
	/// <summary>
	/// Builds a new list on each call: the bold child, then the shadow child, then each border
	/// child that exists.
	/// </summary>
	List<AL_LabelObject> subLabelList
	{
		get
		{
			List<AL_LabelObject> list = new List<AL_LabelObject>();
			if(m_boldObjectLabel!=null)
			{
				list.Add(m_boldObjectLabel);
			}
			if(m_shadowObjectLabel!=null)
			{
				list.Add(m_shadowObjectLabel);
			}
			for(int ii=0;ii<m_borderObjectLabel.Length;ii++)
			{
				if(m_borderObjectLabel[ii]!=null)
				{
					list.Add(m_borderObjectLabel[ii]);
				}
			}
			return list;
		}
	}
	
	/// <summary>
	/// Skips the glyph request and the character info lookup, and goes straight to DrawReady when a
	/// mesh exists.
	/// </summary>
	public void setTextDirect(string text)
	{
		m_text=text;
		if(m_textMesh!=null)
		{
			m_textMesh.text = text;
			
			m_fontStatus=FontStatus.DrawReady;
		}
		
	}

	
	/// <summary>
	/// (getter)
	/// </summary>
	/// <value>
	/// セットしたテキストが入ってる
	/// </value>
	public string text
	{
		get
		{
			if(m_textMesh!=null)
			{
				// Returns the mesh text, which lags behind setText until the SetFont step runs.
				return m_textMesh.text;
			}
			else
			{
				return null;
			}
		}
	}
	
	

	/// <summary>
	/// Passes the rebuild notice to the delegate together with this label.
	/// </summary>
	void OnTextureRebuild()
	{
		if(m_delegate!=null)
		{
			m_delegate.allabelObject_OnTextureRebuild(this);	
		}
	}
	
	public void setFontSize(int size)
	{
		if(m_textMesh!=null)
		{
			m_textMesh.fontSize=size;
		}
	}
	
	public int fontSize
	{
		get
		{
			if(m_textMesh!=null)
			{
				return m_textMesh.fontSize;
			}
			else
			{
				return 0;
			}
		}
	}
	
	/// <summary>
	/// Logs through the error channel, then requests glyphs for the text currently in the mesh.
	/// </summary>
	public void reqeustFont()
	{
		if(m_textMesh!=null)
		{
			GlobalDebugLog.Instance.error("request text=" + m_textMesh.text);
			m_textMesh.font.RequestCharactersInTexture(m_textMesh.text,m_textMesh.fontSize);
		}
	}
	
	/// <summary>
	/// First asks the font for the first character at the current size and style. If that fails, it
	/// scans the font's character table for an entry whose index equals the code point at the start
	/// of the text. If both fail, the old cached info stays in place.
	/// </summary>
	public void updateCharacterInfo()
	{
		if(string.IsNullOrEmpty(m_text))
		{
			return;
		}
		CharacterInfo ci;
		if(m_textMesh.font.GetCharacterInfo(m_text.ToCharArray()[0],out ci,m_textMesh.fontSize,m_textMesh.fontStyle))
		{
			m_charaInfo = ci;
		}
		else
		{
			int tmp = char.ConvertToUtf32(m_text,0);
			CharacterInfo[] list = m_textMesh.font.characterInfo;
			for(int ii=0;ii<list.Length;ii++)
			{
				if(list[ii].index == tmp)
				{
					
					m_charaInfo = list[ii];
					return;
				}
			}
			
		

		Debug.Log("not found info " + m_text + " info.index=" + m_charaInfo.index);

		}
	}
	
	/// <summary>
	/// An icon component on the same object supplies the width instead. Otherwise only the first
	/// character counts: a glyph width of 36 with characterSize 1 gives 3.6. An unknown glyph falls
	/// back to the font size, and empty text gives 0.
	/// </summary>
	public float getTextWidth()
	{
		AL_IconObject io = this.gameObject.GetComponent("AL_IconObject") as AL_IconObject;
		if(io!=null)
		{
			return io.getWidth();
		}
		
		
		if(m_textMesh!=null && m_text!=null && m_text.Length>0)
		{
			if(m_charaInfo.index==-1)
			{
				updateCharacterInfo();	
			}
			
			if(m_charaInfo.index!=-1)
			{
				return ((m_charaInfo.width)*m_textMesh.characterSize/10.0f);
			}
			else
			{
				return m_textMesh.fontSize;
			}
		
		}
		else
		{
			return 0.0f;
		}
		
	}
	
	/// <summary>
	/// With a known glyph the result is fontSize plus characterSize, so 36 and 1 give 37; otherwise
	/// it is the font size alone.
	/// </summary>
	public float getTextHeight()
	{
		if(m_textMesh!=null)
		{
			if(m_charaInfo.index==-1)
			{
				updateCharacterInfo();	
			}
			
			if(m_charaInfo.index!=-1)
			{
				return (m_textMesh.fontSize+m_textMesh.characterSize);

			}
			else
			{
				return m_textMesh.fontSize;
			}
			
		}
		else
		{
			return 0.0f;
		}
	}
	
	/// <summary>
	/// Example: text alpha 1, root alpha 0.5 and multiplier 0.4 give an alpha of 0.2.
	/// </summary>
	public Color getWorldColor()
	{
		Color c = getFixColor();
		c.a *= m_mulAlpha;
		return c;
	}
	
	public Color getFixColor()
	{
		Color c;
		
		c.r = m_textColor.r*m_rootColor.r;
		c.g = m_textColor.g*m_rootColor.g;
		c.b = m_textColor.b*m_rootColor.b;
		c.a = m_textColor.a*m_rootColor.a;
		
		return c;
	}
	
	/// <summary>
	/// The material depends on the colour and the render texture flag; it is applied at once only
	/// when the label is fixed, since during the fade Update colours the own material instead.
	/// </summary>
	void updateFixMaterial()
	{
		Color c = getFixColor();
		m_fixMaterial = m_textMaterialManager.getMaterial(c,m_renderTextureEnable);
		if(isFixed())
		{
			m_meshRenderer.sharedMaterial = m_fixMaterial;
		}
	}
	
	public void setTextColor(Color color)
	{
		m_textColor = color;

		updateFixMaterial();
		
	}	
	/// <summary>
	/// Forwarded to every child, so effects take on the same tint and fade.
	/// </summary>
	public void setRootColor(Color color)
	{
		m_rootColor = color;
		
		updateFixMaterial();
		
		
		List<AL_LabelObject> list = subLabelList;
		foreach(AL_LabelObject _item in list)
		{
			_item.setRootColor(color);
		}
	}
	
	public void setRootRGB(float r,float g,float b)
	{
		m_rootColor.r = r;
		m_rootColor.g = g;
		m_rootColor.b = b;
		
		updateFixMaterial();
		List<AL_LabelObject> list = subLabelList;
		foreach(AL_LabelObject _item in list)
		{
			_item.setRootRGB(r,g,b);
		}
	}
	
	public void setRootAlpha(float alpha)
	{
		// Only alpha changes here; the text colour's alpha is still multiplied in by getFixColor.
		m_rootColor.a = alpha;
		
		
		updateFixMaterial();
		List<AL_LabelObject> list = subLabelList;
		foreach(AL_LabelObject _item in list)
		{
			_item.setRootAlpha(alpha);
		}
	}
	
	public bool visible
	{
		get
		{
			return this.m_visible;
		}
		set
		{
			m_visible=value;
		
			// An icon component on the same object is shown or hidden along with the label.
			AL_IconObject io = this.gameObject.GetComponent("AL_IconObject") as AL_IconObject;
			if(io!=null)
			{
				io.visible=m_visible;
			}
		}
		
	}

	public eStatus status
	{
		get
		{
			return m_status;
		}
	}
	//離れたところから操作する時
	public void drawStart()
	{
		// The fade only advances once DrawReady is reached. Children start too, and then the
		// delegate is told.
		m_status = eStatus.eStatus_Move;	
		
		if(m_boldObjectLabel!=null)
		{
			m_boldObjectLabel.drawStart();
		}
		if(m_shadowObjectLabel!=null)
		{
			m_shadowObjectLabel.drawStart();
		}
		for(int ii=0;ii<m_borderObjectLabel.Length;ii++)
		{
			if(m_borderObjectLabel[ii]!=null)
			{
				m_borderObjectLabel[ii].drawStart();
			}
		}

		
		
		if(m_delegate!=null)
		{
			m_delegate.alLabelObject_OnStart(this);
		}
	}

	//離れたところから操作する時
	public void drawAll()
	{
		// Jumps straight to full alpha and End, so updateFixMaterial applies the fixed material
		// right away.
		m_mulAlpha=1.0f;
		m_status = eStatus.eStatus_End;	
		
		updateFixMaterial();
		
		if(m_boldObjectLabel!=null)
		{
			m_boldObjectLabel.drawAll();
		}
		if(m_shadowObjectLabel!=null)
		{
			m_shadowObjectLabel.drawAll();
		}
		for(int ii=0;ii<m_borderObjectLabel.Length;ii++)
		{
			if(m_borderObjectLabel[ii]!=null)
			{
				m_borderObjectLabel[ii].drawAll();
			}
		}

		
		
		
		if(m_delegate!=null)
		{
			m_delegate.alLabelObject_OnAll(this);
		}
	}
	
}
