using UnityEngine;

/// <summary>
/// No behaviour of its own; only empty Unity hooks.
/// </summary>
public class AL_SceneChanger : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
