/*
 * Turns loaded assets into NGUI display objects. Textures, JSON tables and prefabs come from
 * Resources or through AL_AdventureResourceLoadManager; a texture is wrapped in a UIAtlas on a new
 * GameObject with an "AL_Base" material, rectangles are registered in it as named sprites, and a
 * sprite, button, checkbox, slider or animation component is attached. The download variants look
 * for a ".json" file next to the image path: when it exists, its UV_X, UV_Y, UV_W, UV_H and
 * image_type keys choose the image file and the crop; otherwise the whole .png or .jpg is used.
 * Nearly everything is static; only the two release methods use instance state.
 */
using UnityEngine;
using System.Collections;

public class AL_RoomManager : MonoBehaviour {

	public const int APP_FRAME_RATE		= 30;
	public const int APP_BASE_SCREEN_W	= 720;
	public const int APP_BASE_SCREEN_H	= 1280;

	private int spriteIndex = 0;
	
	//************************************
	// Texure/Atlas table.
	//************************************
	private Hashtable atlasTable = new Hashtable();
	/// <summary>
	/// Both tables are keyed by file path, and the release methods look entries up and remove them
	/// by that same key.
	/// </summary>
	private Hashtable textureTable = new Hashtable();

	public static GameObject loadPrefab(string path)
	{
		// The object is placed at the origin with identity rotation, and the path is relative to a
		// Resources folder, without the file extension.
		GameObject obj = (GameObject)Instantiate( Resources.Load(path), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity );
		return obj;
	}
	//------------------------
	//Textureを読込
	//------------------------
	public static Texture loadTexture(string texPath)
	{
		// The "as" cast gives null both when nothing is found and when the asset is not a Texture;
		// both cases are logged and return null.
		Texture tex = Resources.Load( texPath ) as Texture;
		if(tex == null){
			GlobalDebugLog.Instance.log("*** Texture Load Error!! : "+texPath );
			return null;
		}

		return tex;
	}
	//------------------------
	//Texture2Dを読込
	//------------------------
	public static Texture2D loadTexture2D(string texPath)
	{
		Texture2D tex = Resources.Load( texPath ) as Texture2D;
		if(tex == null){
			GlobalDebugLog.Instance.log("*** Texture Load Error!! : "+texPath );
			return null;
		}
		
		return tex;
	}
    /// <summary>
    /// JSONファイルを読み込んで返す
    /// </summary>
	public static Hashtable loadJson(string path)
	{
        // ファイル読み込み
		TextAsset json = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		// Returns null when no TextAsset exists at the path, so callers must null-check; parsing
		// is left to AL_jsonmap.getData.
		if(json == null) {
			return null;
		}
        Hashtable data = AL_jsonmap.getData(json.text);
		return data;
	}
    /// <summary>
    /// JSONファイル読み込み 
    /// </summary>
	public static Hashtable loadJsonDownload(string path)
	{
		// The path goes to AL_AdventureResourceLoadManager unchanged; unlike loadJson, Resources
		// is not consulted here.
		return AL_AdventureResourceLoadManager.loadHashtable(path);
		 
	}
	public static GameObject loadSimpleSpriteDownloadTest(string filePath)
    {
        // Example: "image/abc/image" yields "image/abc/image.json", "image/abc/image.png" and
        // "image/abc/image.jpg".
        string path = filePath;
        string struPath = path + ".json";     
        string fullsizeTexPath = path + ".png";      
        string halfsizeTexPath = path + ".jpg";

        // Whether the table loads decides the branch; the (int) casts unbox and throw
        // InvalidCastException if a value was not stored as a boxed int.
        Hashtable uvList = AL_AdventureResourceLoadManager.loadHashtable(struPath);
		if( uvList != null ){			
			int uvX = (int)uvList["UV_X"];
			int uvY = (int)uvList["UV_Y"];
			int uvW = (int)uvList["UV_W"];
			int uvH = (int)uvList["UV_H"];
			string imgType = (string)uvList["image_type"];		
			// With image_type "png" this loads "image/abc/image.png" cropped to the UV rectangle,
			// through the (string, Rect) overload.
			return loadSimpleSpriteDownload(path + "." + imgType , new Rect( uvX, uvY, uvW, uvH) );
        } else {
			// Fallback order is .png first, then .jpg; null is returned when neither loads.
			Texture tex = AL_AdventureResourceLoadManager.loadTexture(fullsizeTexPath);
			if (tex == null) {
				tex = AL_AdventureResourceLoadManager.loadTexture(halfsizeTexPath);
			}
			if (tex == null) {
				return null;
			}
			// The rectangle (0, 0, width, height) makes the sprite cover the whole texture.
			return AL_RoomManager.loadSimpleSprite(tex, new Rect(0f, 0f, tex.width, tex.height));
		}
	}
	public static GameObject loadSimpleSpriteDownload( string key )
	{
		// Key "abc" becomes the path "image/abc/image".
		return loadSimpleSpriteDownloadPath("image/"+key+"/image");
	}
	public static GameObject loadSimpleSpriteDownloadPath( string filePath )
    {
        string path = filePath;
		string struPath = path + ".json";
		string fullsizeTexPath = path + ".png";
		string halfsizeTexPath = path + ".jpg";

        // Here existence is tested with AL_FileManager.Exists before loading, rather than by
        // checking the loaded table for null.
        bool isFileExist = AL_FileManager.Exists(struPath);
		//------------------------
		//登録Sprite
		//------------------------
		if(isFileExist){
			
			Hashtable uvList = AL_AdventureResourceLoadManager.loadHashtable(struPath);
			int uvX = (int)uvList["UV_X"];
			int uvY = (int)uvList["UV_Y"];
			int uvW = (int)uvList["UV_W"];
			int uvH = (int)uvList["UV_H"];
			string imgType = (string)uvList["image_type"];		
			return loadSimpleSpriteDownload(path + "." + imgType , new Rect( uvX, uvY, uvW, uvH) );
		}else{

            Texture tex = null;
            bool isFullsizeTexFileExist = AL_FileManager.Exists(fullsizeTexPath);
            if (isFullsizeTexFileExist)
            {
                tex = AL_AdventureResourceLoadManager.loadTexture(fullsizeTexPath);
            }else{
                // The .jpg is loaded without its own existence check; a null result falls through
                // to the null return below.
                tex = AL_AdventureResourceLoadManager.loadTexture(halfsizeTexPath);
            }
			if(tex == null){
				return null;
			}

			return AL_RoomManager.loadSimpleSprite(tex,new Rect(0f, 0f, tex.width, tex.height) );
		}
		
	}

