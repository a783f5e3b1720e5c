using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using live2d;

/// <summary>
/// Live2Dモデル. Sits on the Live2D object and drives the model that draws into
/// renderTargetTexture: an idle motion whenever no action runs, actions that report when they end,
/// and the mouth on its own track.
/// </summary>
public class AL_LAppModelWrapperBase : MonoBehaviour
{
	// 当たり判定: [0] 顔, [1] 体
	public static string[] DRAW_DATA_ID = { "D_REF.HEAD", "D_REF.BODY" };

	public Texture2D	renderTargetTexture;
	public byte[]		modelMocFile;
	public Texture2D[]	textures;

	Live2DModelUnity	m_model;
	MotionQueueManager	m_mainMotion	= new MotionQueueManager();	// 待機とアクション
	MotionQueueManager	m_mouthMotion	= new MotionQueueManager();	// 口パク
	Hashtable			m_motionTable	= new Hashtable();			// path -> Live2DMotion
	List<string>		m_idleMotionList = new List<string>();
	int					m_idleNo		= 0;
	bool				m_idleMotRandomFlg = false;
	int					m_nowActionIndex = -1;

	void Update()
	{
		if(m_model == null)
		{
			return;
		}
		// アクションが終わったら待機に戻る
		if(m_mainMotion.isFinished())
		{
			playIdleMotion();
		}
		m_mainMotion.updateParam(m_model);
		m_mouthMotion.updateParam(m_model);
	}

	/// <summary>
	/// Builds the model from modelMocFile and textures; call after setting them.
	/// </summary>
	public void initMotionObj()
	{
		if(modelMocFile == null)
		{
			GlobalDebugLog.Instance.error("Live2D model.moc none");
			return;
		}
		m_model = Live2DModelUnity.loadModel(modelMocFile);
		for(int i = 0; i < textures.Length; i++)
		{
			m_model.setTexture(i, textures[i]);
		}
	}

	/// <summary>
	/// The default motion, the physics, the pose and the scale are the renderer's, which draws
	/// nothing here: they are taken and not kept. The idle list is what plays.
	/// </summary>
	public string DefaultMotPath
	{
		set{}
	}

	/// <summary>
	/// true: each idle round picks one of the idle motions at random.
	/// </summary>
	public bool IdleMotRandomFlg
	{
		set{ m_idleMotRandomFlg = value; }
	}

	public int NowActionIndex
	{
		get{ return m_nowActionIndex; }
		set{ m_nowActionIndex = value; }
	}

	public void setIdleMotion(string path)
	{
		m_idleMotionList.Clear();
		m_idleMotionList.Add(path);
	}

	public void addIdleMotion(string path)
	{
		m_idleMotionList.Add(path);
	}

	public void playIdleMotion()
	{
		if(m_idleMotionList.Count == 0)
		{
			return;
		}
		if(m_idleMotRandomFlg)
		{
			m_idleNo = Random.Range(0, m_idleMotionList.Count);
		}
		else
		{
			m_idleNo = 0;
		}
		playMotion(m_idleMotionList[m_idleNo]);
	}

	/// <summary>
	/// -1 when the motion cannot be loaded; otherwise an index for isMotionFinished.
	/// </summary>
	public int playMotion(string path)
	{
		Live2DMotion motion = loadMotion(path);
		if(motion == null || m_model == null)
		{
			return -1;
		}
		return m_mainMotion.startMotion(motion);
	}

	public bool isMotionFinished(int index)
	{
		return m_mainMotion.isFinished(index);
	}

	public void playMouthMotion(string path)
	{
		Live2DMotion motion = loadMotion(path);
		if(motion != null)
		{
			m_mouthMotion.startMotion(motion);
		}
	}

	public void stopMouthMotion()
	{
		m_mouthMotion.stopAllMotions();
	}

	public void setPhysicsData(char[] data)
	{
	}

	public void setPoseData(char[] data)
	{
	}

	public void setScale(float scale)
	{
	}

	public float getCanvasWidth()
	{
		return m_model != null ? m_model.getCanvasWidth() : 0.0f;
	}

	public float getCanvasHeight()
	{
		return m_model != null ? m_model.getCanvasHeight() : 0.0f;
	}

	/// <summary>
	/// Bounding box of a drawable in canvas coordinates, empty when the model lacks it.
	/// </summary>
	public Rect getPartsRect(string id)
	{
		if(m_model == null)
		{
			return new Rect(0, 0, 0, 0);
		}
		int index = m_model.getDrawDataIndex(id);
		if(index < 0)
		{
			return new Rect(0, 0, 0, 0);
		}
		float[] points = m_model.getTransformedPoints(index);
		float left = points[0], right = points[0], top = points[1], bottom = points[1];
		for(int i = 2; i + 1 < points.Length; i += 2)
		{
			left	= System.Math.Min(left, points[i]);
			right	= System.Math.Max(right, points[i]);
			top		= System.Math.Min(top, points[i + 1]);
			bottom	= System.Math.Max(bottom, points[i + 1]);
		}
		return new Rect(left, top, right - left, bottom - top);
	}

	Live2DMotion loadMotion(string path)
	{
		if(m_motionTable.ContainsKey(path))
		{
			return (Live2DMotion)m_motionTable[path];
		}
		byte[] data = AL_AdventureResourceLoadManager.loadByteArray(path);
		Live2DMotion motion = (data != null) ? Live2DMotion.loadMotion(data) : null;
		m_motionTable[path] = motion;
		return motion;
	}
}
