/*
 * Shows a test screen through immediate-mode GUI: on each GUI event it draws a button that moves
 * to Scene_Root, and writes the scene data stored under this class's name into the TextMesh of the
 * object named TESTTES, or "NO" when there is none.
 */
using UnityEngine;

/// <summary>
/// 初期エラー確認テスト.
/// </summary>
public class AL_RoomManager_StartRoomTestError : AL_RoomManager
{
    /// <summary>
    /// 状態.
    /// </summary>
    public enum STEP
    {
        read_screen,
        read,
        read_close,
        regst_screen
    }

    private STEP step;


    private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();

    void Start()
    {
        init();
    }

    private void init()
    {
        step = STEP.read_screen;
    }

    void Update()
    {
        Mode();
    }

    private void Mode()
    {
    }

    /// <summary>
    /// GUIテスト用.
    /// </summary>
    private void OnGUI()
    {
        int x = 10;
        int y = 10+70;
        int h = 60;
        if (GUI.Button(new Rect(x, y, 200, h), "ROOT"))
        {
            AL_SceneManager.Instance.nextScene("Scene_Root");
        }
        // The cast requires the stored value to be a string or null; this lookup, GameObject.Find
        // and GetComponent all repeat on every GUI event.
        string strFrom = (string)AL_SceneManager.Instance.getNextSceneData("AL_RoomManager_StartRoomTestError");
        GameObject testObj = GameObject.Find("TESTTES");
        TextMesh tm = (TextMesh)testObj.GetComponent("TextMesh");
        tm.text = "NO";
        if (strFrom != null)
        {
        tm.text = strFrom;
        }
    }
		
}
