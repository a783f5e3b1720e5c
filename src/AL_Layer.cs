/*
 * Gives one Unity layer its own rendering setup. Awake builds a child chain of parent, Camera,
 * Anchor and Panel, with an orthographic camera and an NGUI UIPanel at the end. Each frame the
 * camera's culling mask is limited to this object's layer, and that layer is pushed onto every
 * descendant, so objects attached through applyLayerToObject are drawn by this camera. The
 * properties expose the camera's depth, target texture, clear flags and background color, and
 * OnDestroy releases any target texture.
 */
using UnityEngine;

/**
 *  @class AL_Layer
 *  @brief レイヤーの管理
 */
public class AL_Layer : MonoBehaviour
{
	/* params.                                                        */
	/* ============================================================== */
	private Camera m_camera = null;
	private UIPanel m_panel = null;
	private GameObject m_anchorObj = null;
	/* ============================================================== */
	
	/* mono behavior.                                                 */
	/* ============================================================== */
	/**
	 *  @brief 初期化
	 *  @note Start()以前にコールされます
	 *  
	 */
	void Awake () 
	{
		//----
		GameObject parentObj = new GameObject("parent");
		parentObj.transform.parent = gameObject.transform;
		parentObj.transform.localPosition = Vector3.zero;
		parentObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		//----
		GameObject cameraGO = new GameObject("Camera");
		cameraGO.transform.parent = parentObj.transform;
		cameraGO.transform.localPosition = Vector3.zero;
		cameraGO.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_camera = cameraGO.AddComponent<Camera>() as Camera;
		m_camera.orthographic = true;
		// Near -10000 and far 10000 with orthographicSize 1 let the camera see widgets on both
		// sides of its plane along Z. CameraClearFlags.Nothing draws over what lower-depth cameras
		// rendered, and depth 500 makes this camera render after them.
		m_camera.near = -10000f;
		m_camera.far  = 10000f;
		m_camera.clearFlags = CameraClearFlags.Nothing;
		m_camera.depth = 500;
		m_camera.orthographicSize = 1;
		//----
		m_anchorObj = new GameObject("Anchor");
		m_anchorObj.transform.parent = cameraGO.transform;
		m_anchorObj.transform.localPosition = Vector3.zero;
		m_anchorObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		//----
		GameObject widgetContainerGO = new GameObject("Panel");
		widgetContainerGO.transform.parent = m_anchorObj.transform;
		widgetContainerGO.transform.localPosition = Vector3.zero;
		widgetContainerGO.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		//----
		m_panel = widgetContainerGO.AddComponent<UIPanel>() as UIPanel;
		//----
	}
	
	/**
	 *  @brief update
	 */
	void Update()
	{
		// Recomputed every frame so that a layer change on this object takes effect; for layer 13
		// the mask is 1 << 13 = 8192.
		m_camera.cullingMask = 1 << gameObject.layer;
		m_camera.depth = m_camera.depth;
		// Re-applies the layer to the whole subtree every frame, which also covers children added
		// since the last frame.
		MoveToLayer(gameObject.transform, gameObject.layer);
	}

	/**
	 *  @brief 破棄時の呼び出し
	 *
	 */
	void OnDestroy()
	{
		if(m_camera.targetTexture != null)
		{
			// Release frees the texture's GPU memory, and clearing the reference afterwards keeps
			// the camera from writing into the released texture.
			m_camera.targetTexture.Release();
			m_camera.targetTexture = null;
		}
	}
	/* ============================================================== */
	
	/* method.                                                        */
	/* ============================================================== */
	/**
	 *  @brief カメラのdepth取得/設定
	 */
	public float depth
	{
		get { return m_camera.depth; }
		set { m_camera.depth = value;}
	}
	
	/**
	 *  @brief カメラの書き込み先を指定
	 *  @details テクスチャを指定の場合はそちらに書き込みされます
	 *  
	 */	
	public RenderTexture renderTarget
	{
		get { return m_camera.targetTexture; }
		set { m_camera.targetTexture = value; }
	}
	
	/**
	 *  @brief 画面クリアの設定
	 *  
	 */	
	public CameraClearFlags clearFlags
	{
		set { m_camera.clearFlags = value;}
	}
	
	public Color backgroundColor
	{
		set { m_camera.backgroundColor = value;}
	}
	
	/**
	 *  @brief GameObject取得
	 *  
	 */		
	public GameObject anchorObj
	{
		get { return m_anchorObj; }
	}

	/**
	 *  @brief 自身が持つレイヤー・パネルにオブジェクトをアタッチする
	 *  
	 */	
	public void applyLayerToObject(GameObject obj)
	{
		if(obj != null)
		{
			obj.layer = gameObject.layer;
			obj.transform.parent = m_panel.transform;
			// The widget is removed from the panel it was registered with and its reference is
			// cleared, so no panel outside this layer keeps holding it.
			UIWidget widget = obj.GetComponent<UIWidget>() as UIWidget;
			if(widget != null && widget.panel != null){
				widget.panel.RemoveWidget(widget);
				widget.panel = null;
			}
		}
	}
	/* ============================================================== */
	
	/* static methods.                                                */
	/* ============================================================== */
	public static void MoveToLayer(Transform root, int layer)
	{
		root.gameObject.layer = layer;
		foreach (Transform child in root)
		MoveToLayer(child, layer);
	}
	/* ============================================================== */
}
