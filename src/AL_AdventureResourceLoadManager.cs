/*
 * Loads textures, JSON and binary data for adventure scenes and turns them into displayable
 * GameObjects. Each sprite loader makes an AL_Base material for the texture and puts it on a child
 * UIAtlas object. It adds one rectangle per frame to that atlas and points an adventure component
 * on the root at it. Paths are built by createPath as "<package type>/<key>". Loads go through
 * Resources when the static isLocal is set, otherwise through AL_FileManager, with an optional
 * static texture cache. Live2D loading fills a model wrapper that draws into a Texture2D, and an
 * atlas then displays that same texture. Scenario-select save files are also packed to and from
 * one comma-separated string.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;


//-----アドベンチャー用リソースロードマネージャ-----
public class AL_AdventureResourceLoadManager : MonoBehaviour {

    public const string L2D_MODEL_OBJECT_NAME   = "Live2DModelObject";
    public const string L2D_ATLUS_OBJECT_NAME   = "live2DAtlasGameObject";
    public const string ATLUS_OBJECT_NAME       = "AtlasObject";
    public const string CAPTURE_OBJECT_NAME     = "CaptureObject";
    public const string CHARA_BODY_OBJECT_NAME  = "chara_Body";
    /// <summary>
    /// Used as the square render texture size for Live2D and as the upper limit in padToPowerOfTwo.
    /// </summary>
    public const int DEFAULT_RENDER_SIZE        = 2048;

    AL_Layer             m_textLayer;
    int                  m_buttonIndex = -1;
    /// <summary>
    /// Emptied by deleteButton, which destroys each object held here.
    /// </summary>
    List<GameObject>     m_buttonAtlasObjList = new List<GameObject>();

    /// <summary>
    /// Shared across all instances and both static and instance loaders. Each created sprite is
    /// named "sprite" plus this value, and the counter goes up after use, so calls produce
    /// "sprite0", "sprite1" and so on.
    /// </summary>
    static int  m_spriteIndex = 0;
    /// <summary>
    /// When true, JSON and textures come from Resources.Load instead of AL_FileManager, and the
    /// texture cache is bypassed.
    /// </summary>
    static bool isLocal = false;
    /// <summary>
    /// Keyed by path string. loadTexture fills it when cacheFlg is true, loadTexture and
    /// loadTexture2D read it, and releaseCache empties it. Being static, it outlives any single
    /// manager instance.
    /// </summary>
    static System.Collections.Hashtable  m_textureCacheTable = new System.Collections.Hashtable();

    private const string SCENARIO_SELECT_SAVE_DATA_DIR_NAME = "scenarioSelectSaveData";
    private const string SCENARIO_VARIABLE_DATA_DIR_NAME    = "scenarioVariableSaveData";

    void Awake()
    {
        m_textLayer = AL_LayerManager.create("TextLayer");
    }

    //-------マテリアル、テクスチャロード------
    public static Material loadMaterial(string texPath)
    {
        // Makes an instantiated copy of the Resources texture and binds it to a new AL_Base
        // material under _MainTex.
        Texture tex = (Texture)Instantiate(Resources.Load(texPath), new Vector3(0, 0, 0), Quaternion.identity);
        if(tex == null){
            Debug.LogWarning("Texture Load Error File Not Found !");
            return null;
        }

        Material mat = new Material(Shader.Find("AL_Base"));
        mat.SetTexture("_MainTex", tex);
      
        return mat;
    }


    //-------画像差し替え-------
    public void changeSpriteChara(GameObject obj, Texture tex , Rect uv)
    {
        // Gives an existing character a new image. A fresh material and a one-sprite atlas are
        // made as a child of obj, and the character's atlas and sprite name are pointed at them.
        AL_AdventureCharacter charaObj = obj.GetComponent<AL_AdventureCharacter>();
        Material mat;
        mat = new Material(Shader.Find("AL_Base"));
        mat.SetTexture("_MainTex", tex);
        GameObject atlasObj = new GameObject();
        atlasObj.name = ATLUS_OBJECT_NAME;
        UIAtlas atlas = atlasObj.AddComponent<UIAtlas>();
        atlas.spriteMaterial = mat;
        atlasObj.transform.parent = obj.transform;

        UIAtlas.Sprite sprite = new UIAtlas.Sprite();
        sprite.name = "sprite" + m_spriteIndex;
        sprite.outer = new Rect(uv.x   , uv.y, uv.width , uv.height);
        atlas.spriteList.Add(sprite);
        charaObj.atlas = null; 
        charaObj.atlas = atlas;
        charaObj.spriteName = "sprite" + m_spriteIndex;
        // The counter is bumped only after both the atlas sprite and spriteName used it, so the
        // two names match.
        m_spriteIndex ++;
    }
    
    //bodyだけの画像
    public GameObject loadSpriteChara(Texture tex, Rect uv)
    {
        // Same atlas construction as changeSpriteChara, but on a new "CharaBase" root carrying an
        // AL_AdventureCharacter.
        GameObject obj = new GameObject("CharaBase");
        Material mat;
        mat = new Material(Shader.Find("AL_Base"));
        mat.SetTexture("_MainTex", tex);
        GameObject atlasObj = new GameObject();
        atlasObj.name = ATLUS_OBJECT_NAME;
        UIAtlas atlas = atlasObj.AddComponent<UIAtlas>();
        atlas.spriteMaterial = mat;
        atlasObj.transform.parent = obj.transform;

        UIAtlas.Sprite sprite = new UIAtlas.Sprite();
        sprite.name = "sprite" + m_spriteIndex;
        sprite.outer = new Rect(uv.x   , uv.y, uv.width , uv.height);
        atlas.spriteList.Add(sprite);
        AL_AdventureCharacter charaObj = obj.AddComponent<AL_AdventureCharacter>();
        charaObj.atlas = atlas;
        charaObj.spriteName = "sprite" + m_spriteIndex;
        m_spriteIndex ++;
        return obj;
    }


    //------スプライト読み込み-----------
    public GameObject loadSprite(Texture tex, Rect uv)
    {
        return sLoadSprite(tex , uv);
    }

    public static GameObject sLoadSprite(Texture tex, Rect uv)
    {
        // Core sprite builder used by the other loaders. uv is in texture pixels, as callers pass
        // (0, 0, width, height) for the whole image. The atlas child is named after the texture,
        // and AL_AdventureObj shows the single sprite.
        GameObject obj = new GameObject();
        Material mat;
        mat = new Material(Shader.Find("AL_Base"));
        mat.SetTexture("_MainTex", tex);
        GameObject atlasObj = new GameObject();
        atlasObj.name = tex.name;
        UIAtlas atlas = atlasObj.AddComponent<UIAtlas>();
        atlas.spriteMaterial = mat;
        atlasObj.transform.parent = obj.transform;

        UIAtlas.Sprite sprite = new UIAtlas.Sprite();
        sprite.name = "sprite" + m_spriteIndex;
        sprite.outer = new Rect(uv.x   , uv.y, uv.width , uv.height);
        atlas.spriteList.Add(sprite);
        obj.AddComponent<AL_AdventureObj>();
        AL_AdventureObj advObj = obj.GetComponent<AL_AdventureObj>();
        advObj.atlas = atlas; 
        advObj.spriteName = "sprite" + m_spriteIndex;   
        m_spriteIndex ++;
        tex         = null;
        return obj;
    }

    public GameObject loadSprite(string texPath, Rect uv)
    {
        return sLoadSprite(texPath , uv);

    }

    public static GameObject sLoadSpriteLocal(string texPath, Rect uv)
    {
        Texture tex;
        // Always reads from Resources, whatever isLocal says.
        tex = (Texture)Resources.Load(texPath);
        if(tex==null)
        {
            GlobalDebugLog.Instance.error("Local Texture Load Error : "+texPath);
        }
        return sLoadSprite(tex , uv);
    }

    public static GameObject sLoadSprite(string texPath, Rect uv)
    {
        // Loaded without caching. Naming the texture after its path makes sLoadSprite name the
        // atlas child after the path too.
        Texture tex = loadTexture(texPath);
        if (tex == null) {
           return null;
        }
        tex.name = texPath;
        return sLoadSprite(tex , uv);
    }

    // jsonがある場合
    public GameObject loadSprite(string fileName)
    {
            // 拡張子書かない
            string       path;
            // Assets live under image/<fileName>. If image.json exists, its UV_X..UV_H rect and
            // image_type choose the file, so image_type "png" loads image/<fileName>/image.png cut
            // to that rect. Otherwise image.png is preferred, image.jpg is the fallback, and the
            // full texture is shown.
            path = createPath(AL_Global.PackageType.image ,fileName);

            // json チェック
            bool                jsonRsult;
            jsonRsult = AL_FileManager.Exists(path+"/image.json");
            if( jsonRsult )
            {
                System.Collections.Hashtable                json;
                json = loadHashtable( path+"/image.json" );

                int                     iUV_X;
                int                     iUV_Y;
                int                     iUV_W;
                int                     iUV_H;
                // These are unboxing casts, so the table must hold int values or an
                // InvalidCastException is thrown.
                iUV_X = (int)json["UV_X"] ; 
                iUV_Y = (int)json["UV_Y"] ;
                iUV_W = (int)json["UV_W"] ; 
                iUV_H = (int)json["UV_H"] ;
                
                // 拡張子取得
                string fillExt = (string)json["image_type"];                
                // 確張子を判定して
                return loadSprite(path+"/image."+fillExt , new Rect (iUV_X , iUV_Y , iUV_W , iUV_H) );

            }
            else
            {
                // 拡張子も処理
                bool            pngResult;
                // Only the png is checked for existence. The jpg is simply tried, and a failed
                // load is caught by the null test below.
                pngResult = AL_FileManager.Exists(path+"/image.png");
                Texture         tempTexture = null;
                if( pngResult )
                {
                    tempTexture = loadTexture(path + "/image.png" );
                }
                else
                {
                    tempTexture = loadTexture(path + "/image.jpg" );
                }

                if(tempTexture == null){
                    return null;
                }

                // jsonが無いパターンのみ
                return sLoadSprite(tempTexture , new Rect(0 , 0 , tempTexture.width , tempTexture.height));

            }
    }


    //--------テクスチャオブジェクト読み込み---------------
    public static GameObject loadTextureObj(Vector2 size)
    {
        // Pads each side to a power of two before making the capture. Returns null when either
        // side pads to 0, which happens only for sizes above DEFAULT_RENDER_SIZE.
        GameObject captureObj;
        captureObj = new GameObject(CAPTURE_OBJECT_NAME);
        AL_CaptureObj  tempCaptureObj = captureObj.AddComponent<AL_CaptureObj>();

        int   width  = padToPowerOfTwo(Mathf.FloorToInt(size.x));
        int   height = padToPowerOfTwo(Mathf.FloorToInt(size.y));
        
        if(width == 0 || height == 0)
        {
            GlobalDebugLog.Instance.error("Character Create Error Size = 0");
            return null;
        }
        
        tempCaptureObj.create(new Vector2(width , height));
        
        return captureObj;
    }   
  
    static bool isPowerOfTwo(int x) {
        // x & (x - 1) clears the lowest set bit, so the result is zero only when exactly one bit
        // is set. For example, 8 & 7 = 0, but 6 & 5 = 4.
        return x > 0 && (x & (x - 1)) == 0;
    }
  
    /// <summary>
    /// Returns the smallest power of two above x, or 0 once that passes 2048. For example, 300
    /// gives 512, 1500 gives 2048, 2048 is returned as is, and 3000 gives 0. Zero or negative input
    /// gives 1.
    /// </summary>
    private static int padToPowerOfTwo(int x) {
        if( isPowerOfTwo(x) )
        {
            return x;
        }
        int power = 1;

        while(true) {
            if( power > x )
            {
                return power;
            }

            power <<= 1;
            
            if(power > DEFAULT_RENDER_SIZE)
            {
                return 0;
            }
        }

    }

    //------キャラ本体読み込み-----------
    public GameObject loadCharacterBody(string characterID)
    {
        string path;
        // Same lookup as loadSprite(string) but with base_image files under figure/<characterID>.
        // Both branches finish by calling init on the AL_AdventureObj.
        path = createPath(AL_Global.PackageType.figure, characterID);

        // json チェック
        bool                jsonRsult;
        jsonRsult = AL_FileManager.Exists(path+"/base_image.json");
        if( jsonRsult )
        {
            GlobalDebugLog.Instance.error("json ON !!");
            System.Collections.Hashtable                json;
            json = loadHashtable( path+"/base_image.json" );

            int                     iUV_X;
            int                     iUV_Y;
            int                     iUV_W;
            int                     iUV_H;
            iUV_X = (int)json["UV_X"] ; 
            iUV_Y = (int)json["UV_Y"] ;
            iUV_W = (int)json["UV_W"] ; 
            iUV_H = (int)json["UV_H"] ;
            
            // 拡張子取得
            string fillExt = (string)json["image_type"];                
            // 確張子を判定して
            GameObject  gobj;
            // gobj is null if the texture fails to load; like the no-json branch, this then
            // returns null.
            gobj = loadSprite(path+"/base_image."+fillExt , new Rect (iUV_X , iUV_Y , iUV_W , iUV_H) );
            if(gobj == null){
                return null;
            }
                
            AL_AdventureObj             adv_obj;
            adv_obj  = gobj.GetComponent<AL_AdventureObj>();
            adv_obj.init();
            
            return gobj;

        }
        else
        {
            // 拡張子も処理
            bool            pngResult;
            pngResult = AL_FileManager.Exists(path+"/base_image.png");
            Texture         tempTexture = null;
            if( pngResult )
            {
                tempTexture = loadTexture(path + "/base_image.png" );
            }
            else
            {
                tempTexture = loadTexture(path + "/base_image.jpg" );
            }

            if(tempTexture == null){
                return null;
            }
            
            // jsonが無いパターンのみ
            GameObject      loadObj;
            loadObj = sLoadSprite(tempTexture , new Rect(0 , 0 , tempTexture.width , tempTexture.height));
            AL_AdventureObj             adv_obj;
            adv_obj  = loadObj.GetComponent<AL_AdventureObj>();
            adv_obj.init();
            return loadObj;

        }
    }

    //------キャラ本体読み込み-----------
    public static GameObject loadLive2D(string charID)
    {
        // Uses 2048 for both the render texture and the displayed sprite size.
        return loadLive2D(charID , DEFAULT_RENDER_SIZE , DEFAULT_RENDER_SIZE);
    }

    public static GameObject loadLive2D(string charID , int renderSize , int spriteSize)
    {
        string      basePath;
        basePath = createPath(AL_Global.PackageType.live2d_model, charID);
        
        // キャラ用テクスチャ
        Texture2D       chara_tex; 
        // One square ARGB32 texture without mipmaps plays two roles. The model wrapper renders
        // into it, and the atlas made below displays it.
        chara_tex = new Texture2D( renderSize , renderSize ,TextureFormat.ARGB32 , false);        
        GameObject  live2DModelObject;
        
        live2DModelObject= createLive2DObject(basePath , chara_tex);
        
        // Null here means header.json or texture.json could not be loaded.
        if( live2DModelObject == null )
        {
            return null;
        }
        
        // Root of the result. It carries AL_AdventureLive2D, and both the model object and the
        // atlas object are parented to it.
        GameObject       gameDisplyObject = new GameObject();
        AL_AdventureLive2D     adv_obj;
        adv_obj = gameDisplyObject.AddComponent<AL_AdventureLive2D>();
        adv_obj.BasePath = basePath;

        // キャラクターテクスチャ
        adv_obj.TextureData = chara_tex;             
        
        // L2Dコンポーネント
        AL_LAppModelWrapperBase live2DComponent = live2DModelObject.GetComponent<AL_LAppModelWrapperBase>();
        adv_obj.Live2dCompo = live2DComponent;
        
        
        
        // 表示用テクスチャの作成        
        GameObject       UIAtlusObj;
        UIAtlusObj = createLive2DAtlas(chara_tex);   
        UIAtlas      mysprite;
        mysprite = (UIAtlas)UIAtlusObj.GetComponent("UIAtlas");       

        // L2D本体ゲームオブジェクト
        adv_obj.atlas = mysprite;
        // Must equal the sprite name created in createLive2DAtlas, or no sprite would be found.
        adv_obj.spriteName = "Live2DSprite";

        // 親子付け
        live2DModelObject.transform.parent = gameDisplyObject.transform;
        UIAtlusObj.transform.parent = gameDisplyObject.transform;
        
        // イニットとサイズ変更        
        adv_obj.init();
        // renderSize sets the texture's pixel resolution, while spriteSize is the size given to
        // the displayed sprite.
        adv_obj.setSize(spriteSize , spriteSize);
        
        return gameDisplyObject;
    }

    /**
     * @brief lib2dのアトラスを作成する
     * @param (texutre)tex 作成するテクスチャ
     * @return 作成結果を返す
     *
     * @memo  createLiveObjectで作ったテクスチャを表示するためのUIAtlasを作る
     * 設定はdefine済みでかため打ち。
     */
    public static GameObject createLive2DAtlas(Texture2D tex)
    {
        // Builds an atlas whose single sprite "Live2DSprite" spans the whole texture.
        GameObject     UIAtlusObj;
        UIAtlusObj = new GameObject();
        UIAtlusObj.name = L2D_ATLUS_OBJECT_NAME;
        UIAtlusObj.AddComponent("UIAtlas");
        
        UIAtlas mysprite;
        mysprite = (UIAtlas)UIAtlusObj.GetComponent("UIAtlas");
        
        // マテリアルの作成
        Material tempMaterial = null;
        // マテリアル作る、最後の_Texはデフォルトの名前だから触らないこと！
        tempMaterial = (new Material(Shader.Find("AL_Base")));
        tempMaterial.SetTexture("_MainTex" , tex);
        
        
        
        // L2Dのキャラクター部分
        mysprite.spriteMaterial = tempMaterial;           
        UIAtlas.Sprite tempSprite = new UIAtlas.Sprite();
        tempSprite.name = "Live2DSprite";
        tempSprite.outer = new Rect(0 , 0 , tex.width , tex.height);
        mysprite.spriteList.Add(tempSprite);

        return UIAtlusObj;
    }

    /*
     * @brief itemlive2Dオブジェクトを作成する
     * @param (string)basePath 基本パス文字列 char_***の***がつくパス
     * @return 作成したオブジェクトを返す
     */
    public static GameObject createLive2DObject(string basePath , Texture2D tex) 
    {
        
        // JSONからヘッダー情報を取得
        Hashtable       headerJson;
        // header.json supplies the pose key and the default idle motion key. Both are later turned
        // into paths under the live2d_pose and live2d_motion packages.
        headerJson = loadHashtable(basePath + "/header.json");

        // ヘッダーが取れない
        if( headerJson == null )
        {
            return null;
        }
        
        // ポーズとorコンポーネント取得
        string posekey = (string)headerJson["live2d_pose_key"];
        string idleMotionKey = (string)headerJson["default_idle_motion_key"];   
        
        // テクスチャー情報取得     
        Hashtable   textureJson;
        textureJson = loadHashtable( basePath + "/texture.json");
        
        if( textureJson == null )
        {
            return null;
        }
        
        System.Collections.ArrayList        textureList;
        // texture.json must hold a "tex" list of names. Entry i is loaded as <basePath>/<name>.png
        // into texture slot i, so list order is slot order.
        textureList = (System.Collections.ArrayList)textureJson["tex"];        
        int                                 textureCnt;
        textureCnt  = textureList.Count;
        
        // 組み立て開始
        GameObject                  sampleObject;
        sampleObject = new GameObject();
        sampleObject.name = L2D_MODEL_OBJECT_NAME;
        AL_LAppModelWrapperBase     liveWrap;
        liveWrap = sampleObject.AddComponent<AL_LAppModelWrapperBase>();
        liveWrap.renderTargetTexture = tex;
        
        // モデルファイル反映
        liveWrap.modelMocFile = loadByteArray(basePath + "/model.moc");
        
        // テクスチャ反映
        liveWrap.textures = new UnityEngine.Texture2D[textureCnt];
        for(int i = 0 ; i < textureCnt ; i ++)
        {
            liveWrap.textures[i] = loadTexture2D(basePath + "/" + (string)textureList[i] + ".png");    
        }
        
        // モーションロード
        liveWrap.initMotionObj();
        
        // コンポーネント先読み
        string        motionPath;
        motionPath = createPath(AL_Global.PackageType.live2d_motion, idleMotionKey);
        // The same motion.mtn path is used as the idle motion and kept as DefaultMotPath.
        liveWrap.setIdleMotion(motionPath + "/motion.mtn");
        
        // デフォルトパス
        liveWrap.DefaultMotPath = motionPath + "/motion.mtn";
        
        // 物理情報
        char[]        physicsData;
        physicsData = loadCharaArray(basePath + "/physics.json");
        // physics.json is handed over as raw characters, not parsed here.
        liveWrap.setPhysicsData(physicsData);
        

        // ポース情報
        string       posepath;
        posepath = createPath(AL_Global.PackageType.live2d_pose, posekey);
        char[]       poseData;
        poseData = loadCharaArray(posepath + "/pose.json");
        liveWrap.setPoseData(poseData);

        return sampleObject;
    }


    //------スプライトアニメ読み込み------
    public static GameObject loadSpriteAnime(
        System.Collections.Hashtable json , string type , string fileName , AL_Global.PackageType packageType)
    {
        // These overloads differ only in how AL_SpriteAnimeData is built and what they pass on.
        // Missing arguments default to the effect package and looping on, and this overload's
        // cacheFlg flag goes unused here.
        AL_SpriteAnimeData spriteAnmData = new AL_SpriteAnimeData(json , type );
        
        return loadSpriteAnimeMain(spriteAnmData , fileName , packageType , true);
    }
    
    public static GameObject loadSpriteAnime(
        System.Collections.Hashtable json , string type , string fileName , AL_Global.PackageType packageType , bool cacheFlg )
    {
        AL_SpriteAnimeData spriteAnmData = new AL_SpriteAnimeData(json , type );
        
        // Passes loop as true together with the caller's cacheFlg.
        return loadSpriteAnimeMain(spriteAnmData , fileName , packageType , true , cacheFlg);
    }
    
    
    public static GameObject loadSpriteAnime(System.Collections.Hashtable json , string fileName , AL_Global.PackageType type)
    {
        AL_SpriteAnimeData spriteAnmData = new AL_SpriteAnimeData(json);
        
        return loadSpriteAnimeMain(spriteAnmData , fileName , type , true);
    }
    
    
    public static GameObject loadSpriteAnime(System.Collections.Hashtable json , string fileName)
    {
        AL_SpriteAnimeData spriteAnmData = new AL_SpriteAnimeData(json);
        
        return loadSpriteAnimeMain(spriteAnmData , fileName , AL_Global.PackageType.effect , true);
    }
    public static GameObject loadSpriteAnime(System.Collections.Hashtable json , string fileName , bool loop)
    {
        AL_SpriteAnimeData spriteAnmData = new AL_SpriteAnimeData(json);
        
        return loadSpriteAnimeMain(spriteAnmData , fileName , AL_Global.PackageType.effect , loop);
    }
    
    
    private static GameObject loadSpriteAnimeMain(AL_SpriteAnimeData spriteAnmData , string fileName , AL_Global.PackageType type , bool loop) {
        return loadSpriteAnimeMain(spriteAnmData , fileName , type , loop , false);
    }
    
    private static GameObject loadSpriteAnimeMain(AL_SpriteAnimeData spriteAnmData , string fileName , AL_Global.PackageType type , bool loop , bool cacheFlg) {
        // Gives up before creating anything when the data type is unknown or there are no frames.
        if(spriteAnmData.type == AL_SpriteAnimeData.TYPE.UNKNOWN) {
            return null;
        }
        
        if(spriteAnmData.imageCount == 0) {
            return null;
        }
        
        // The GameObject comes from the anime data itself rather than being made here.
        GameObject spriteObj = spriteAnmData.m_obj;
        
        spriteObj.name = "spriteAnimeObj";
        
        // 基本パス
        string basePath = createPath(type , fileName);
        // Loaded from <package>/<fileName>/<data fileName> through AL_RoomManager, with caching
        // decided by cacheFlg.
        Texture texture = AL_RoomManager.loadSimpleTextureDownloadPath( basePath + "/" + spriteAnmData.fileName , cacheFlg );

        if( texture == null ) {
            Debug.Log( "*** Texture Load Error!! : "+ spriteAnmData.fileName );
            return null;
        }
        // Point filtering stops samples at frame edges from being blended with the neighbouring
        // cell.
        texture.filterMode = FilterMode.Point;
        
        Material material;
        material = new Material(Shader.Find("AL_Base"));
        material.SetTexture("_MainTex", texture);
        
        GameObject atlasObj = new GameObject();
        atlasObj.name = "atlasObj";
        UIAtlas atlas = atlasObj.AddComponent<UIAtlas>();
        atlas.spriteMaterial = material;

        AL_AdventureObj advObj = spriteObj.AddComponent("AL_AdventureObj") as AL_AdventureObj;
        advObj.atlas = atlas;

        advObj.setTexturePath(spriteAnmData.fileName);

        AL_UISpriteAnime anime = spriteObj.AddComponent<AL_UISpriteAnime>();
        
        int xCount = 0;
        if (spriteAnmData.uvSize.x != 0) {
            // Frames per row equal the texture width divided by the cell width, truncated. For
            // example, 512 / 128 gives 4. A zero cell width, or a cell wider than the texture,
            // leaves 0 and the load is rejected.
            xCount = (int)(texture.width / spriteAnmData.uvSize.x);
        }
        if (xCount == 0) {
            return null;
        }
        
        for (int i = 0; i < spriteAnmData.imageCount; i++)
        {
            // Frame i sits at column i % xCount and row i / xCount, offset by startUV. With xCount
            // 4, frame 5 is at column 1, row 1: left = uvSize.x + startUV.x and top = uvSize.y +
            // startUV.y.
            float left = (i % xCount) * spriteAnmData.uvSize.x + spriteAnmData.startUV.x;
            float top = (i / xCount) * spriteAnmData.uvSize.y + spriteAnmData.startUV.y;
            // Frames starting below the texture are dropped. In that case fewer sprites than
            // imageCount end up in the atlas, and a top exactly equal to the height is still kept.
            if (top > texture.height)
                break;
            
            UIAtlas.Sprite sprite;
            sprite = new UIAtlas.Sprite();
            // Two-digit names such as "sprite:00" and "sprite:07". The first frame becomes the
            // sprite shown initially.
            sprite.name = string.Format("sprite:{0:00}", i);
            sprite.outer = new Rect(left , top , spriteAnmData.uvSize.x , spriteAnmData.uvSize.y);
            atlas.spriteList.Add(sprite);
            if (i == 0)
            {
                advObj.spriteName = sprite.name;
            }
        }
        // Called only after every frame has been added to the atlas.
        anime.load(advObj , spriteAnmData, loop);
        
        atlasObj.transform.parent = spriteObj.transform;
        
        return spriteObj;
    }
    
    //------スプライトアニメ読み込み（直打ち用）------
    public static GameObject loadSpriteAnime(string fileName)
    {
        // 拡張子書かない。
        return loadSpriteAnime(fileName , true);
    }
    
    public static GameObject loadSpriteAnime(string fileName , bool loop)
    {
        // Reads effect/<fileName>/effect.json and builds the animation from the effect package.
        string path = createPath(AL_Global.PackageType.effect, fileName) + "/effect.json";
        System.Collections.Hashtable json = loadHashtable(path);

        if( json == null )
        {
            return null;
        }

        return loadSpriteAnime(json, fileName , loop);
    }

    //ボタン消し
    public void deleteButton()
    {
        // The count is read once and index 0 is removed each pass, so the loop destroys every
        // entry that was present and leaves the list empty.
        int num = m_buttonAtlasObjList.Count;
        for (int i = 0; i < num; i++)
        {
            GameObject atlasObj = (GameObject)m_buttonAtlasObjList[0];
            Destroy(atlasObj);
            m_buttonAtlasObjList.RemoveAt(0);
        }
    }
    
    
    /**
     * @brief AL_Global.PackageTypeから相対パスを生成する
     */
    public static string createPath(AL_Global.PackageType type , string key){
        // Joins the enum member's name and the key with a slash. For example, PackageType.effect
        // with key "fire" gives "effect/fire".
        string path = string.Empty;
        string temp = string.Empty;
        temp = type.ToString();
        path += temp;
        path =  path + "/" + key;
        return path;
    }
    
    public static Hashtable loadHashtable(string path)
    {
         // The local branch parses a Resources TextAsset with AL_jsonmap, and the other branch
         // reads through AL_FileManager. Callers check the result for null.
         if(isLocal) {
            TextAsset textData;
            textData = Resources.Load(path) as TextAsset;
            return AL_jsonmap.getData(textData.text);
        }
        else {
            Hashtable result;
            result = AL_FileManager.Load_json_Selecter(path);            
            return result;
        }
    }

    public static void releaseCache()
    {
        m_textureCacheTable.Clear();
    }
    
    public static Texture loadTexture(string path , bool cacheFlg)
    {           
        //テクスチャ読み込み
        if(isLocal)
        {
            return (Texture)Resources.Load(path);
        }
        else
        {
            // A cache hit returns the stored entry as is, without reloading.
            if (m_textureCacheTable.ContainsKey(path)) {
                return (Texture)m_textureCacheTable[path];
            }

            Texture downloadTex;
            downloadTex = AL_FileManager.Load_texture(path);

            if( downloadTex == null )
            {
                GlobalDebugLog.Instance.error("Load_texture error : "+path);
            }

            // The entry is stored even when the load failed, so a cached failure keeps returning
            // null for that path until releaseCache runs. The ContainsKey check above keeps Add
            // from meeting a duplicate key.
            if(cacheFlg) {
                m_textureCacheTable.Add(path , downloadTex);
            }

            return downloadTex;
        }
    }

    public static Texture loadTexture(string path)
    {
        // Defaults to no caching.
        return loadTexture(path , false);
    }

    public static Texture2D loadTexture2D(string path)
    {
        //テクスチャ読み込み
        if(isLocal)
        {
            return (Texture2D)Resources.Load(path , typeof(Texture2D));
        }
        else
        {
            // Reads entries that loadTexture cached but never adds to the cache itself. The cast
            // requires that a cached entry be a Texture2D.
            if (m_textureCacheTable.ContainsKey(path)) {
                return (Texture2D)m_textureCacheTable[path];
            }

            Texture2D downloadTex2D;
            downloadTex2D = AL_FileManager.Load_texture2d(path);

            if( downloadTex2D == null )
            {
                GlobalDebugLog.Instance.error("Load_texture error : "+path);
            }

            return downloadTex2D;
        }
    }
    
    public static byte[] loadByteArray(string path)
    {
        byte[] result;
        // Failure is only logged, and null is passed back to the caller.
        result = AL_FileManager.Load_bytes(path);
        if( result == null )
        {
            GlobalDebugLog.Instance.error("loadByteArray error : "+path);
        }
        return result;
    }
    
    public static char[] loadCharaArray(string path)
    {
        char[] result;
        // Like loadByteArray, failure is logged and null is returned.
        result = AL_FileManager.Load_CharArray(path);
        if( result == null )
        {
            GlobalDebugLog.Instance.error("loadByteArray error : "+path);
        }
        return result;        
    }
    

    //--------セーブデータ 文字列作成--------
    public static string createPathScenarioSelectSavedata(string scenariokey){

        // Builds "scenarioSelectSaveData/<scenariokey>".
        string pathKey = string.Empty;
        pathKey += SCENARIO_SELECT_SAVE_DATA_DIR_NAME;//セーブデータ格納フォルダ"scenarioSelectSaveData";
        pathKey += "/";
        pathKey += scenariokey;
        return pathKey;
    }

    public static string createPathScenarioVariableSavedata(string key) {
        // Builds "scenarioVariableSaveData/<key>".
        string pathKey = string.Empty;
        pathKey += SCENARIO_VARIABLE_DATA_DIR_NAME;//"scenarioVariableSaveData";
        pathKey += "/";
        pathKey += key;
        return pathKey;
    }


    //ローカルセーブデータの文字列を取得する.
    public static string getScenerioSaveData(){

        string strValue = string.Empty;

        string[] files;
        files = AL_FileManager.GetFiles(SCENARIO_SELECT_SAVE_DATA_DIR_NAME);//セーブデータ格納フォルダ"scenarioSelectSaveData");

        // Each file becomes "<name>," followed by "key,value," for every entry and one more ",",
        // so each record ends in ",,". A file "a" holding {k: v} gives "a,k,v,,". Every value must
        // be a string for the cast to succeed.
        foreach (string loadName in files){

            string str = AL_FileManager.Load_string_app(loadName);
            System.Collections.Hashtable obj = AL_jsonmap.getData(str);
            strValue += loadName;
            strValue += ",";
            foreach(string key in (System.Collections.IEnumerable)obj.Keys){
                string v = (string)obj[key];
                strValue += key;
                strValue += ",";
                strValue += v;
                strValue += ",";
            }
            strValue += ",";
        }
        return strValue;
    }

    //保存用セーブを再構築
    public static void setScenerioSaveData(string str){
        string[] delimiterS = {",,"};
        // Reverses getScenerioSaveData. Splitting "a,k,v,,b,x,y,," on ",," with empty entries
        // removed gives the records "a,k,v" and "b,x,y".
        string[] defaultSplitS = str.Split(delimiterS, System.StringSplitOptions.RemoveEmptyEntries);
        string[] defaultArgs;
        foreach(string defaultArg in defaultSplitS){
            defaultArgs = defaultArg.Split(','); 
            string scenePath = defaultArgs[0];
            System.Collections.Hashtable data = new System.Collections.Hashtable();

            // Items after the path are read as key/value pairs. A key repeated within one record
            // makes Hashtable.Add throw an ArgumentException.
            for (int i = 1;  i < defaultArgs.Length; i += 2) {
                data.Add(defaultArgs[i] , defaultArgs[i+1]);
            }
            
            // Each record is written back to its own path as a hashtable of strings.
            AL_FileManager.Save_path(scenePath , data);
        }
    }
}