    public static Texture loadSimpleTextureDownloadPath(string filePath)
    {
		// Defaults cacheFlg to false.
		return loadSimpleTextureDownloadPath(filePath, false);
    }
    public static Texture loadSimpleTextureDownloadPath(string filePath, bool cacheFlg)
    {
		string path = filePath;
		string struPath = path + ".json";
		string fullsizeTexPath = path + ".png";
		string halfsizeTexPath = path + ".jpg";

        bool isFileExist = AL_FileManager.Exists(struPath);
		//------------------------
		//登録Sprite
		//------------------------
		if(isFileExist){
			
			// Only image_type is read, so the whole texture is returned uncropped; the crop is
			// fetched separately with loadSimpleUvDownloadPath.
			Hashtable uvList = AL_AdventureResourceLoadManager.loadHashtable(struPath);
			string imgType = (string)uvList["image_type"];		
            return AL_AdventureResourceLoadManager.loadTexture(path + "." + imgType, cacheFlg);
		}else{
            bool isFullsizeTexFileExist = AL_FileManager.Exists(fullsizeTexPath);
            Texture tex = null;
            if (isFullsizeTexFileExist)
            {
                tex = AL_AdventureResourceLoadManager.loadTexture(fullsizeTexPath,cacheFlg);
            }
            else
            {
                tex = AL_AdventureResourceLoadManager.loadTexture(halfsizeTexPath,cacheFlg);
            }
			if(tex == null){
				// Unlike the sprite variants, a failed texture load here is logged as an error.
				GlobalDebugLog.Instance.error("Data Load Error : " + filePath );
				return null;
			}

			return tex;
		}
    }

    public static Rect loadSimpleUvDownloadPath(string filePath)
    {
        string struPath = filePath + ".json";
        Hashtable uvList = AL_AdventureResourceLoadManager.loadHashtable(struPath);
		if(uvList == null){
			// The rectangle (-1, -1, -1, -1) is the result when there is no JSON table; callers
			// test for it before using the UVs.
			return new Rect(-1f,-1f,-1f,-1f);
		}
        int uvX = (int)uvList["UV_X"];
        int uvY = (int)uvList["UV_Y"];
        int uvW = (int)uvList["UV_W"];
        int uvH = (int)uvList["UV_H"];
        return new Rect(uvX, uvY, uvW, uvH);    
    }
    public static GameObject loadSimpleSpriteDownload(string texPath, Rect rect)
    {
        // A null texture is passed on to loadSimpleSprite unchanged.
        Texture tex = AL_AdventureResourceLoadManager.loadTexture(texPath);

        return loadSimpleSprite(tex, rect);
    }
    //------------------------
    //単体Sprite生成
    //------------------------
    public static GameObject loadSimpleSprite( string texPath, Rect rect){
		
		// Resources.Load returns null for a missing asset, which the cast lets through; an asset
		// of another type makes the cast throw.
		Texture tex = (Texture)Resources.Load( texPath );
		if(tex == null){
			Debug.Log("*** Texture Load Error!! : "+texPath );
			return null;
		}

		return loadSimpleSprite(tex,rect);
	}
	
