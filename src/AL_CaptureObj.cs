/*
 * Renders objects into an off-screen texture through a private AL_Layer, created in Awake and
 * destroyed with this component. create must run before captureTexture is read, since it allocates
 * the layer's render target. setParent moves objects under the layer's UIPanel and onto the
 * layer's rendering layer, and deleteObj removes them again.
 */
using UnityEngine;

public class AL_CaptureObj : MonoBehaviour
{
    private AL_Layer m_layer;

    void Awake()
    {
        // The hash code gives each component instance its own layer name, and OnDestroy looks the
        // layer up again by that name.
        m_layer = AL_LayerManager.create("layer:" + GetHashCode());
    }

    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
    void OnDestroy()
    {
        if( m_layer != null && AL_LayerManager.getLayer( m_layer.name ) != null ) {
            Destroy( m_layer.gameObject );
            m_layer = null;
        }
    }

    public void create(Vector2 size)
    {
        // On these devices the texture is allocated at half size, e.g. 640x1136 becomes 320x568,
        // and the panel is scaled by 0.5 below to match.
        if (AL_Screen.Is4SDisplay || Al_systeminfo.isLowMemory())  // 4s以下はメモリを圧迫するしょりをさせない。
        {
            size.x *= 0.5f;
            size.y *= 0.5f;
        }

        // ARGB32 colour with sRGB conversion and a depth value of 0, so no depth buffer; clearing
        // to Color.clear leaves unrendered pixels at alpha 0.
        m_layer.renderTarget = new RenderTexture((int)size.x, (int)size.y, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.sRGB);
        m_layer.renderTarget.name = "captureTexture";
        m_layer.renderTarget.Create();
        m_layer.clearFlags = CameraClearFlags.SolidColor;
        m_layer.backgroundColor = Color.clear;

        if (AL_Screen.Is4SDisplay || Al_systeminfo.isLowMemory())  // 4s以下はscaleで対応。
        {
            UIPanel uiPanel = m_layer.GetComponentInChildren<UIPanel>();
            if( uiPanel != null ) {
                uiPanel.transform.localScale = new Vector3( 0.5f, 0.5f, 0.5f );
            }
        }

        // Half the texture height maps to one unit, e.g. a height of 1136 gives a scale of 1/568.
        // The anchor is then shifted by (-width/2, height/2), e.g. (-320, 568) for 640x1136.
        float scale = 1.0f / (size.y * 0.5f);

        m_layer.transform.localScale = new Vector3(scale, scale, scale);
        m_layer.anchorObj.transform.localPosition = new Vector3(-size.x * 0.5f, size.y * 0.5f, 0);
    }

    public Texture captureTexture {
        get {
            return m_layer.renderTarget;
        }
    }

    private void MoveToLayer(Transform root, int layer)
    {
        root.gameObject.layer = layer;

        //  Widgetも対応
        UIWidget widget = root.gameObject.GetComponent<UIWidget>();
        // Each widget in the subtree is unregistered from its current panel and its panel
        // reference cleared.
        if (widget != null && widget.panel != null)
        {
            widget.panel.RemoveWidget( widget );
            widget.panel = null;
        }



        foreach (Transform child in root)
        {
            MoveToLayer(child, layer);
        }
    }

    public void setParent(GameObject obj)
    {
        Transform objTrans = obj.transform;

        // Setting Transform.parent keeps world placement, so the local position and scale are
        // saved first and restored after reparenting.
        Vector3 pos = objTrans.localPosition;
        Vector3 scale = objTrans.localScale;

        UIPanel panel = m_layer.GetComponentInChildren<UIPanel>();
        if (panel != null)
        {
            objTrans.parent = panel.transform;
            objTrans.localPosition = pos;
            objTrans.localScale = scale;

            MoveToLayer(obj.transform, m_layer.gameObject.layer);
        }
    }
    public void deleteObj(string name)
    {
        UIPanel panel = m_layer.GetComponentInChildren<UIPanel>();
        if (panel != null)
        {
            Transform panel_trans = panel.transform;
            int childCount = panel_trans.childCount;
            GameObject targetObj = null;
            // Only direct children of the panel are searched, and only the first match is
            // destroyed.
            for (int i = 0; i < childCount; i++)
            {
                Transform child = panel_trans.GetChild(i);
                if (child.name == name)
                {
                    targetObj = child.gameObject;
                    break;
                }
            }
            if (targetObj != null)
            {
                Destroy( targetObj );
            }
        }
    }
    public void deleteObj()
    {
        UIPanel panel = m_layer.GetComponentInChildren<UIPanel>();
        if (panel != null)
        {
            Transform panel_trans = panel.transform;
            int childCount = panel_trans.childCount;
            // Destroy takes effect at the end of the frame, so childCount and the GetChild indices
            // stay valid throughout the loop.
            for (int i = 0; i < childCount; i++)
            {
                Transform child = panel_trans.GetChild(i);

                Destroy( child.gameObject );
            }
        }
    }
}
