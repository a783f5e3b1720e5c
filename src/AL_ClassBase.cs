/*
 * Gives derived components two child GameObjects, named "TASK" and "OBJ", under their own
 * transform; init creates whichever reference is still unset.
 */
using UnityEngine;

public class AL_ClassBase : MonoBehaviour {
    public GameObject gameobj_task;
    public GameObject gameobj_obj;

	void Start () {	}
	void Update () {}
	protected void init(){
		if (gameobj_task == null){
			gameobj_task = new GameObject ();
			gameobj_task.transform.parent=this.transform;
			gameobj_task.name = "TASK";
		}

		if (gameobj_obj == null){
			gameobj_obj = new GameObject ();
			gameobj_obj.transform.parent=this.transform;
			gameobj_obj.name = "OBJ";
		}
	}
}