	public static GameObject loadSimpleSprite( Texture tex, Rect rect){
		
		Material material;
		material = new Material(Shader.Find("AL_Base"));
		material.SetTexture( "_MainTex", tex );
		
		// Each call builds a new atlas GameObject named "atlasObject" plus a separate sprite
		// GameObject, and the atlas is not parented to the sprite.
		GameObject atlasGO = createAtlas(tex);
		UIAtlas atlasCompo = atlasGO.GetComponent<UIAtlas>();
	 
		// The fixed name "AutoCreateSprite" cannot collide, because the atlas was just created and
		// holds no other sprite.
		return loadSimpleSprite(atlasCompo, rect, "AutoCreateSprite");
		
	}
    public static GameObject loadSimpleSlicedSpriteNGUI(UIAtlas atlasCompo, Rect rect, Rect inner, string spriteName)
    {
        GameObject obj = new GameObject();
        // The outer rect is the sprite's area in the texture and the inner rect marks the border
        // for slicing.
        atlasCompo.addSprite(spriteName, rect, inner);
        //UI_Sprite
        UISlicedSprite uiSlicedSprite = obj.AddComponent<UISlicedSprite>();
        uiSlicedSprite.atlas = atlasCompo;
        uiSlicedSprite.spriteName = spriteName;
        return obj;
    }
    public static GameObject loadSimpleSpriteNGUI(UIAtlas atlasCompo, Rect rect, string spriteName)
    {
        GameObject obj = new GameObject();
        // Registers the rectangle in the atlas under spriteName so that the UISprite below can
        // find it by that name.
        atlasCompo.addSprite(spriteName, new Rect(rect.x, rect.y, rect.width, rect.height));
        //UI_Sprite
        UISprite uiSprite = obj.AddComponent<UISprite>();
        uiSprite.atlas = atlasCompo;
        uiSprite.spriteName = spriteName;

        return obj;
    }
    public static GameObject loadSimpleSprite(UIAtlas atlasCompo, Rect rect, string spriteName)
    {
        //アトラスにスプライトを追加
        GameObject obj = new GameObject();
        atlasCompo.addSprite(spriteName, new Rect(rect.x, rect.y, rect.width, rect.height));
        //UI_Sprite
        AL_UISprite uiSprite = obj.AddComponent<AL_UISprite>();
        uiSprite.atlas = atlasCompo;
        uiSprite.spriteName = spriteName;
        // init runs only after atlas and spriteName are assigned.
        uiSprite.init();

        return obj;
    }
	//------------------------
	//Atlas生成
	//------------------------
	public static GameObject createAtlas(string texPath){
		Texture tex = loadTexture(texPath);
		return createAtlas(tex);
	}
	//------------------------
	//Atlas生成
	//------------------------
	public static GameObject createAtlas(Texture tex){
		
		Material material;
		// Shader.Find looks up by name and returns null if the "AL_Base" shader is not included in
		// the build.
		material = new Material(Shader.Find("AL_Base"));
		material.SetTexture( "_MainTex", tex );
	
		GameObject root = new GameObject();
		root.name = "atlasObject";
		// The atlas lives on a new root-level GameObject; the caller owns it and must destroy it.
		UIAtlas atlasCompo = root.AddComponent<UIAtlas>();
		atlasCompo.spriteMaterial = material;
		
		return root;
	}
	
	//************************************
	// 任意のパスから、実パスに変換する。
	// E.g "share.9.snapshot" -> "XXX/share/9/snapshot/"
	//************************************
	public static string createPathFromKey(string key)
	{
		string r1path = changePath(key);
		string r2path = addRootPath(r1path);
		return r2path;
	}
	private static string changePath(string path)
	{
		return path.Replace(".", "/");
	}
	private static string addRootPath(string path)
	{
		return "XXX/" + path + "/";
	}
	
