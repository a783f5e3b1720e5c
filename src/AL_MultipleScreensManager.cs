/*
 * Renders the UI into two off-screen layers. Each layer is drawn by its own camera into a
 * 1024×2048 render texture, and the textures are shown on two sprites under a control object
 * scaled to fit the device. create builds, in order, the scaled root, the textures and materials,
 * the cameras and the sprites. Callers then move objects onto the active or non-active layer and
 * request transitions, which an AL_MultipleScreenTransition animates from update before calling
 * back into the *Ended methods; those swap the active index and notify the delegate. When
 * AL_Screen.Is4SDisplay is set, only the scaled root is built and objects are parented straight to
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serves as its own transition object's delegate and exposes the most recently constructed
/// instance through currentMultiScreenManager.
/// </summary>
public class AL_MultipleScreensManager : AL_MultipleScreenTransitionDelegate
{
	/// <summary>
	/// Device pixels per virtual unit, worked out in createScreenRoot; 1.0 until then.
	/// </summary>
	public float screenScale
	{
		get{
			return m_screenScale;
		}
	}

	/// <summary>
	/// Null until createScreenRoot has made the control object, and again after destroy.
	/// </summary>
	public Transform screenRootTransform
	{
		get{
			if(m_screenCtrlObject != null)
			{
				return m_screenCtrlObject.transform;
			}

			return null;
		}
	}

	/// <summary>
	/// Receives transitionEnded from each of the three transition-end callbacks when it is not
	/// null.
	/// </summary>
	public AL_MultipleScreensManagerDelegate _delegate
	{
		get{
			return m_delegate;
		}
		set{
			m_delegate = value;
		}
	}

	private Transform m_rootPanel;
	private Camera m_screenCamera;
	private GameObject[] m_screenObject;
	private UISprite[] m_screenSprite;
	private GameObject[] m_cameraObject;
	private Camera[] m_camera;
	private GameObject[] m_rootObject;
	private string[] m_layerName;
	private Material[] m_renderMaterial;
	private RenderTexture[] m_renderTexture;
   	/// <summary>
   	/// Index of the active layer, cast to int and used to index every per-screen array.
   	/// </summary>
   	private TARGET m_activeScreenIndex;
 	private GameObject m_screenCtrlObject;
	private AL_MultipleScreensManagerDelegate m_delegate;
	/// <summary>
	/// Stays null on the 4S path, which is why every transition entry point checks m_created first.
	/// </summary>
	private AL_MultipleScreenTransition m_MultipleScreenTransition;
	/// <summary>
	/// Last direction that got past the guards in the full startTransition; shorter overloads fill
	/// a missing direction from it.
	/// </summary>
	private AL_SFR_S_Command.VECTOR_TYPE m_transitionVectorType;
	static private AL_MultipleScreensManager s_currentMultiScreenManager;
	/// <summary>
	/// Objects that destroy removes: the screen parent, each camera object and each camera's root
	/// child.
	/// </summary>
	private List<GameObject> m_objList = new List<GameObject>();
	private readonly Vector2 m_renderTextureSize = new Vector2(1024, 2048);
	/// <summary>
	/// Virtual screen size; sprite rects, touch size, the screen scale and the screen rate all
	/// derive from it.
	/// </summary>
	private readonly Vector2 m_baseScreenSize = new Vector2(AL_Screen.vScreenWidth, AL_Screen.vScreenHeight);
	/// <summary>
	/// Render-texture size divided by virtual size, given to the screen shader as scale_w and
	/// scale_h; for example, a 640-wide base gives 1024 / 640 = 1.6.
	/// </summary>
	private Vector2 m_screenRate = new Vector2(0,0);
	/// <summary>
	/// Count of layers; the non-active index is always computed as 1 − active, which pairs up only
	/// two layers.
	/// </summary>
	private int m_screenNum = 2;
	private bool m_created = false;
	private float m_screenScale = 1.0f;
	private bool m_screenRenderEnable = true;
	private AL_SFR_S_Command.TRANSITION_TYPE m_transitionType = AL_SFR_S_Command.TRANSITION_TYPE.slide;
	/// <summary>
	/// Default time used by startTransition overloads that take no time; replaced by each accepted
	/// call.
	/// </summary>
	private int m_transitionTime = 100;
	private float m_extra4SHeight = 0.0f;

	/// <summary>
	/// Each new instance replaces the static current manager.
	/// </summary>
	public AL_MultipleScreensManager()
	{
		s_currentMultiScreenManager = this;
	}

	/// <summary>
	/// Clears the static reference only if no newer instance has replaced it.
	/// </summary>
	~AL_MultipleScreensManager()
	{
		if (s_currentMultiScreenManager == this)
			s_currentMultiScreenManager = null;
	}

	static public AL_MultipleScreensManager currentMultiScreenManager
	{
		get{
			return s_currentMultiScreenManager;
		}
	}

	/// <summary>
	/// Registers AL_6Tab.OnUpdateItem as the item-update callback on the user-data singleton; runs
	/// at the end of both create and createRoot.
	/// </summary>
	static public void setWebapi_UserDataNotify(){
		AL_webapi_UserData.Instance.object_updata_item = AL_6Tab.OnUpdateItem;
	}

	static public void create(AL_MultipleScreensManager screenManager)
	{
		// Looks up the NGUI camera at a fixed scene path; if it is absent, Find gives null and
		// create logs an error.
		GameObject cameraObject = GameObject.Find("UI Root (2D)/Camera");
		screenManager.create(cameraObject);
	}

	static public void createRoot(AL_MultipleScreensManager screenManager)
	{
		GameObject cameraObject = GameObject.Find("UI Root (2D)/Camera");
		screenManager.createRoot(cameraObject);
	}
	
	// create objects
	public void create(GameObject cameraObject, int screen_num)
	{
		// Sets the layer count that create uses to size its arrays, so it must be set before
		// building.
		m_screenNum = screen_num;
		this.create(cameraObject);
	}
	/// <summary>
	/// loadScreenMaterial must fill m_renderTexture before settingCamera binds each camera to it,
	/// and the sprites need the materials, so the order of these steps matters. m_created is set
	/// only at the very end, so any early return leaves update and all transitions as no-ops.
	/// </summary>
	public void create(GameObject cameraObject)
	{
		// 4S用の解像度を使用する場合は、スクリーン生成しない.
		if (AL_Screen.Is4SDisplay)
		{
			// Only the scaled root is built here; m_created stays false.
			createRoot(cameraObject);
			return;
		}

		m_MultipleScreenTransition = new AL_MultipleScreenTransition(m_screenNum);
		m_MultipleScreenTransition._delegate = this;
		m_cameraObject = new GameObject[m_screenNum];
		m_camera = new Camera[m_screenNum];
		m_rootObject = new GameObject[m_screenNum];
		m_renderMaterial = new Material[m_screenNum];
		m_renderTexture = new RenderTexture[m_screenNum];
		m_screenObject = new GameObject[m_screenNum];
		m_screenSprite = new UISprite[m_screenNum];
		m_layerName = new string[m_screenNum];

		// create layer string.
		for(int i=0;i<m_screenNum;i++)
		m_layerName[i] = "Render"+i%2;

		// The arrays above are already allocated at this point, but m_created stays false.
		if(cameraObject == null)
		{
			Debug.LogError("AL_MultipleScreensManager create failed. CameraObject is null.");
			return;
		}

		m_screenCamera = cameraObject.GetComponent<Camera>();
		m_rootPanel = cameraObject.transform.FindChild("Anchor").FindChild("Panel");
		createScreenRoot(m_rootPanel , m_screenCamera);
		
		loadScreenMaterial();

		for(int i=0;i<m_cameraObject.Length;i++)
		{
			int layer = LayerMask.NameToLayer(m_layerName[i]);

			// A missing layer leaves that camera slot null; the sprite for that slot is still
			// built below.
			if(layer == -1)
			{
				Debug.LogWarning("layer not found. name is "+m_layerName[i]);
				continue;
			}

			m_cameraObject[i] = makeCameraObject("Camera_"+i.ToString(),cameraObject,layer);
			m_camera[i] = m_cameraObject[i].GetComponent<Camera>();
			m_rootObject[i] = m_cameraObject[i].transform.FindChild("root").gameObject;
			
			Color bgColor = Color.black;
			// Gives the cameras depths −1 and −2 and a black clear colour, and binds each to its
			// matching texture.
			settingCamera(m_cameraObject[i] , m_camera[i] , m_renderTexture[i] , layer , -1 - i , bgColor);
		}
		
		float scale = screenScale;
		for(int i=0;i<m_cameraObject.Length;i++)
		{
			// Each sprite gets its own atlas holding one virtual-screen-sized entry whose material
			// is that layer's render material, so the sprite shows that layer's texture.
			m_screenObject[i] = new GameObject("screen"+i);
			m_screenObject[i].transform.parent = m_screenCtrlObject.transform;
			UISprite sprite = m_screenObject[i].AddComponent<UISprite>();
			sprite.pivot = UIWidget.Pivot.TopLeft;
			UIAtlas atlas = m_screenObject[i].AddComponent<UIAtlas>();
			sprite.atlas = atlas;
			UIAtlas.Sprite asset = new UIAtlas.Sprite();
			asset.name = "screen"+i;
			asset.outer = new Rect(0,0,m_baseScreenSize.x,m_baseScreenSize.y);
			atlas.spriteList.Add(asset);
			m_screenSprite[i] = m_screenObject[i].GetComponent<UISprite>();
			m_screenSprite[i].atlas.spriteMaterial = m_renderMaterial[i];
			m_screenSprite[i].MakePixelPerfect();
			// Layer 0 starts in view, while layer 1 is parked at x −5000 until a transition brings
			// it in.
			if(i == 0)
			{
				m_screenObject[i].transform.localPosition = new Vector3(0,0,8000);
			}
			else
			{
				m_screenObject[i].transform.localPosition = new Vector3(-5000,0,8000);
			}
		}

		// Sets default universal and cross-fade times of 45; a fade via startTransition or a timed
		// startUniversalTransition replaces them.
		m_MultipleScreenTransition.utMaterial.setScreenScale(m_screenRate.x,m_screenRate.y);
		m_MultipleScreenTransition.setUniversalTransitionAnimeTime(45);
		m_MultipleScreenTransition.setScreenSize(m_baseScreenSize);
		m_MultipleScreenTransition.setCrossFadeAnimeTime(45);

		m_created = true;

		// Touch positions are scaled back into virtual units; a screen scale of 2.0 gives a factor
		// of 0.5.
		AL_Touch.scaleFactor = 1.0f/m_screenScale;
		AL_Touch.screenSize = m_baseScreenSize;

		setWebapi_UserDataNotify();
	}

	/// <summary>
	/// Fits the virtual screen to the device and builds screen_parent, which holds the horizontal
	/// centring offset, with ctrlObject under it holding the scale. Returns false without building
	/// anything if either argument is null.
	/// </summary>
	private bool createScreenRoot(Transform root, Camera rootCamera)
	{
		if(root == null || rootCamera == null)
		{
			Debug.LogError ("createScreenRoot faild.");
			return false;
		}
		m_screenRate.x = m_renderTextureSize.x / m_baseScreenSize.x;
		m_screenRate.y = m_renderTextureSize.y / m_baseScreenSize.y;
		
		float baseScreenRate = m_baseScreenSize.y / m_baseScreenSize.x;
		// Both ratios are height over width, so a larger value means a taller screen shape.
		float nowScreenRate = (float)Screen.height / (float)Screen.width;
		float scale = 1.0f;
		float offsetSize = 0;
		
		// On iOS at exactly 640×960, the scale comes from the width and the vertical screen rate
		// is recomputed from the real screen height.
		if(is_iPhone4())
		{
			scale = Screen.width / m_baseScreenSize.x;
			m_screenRate.y = m_renderTextureSize.y / Screen.height * scale;
		}
		else if(baseScreenRate < nowScreenRate)
		{
			scale = (float)Screen.width / m_baseScreenSize.x;
		}
		else if(baseScreenRate > nowScreenRate)
		{
			scale = (float)Screen.height / m_baseScreenSize.y;
			offsetSize = (Screen.width - m_baseScreenSize.x * scale) * 0.5f;
		}
		else
		{
			scale = Screen.width / m_baseScreenSize.x;
		}
		
		m_screenScale = scale;
		
		// Keeping the offset on the parent lets setScreenOffset* move ctrlObject without losing
		// the centring.
		GameObject screenParen = new GameObject("screen_parent");
		m_objList.Add(screenParen);
		screenParen.transform.parent = root;
		screenParen.transform.localPosition = new Vector3(offsetSize , 0 , 0);
		screenParen.transform.localScale = new Vector3(1,1,1);
		m_screenCtrlObject = new GameObject("ctrlObject");
		m_screenCtrlObject.transform.parent = screenParen.transform;
		m_screenCtrlObject.transform.localPosition = new Vector3(0,0,0);
		m_screenCtrlObject.transform.localScale = new Vector3(scale,scale,scale);
		
		// Fills the two side bars with 1×1 black sprites stretched to the bar width and full
		// screen height at the camera's near plane; the right sprite is one unit wider.
		if(offsetSize > 0)
		{
			Texture2D tex = new Texture2D(1,1,TextureFormat.RGB24,false);
			tex.SetPixel (0,0, Color.black);
			tex.Apply();
			Material mat = new Material (Shader.Find ("AL_Base"));
			mat.mainTexture = tex;
			
			for(int i=0; i<2;i++)
			{
				GameObject spriteObj = new GameObject("blackSheet:"+i.ToString());
				spriteObj.transform.parent = root;
				UISprite sprite = spriteObj.AddComponent<UISprite>();
				sprite.pivot = UIWidget.Pivot.TopLeft;
				UIAtlas atlas = spriteObj.AddComponent<UIAtlas>();
				sprite.atlas = atlas;
				UIAtlas.Sprite asset = new UIAtlas.Sprite();
				asset.name = "base";
				asset.outer = new Rect(0,0,1,1);
				atlas.spriteList.Add(asset);
				atlas.spriteMaterial = mat;
				sprite.MakePixelPerfect();
				if(i == 0)
				{
					spriteObj.transform.localPosition = new Vector3(0,0 , rootCamera.near);
					spriteObj.transform.localScale = new Vector3(offsetSize,Screen.height,0);
				}
				else
				{
					spriteObj.transform.localPosition = new Vector3(Screen.width-offsetSize,0 , rootCamera.near);
					spriteObj.transform.localScale = new Vector3(offsetSize+1,Screen.height,0);
				}
			}
		}
		
		// Virtual height the device lacks against the base. It is zero when fitted by height, as
		// in the example above, and negative when the device is taller than the base shape.
		m_extra4SHeight = m_baseScreenSize.y - (Screen.height * 1.0f / screenScale);
		
		// Hands the side-bar width to AL_Touch; it is 0 when there are no bars.
		AL_Touch.screenOffset = new Vector2(offsetSize, 0);

		return true;
	}

	/// <summary>
	/// Does the same root, touch and callback setup as create, but builds no cameras, textures or
	/// transition object.
	/// </summary>
	public void createRoot(GameObject cameraObject)
	{
		if(cameraObject == null)
		{
			Debug.LogError("AL_MultipleScreensManager create failed. CameraObject is null.");
			return;
		}
		
		m_screenCamera = cameraObject.GetComponent<Camera>();
		m_rootPanel = cameraObject.transform.FindChild("Anchor").FindChild("Panel");

		createScreenRoot(m_rootPanel , m_screenCamera);

		AL_Touch.scaleFactor = 1.0f/m_screenScale;
		AL_Touch.screenSize = m_baseScreenSize;
	
		setWebapi_UserDataNotify();
	}

	private void releaseRenderTexture()
	{
		// Detaches each camera from its texture before the textures are released.
		if(m_camera != null)
		{
			for(int i=0;i<m_camera.Length;i++)
			{
				m_camera[i].targetTexture = null;
			}
		}

		if(m_renderTexture != null)
		{
			for(int i=0;i<m_renderTexture.Length;i++)
			{
				if(m_renderTexture[i] != null)
				{
					m_renderTexture[i].Release();
					m_renderTexture[i] = null;
				}
			}
			m_renderTexture = null;
		}

	}

	/// destory objects
	public void destroy()
	{
		foreach(GameObject obj in m_objList)
		{
			Object.Destroy(obj);
		}
		m_objList.Clear();
		
		// renderMaterial destroy
		if(m_cameraObject != null)
		{
			for(int i = 0 ; i < m_cameraObject.Length ; i++)
			{
				m_renderMaterial[i] = null;
				m_renderTexture[i].Release();
				m_renderTexture[i] = null;
			}
		}

		if(m_screenCtrlObject != null){
			Object.Destroy(m_screenCtrlObject);
			m_screenCtrlObject = null;
		}
	}

	public void update()
	{
		// Does nothing until create has finished; after that it advances the transition animation
		// with the current active and non-active indices.
		if(!m_created)
		{
			return;
		}

		for(int i=0;i<m_cameraObject.Length;i++)
		{
			m_camera[i].depth = m_camera[i].depth;
		}

		m_MultipleScreenTransition.update(m_screenSprite, m_screenObject, m_renderMaterial, getActiveRenderScreenNo(), getNonActiveRenderScreenNo());
	}

	private bool is_iPhone4()
	{
		Al_systeminfo.Data device = Al_systeminfo.getDevice();
		// True only on iOS at exactly 640×960 pixels.
		if(device.os == Al_systeminfo.TYPE_OS.iOS && Screen.width == 640 && Screen.height == 960)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Ignored while an animation is running. TRANSITION is dropped here, and every other type is
	/// passed on with the current layer indices.
	/// </summary>
	public void setAnime(AL_MultipleScreenTransition.TYPE_ANIMEACTION type , int time , int level)
	{
		if(m_MultipleScreenTransition.getAnimeMoveCheck())
			return;

		if(type == AL_MultipleScreenTransition.TYPE_ANIMEACTION.TRANSITION)
		{
		}
		else
		{
			m_MultipleScreenTransition.setAnime(type,time,level,getActiveRenderScreenNo(),getNonActiveRenderScreenNo());
		}
	} 

	/// <summary>
	/// Swaps in the rule texture loaded from the path; if the load returns null, the previous
	/// texture is kept.
	/// </summary>
	private void setUniversalTransitionRulePath(string path)
	{
		Object resource = AL_AdventureResourceLoadManager.loadTexture(path);
		if(resource != null)
		{
			// テクスチャを差し替える
			var texture = (resource as Texture);
			m_MultipleScreenTransition.setUniversalTransitionRuleTexture(texture);
		}
	}
	private void setUniversalTransitionRuleUV(Rect uvRect)
	{
		m_MultipleScreenTransition.setUniversalTransitionRuleTextureUV (uvRect);
	}
	
	/// transition
	/// TYPE.slide ... スライド遷移
	/// TYPE.push ... プッシュ遷移
	/// TYPE.fade ... フェード遷移
	public void startTransition(AL_SFR_S_Command.TRANSITION_TYPE type)
	{
		startTransition (type, m_transitionVectorType, m_transitionTime);
	}
	public void startTransition(int time)
	{
		startTransition (m_transitionType, m_transitionVectorType, time);
	}
	public void startTransition(AL_SFR_S_Command.VECTOR_TYPE vector_type)
	{
		startTransition (m_transitionType, vector_type, m_transitionTime);
	}
	public void startTransition(AL_SFR_S_Command.TRANSITION_TYPE type , int time)
	{
		startTransition (type, m_transitionVectorType, time);
	}
	public void startTransition(AL_SFR_S_Command.VECTOR_TYPE vector_type , int time)
	{
		startTransition (m_transitionType, vector_type, time);
	}
	public void startTransition(AL_SFR_S_Command.TRANSITION_TYPE type , AL_SFR_S_Command.VECTOR_TYPE vector_type)
	{
		startTransition (type, vector_type, m_transitionTime);
	}
	/// <summary>
	/// Returns before create has run or while an animation is running, and in that case stores
	/// nothing. Slide brings the new layer in from the given side, and push also moves the old
	/// layer out the opposite way. Fade ignores the direction and cross-fades the two sprites. A
	/// direction not listed starts nothing but is still stored below.
	/// </summary>
	public void startTransition(AL_SFR_S_Command.TRANSITION_TYPE type , AL_SFR_S_Command.VECTOR_TYPE vector_type , int time)
	{
		if(!m_created)
		{
			return;
		}
		
		if(m_MultipleScreenTransition.getAnimeMoveCheck())
		{
			return;
		}
		
		switch(type)
		{
		case AL_SFR_S_Command.TRANSITION_TYPE.slide:

			switch(vector_type)
			{
			case AL_SFR_S_Command.VECTOR_TYPE.RIGHT:
				m_MultipleScreenTransition.setAnime(AL_MultipleScreenTransition.TYPE_ANIMEACTION.IN_RIGHT,time,1,getActiveRenderScreenNo(),getNonActiveRenderScreenNo());
				break;
			case AL_SFR_S_Command.VECTOR_TYPE.LEFT:
				m_MultipleScreenTransition.setAnime(AL_MultipleScreenTransition.TYPE_ANIMEACTION.IN_LEFT,time,1,getActiveRenderScreenNo(),getNonActiveRenderScreenNo());
				break;
			case AL_SFR_S_Command.VECTOR_TYPE.UP:
				m_MultipleScreenTransition.setAnime(AL_MultipleScreenTransition.TYPE_ANIMEACTION.IN_UP,time,1,getActiveRenderScreenNo(),getNonActiveRenderScreenNo());
				break;
			case AL_SFR_S_Command.VECTOR_TYPE.DOWN:
				m_MultipleScreenTransition.setAnime(AL_MultipleScreenTransition.TYPE_ANIMEACTION.IN_DOWN,time,1,getActiveRenderScreenNo(),getNonActiveRenderScreenNo());
				break;
			}
			
			break;
		case AL_SFR_S_Command.TRANSITION_TYPE.push:
			switch(vector_type)
			{
			case AL_SFR_S_Command.VECTOR_TYPE.RIGHT:
				m_MultipleScreenTransition.setAnime(AL_MultipleScreenTransition.TYPE_ANIMEACTION.OUT_LEFT_AND_IN_RIGHT,time,1,getActiveRenderScreenNo(),getNonActiveRenderScreenNo());
				break;
			case AL_SFR_S_Command.VECTOR_TYPE.LEFT:
				m_MultipleScreenTransition.setAnime(AL_MultipleScreenTransition.TYPE_ANIMEACTION.OUT_RIGHT_AND_IN_LEFT,time,1,getActiveRenderScreenNo(),getNonActiveRenderScreenNo());
				break;
			case AL_SFR_S_Command.VECTOR_TYPE.UP:
				m_MultipleScreenTransition.setAnime(AL_MultipleScreenTransition.TYPE_ANIMEACTION.OUT_DOWN_AND_IN_UP,time,1,getActiveRenderScreenNo(),getNonActiveRenderScreenNo());
				break;
			case AL_SFR_S_Command.VECTOR_TYPE.DOWN:
				m_MultipleScreenTransition.setAnime(AL_MultipleScreenTransition.TYPE_ANIMEACTION.OUT_UP_AND_IN_DOWN,time,1,getActiveRenderScreenNo(),getNonActiveRenderScreenNo());
				break;
			}
			break;
		case AL_SFR_S_Command.TRANSITION_TYPE.fade:
			m_MultipleScreenTransition.setCrossFadeAnimeTime(time);
			m_MultipleScreenTransition.crossFade(m_screenSprite[getActiveRenderScreenNo()],m_screenSprite[getNonActiveRenderScreenNo()]);
			break;
		}
		
		m_transitionType = type;
		m_transitionVectorType = vector_type;
		m_transitionTime = time;
	}
	
	/// universal transition
	private void innerStartUniversalTransition()
	{
		// Passes the active sprite first and the non-active sprite second, the two cameras always
		// in index order, and the active index.
		int activeNo = getActiveRenderScreenNo();

		m_MultipleScreenTransition.startUniversalTransition(m_screenSprite[activeNo],m_screenSprite[getNonActiveRenderScreenNo()],m_camera[0],m_camera[1],activeNo);
	}
	/// <summary>
	/// Every overload uses the same two guards, then sets any given rule texture, UV rect or time
	/// on the transition object before starting.
	/// </summary>
	public void startUniversalTransition()
	{
		if(!m_created)
		{
			return;
		}
		
		if(m_MultipleScreenTransition.getAnimeMoveCheck())
		{
			return;
		}

		innerStartUniversalTransition();
	}
	public void startUniversalTransition(string rulePath)
	{
		if(!m_created)
		{
			return;
		}
		
		if(m_MultipleScreenTransition.getAnimeMoveCheck())
		{
			return;
		}
		
		setUniversalTransitionRulePath(rulePath);
		innerStartUniversalTransition();
	}
	public void startUniversalTransition(Rect uvRect)
	{
		if(!m_created)
		{
			return;
		}
		
		if(m_MultipleScreenTransition.getAnimeMoveCheck())
		{
			return;
		}
		
		setUniversalTransitionRuleUV(uvRect);
		innerStartUniversalTransition();
	}
	public void startUniversalTransition(int time)
	{
		if(!m_created)
		{
			return;
		}
		
		if(m_MultipleScreenTransition.getAnimeMoveCheck())
		{
			return;
		}
		
		m_MultipleScreenTransition.setUniversalTransitionAnimeTime(time);
		innerStartUniversalTransition();
	}
	public void startUniversalTransition(string rulePath , Rect uvRect)
	{
		if(!m_created)
		{
			return;
		}
		
		if(m_MultipleScreenTransition.getAnimeMoveCheck())
		{
			return;
		}
		
		setUniversalTransitionRulePath(rulePath);
		setUniversalTransitionRuleUV(uvRect);
		innerStartUniversalTransition();
	}
	public void startUniversalTransition(string rulePath , int time)
	{
		if(!m_created)
		{
			return;
		}
		
		if(m_MultipleScreenTransition.getAnimeMoveCheck())
		{
			return;
		}
		
		setUniversalTransitionRulePath(rulePath);
		m_MultipleScreenTransition.setUniversalTransitionAnimeTime(time);
		innerStartUniversalTransition();
	}
	public void startUniversalTransition(string rulePath , Rect uvRect , int time)
	{
		if(!m_created)
		{
			return;
		}
		
		if(m_MultipleScreenTransition.getAnimeMoveCheck())
		{
			return;
		}
		
		setUniversalTransitionRulePath(rulePath);
		setUniversalTransitionRuleUV(uvRect);
		m_MultipleScreenTransition.setUniversalTransitionAnimeTime(time);
		innerStartUniversalTransition();
	}
	public void startUniversalTransition(Rect uvRect , int time)
	{
		if(!m_created)
		{
			return;
		}
		if(m_MultipleScreenTransition.getAnimeMoveCheck())
		{
			return;
		}
		setUniversalTransitionRuleUV(uvRect);
		m_MultipleScreenTransition.setUniversalTransitionAnimeTime(time);
		innerStartUniversalTransition();
	}

	public int getActiveRenderScreenNo()
	{
		return (int)(m_activeScreenIndex);
	}
	
	public int getNonActiveRenderScreenNo()
	{
		// The non-active index is 1 − active, so 0 and 1 swap.
		return 1-(int)m_activeScreenIndex;
	}
	
	private void changeActiveRenderScreenNo()
	{
		// Flips the active layer; called when universal and cross-fade transitions end.
		m_activeScreenIndex = (TARGET)(1-(int)m_activeScreenIndex);
	}
	
	/// <summary>
	/// Adds the camera object and its root child to m_objList for destroy. The layer is applied
	/// after the root is attached, so both are on the layer.
	/// </summary>
	private GameObject makeCameraObject(string name , GameObject baseCameraObject , int layer )
	{
		GameObject gameObject = new GameObject(name);
		gameObject.AddComponent<Camera>();
		m_objList.Add(gameObject);
		
		GameObject rootObject = new GameObject("root");
		rootObject.transform.parent = gameObject.transform;
		MoveToLayer(gameObject.transform , layer);
		m_objList.Add(rootObject);
		
		return gameObject;
	}
	
	/// <summary>
	/// The camera sees only its own layer. Orthographic size 1 with the transform scaled by
	/// 1/(height/2), which is 1/1024 for a 2048-high texture, sizes the view to the texture. The
	/// root is shifted by (−width/2, +height/2) so that its origin sits at the top-left of the
	/// view.
	/// </summary>
	private void settingCamera(GameObject cameraObject , Camera camera , RenderTexture renderTexture , int layer , int depth , Color c)
	{
		if(camera != null)
		{
			camera.backgroundColor = c;
			camera.orthographic = true;
			camera.orthographicSize = 1;
			camera.near = -10000;
			camera.far = 10000;
			camera.cullingMask = 1<<layer;
			camera.clearFlags = CameraClearFlags.SolidColor;
			camera.depth = depth;
			if(renderTexture != null)
			{
				camera.targetTexture = renderTexture;
				float ratio = 1.0f/(renderTexture.height*0.5f);
				camera.transform.localScale = new Vector3(ratio,ratio,1);
				cameraObject.transform.Find("root").transform.localPosition = new Vector3(-renderTexture.width*0.5f,renderTexture.height*0.5f,0);
			}
		}
	}
	
	
	/// <summary>
	/// Sets the layer on the whole subtree, because the camera's culling mask only sees objects on
	/// its own layer.
	/// </summary>
	private void MoveToLayer(Transform root , int layer)
	{
		root.gameObject.layer = layer;

		foreach(Transform n in root)
			MoveToLayer(n,layer);
	}
	
	/// <summary>
	/// Builds one texture and one screen material per camera slot, then gives textures 0 and 1 to
	/// the transition's universal material.
	/// </summary>
	private void loadScreenMaterial()
	{
		Shader shader = Shader.Find("AL_Screen");
		for(int i=0;i<m_cameraObject.Length;i++)
		{
			m_renderTexture[i] = new RenderTexture((int)m_renderTextureSize.x , (int)m_renderTextureSize.y , 0 , RenderTextureFormat.ARGB32  , RenderTextureReadWrite.Default);
			m_renderTexture[i].Create();
			m_renderTexture[i].name = "RenderTex:"+i;
			m_renderMaterial[i] = new Material(shader);
			m_renderMaterial[i].name = "screen_material"+i;
			m_renderMaterial[i].SetTexture ("_MainTex", m_renderTexture [i]);
			m_renderMaterial[i].SetFloat("scale_w" , m_screenRate.x);
			m_renderMaterial[i].SetFloat ("scale_h" , m_screenRate.y);
		}
		
		m_MultipleScreenTransition.loadScreenMaterial();
		m_MultipleScreenTransition.utMaterial.setTarget(TARGET.RENDER_0 , m_renderTexture[0] , m_renderTexture[1]);
	}
	
	/// <summary>
	/// On the 4S path this goes to the control object instead. It does nothing if the layers were
	/// never built.
	/// </summary>
	public void setActiveScreen(GameObject obj)
	{
		if (AL_Screen.Is4SDisplay)
		{
			setParent(obj);
			return;
		}
		
		if(m_rootObject == null)
			return;
		
		// Local position and scale are saved first because setting parent keeps the world
		// position, which would change the local values; restoring them keeps the layout on the
		// new root.
		Transform objTrans = obj.transform;
		Vector3 pos = new Vector3(objTrans.localPosition.x , objTrans.localPosition.y ,  objTrans.localPosition.z );
		Vector3 orgScale = new Vector3(objTrans.localScale.x , objTrans.localScale.y ,  objTrans.localScale.z );
		Transform root = m_rootObject[(int)m_activeScreenIndex].transform;
		obj.transform.parent = root;
		MoveToLayer(obj.transform,root.gameObject.layer);
		obj.transform.localPosition = pos;
		obj.transform.localScale = orgScale;
		refreshUISprite(obj);
	}

	public void setNonActiveScreen(GameObject obj)
	{
		if (AL_Screen.Is4SDisplay)
		{
			setParent(obj);
			return;
		}

		if(m_rootObject == null)
			return;
		
		Transform objTrans = obj.transform;
		Vector3 pos = new Vector3(objTrans.localPosition.x , objTrans.localPosition.y ,  objTrans.localPosition.z );
		Vector3 orgScale = new Vector3(objTrans.localScale.x , objTrans.localScale.y ,  objTrans.localScale.z );
		// Parsed as (active + 1) & 1, which is the other of the two indices.
		Transform root = m_rootObject[(int)m_activeScreenIndex+1&1].transform;
		obj.transform.parent = root;
		MoveToLayer(obj.transform,root.gameObject.layer);
		obj.transform.localPosition = pos;
		obj.transform.localScale = orgScale;
		refreshUISprite(obj);
	}
	
	/// <summary>
	/// Detaches an NGUI widget from the panel it was registered with so it is no longer drawn by
	/// that panel after the move; objects without a widget or panel are left unchanged.
	/// </summary>
	private void refreshUISprite(GameObject spriteObj)
	{
		UIWidget widget = spriteObj.GetComponent<UIWidget>();
		if(widget != null)
		{
			if (widget.panel == null)
				return;
			widget.panel.RemoveWidget (widget);
			widget.panel = null;
		}
	}
	
	/// <summary>
	/// Checks only the direct parent; objects nested deeper under a root give false.
	/// </summary>
	public bool isInScreen(GameObject obj )
	{
		if(m_rootObject == null)
			return false;
		
		Transform objTrans = obj.transform;
		return (objTrans.parent == m_rootObject[0].transform || objTrans.parent == m_rootObject[1].transform);
	}
	
	public void setScreen(GameObject obj , bool active)
	{
		if(active)
		{
			setActiveScreen(obj);
		}
		else
		{
			setNonActiveScreen(obj);
		}
	}
	
	/// <summary>
	/// Reparents to the control object, keeping local position and scale; the control object must
	/// already exist.
	/// </summary>
	public void setParent(GameObject obj)
	{
		Transform objTrans = obj.transform;
		Vector3 pos = new Vector3(objTrans.localPosition.x , objTrans.localPosition.y ,  objTrans.localPosition.z );
		Vector3 orgScale = new Vector3(objTrans.localScale.x , objTrans.localScale.y ,  objTrans.localScale.z );
		obj.transform.parent = m_screenCtrlObject.transform;
		obj.transform.localPosition = pos;
		obj.transform.localScale = orgScale;
		refreshUISprite(obj);
	}

	public void setActiveScreenBgColor(Color color)
	{
		// Does nothing if the cameras were never built.
		if(m_camera != null)
		{
			Camera camera = m_camera[(int)m_activeScreenIndex];
			if(camera != null)
			{
				camera.backgroundColor = color;
			}
		}
	}
	
	public void setNonActiveScreenBgColor(Color color)
	{
		if(m_camera != null)
		{
			// Same (active + 1) & 1 trick as above, selecting the non-active camera.
			Camera camera = m_camera[(int)m_activeScreenIndex+1&1];
			if(camera != null)
			{
				camera.backgroundColor = color;
			}
		}
	}

	/// AL_MultipleScreenTransitionDelegate
	/// 一般的な遷移が終わった
	public void generalTransitionEnded(int activeNo)
	{
		// A non-negative activeNo becomes the active layer, its sprite gets its own material back,
		// and the other sprite is moved off to x −100000. A negative value skips all of this, but
		// the delegate is still told.
		if(activeNo >= 0)
		{
			m_activeScreenIndex = (TARGET.RENDER_0) + activeNo;
			
			m_screenSprite[activeNo].atlas.spriteMaterial = m_renderMaterial[activeNo];
			
			Transform tmpTrans = m_screenSprite [1-activeNo].transform;
			tmpTrans.localPosition = new Vector3 (-100000, tmpTrans.localPosition.y, tmpTrans.localPosition.z);
		}
		
		if(m_delegate != null)
		{
			m_delegate.transitionEnded();
		}
	}
	
	/// ユニバーサル遷移終了
	public void universalTransitionEnded()
	{
		// RenderTextureの切り替え処理を行う
		changeActiveRenderScreenNo();
		
		int activeNo = getActiveRenderScreenNo();
		m_screenSprite[activeNo].atlas.spriteMaterial = m_renderMaterial[activeNo];
		int nonActiveNo = getNonActiveRenderScreenNo();
		m_screenSprite[nonActiveNo].atlas.spriteMaterial = m_renderMaterial[nonActiveNo];

		if(m_delegate != null)
		{
			m_delegate.transitionEnded();
		}
	}
	
	/// クロスフェード遷移終了
	public void crossFadeEnded()
	{
		// RenderTextureの切り替え処理を行う
		changeActiveRenderScreenNo();
		
		int activeNo = getActiveRenderScreenNo();
		m_screenSprite[activeNo].atlas.spriteMaterial = m_renderMaterial[activeNo];
		if(m_delegate != null)
		{
			m_delegate.transitionEnded();
		}
	}

	public float extra4SHeight
	{
		// Set in createScreenRoot as base height minus device height in virtual units.
		get { return m_extra4SHeight; }
	}

	public float getVirtualScreenWidth()
	{
		return m_baseScreenSize.x;
	}
	
	public float getVirtualScreenHeight()
	{
		return m_baseScreenSize.y;
	}
	/// <summary>
	/// Moves the control object inside its centring parent; z becomes 0 because only x and y are
	/// passed, as in the two methods below.
	/// </summary>
	public void setScreenOffsetX(float x)
	{
		if(m_screenCtrlObject != null)
		{
			Vector3 pos = m_screenCtrlObject.transform.localPosition;
			m_screenCtrlObject.transform.localPosition = new Vector3(x , pos.y);
		}
	}
	
	public void setScreenOffsetY(float y)
	{
		if(m_screenCtrlObject != null)
		{
			Vector3 pos = m_screenCtrlObject.transform.localPosition;
			m_screenCtrlObject.transform.localPosition = new Vector3(pos.x , y);
		}
	}
	
	public void setScreenOffset(float x , float y)
	{
		if(m_screenCtrlObject != null)
		{
			m_screenCtrlObject.transform.localPosition = new Vector3(x,y);
		}
	}
	
	/// ディスプレイに対するスクリーンのレンダリング有効状態を設定
	public bool setScreenRenderEnable
	{
		get{ return m_screenRenderEnable; }
		set {
			bool enable = value;

			// SpriteのRenderを設定
			if(m_screenSprite != null && m_screenSprite[0] != null && m_screenSprite[1] != null)
			{
				m_screenSprite[0].enabled = enable;
				m_screenSprite[1].enabled = enable;
			}

			// CameraのドローコールをOnOffする
			for(int i = 0; m_cameraObject != null && i < m_cameraObject.Length; i++)
			{
				if(m_cameraObject[i] != null)
				{
					UIPanel panel = m_cameraObject[i].GetComponent<UIPanel>();
					if(panel != null)
					{
						panel.enabled = enable;
					}
				}
			}

			m_screenRenderEnable = enable;
		}
	}
	
	
}
