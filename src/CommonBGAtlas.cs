/*
 * Builds one shared atlas for the common background texture on demand and lets callers destroy it.
 */
using UnityEngine;

public class CommonBGAtlas {
	
	public CommonBGAtlas (){}
	
    private static UIAtlas s_atlas = null;
    /// <summary>
    /// The first access creates a holder object with a one-sprite atlas, and later accesses return
    /// that same atlas until removeAtlas runs.
    /// </summary>
    public static UIAtlas atlas{
        get{
            if(s_atlas == null){
                
                GameObject holder = new GameObject("commonBG_Atlas");
				
				// DontDestroyOnLoad keeps the atlas across scene loads, so it lasts until
				// removeAtlas.
				Object.DontDestroyOnLoad(holder);
				
				holder.transform.localPosition = new Vector3(0,0,0);
                holder.transform.localScale = new Vector3(1,1,1);
                
                s_atlas = holder.AddComponent<UIAtlas>();
                
                s_atlas.spriteMaterial = new Material(Shader.Find("AL_Base"));
			    s_atlas.spriteMaterial.mainTexture = Resources.Load("Common/commonBG") as Texture;
				
				UIAtlas.Sprite sprite = new UIAtlas.Sprite();
				sprite.name = "background";
				sprite.outer = new Rect(0, 0, 720, 1280);
				
				s_atlas.spriteList.Add(sprite);
            }
            return s_atlas;
        }
    }
	
	public static void removeAtlas(){
		if(s_atlas != null){
			UnityEngine.Object.Destroy(s_atlas.gameObject);
			// Setting this to null lets the next atlas access build the atlas again.
			s_atlas = null;
		}
	}
	
}