	//************************************
	// RoomManager アトラス拡張
	//************************************
	//------------------------
	//ボタン作成 通常ボタン
	//------------------------
	public static GameObject createButton(UIAtlas atlas, Rect offUV, Rect onUV, Rect nonUV, GameObject callBackObj, string callbackMethod){
		
		// Only atlas.texture is reused: a new atlas and material are built for the button, and the
		// extra "buttonSpriteNO" rectangle is appended to it.
		GameObject root = createButton( atlas.texture, offUV, onUV, callBackObj, callbackMethod );
		
		UIAtlas.Sprite spr = null;
		spr = spriteButoon(nonUV, "buttonSpriteNO");
		
		// GetComponentInChildren returns the first UIAtlas on the button or its descendants, such
		// as the ButtonAtlas child that the five-argument createButton adds.
		UIAtlas atlasAdd = root.GetComponentInChildren<UIAtlas>();
		atlasAdd.spriteList.Add(spr);
		
		return root;
	}
	public static GameObject createButton(Texture tex, Rect offUV, Rect onUV, Rect nonUV, GameObject callBackObj, string callbackMethod){

		GameObject root = createButton( tex, offUV, onUV, callBackObj, callbackMethod );
		
		UIAtlas.Sprite spr = null;
		spr = spriteButoon(nonUV, "buttonSpriteNO");

		UIAtlas atlasAdd = root.GetComponentInChildren<UIAtlas>();
		atlasAdd.spriteList.Add(spr);
		
		return root;
	}
	public static GameObject createButton(Texture tex, Rect offUV, Rect onUV, GameObject callBackObj, string callbackMethod){
		
		// The prefab must carry UIButtonMessage, AL_UIImageButton, a BoxCollider and a child named
		// "Background" with a UISlicedSprite; each is fetched with GetComponent or FindChild
		// below.
		GameObject obj=(GameObject)Instantiate( Resources.Load("Prefabs/buttonMain"), new Vector3(0.0f, 0.0f), Quaternion.identity );
		if(obj == null){
			Debug.Log("Prefab Null!!!!!!!!");
		}

		UIButtonMessage btnMessage = obj.GetComponent<UIButtonMessage>();
		btnMessage.target = callBackObj;
		// Clicks are sent as a message to callBackObj's method, and AL_UIImageButton also receives
		// the method name as its callback.
		btnMessage.functionName = callbackMethod;
		//戻り値あり
		AL_UIImageButton alImgBtn = obj.GetComponent<AL_UIImageButton>();
		alImgBtn.callback = callbackMethod;
		
		GameObject bgObj = obj.transform.FindChild("Background").gameObject;
		// The background widget is sized through localScale to the off rectangle's width and
		// height, in pixels.
		bgObj.transform.localScale = new Vector3(offUV.width,offUV.height);
		UISlicedSprite uiSlicedSprite = bgObj.GetComponent<UISlicedSprite>();
		// With a TopLeft pivot the sprite extends right and down from the origin; the collider set
		// below covers that same area.
		uiSlicedSprite.pivot = UIWidget.Pivot.TopLeft;
		
		//アトラス作成
		UIAtlas atlasCompo = null;
		Material material;
		material = new Material(Shader.Find("AL_Base"));
		material.SetTexture( "_MainTex", tex );
		//GameObj
		GameObject root = new GameObject();
		root.name = "ButtonAtlas";
		atlasCompo = root.AddComponent<UIAtlas>();
		atlasCompo.spriteMaterial = material;
		// The atlas object is parented to the button, so it goes away when the button is
		// destroyed.
		root.transform.parent =obj.transform;

		//サーフェイス追加		
		UIAtlas.Sprite sprOFF = spriteButoon( offUV, "buttonSpriteOFF" );
		UIAtlas.Sprite sprON = spriteButoon( onUV, "buttonSpriteON" );
		atlasCompo.spriteList.Add(sprON);
		atlasCompo.spriteList.Add(sprOFF);
		//スプライト指定
		uiSlicedSprite.atlas = atlasCompo;
		uiSlicedSprite.spriteName = "buttonSpriteOFF";
		alImgBtn.normalSprite = "buttonSpriteOFF";
		// Hovering shows the off image; only pressing switches to the on rectangle.
		alImgBtn.hoverSprite = "buttonSpriteOFF";
		alImgBtn.pressedSprite = "buttonSpriteON";

		//サイズ設定
		BoxCollider collider = obj.GetComponent<BoxCollider>();
		collider.size = new Vector3( offUV.width, offUV.height, 1 );
		// Example: an off rectangle of 200x80 gives a collider of size (200, 80, 1) centred at
		// (100, -40), matching the TopLeft-pivoted background.
		collider.center = new Vector3( offUV.width/2f, -(offUV.height/2f) );
		
		return obj;
	}
	//------------------------
	//チェックボックス
	//------------------------
	public static GameObject createCheckBox(Texture tex, Rect offUV, Rect onUV, GameObject callBackObj, string callbackMethod){
		
		// The checkbox prefab needs AL_UICheckbox, UIButtonMessage, a BoxCollider and a
		// "Background" child with a UISlicedSprite.
		GameObject obj=(GameObject)Instantiate( Resources.Load("Prefabs/checkboxMain"), new Vector3(0.0f, 0.0f), Quaternion.identity );
		if(obj == null){
			Debug.Log("Prefab Null!!!!!!!!");
		}
		
		AL_UICheckbox btnMessage = obj.GetComponent<AL_UICheckbox>();
		btnMessage.obj = callBackObj;
		btnMessage.callback = callbackMethod;
		
		UIButtonMessage uibm_child = obj.GetComponent<UIButtonMessage>();
		// Clicks are routed to the checkbox object's own "checkbox_push" method; callBackObj and
		// callbackMethod are stored on AL_UICheckbox instead of on the message.
		uibm_child.target = obj;
		uibm_child.functionName = "checkbox_push";
		btnMessage.callback = callbackMethod;
		
		
		GameObject bgObj = obj.transform.FindChild("Background").gameObject;
		bgObj.transform.localScale = new Vector3(offUV.width,offUV.height);

		UISlicedSprite uiSlicedSprite = bgObj.GetComponent<UISlicedSprite>();
		uiSlicedSprite.pivot = UIWidget.Pivot.TopLeft;
		
		//アトラス作成
		UIAtlas atlasCompo = null;
		Material material;
		material = new Material(Shader.Find("AL_Base"));
		material.SetTexture( "_MainTex", tex );
		//GameObj
		GameObject root = new GameObject();
		root.name = "ButtonAtlas";
		atlasCompo = root.AddComponent<UIAtlas>();
		atlasCompo.spriteMaterial = material;
		root.transform.parent =obj.transform;
		
		//サーフェイス追加		
		UIAtlas.Sprite sprOFF = spriteButoon( offUV, "buttonSpriteOFF" );
		UIAtlas.Sprite sprON = spriteButoon( onUV, "buttonSpriteON" );

		atlasCompo.spriteList.Add(sprON);
		atlasCompo.spriteList.Add(sprOFF);

		//スプライト指定
		uiSlicedSprite.atlas = atlasCompo;
		uiSlicedSprite.spriteName = "buttonSpriteOFF";

		btnMessage.normalSprite = "buttonSpriteOFF";
		btnMessage.hoverSprite = "buttonSpriteOFF";
		btnMessage.pressedSprite = "buttonSpriteOFF";
		
		//サイズ設定
		BoxCollider collider = obj.GetComponent<BoxCollider>();
		collider.size = new Vector3( offUV.width, offUV.height, 1 );
		collider.center = new Vector3( offUV.width/2f, -(offUV.height/2f) );
		
		return obj;
	}
	
