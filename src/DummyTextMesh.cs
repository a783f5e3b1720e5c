/*
 * Returns the TextMesh on a scene object named "DummyTextMeshObj". On first access it creates that
 * object, copying the font from the "Prefabs/TextMeshPrefab" resource when that prefab loads.
 */
using UnityEngine;

internal class DummyTextMesh : MonoBehaviour
{
	public static TextMesh textMesh
	{
		get{
			TextMesh retMesh;
			GameObject result = GameObject.Find("DummyTextMeshObj");

			if (result==(null)){
				result = new GameObject("DummyTextMeshObj");
				retMesh = result.AddComponent<TextMesh>();
				GameObject prefab = Resources.Load("Prefabs/TextMeshPrefab") as GameObject;
				if(prefab != null){
					retMesh.font = prefab.GetComponent<TextMesh>().font;
				}
			}else{
				retMesh = result.GetComponent<TextMesh>();
			}
			return retMesh;
		}
	}
}
