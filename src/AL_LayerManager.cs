/*
 * Hands out Unity layers 11 through 31 to named AL_Layer objects, which are kept as direct
 * children of a single manager object. create finds or makes the manager, then returns an existing
 * layer of that name, or else builds a new child on the lowest layer index that no current
 * AL_Layer uses. It returns null once all 21 indices are taken. getLayer and removeLayer look a
 * layer up by name, and they return null or do nothing when no manager exists.
 */
using UnityEngine;
using System.Collections.Generic;
/**
 *  @class AL_LayerManager
 *  @brief 専用レイヤーの管理
 *  @note カメラやNGUI用のエリアを作成して利用したい場合に使う専用レイヤーを管理する
 */
public class AL_LayerManager : MonoBehaviour
{
	/* params.                                                        */
	/* ============================================================== */
	private Transform m_trans;

	/// <summary>
	/// Filled once in Awake and never changed afterwards; the free indices are worked out on each
	/// create by subtracting the ones in use.
	/// </summary>
	private List<int> m_availableLayerIndexList = new List<int>();

	private static readonly int s_startLayerIndex = 11; /** @brief レイヤー開始番号 */
	private static readonly int s_endLayerIndex = 31; /** @brief レイヤー終了番号 */
	/* ============================================================== */
	
	/* mono behavior.                                                 */
	/* ============================================================== */
	void Awake() {
		m_trans = gameObject.transform;
		
		m_availableLayerIndexList.Clear();
		for(int i = s_startLayerIndex; i <= s_endLayerIndex; i++)
		{
			m_availableLayerIndexList.Add(i);
		}
	}
	
	private Transform cachedTransform
	{
		get { return m_trans; }
	}
	/* ============================================================== */	
	
	/* static methods.                                                */
	/* ============================================================== */
	static public AL_Layer create(string layerName)
	{
		return instance.createLayer(layerName);
	}
	
	AL_Layer createLayer(string layerName)
	{
		AL_Layer layer = null;
		
		layer = getLayer(layerName);
		if(layer != null){ return layer;} 
		
		// 既存レイヤーが作成できるレイヤー上限を超えないかどうか確認。
		List<int> availableLayerIndexList = new List<int>();
		availableLayerIndexList.AddRange(m_availableLayerIndexList);
		
		// Occupied indices come from the live layers, so a removed layer frees its index only once
		// Unity has destroyed it. For example, with layers on 11 and 12, the copy starts at 13 and
		// the new layer gets 13.
		AL_Layer[] layers = m_trans.GetComponentsInChildren<AL_Layer>();
		
		foreach (AL_Layer l in layers) {
			availableLayerIndexList.Remove(l.gameObject.layer);
		}
		
		if(availableLayerIndexList.Count == 0) {
			// もう空きがないので、エラーにする
			return null;
		}
		
		GameObject layerObj = new GameObject(layerName);
		layerObj.transform.parent = m_trans;
		layerObj.transform.localPosition = Vector3.zero;
		layerObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		layerObj.layer = availableLayerIndexList[0];
		
		layer = layerObj.AddComponent< AL_Layer >() as AL_Layer;
	
		return layer;
	}
	
	static private AL_LayerManager instance
	{
		get
		{
			AL_LayerManager layerManager = getInstance();
			if(null == layerManager){
				// No manager is in the scene yet, so one is created here. Its Awake fills the
				// index pool during AddComponent, before createLayer reads the pool.
				GameObject go = new GameObject("layerManager");
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				
				layerManager = go.AddComponent<AL_LayerManager>() as AL_LayerManager;
			}
			return layerManager;
		}
	}
	
	static private AL_LayerManager getInstance()
	{
		return FindObjectOfType( typeof(AL_LayerManager) ) as AL_LayerManager;
	}

	static public AL_Layer getLayer(string layerName)
	{	
		AL_LayerManager layerManager = getInstance();
		if(null == layerManager){ return null;}
		
		//子供から探す
		Transform layerTransform = layerManager.cachedTransform.FindChild(layerName);
		if(null == layerTransform){ return null;}
		
		return layerTransform.GetComponent<AL_Layer>() as AL_Layer;
	}
	
	static public void removeLayer(string layerName)
	{
		AL_Layer layer = getLayer( layerName );
		if(null == layer){ return;}
		
		// Destroy is deferred to the end of the frame, so a create with the same name in that
		// frame still returns this layer.
		Destroy(layer.gameObject);
	}
	/* ============================================================== */
}
