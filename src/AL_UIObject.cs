/*
 * Component that only stores an integer id; its Unity callbacks are empty.
 */
using UnityEngine;

public class AL_UIObject : MonoBehaviour {

	private int m_id;
	public int id
	{get{return m_id;}set{m_id = value;}}
	#region Unity functions

	void Start () {

	}

	void Update () {

	}
	#endregion
}
