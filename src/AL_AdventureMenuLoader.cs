/*
 * Builds the adventure pull-down menu from the menu UI JSON. create rejects an empty key with a
 * log message and null, and otherwise stores the key as m_uiKey. createMenu then loads the JSON
 * and its texture and adds an AL_AdvPullDownMenu to a new menu GameObject. It hands the menu the
 * texture, the JSON and the hidden-button mask, and places it at pos_on with y negated.
 */
using UnityEngine;
using System.Collections;

public class AL_AdventureMenuLoader : AL_AdventureUILoader
{
    public AL_AdventureMenuLoader()
    {

    }

    /// <summary>
    /// Each value is a separate bit, so buttons can be combined, e.g. LOG | HELP = 10; the combined
    /// mask reaches the menu as an int.
    /// </summary>
    public enum BUTTON : int
    {
        AUTO = 1,
        LOG = 2,
        SETTEI = 4,
        HELP = 8,
        STOP = 16,
        SKIP = 32
    }

    public GameObject create(string key, AL_AdventureMenuLoader.BUTTON hiddenButton)
    {
        if (key.Length == 0)
        {
            GlobalDebugLog.Instance.log("Error : Adventure UI KEY null !!");
            return null;
        }
        m_uiKey = key;
        return createMenu(hiddenButton);
    }


    private GameObject createMenu(AL_AdventureMenuLoader.BUTTON hiddenButton)
    {
        Hashtable json = loadJson(AL_AdventureUILoader.UI_TYPE.menu);


        string textureName = (string)json["texture"];
        Texture texture = loadTexture(textureName);

        Hashtable baseData = (Hashtable)json["base"];
        Vector2 menu_off = getPos(baseData, "pos_off");
        Vector2 menu_on = getPos(baseData, "pos_on");

        GameObject obj = new GameObject("menu");
        AL_AdvPullDownMenu menu = (AL_AdvPullDownMenu)obj.AddComponent<AL_AdvPullDownMenu>();
        menu.create(texture, json, (int)hiddenButton);
        menu.position = new Vector2(menu_on.x, -menu_on.y);

        return obj;
    }



    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
