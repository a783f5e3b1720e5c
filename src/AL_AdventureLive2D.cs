/*
 * Wraps a Live2D model wrapper as an adventure display object and keeps its texture, base path and
 * last played motion for other code. Each Update forwards a changed x scale to the model before
 * running the base update. hitTest maps a touch point onto the model's drawable parts and returns
 * the name of the part that was touched.
 */
using UnityEngine;

//////////////////////////////
// アドベンチャー・ゲーム
//   表示オブジェクト拡張　
//   キャラ基本クラス
//
// SINCE 2013.09.28
//
//////////////////////////////
public class AL_AdventureLive2D : AL_AdventureObj {

    //----------------
    // フィールド
    //----------------
    string m_basePath = string.Empty;
    Texture2D m_texture;
    string m_lastMotion;
    string m_lastMotionKey;
    /// <summary>
    /// Starts at 0, so the first Update with a nonzero scale pushes that scale to the model.
    /// </summary>
    float m_oldScale;
    AL_LAppModelWrapperBase m_live2dCompo = null;

    //----------------
    // コールバック関数等
    //----------------
    void OnDestroy() {
        this.m_texture = null;
        this.m_live2dCompo = null;
    }

    //public methods

    public string BasePath {
        get { return m_basePath; }
        set { this.m_basePath = value; }
    }

    public Texture2D TextureData {
        get { return m_texture; }
        set { this.m_texture = value; }
    }

    public string LastMotion {
        get { return m_lastMotion; }
        set { this.m_lastMotion = value; }
    }

    public string LastMotionKey {
        get { return m_lastMotionKey; }
        set { this.m_lastMotionKey = value; }
    }

    public new void Update() {
        float now = m_scale.x;
        if (m_oldScale != now) {
            m_oldScale = now;
            m_live2dCompo.setScale(now);
        }
        base.Update();
    }

    public AL_LAppModelWrapperBase Live2dCompo {
        get { return m_live2dCompo; }
        set { this.m_live2dCompo = value; }
    }

    /// <summary>
    /// Fits the model canvas into a 1024 by 1024 area using the smaller axis ratio and centers it
    /// on the other axis. It then multiplies by the object's x scale and offsets by its position.
    /// It returns the first DRAW_DATA_ID part whose rect strictly contains the touch, with touch y
    /// negated, or null if nothing is hit or no model is set.
    /// </summary>
    public string hitTest(Vector3 touchPos) {
        int targetWidth = 1024;
        int targetHeight = 1024;
        if (this.m_live2dCompo == null) { return null; }
 
        float scale = this.getScale().x;
        float live2dWidth = this.m_live2dCompo.getCanvasWidth();
        float live2dHeight = this.m_live2dCompo.getCanvasHeight();

        // 横方向の基準値
        float wScale = (float)targetWidth / live2dWidth;
        // 縦方向の基準値　
        float hScale = (float)targetHeight / live2dHeight;

        float retScale = 1f;
        bool widthFlg = true;
        // Example: a 2048x1024 canvas gives wScale 0.5 and hScale 1, so retScale is 0.5 and
        // widthFlg is false; the fitted image is 1024x512 and adjustY is 256.
        if (hScale < wScale) {
            retScale = hScale;
        } else {
            retScale = wScale;
            widthFlg = false;
        }

        // 調整後の画像幅、長さ
        float resultWidth = live2dWidth * retScale;
        float resultHeight = live2dHeight * retScale;

        // 基準点を修正する
        float adjustX = 0f, adjustY = 0f;
        if (widthFlg == true) {
            adjustX = (targetWidth - resultWidth) / 2;
        } else { 
            adjustY = (targetHeight - resultHeight) / 2;
        }

        // 縮尺率が変更があった場合は、スケールを再度計算
        float screenScale = AL_Screen.screenScale;
        retScale *= this.getScale().x;

        int i=0;
        foreach (string id in AL_LAppModelWrapperBase.DRAW_DATA_ID) {
            Rect rect = m_live2dCompo.getPartsRect(AL_LAppModelWrapperBase.DRAW_DATA_ID[i]);
            // 調整後の値を計算
            float adjustPosX = rect.x * retScale + adjustX + this.m_pos.x;
            float adjustPosY = rect.y * retScale + adjustY + this.m_pos.y;
            float width = (rect.width * retScale);
            float height = (rect.height * retScale);
            Rect resultRect = new Rect(adjustPosX, adjustPosY, width, height);

            if (touchPos.x > resultRect.x && touchPos.x < resultRect.width + resultRect.x &&
               -touchPos.y > resultRect.y && -touchPos.y < resultRect.height + resultRect.y) {
                return AL_LAppModelWrapperBase.DRAW_DATA_ID[i];
            }
            i++;
        }

        return null;
    }
}