	//------------------------
	//ボタンスプライト作成
	//------------------------
	private static UIAtlas.Sprite spriteButoon(Rect rect, string name ){
		// Setting inner equal to outer leaves no slicing border, so the sprite stretches as a
		// whole.
		UIAtlas.Sprite buttonSprite = new UIAtlas.Sprite();
		buttonSprite.name = name;
		buttonSprite.outer = new Rect(rect.x, rect.y, rect.width, rect.height);
		buttonSprite.inner = buttonSprite.outer ;
		return buttonSprite;
	}
	
	//テクスチャパスから直接ボタンを作成する
	public static GameObject createButton(string texPath, Rect onUV, Rect offUV, GameObject callBackObj, string callbackMethod){
		Texture tex = loadTexture(texPath);
		return createButton( tex, onUV, offUV, callBackObj, callbackMethod );
	}
	
	public static GameObject addImageButtonComponentInChild(UISprite targetSprite, GameObject messageTargetObj, string functionName, string normalSprite, string pressedSprite)
	{
		// The shorter overloads pass null for the missing state names, and the full overload
		// replaces each null with normalSprite.
		return addImageButtonComponentInChild(targetSprite, messageTargetObj, functionName, normalSprite, null, pressedSprite);
	}
	public static GameObject addImageButtonComponentInChild(UISprite targetSprite, GameObject messageTargetObj, string functionName, string normalSprite, string hoverSprite, string pressedSprite)
	{
		return addImageButtonComponentInChild(targetSprite, messageTargetObj, functionName, normalSprite, hoverSprite, pressedSprite, null);
	}
	public static GameObject addImageButtonComponentInChild(UISprite targetSprite, GameObject messageTargetObj, string functionName, string normalSprite, string hoverSprite, string pressedSprite, string disableSprite)
	{
		if(targetSprite == null){
			Debug.LogWarning("targetSprite is NULL");
			return null;
		}
		
		GameObject btnObj = new GameObject("button");
		// The button object sits at the sprite's origin with unit scale, so it inherits the
		// sprite's scale. Example: a sprite scaled (120, 40) with a TopLeft pivot makes the unit
		// collider centred at (0.5, -0.5) span 0..120 across and 0..-40 down.
		btnObj.transform.parent = targetSprite.gameObject.transform;
		btnObj.transform.localPosition = Vector3.zero;
		btnObj.transform.localScale = new Vector3(1,1,1);
		
		BoxCollider collider = btnObj.AddComponent<BoxCollider>();
		// isTrigger makes the collider detect touches without taking part in physics collisions.
		collider.isTrigger = true;
		collider.center = new Vector3(  0.5f, -0.5f, 0);
		collider.size = new Vector3(1,1,1);
		
		UIButtonMessage uibm = btnObj.AddComponent<UIButtonMessage>();
		uibm.target = messageTargetObj;
		uibm.functionName = functionName;
		// The message is sent on click, not on press or release.
		uibm.trigger = UIButtonMessage.Trigger.OnClick;
		
		UIImageButton imageBtn = btnObj.AddComponent<UIImageButton>();
		imageBtn.target = targetSprite;
		imageBtn.normalSprite = normalSprite;
		imageBtn.hoverSprite = hoverSprite != null ? hoverSprite : normalSprite;
		imageBtn.pressedSprite = pressedSprite != null ? pressedSprite : normalSprite;
		imageBtn.disableSprite = disableSprite != null ? disableSprite : normalSprite;
		
		return btnObj;
	}
	public static GameObject addButtonComponentInChild(GameObject obj, GameObject messageTargetObj, string functionName)
	{
		// Same child-collider setup as above, but without image swapping, so it works for any
		// GameObject whose scale matches its visible size.
		GameObject btnObj = new GameObject("button");
		btnObj.transform.parent = obj.transform;
		btnObj.transform.localPosition = Vector3.zero;
		btnObj.transform.localScale = new Vector3(1,1,1);
		
		BoxCollider collider = btnObj.AddComponent<BoxCollider>();
		collider.isTrigger = true;
		collider.center = new Vector3(  0.5f, -0.5f, 0);
		collider.size = new Vector3(1,1,1);
		
		UIButtonMessage uibm = btnObj.AddComponent<UIButtonMessage>();
		uibm.target = messageTargetObj;
		uibm.functionName = functionName;
		uibm.trigger = UIButtonMessage.Trigger.OnClick;
		
		return btnObj;
	}


