using UnityEngine;

public class ButtonTest : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void Push(){
		// Looks the object up by name; if no such object exists, this throws.
		AL_Download new_download = GameObject.Find ("AL_Download").GetComponent<AL_Download>();
	}
}
