/*
 * Shows the shop detail screen for an avatar item, with try and buy buttons. Start loads the item
 * header and large image by item key, builds the detail view and parents it, then calls the base
 * Start. Try sends a GET_AVATOR_IMAGE request with this object as delegate. The base class's
 * Complete and Update then call OnAvatarImageGetEnd, which opens a try-on window. Buy opens the
 * base class's confirmation popup, and after a successful purchase updateStatus redraws the view
 * with the refreshed owned count.
 */
using UnityEngine;
using System.Collections;

public class AL_RoomManager_ShopAvatarDetail : AL_RoomManager_ShopDetail
{
    private AL_ShopAvatarDetailView m_detailView;
    /// <summary>
    /// Set when a downloaded avatar image opens the try-on window; cleared when that window is
    /// closed.
    /// </summary>
    private AL_TryOnWindow m_tryWindowComp;

    private Hashtable m_itemHeader;
    private AL_ImageJson m_imageJson;

    protected override void Awake()
    {
        base.Awake();
    }
    
    protected override void Start()
    {
        // Header and image load only for a non-empty key; otherwise both stay null, setDetailInfo
        // skips them and the try and buy handlers do nothing.
        if(null != itemKey && 0 < itemKey.Length)
        {
            m_itemHeader = AL_PlayerItemJsonListReader.getItemHeaderJson(itemKey);
            m_imageJson = AL_PlayerItemJsonListReader.getItemImageJson(itemKey, AL_ImageJson.TYPE.L);
        }

        m_detailView = new GameObject("detailView").AddComponent<AL_ShopAvatarDetailView>();
        // Placed 46 units further down than the menu header's height.
        m_detailView.transform.localPosition = new Vector3(0, -(menuHeader.height + 46));

        m_detailView.OnTryPressed = new AL_DetailView.pressedFunc(OnTryButtonPressed);
        m_detailView.OnBuyPressed = new AL_DetailView.pressedFunc(OnBuyButtonPressed);

        // true makes setDetailInfo append the avatar values to the detail text.
        setDetailInfo(m_detailView, m_itemHeader, m_imageJson, true);

        multiScreenManager.setParent(m_detailView.gameObject);

        // Runs after the view is built; the base Start then opens the scene after 0.1 s.
        base.Start();
    }

    private void OnTryButtonPressed()
    {
        if (null != itemKey && null != m_itemHeader)
        {
            Hashtable requestData = new Hashtable();

            requestData.Add(AL_webapi_UserData.APIKEY_NAME_ITEM_KEY, (string)itemKey);
            requestData.Add(AL_webapi_UserData.APIKEY_NAME_QUALITY_LEVEL, 0);

            // The response arrives in the base class's Complete; the window opens only after the
            // download finishes.
            AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.GET_AVATOR_IMAGE, requestData);
        }
    }

    private void OnBuyButtonPressed()
    {
        if (null != m_itemHeader)
        {
            createBuyCheckPopup(m_itemHeader, m_detailView.buyCount);
        }
    }

    private void onTryWindowClosedButtonPressed()
    {
        if (m_tryWindowComp != null)
        {
            Destroy(m_tryWindowComp.gameObject);
            m_tryWindowComp = null;
        }
    }

    /// <summary>
    /// The base buyItem sends this value, read from the view's current count.
    /// </summary>
    protected override int buyCount
    {
        get
        {
            return m_detailView.buyCount;
        }
    }

    protected override void OnAvatarImageGetEnd()
    {
        // z -1000 puts the window in front of the detail view at z 0.
        m_tryWindowComp = new GameObject("tryWindow").AddComponent<AL_TryOnWindow>();
        m_tryWindowComp.transform.localPosition = new Vector3(0, 0, -1000);
        m_tryWindowComp.onClosedButtonPressed = new AL_TryOnWindow.closedFunc(onTryWindowClosedButtonPressed);

        multiScreenManager.setParent(m_tryWindowComp.gameObject);

        m_tryWindowComp.open(itemKey);
    }
     
     protected override void updateStatus()
     {
         base.updateStatus();
         // Redraws the view with the owned count that base.updateStatus just reloaded.
         setDetailInfo(m_detailView, m_itemHeader, m_imageJson, true);
     }
}