	//------------------------
	// SpriteAnime生成
	//------------------------
	public static GameObject loadSpriteAnime(string jsonFileName) {
		// jsonファイルを読み込む.
		string fileStr = jsonFileName + ".json";
		// The JSON is read from Resources as "<name>.json", and the texture is then looked up in
		// the same directory.
		TextAsset json = Resources.Load(fileStr, typeof(TextAsset)) as TextAsset;
		string directory = string.Empty;
		int idx = jsonFileName.LastIndexOf("/");
		if(idx != -1) {
			// Example: "anim/fx/spark" gives directory "anim/fx", and the texture is loaded from
			// "anim/fx/" plus fileName; with no slash, fileName is loaded from the Resources root.
			directory = jsonFileName.Substring(0, idx);
		}
		
		Hashtable data = AL_jsonmap.getData(json.text);
		if(data == null) {
			return null;
		}

		// This uses the one-argument AL_SpriteAnimeData constructor, unlike the Hashtable
		// overloads, which pass "UvSimple".
		AL_SpriteAnimeData spriteAnmData = new AL_SpriteAnimeData(data);
		// An UNKNOWN type or zero frames ends the load with null before any texture is touched.
		if(spriteAnmData.type == AL_SpriteAnimeData.TYPE.UNKNOWN) {
			Debug.LogWarning("unknown sprite anime type.");
			return null;
		}

		if(spriteAnmData.imageCount == 0) {
			Debug.LogWarning("sprite imageCount=0.");
			return null;
		}

		Debug.Log("DataNone Texture Load!!");
		Texture tex = null;
		if(directory == string.Empty) {
			tex = (Texture)Resources.Load("" + spriteAnmData.fileName);
		} else {
			tex = (Texture)Resources.Load(directory + "/" + spriteAnmData.fileName);
		}
		if(tex == null){
			Debug.Log("*** Texture Load Error!! : " + spriteAnmData.fileName );
			return null;
		}

		return loadSpriteAnime(tex, spriteAnmData, true);
	}

