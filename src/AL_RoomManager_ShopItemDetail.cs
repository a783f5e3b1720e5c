/*
 * Shows the shop detail screen for an ordinary item, with a buy button only. Start loads the
 * header and large image by item key, builds the view and calls the base Start. Purchases go
 * through the base class's popup and web API, and updateStatus redraws the view afterwards. Avatar
 * values are never appended to the detail text.
 */
using UnityEngine;
using System.Collections;

public class AL_RoomManager_ShopItemDetail : AL_RoomManager_ShopDetail
{
    private AL_ShopItemDetailView m_detailView;

    private Hashtable m_itemHeader;
    private AL_ImageJson m_imageJson;


    protected override void Awake()
    {
        base.Awake();
    }
    
    protected override void Start()
    {
        
        // Header and image load only for a non-empty key; otherwise the view stays empty and buy
        // does nothing.
        if(null != itemKey && 0 < itemKey.Length)
        {
            m_itemHeader = AL_PlayerItemJsonListReader.getItemHeaderJson(itemKey);

            m_imageJson = AL_PlayerItemJsonListReader.getItemImageJson(itemKey, AL_ImageJson.TYPE.L);
        }

        m_detailView = new GameObject("detailView").AddComponent<AL_ShopItemDetailView>();
        // Same placement as the avatar screen: 46 units further down than the header's height.
        m_detailView.transform.localPosition = new Vector3(0, -(menuHeader.height + 46));

        m_detailView.OnBuyPressed = new AL_DetailView.pressedFunc(OnBuyButtonPressed);

        // false leaves the avatar values out of the detail text.
        setDetailInfo(m_detailView, m_itemHeader, m_imageJson, false);

        multiScreenManager.setParent(m_detailView.gameObject);

        base.Start();
    }

    private void OnBuyButtonPressed()
    {
        if (null != m_itemHeader)
        {
            createBuyCheckPopup(m_itemHeader, m_detailView.buyCount);
        }
    }

    /// <summary>
    /// The base buyItem sends this count from the view.
    /// </summary>
    protected override int buyCount
    {
        get
        {
            return m_detailView.buyCount;
        }
    }
     
     protected override void updateStatus()
     {
         base.updateStatus();
         // Redraws with the owned count that base.updateStatus reloaded.
         setDetailInfo(m_detailView, m_itemHeader, m_imageJson, false);
     }
}
