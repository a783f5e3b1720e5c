/*
 * Builds and runs the adventure backlog screen. create reads the log layout from the UI JSON and
 * builds the head and foot background sprites, a close button and a vertically scrolling
 * AL_TableView. It also stores the font size, colour and bold flag used for name, text and choice
 * rows. The manager is its own table delegate, so the table gets the row count, each row's height
 * and each row's contents from m_logList through it. Heights are measured with a hidden
 * AL_TextView made in Awake. The expected order is create, then setLogData, then setHidden(false),
 * which sizes the scroll contents to the summed row heights and moves the offset to the end of the
 * list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AL_AdventureLogManager : AL_AdventureUILoader, AL_TableViewDelegate
{
    // テキストを表示するために上下に空く隙間
    const int TEXT_ADD_HEIGHT = 40;
    /// <summary>
    /// Extra height added to each choice row in getHeight on top of its measured lines; name rows
    /// get no such padding.
    /// </summary>
    const int SELECT_ADD_HEIGHT = 40;

    /// <summary>
    /// Told through onLogClosed when the close button is pressed; may be null, which
    /// closeButtonDown checks.
    /// </summary>
    AL_AdventureLogManagerDelegate m_delegate;
    GameObject m_baseObject;
    AL_ScrollView m_scrollView;
    AL_TableView m_tableView;
    /// <summary>
    /// One entry per backlog row, in display order; each Hashtable carries a TYPE_STR int read as
    /// an AL_ScenarioHistoryInfo.TYPE and a VALUE_STR string, and the table's row index indexes
    /// this list directly.
    /// </summary>
    List<Hashtable> m_logList = new List<Hashtable>();

    /// <summary>
    /// Holder of the AL_TextView made in Awake that getHeight uses to count wrapped lines; it is
    /// not attached to the log hierarchy.
    /// </summary>
    GameObject m_workTextObj;

    // canvas用の空間サイズ
    Vector2 m_logSpaceSize = new Vector2(0, 0);

    // text表示用の色、サイズ、行数等
    Color m_textColor;
    int m_fontSize;
    int m_textLength;
    /// <summary>
    /// Per-line height of text rows, from AL_TextView.getCharHeight(m_fontSize) in create;
    /// getHeight multiplies it by the line count.
    /// </summary>
    float m_fontHeight;

    Color m_nameColor;
    int m_nameSize;
    bool m_nameBoldFlg;
    /// <summary>
    /// The whole height of a name row; getHeight uses it alone, with no line count or padding.
    /// </summary>
    float m_nameFontHeight;

    Color m_selectColor;
    int m_selectSize;
    bool m_selectBoldFlg;
    /// <summary>
    /// Per-line height of choice rows, multiplied by the choice's line count in getHeight.
    /// </summary>
    float m_selectFontHeight;

    public AL_AdventureLogManager()
    {
    }

    /// <summary>
    /// Only clears these references; no GameObject is destroyed here.
    /// </summary>
    void OnDestroy()
    {
        m_scrollView = null;
        m_tableView = null;
        m_logList = null;
        m_workTextObj = null;
    }

    public AL_AdventureLogManagerDelegate Delegate
    {
        get { return this.m_delegate; }
        set { this.m_delegate = value; }
    }

    // テキスト表示用の色
    private Color TextColor
    {
        get
        {
            return m_textColor;
        }
    }

    // 表示用テキストのサイズ(pixel)
    private int TextSize
    {
        get
        {
            return m_fontSize;
        }
    }

    // 表示用テキストの行数
    private int TextLength
    {
        get
        {
            return m_textLength;
        }
    }
    private Color NameColor
    {
        get
        {
            return m_nameColor;
        }
    }

    // 表示用テキストのサイズ(pixel)
    private int NameSize
    {
        get
        {
            return m_nameSize;
        }
    }

    // 名前の強調
    private bool NameBoldFlg
    {
        get
        {
            return m_nameBoldFlg;
        }
    }
    private Color SelectColor
    {
        get
        {
            return m_selectColor;
        }
    }

    // 表示用テキストのサイズ(pixel)
    private int SelectSize
    {
        get
        {
            return m_selectSize;
        }
    }

    // 選択肢の強調
    private bool SelectBoldFlg
    {
        get
        {
            return m_selectBoldFlg;
        }
    }




    /// <summary>
    /// ログのデータをセット
    /// 利用できる状態になってから行う
    /// </summary>
    /// <param name="data">Data.</param>
    public void setLogData(List<Hashtable> data)
    {
        // Keeps the caller's list itself rather than a copy, so row count and heights are read
        // from whatever it holds when the table loads cells or setHidden(false) runs.
        m_logList = data;
    }

    public GameObject create(string uiKey)
    {
        // Sets the inherited m_uiKey before building; the private create gets its layout through
        // loadJson.
        this.m_uiKey = uiKey;
        return create();
    }

    private GameObject create()
    {
        // Root that the head, foot, table and close button are parented under, and that setHidden
        // and closeButtonDown toggle.
        this.m_baseObject = new GameObject();
        this.m_baseObject.name = "LogBase";
        Hashtable json = loadJson(AL_AdventureUILoader.UI_TYPE.log);

        string texturePath = (string)json["texture"];
        Texture texture = loadTexture(texturePath);
        // Everything below is cut from this one texture, so on failure the path is logged and null
        // is returned before any child is built.
        if (texture == null)
        {
            GlobalDebugLog.Instance.log("Texture Load Eror : " + texturePath);
            return null;
        }

        // 全体の表示位置
        Hashtable baseData = (Hashtable)json["base"];
        Vector2 basePos = getPos(baseData);
        this.m_baseObject.transform.localPosition = new Vector3(basePos.x, basePos.y);

        // bg設定
        Hashtable bgData = (Hashtable)json["bg"];
        // headの設定
        Vector2 bgPos = getPos(bgData);
        Vector2 bgSize = getSize(bgData);
        // Head and foot are two UV regions of the same texture; the head sits at the bg position
        // and the foot at the bottom of the bg area.
        Hashtable headData = (Hashtable)bgData["Head"];
        Rect headUV = getUV(headData);
        GameObject bgHead = AL_AdventureResourceLoadManager.sLoadSprite(texture, headUV);
        bgHead.GetComponent<AL_AdventureObj>().init();
        bgHead.name = "BgHead";
        bgHead.GetComponent<AL_AdventureObj>().setPos(bgPos.x, bgPos.y);
        bgHead.GetComponent<AL_AdventureObj>().setPosZ((int)Z.HEAD);
        bgHead.transform.parent = m_baseObject.transform;
        // footの設定
        Hashtable footData = (Hashtable)bgData["Foot"];
        Rect footUV = getUV(footData);
        GameObject bgFoot = AL_AdventureResourceLoadManager.sLoadSprite(texture, footUV);
        bgFoot.name = "BgFoot";
        bgFoot.GetComponent<AL_AdventureObj>().init();
        int tempHeight = Mathf.FloorToInt(bgSize.y);
        // Foot y is the floored bg height minus the foot's UV height, e.g. a bg 600.4 tall with an
        // 80-tall foot gives 520; it is then reduced by AL_Screen.extra4SHeight, the same amount
        // used on the scroll frame height and the close button's y.
        int footY = tempHeight - Mathf.FloorToInt(footUV.height);
        bgFoot.GetComponent<AL_AdventureObj>().setPos(bgPos.x, footY - AL_Screen.extra4SHeight);
        bgFoot.GetComponent<AL_AdventureObj>().setPosZ((int)Z.FOOT);
        bgFoot.transform.parent = m_baseObject.transform;

        // テキスト一覧
        Hashtable logData = (Hashtable)json["logSpace"];

        // 描画先
        Vector2 framePos = getPos(logData);
        // リストのサイズ
        m_logSpaceSize = getSize(logData);
        // 文字の色
        m_textColor = getColor(logData, "fontColor");
        // 文字のサイズ
        m_fontSize = (int)logData["fontSize"];
        // Font sizes are turned into pixel heights once here, so getHeight only multiplies stored
        // values.
        m_fontHeight = AL_TextView.getCharHeight(m_fontSize);
        // 文字の行数
        m_textLength = (int)logData["fontLength"];

        // キャラの設定
        m_nameColor = getColor(logData, "nameColor");
        m_nameSize = (int)logData["nameSize"];
        m_nameFontHeight = AL_TextView.getCharHeight(m_nameSize);
        // Bold is stored as an int: 0 means plain and any other value means bold; selectBold below
        // follows the same rule.
        int boldFlg = (int)logData["nameBold"];
        if (boldFlg == 0)
        {
            m_nameBoldFlg = false;
        }
        else
        {
            m_nameBoldFlg = true;
        }

        // セレクトの設定
        m_selectColor = getColor(logData, "selectColor");
        m_selectSize = (int)logData["selectSize"];
        m_selectFontHeight = AL_TextView.getCharHeight(m_selectSize);
        int selectBold = (int)logData["selectBold"];
        if (selectBold == 0)
        {
            m_selectBoldFlg = false;
        }
        else
        {
            m_selectBoldFlg = true;
        }

        // scroll viewの作成
        GameObject tableObj = new GameObject("tableObj");
        tableObj.transform.parent = this.m_baseObject.transform;
        tableObj.transform.localScale = new Vector3(1, 1, 1);

        // With the manager as delegate, rows come from the AL_TableViewDelegate methods at the end
        // of this class; the AL_ScrollView is then taken from the same GameObject.
        m_tableView = tableObj.AddComponent<AL_TableView>();
        m_tableView._delegate = this;

        m_scrollView = m_tableView.GetComponent<AL_ScrollView>();
        m_scrollView.backgroundColor = new Color(0, 0, 0, 0);
        // The y is negated here as it is for the close button, so JSON y values run opposite to
        // the transform's y.
        m_scrollView.position = new Vector2(framePos.x, -framePos.y);
        m_scrollView.depth = (int)Z.LOG;
        m_scrollView.frameSize = new Vector2(m_logSpaceSize.x, m_logSpaceSize.y - AL_Screen.extra4SHeight);
        // The initial contents height is the log space height plus 10000; setHidden(false)
        // replaces it with the sum of the row heights.
        m_scrollView.contentsSize = new Vector2(m_logSpaceSize.x, m_logSpaceSize.y + 10000);

        // One item per line with vertical scrolling makes each log entry a full-width row.
        m_scrollView.maxPerLine = 1;
        m_scrollView.direction = AL_ScrollView.ScrollDirection.Y;
        m_scrollView.gridArrangement = UIGrid.Arrangement.Horizontal;
        m_scrollView.createRenderTexture();

        m_scrollView.VScrollBar.colliderCenter = new Vector3(0.5f, -0.5f, 1.0f);
        m_scrollView.VScrollBar.colliderSize = new Vector3(7, 1, 1);


        // close button
        Hashtable closeButtonData = (Hashtable)json["closeButton"];
        Vector2 closeButtonUV_off = getPos(closeButtonData, "UV_off");
        Vector2 closeButtonUV_on = getPos(closeButtonData, "UV_on");
        Vector2 closeButtonWH = getUV_WH(closeButtonData);
        Vector2 closeButtonPos = getPos(closeButtonData);
        Rect closeButtonRectUnder = new Rect(closeButtonUV_on.x, closeButtonUV_on.y, closeButtonWH.x, closeButtonWH.y);
        Rect closeButtonRect = new Rect(closeButtonUV_off.x, closeButtonUV_off.y, closeButtonWH.x, closeButtonWH.y);

        // The button is given this component's GameObject and the method name closeButtonDown as
        // its press handler.
        GameObject closeButton = AL_RoomManager.createButton(texture, closeButtonRect, closeButtonRectUnder, this.gameObject, "closeButtonDown");
        closeButton.transform.parent = this.m_baseObject.transform;
        closeButton.transform.localPosition = new Vector3(closeButtonPos.x, -(closeButtonPos.y - AL_Screen.extra4SHeight), (int)Z.CLOSE);
        closeButton.name = "CloseButton";

        //スクロールバーの設定
        int scrollBarX = (int)json["scrollLineX"];
        Hashtable scrollBarData = (Hashtable)json["scrollBar"];
        Rect scrollBarRect = getUV(scrollBarData);
        // Each scrollbar part's topY and underY go into the second Rect passed to addSprite,
        // beside the part's UV rect.
        int scrollBarTopY = (int)((Hashtable)json["scrollBar"])["topY"];
        int scrollBarUnderY = (int)((Hashtable)json["scrollBar"])["underY"];

        Hashtable scrollLineData = (Hashtable)json["scrollLine"];
        Rect scrollLineRect = getUV(scrollLineData);
        int scrollBarLineY = (int)((Hashtable)json["scrollLine"])["topY"];
        int scrollBarUnderLineY = (int)((Hashtable)json["scrollLine"])["underY"];
        GameObject atlasObj = AL_RoomManager.createAtlas(texture);
        atlasObj.name = "atlasObj";
        UIAtlas atlasScript = (UIAtlas)atlasObj.GetComponent<UIAtlas>();
        // Both scrollbar parts live in one atlas under the names back and bar, which the two calls
        // below use to choose background and foreground.
        atlasScript.addSprite("back", scrollLineRect, new Rect(0, scrollBarLineY, 0, scrollBarUnderLineY));
        atlasScript.addSprite("bar", scrollBarRect, new Rect(0, scrollBarTopY, 0, scrollBarUnderY));
        m_scrollView.VScrollBar.setForgroundAtlas(atlasScript, "bar");
        m_scrollView.VScrollBar.setBackgroundAtlas(atlasScript, "back");

        // Only x comes from scrollLineX; the scrollbar keeps the y and z it already had.
        m_scrollView.VScrollBar.transform.localPosition = new Vector3(scrollBarX, m_scrollView.VScrollBar.transform.localPosition.y, m_scrollView.VScrollBar.transform.localPosition.z);

        return m_baseObject;
    }

    /// <summary>
    /// Depth values used for z positions and the scroll view depth; CLOSE is the lowest, followed
    /// by LOG, FOOT, HEAD and BASE.
    /// </summary>
    private enum Z : int
    {
        CLOSE = -1000,
        LOG = -900,
        FOOT = -800,
        HEAD = -700,
        BASE = -699,
    }

    // 1行分のデータから表示用のテキストを作成して画面表示させる
    private void createTextBox(int index, GameObject obj)
    {
        // textObjを作成
        AL_TextView script = null;
        // A cell that already holds a TextView child reuses it; otherwise a new one is made under
        // obj.
        if (obj != null)
        {
            script = obj.GetComponentInChildren<AL_TextView>();
        }


        if (script == null)
        {
            GameObject textObj = new GameObject();
            textObj.name = "TextView";
            script = textObj.AddComponent<AL_TextView>();
            textObj.transform.parent = obj.transform;
            script.transform.localPosition = new Vector3(0, 0, (int)Z.CLOSE);
            // New text views draw through a render texture and sit at the CLOSE depth inside the
            // cell.
            script.renderTextureEnable = true;
        }
        else
        {
        }

        // ログを当ててデータ作成。
        Hashtable log = m_logList[index];

        // The type picks the style: CHARA rows use the name size, colour and bold flag, SELECT
        // rows use the choice ones, and TEXT or any other type keeps the base text style, never
        // bold.
        AL_ScenarioHistoryInfo.TYPE type = (AL_ScenarioHistoryInfo.TYPE)(int)log[AL_ScenarioHistoryInfo.TYPE_STR];
        string value = (string)log[AL_ScenarioHistoryInfo.VALUE_STR];

        // テキストセット設定
        int fontSize = m_fontSize;
        Color fontColor = m_textColor;
        bool bold = false;

        switch (type)
        {
            case AL_ScenarioHistoryInfo.TYPE.CHARA:
                fontSize = m_nameSize;
                fontColor = m_nameColor;
                bold = m_nameBoldFlg;
                break;
            case AL_ScenarioHistoryInfo.TYPE.SELECT:
                fontSize = m_selectSize;
                fontColor = m_selectColor;
                bold = m_selectBoldFlg;
                break;
            case AL_ScenarioHistoryInfo.TYPE.TEXT:
                break;
            default: break;
        }

        script.defaultFontSize = fontSize;
        script.setCurrentBold(bold);
        script.defaultColor = fontColor;

        // Old text is cleared first because the view may belong to a reused cell still showing
        // another row.
        script.removeText();
        script.drawChara(value);
    }

    /// <summary>
    /// Total scroll height: the sum of getHeight over every log entry, 0 for an empty list.
    /// </summary>
    private float getContentsSize()
    {
        float allSize = 0;
        foreach (Hashtable node in m_logList)
        {
            float height = getHeight(node);
            allSize += height;
        }
        return allSize;
    }

    private float getHeight(Hashtable data)
    {
        AL_TextView workTextView = m_workTextObj.GetComponent<AL_TextView>();
        // The work view's line setting is set to m_textLength before counting, so measured line
        // counts depend on the fontLength value from the JSON.
        workTextView.m_textLineCount = m_textLength;
        string value = (string)data[AL_ScenarioHistoryInfo.VALUE_STR];
        AL_ScenarioHistoryInfo.TYPE type = (AL_ScenarioHistoryInfo.TYPE)(int)data[AL_ScenarioHistoryInfo.TYPE_STR];
        float height = 0;
        switch (type)
        {
            case AL_ScenarioHistoryInfo.TYPE.TEXT:
                // 改行込のtextを含んで、何行あるか計算
                int lineCount = workTextView.getDrawLineCount(value);
                // e.g. 3 lines at a font height of 24 gives 3 × 24 + 40 = 112.
                height = (lineCount * m_fontHeight);
                height += TEXT_ADD_HEIGHT;
                break;
            case AL_ScenarioHistoryInfo.TYPE.CHARA:
                // A name row is one line of the name font with no padding.
                height = m_nameFontHeight;
                break;
            case AL_ScenarioHistoryInfo.TYPE.SELECT:
                // Choice lines are counted with the same work view but scaled by the choice font
                // height, then padded by SELECT_ADD_HEIGHT.
                int lineCount2 = workTextView.getDrawLineCount(value);
                height = (lineCount2 * m_selectFontHeight);
                height += SELECT_ADD_HEIGHT;
                break;
            // Any other type gets height 0.
            default:
                break;
        }

        return height;

    }

    /// <summary>
    /// Plays the NG sound and tells the delegate before deactivating the whole log root; showing it
    /// again goes through setHidden(false).
    /// </summary>
    public void closeButtonDown()
    {
        AL_SoundManager.Instance.playNG();
        if (m_delegate != null)
        {
            m_delegate.onLogClosed();
        }
        m_baseObject.SetActive(false);
    }


    /// <summary>
    /// flg true hides the log; false shows it, re-measures all rows, refreshes the table and resets
    /// the contents size and offset.
    /// </summary>
    public void setHidden(bool flg)
    {
        m_baseObject.SetActive(!flg);
        if (!flg)
        {
            float height = getContentsSize();
            m_tableView.refreshView();
            m_tableView.refreshContentsOffset = false;
            m_scrollView.contentsSize = new Vector2(m_scrollView.contentsSize.x, height);
            // The offset is total height minus frame height, the end of the list: 1500 of rows in
            // a 400-high frame gives an offset of 1100.
            m_scrollView.contentsOffset = new Vector2(0, height - m_scrollView.frameSize.y);

        }
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Awake()
    {
        // Made here so getHeight has a measuring view before the table asks for any row height.
        m_workTextObj = new GameObject("workTextObj");
        m_workTextObj.AddComponent<AL_TextView>();
    }

    #region AL_TableViewDelegate

    /// <summary>
    /// The row count follows m_logList, so it changes after setLogData once the table refreshes.
    /// </summary>
    public int tableViewMaxItemCount(AL_TableView tableView)
    {
        return m_logList.Count;
    }

    /// <summary>
    /// １つセル自体がScrollView式になってるから
    /// ここでの設定は不要
    /// </summary>
    /// <returns>The cell size.</returns>
    /// <param name="tableView">Table view.</param>
    public Vector2 tableViewCellSize(AL_TableView tableView)
    {
        return new Vector2(0, 0);
    }
    public int tableViewContentsBufferCount(AL_TableView tableView)
    {
        return 5;
    }

    /// <summary>
    /// Called when the table fills a cell; the index is the m_logList index.
    /// </summary>
    public void tableViewCellLoad(AL_TableView tableView, int index, GameObject obj)
    {
        createTextBox(index, obj);
    }

    /// <summary>
    /// Nothing is removed here; the text view stays on the cell and createTextBox clears and
    /// refills it when the cell is loaded again.
    /// </summary>
    public void tableViewCellErased(AL_TableView tableView, int index, GameObject obj)
    {
    }

    /// <summary>
    /// Width is always the log space width; height is measured per entry, so rows differ in height.
    /// </summary>
    public Vector2 tableViewLineSize(AL_TableView tableView, int index)
    {
        Hashtable data = m_logList[index];
        float height = getHeight(data);
        return new Vector2(m_logSpaceSize.x, height);
    }

    #endregion
}