	//テクスチャからanimeを生成
	public static GameObject loadSpriteAnime(Texture texture, string jsonFileName) {
		return loadSpriteAnime(texture, jsonFileName, true);
	}
	public static GameObject loadSpriteAnime(Texture texture, string jsonFileName, bool loop) {
		if(texture == null) {
			Debug.LogWarning("loadSpriteAnime faild. texture is null");
			return null;
		}
		string fileStr = jsonFileName + ".json";
		TextAsset json = Resources.Load(fileStr, typeof(TextAsset)) as TextAsset;
		Hashtable jsonData = AL_jsonmap.getData(json.text);

		return loadSpriteAnime(texture, jsonData, loop);
	}
	public static GameObject loadSpriteAnime(Texture texture, Hashtable json) {
		return loadSpriteAnime(texture, json, true);
	}
	public static GameObject loadSpriteAnime(Texture texture, Hashtable json, bool loop) {
		// Frame layout comes from the table under the "UvSimple" variant of AL_SpriteAnimeData.
		AL_SpriteAnimeData spriteAnmData = new AL_SpriteAnimeData(json, "UvSimple");

		return loadSpriteAnime(texture, spriteAnmData, loop);
	}
	static GameObject loadSpriteAnime(Texture texture, AL_SpriteAnimeData spriteAnmData, bool loop) {
		// １行のスプライト数を算出する.

		if(spriteAnmData.imageCount == 0) {
			Debug.LogWarning("sprite imageCount=0.");
			return null;
		}

		int lineUVCount = 0;
		if(spriteAnmData.uvSize.x != 0f) {
			// The result is the number of frames per texture row, rounded down; example: a
			// 512-wide texture with 128-wide frames gives 4. A frame wider than the texture gives
			// 0, and null is returned.
			lineUVCount = (int)(texture.width / spriteAnmData.uvSize.x);
		}
		if(lineUVCount == 0) {
			return null;
		}


		//アニメゲームオブジェクト作成
		GameObject animeObj = new GameObject();
		animeObj.name = "spriteAnimeObj";

		Material material;
		material = new Material(Shader.Find("AL_Base"));
		material.SetTexture( "_MainTex", texture );

		UIAtlas atlasCompo = null;
		
		AL_AdventureObj aao = animeObj.AddComponent<AL_AdventureObj>();
		// The atlas shares the animation object, so both are destroyed together; HideInInspector
		// only hides the component in the editor.
		atlasCompo = animeObj.AddComponent<UIAtlas>();
		atlasCompo.hideFlags = HideFlags.HideInInspector;
		atlasCompo.spriteMaterial = material;
		aao.atlas = atlasCompo;

		//アニメ実行クラスのアタッチ
		AL_UISpriteAnime arAnime = animeObj.AddComponent<AL_UISpriteAnime>();

		//サーフェイス追加		
		aao.spriteName = setSpriteAnimeAtlas(lineUVCount, spriteAnmData, atlasCompo, texture);
		aao.init();
		arAnime.load(aao, spriteAnmData, loop);

		return animeObj;
	}

	private static string setSpriteAnimeAtlas(int lineUVCount, AL_SpriteAnimeData spriteAnmData, UIAtlas atlas, Texture texture) {
		string firstSpriteName = string.Empty;
		
		for(int i = 0; i < spriteAnmData.imageCount; i++) {
			// Frame i sits in column i % lineUVCount and row i / lineUVCount, offset by startUV.
			// Example: 4 per row, 128x128 frames, start (0, 0): i = 5 gives u = 128 and v = 128.
			float curU = (i % lineUVCount) * spriteAnmData.uvSize.x + spriteAnmData.startUV.x;
			float curV = (i / lineUVCount) * spriteAnmData.uvSize.y + spriteAnmData.startUV.y;

			// Frames whose row starts past the texture height stop the loop, so the atlas can hold
			// fewer than imageCount sprites; a row starting exactly at the height is still added.
			if(curV > texture.height) {
				break;
			}
			
			UIAtlas.Sprite oSprite = new UIAtlas.Sprite();
			// Names are zero-padded to two digits, as in "sprite:05"; from 100 on they grow to
			// three digits, as in "sprite:100".
			oSprite.name = System.String.Format("sprite:{0:00}", i);
			oSprite.outer = new Rect(curU, curV, spriteAnmData.uvSize.x, spriteAnmData.uvSize.y);
			atlas.spriteList.Add(oSprite);
			if(i == 0) {
				firstSpriteName = oSprite.name;
			}
		}

		// Stays empty if the first frame's row already starts past the texture height.
		return firstSpriteName;
	}

