/*
 * An empty MonoBehaviour: its Start and Update do nothing.
 */
using UnityEngine;

public class AL_AlbumStillPlane : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
	}
}