	// スライダー
	public static GameObject createSlider(UIAtlas atlasCompo, Rect frontUV, Rect frontInnerUV, Rect backUV, Rect thumbUV, string nameStr, GameObject eventReceiverObj, string eventReceiverMethod){

		// スライダーの各スプライトをここで生成しておく
		GameObject frontObj = loadSimpleSlicedSpriteNGUI(atlasCompo, frontUV, frontInnerUV, nameStr+"_front");
		frontObj.name = nameStr+"_front";
		frontObj.GetComponent<UISprite>().pivot = UIWidget.Pivot.Left;
		// Depths 0 (back), 1 (front) and 2 (thumb) fix the drawing order, with the thumb on top.
		frontObj.GetComponent<UISprite>().depth = 1;
		GameObject backObj = loadSimpleSlicedSpriteNGUI(atlasCompo, backUV, new Rect(0,0,0,0), nameStr+"_back");
		backObj.name = nameStr+"_back";
		backObj.GetComponent<UISprite>().pivot = UIWidget.Pivot.Left;
		backObj.GetComponent<UISprite>().depth = 0;
		GameObject thumbObj = loadSimpleSlicedSpriteNGUI(atlasCompo, thumbUV, new Rect(0,0,0,0), nameStr+"_Thumb");
		thumbObj.name = nameStr+"_Thumb";
		thumbObj.GetComponent<UISprite>().depth = 2;
		BoxCollider thumbCollider = thumbObj.AddComponent<BoxCollider>();
		thumbCollider.isTrigger = true;

		// スライダー本体
		GameObject slider = new GameObject(nameStr);
		BoxCollider collider = slider.AddComponent<BoxCollider>();
		collider.size = new Vector3( backUV.width, backUV.height );
		// With Left-pivoted parts the bar runs right from the origin, vertically centred. Example:
		// a 300x20 back gives a collider centred at (150, 0).
		collider.center = new Vector3( backUV.width/2f, 0 );

		UISlider ngSlidar = slider.AddComponent<UISlider>();
		
		// フォアグランド(可動部分)を指定
		frontObj.transform.parent = slider.transform;
		// The foreground starts at the back's full size.
		frontObj.transform.localScale = new Vector3(backUV.width, backUV.height);
		
		// 背景部分を指定
		backObj.transform.parent = slider.transform;
		backObj.transform.localScale = new Vector3(backUV.width, backUV.height);
		
		// つまみ部分を指定
		thumbObj.transform.parent = slider.transform;
		thumbObj.transform.localScale = new Vector3(thumbUV.width, thumbUV.height);
		
		// 各スプライトをUISliderに登録
		ngSlidar.foreground = frontObj.transform;
		// Only the foreground and thumb are handed to UISlider; the back stays a plain child for
		// display.
		ngSlidar.thumb = thumbObj.transform;
		
		// 変更通知メソッドを登録
		ngSlidar.eventReceiver = eventReceiverObj;
		ngSlidar.functionName = eventReceiverMethod;
		
		return slider;
	}

	// スイッチ
	public static GameObject createSwitch(Texture tex, Rect baseUV, Rect maskUV, Rect cursorUV, float moveOffset){
		
		GameObject switchObj = new GameObject("Switch");
		AL_Switch alswitch = switchObj.AddComponent<AL_Switch>();
		// All building of the switch is done by AL_Switch.init from the texture, the three
		// rectangles and the move offset.
		alswitch.init(tex, baseUV, maskUV, cursorUV, moveOffset);
		
		return switchObj;
	}
	
	// User Textureを開放
	public void releaseAtlas(string filePath) {
		// The entry is looked up and removed by the same path key; Hashtable.Remove does nothing
		// for a key that is absent.
		UIAtlas obj = (UIAtlas)atlasTable[filePath];
		Destroy(obj);
		atlasTable.Remove(filePath);
	}
	
	public void releaseTexture(string filePath) {
		Texture obj = (Texture)atlasTable[filePath];
		Destroy(obj);
		textureTable.Remove(filePath);
	}
	
	void Start () {
	}
	
	void Update () {
	}
}
