/*
 * Saves and restores an adventure scene's state in a binary file under
 * Application.persistentDataPath, named by the given key. Save writes the scenario key, scenario
 * index and last text index, then BGM and SE name/key pairs and the screen type. After those come
 * the shown objects with their animation steps, the choice buttons and the window hidden flag.
 * Load reads the same fields in the same order, so the two must change together. Load plays the
 * saved sounds as it reads them and rebuilds objects and buttons as command-style Hashtables,
 * which the get methods expose. checkSavedata and deleteSaveData look only at the leading scenario
 * key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

public class AdventureSaveLoadManager : MonoBehaviour {

    // Save file and load file
    List<Hashtable> objList;
    /// <summary>
    /// Filled by Load with one SELECT_ADD command Hashtable per saved choice button.
    /// </summary>
    List<Hashtable> buttonList;
    int scenarioIndex;
    private int lastTextIndex;
    int screenType;
    string scenarioKey;
    /// <summary>
    /// Read last by Load; 0 when the file ends before it.
    /// </summary>
    int windowHidden;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
    void Update()
    {
	    
	}

    public string getScenarioKey()
    {
        return scenarioKey;
    }

    public int getScenarioIndex()
    {
        return scenarioIndex;
    }

    public List<Hashtable> getObjArray()
    {
        return objList;
    }

    public List<Hashtable> getButtonArray()
    {
        return buttonList;
    }

    public int getLastTextIndex()
    {
        return lastTextIndex;
    }

    public int getScreenType()
    {
        return screenType;
    }

    public int getWindowHidden()
    {
        return windowHidden;
    }

    /// <summary>
    /// key names the file; scenarioKey is written first so Load and checkSavedata can refuse a file
    /// saved for another scenario.
    /// </summary>
    public void Save(string key, string scenarioKey, AdventureSaveData data)
    {
        string fullPath = Application.persistentDataPath + "/" + key;

        FileStream fs;
        fs = new FileStream(fullPath, FileMode.OpenOrCreate, FileAccess.Write);
        BinaryWriter bw = new BinaryWriter(fs);
        bw.Write(scenarioKey);
        bw.Write(data.scenarioIndex);
        bw.Write(data.lastTextIndex);

        // BGM Save
        bw.Write(data.bgmList.Count);
        foreach (Hashtable node in data.bgmList)
        {
            // Each BGM and SE entry is written as name then key; Load reads them in that order but
            // passes the key first to playBGM and playSE.
            string name = (string)node[AL_SoundManager.Instance.NAME];
            string defaultKey = (string)node[AL_SoundManager.Instance.KEY];
            bw.Write(name);
            bw.Write(defaultKey);
        }
        // SE Save
        bw.Write(data.seList.Count);
        foreach (Hashtable node in data.seList)
        {
            string name = (string)node[AL_SoundManager.Instance.NAME];
            string defaultKey = (string)node[AL_SoundManager.Instance.KEY];
            bw.Write(name);
            bw.Write(defaultKey);
        }
        bw.Write(data.ScreenType);
        // Objects and buttons are first copied into plain data; WriteObj and WriteButton each
        // write a count ahead of their entries.
        List<AdventureObjectData> objSaveData = convertObjectListToDataList(data.objList);
        WriteObj(bw, objSaveData);
        List<AdventureButtonData> buttonDataList = convertButtonListToDataList(data.buttonList);
        WriteButton(bw, buttonDataList);
        // Written last; Load treats a missing value as 0.
        bw.Write(data.windowHidden);
        bw.Close();
        fs.Close();

    }

    /// <summary>
    /// Returns false when the file is absent or saved for another scenario; objList and buttonList
    /// are reset first, so after a false result they are empty.
    /// </summary>
    public bool Load(string key, string nowScenarioKey)
    {
        objList = new List<Hashtable>();
        buttonList = new List<Hashtable>();


        string fullPath = Application.persistentDataPath + "/" + key;
        if (File.Exists(fullPath) == false)
        {
            return false;
        }
        FileStream fs;
        fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read);
        BinaryReader br = new BinaryReader(fs);
        if (br == null)
        {
            br.Close();
            fs.Close();
            return false;
        }

        // Only the scenario key has been read at this check, so a mismatch leaves scenarioIndex
        // and the other fields at their previous values.
        scenarioKey = br.ReadString();
        if (nowScenarioKey != scenarioKey) {
            br.Close();
            fs.Close();
            return false;
        }
        scenarioIndex = br.ReadInt32();
        this.lastTextIndex = br.ReadInt32();

        // BGM Load
        int bgmLen = br.ReadInt32();
        for (int i = 0; i < bgmLen; i++)
        {
            string name = br.ReadString();
            string defaultKey = br.ReadString();
            // Sounds start as soon as each entry is read, before the objects and buttons are
            // parsed.
            AL_SoundManager.Instance.playBGM(defaultKey, name, 1.0f);
        }

        // SE Load
        int seLen = br.ReadInt32();
        for (int i = 0; i < seLen; i++)
        {
            string name = br.ReadString();
            string defaultKey = br.ReadString();
            AL_SoundManager.Instance.playSE(defaultKey, name, 0, 0);
        }
        screenType = br.ReadInt32();

        int objLen = br.ReadInt32();
        string tempSavePass = string.Empty;
        int tempType = 0;
        // Each object record holds command type, name key, file name, screen type, x, y, z, scale,
        // alpha, priority and reverse, then the motion key for LIVE2D objects only, then its step
        // list.
        for (int i = 0; i < objLen; i++)
        {
            Hashtable obj = new Hashtable();
            tempType = br.ReadInt32();
            obj.Add("COMMAND_TYPE", tempType); // COMMAND_TYPE
            tempSavePass = br.ReadString();
            obj.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.NAME], tempSavePass); // NameKey
            obj.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.FILE], br.ReadString()); // Filename

            // SCREEN_TYPE
            obj.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.SCREEN_O], br.ReadInt32());

            // Positions are floored and stored as strings: 12.7 becomes "12" and -3.2 becomes
            // "-4".
            int tempPosX = Mathf.FloorToInt(br.ReadSingle());
            obj.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.POS_X], tempPosX.ToString());
            int tempPosY = Mathf.FloorToInt(br.ReadSingle());
            obj.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.POS_Y], tempPosY.ToString());
            // The saved z is read to keep the stream aligned and then dropped.
            br.ReadSingle();
            obj.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.SCALE], br.ReadSingle().ToString());
            obj.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.ALPHA], br.ReadSingle().ToString());
            obj.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.PRIORITY], br.ReadInt32().ToString());
            obj.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.REVERSE], br.ReadBoolean());

            // Must mirror the LIVE2D branch in WriteObj; otherwise every later field is read from
            // the wrong place.
            if (tempType == (int)AL_SFR_S_Command.TABLE.LIVE2D)
            {
                obj.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.LIVE2D_RESET], br.ReadString());
            }

            objList.Add(obj);

            // This object's steps follow its record, and each becomes its own entry in objList
            // after the object.
            int processLen = br.ReadInt32();
            for (int j = 0; j < processLen; j++)
            {
                Hashtable obj2 = new Hashtable();
                // 0:MOVE 1:ALPHA 2:SCALE
                for (int k = 0; k < 3; k++)
                {
                    bool flg = br.ReadBoolean();
                    if (flg == true)
                    {
                        if (k == 0)
                        {
                            // Only the move part carries a curve flag, read before its point
                            // count, as WriteObj writes it.
                            obj2.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.CURVE], br.ReadBoolean());
                        }
                        int valueLen = br.ReadInt32();
                        List<Vector2> valueList = new List<Vector2>();
                        for (int valueCount = 0; valueCount < valueLen; valueCount++)
                        {
                            float tempX = br.ReadSingle();
                            float tempY = br.ReadSingle();

                            if (k == 0)
                            {
                                // Move points are floored like positions; alpha and scale points
                                // keep their fractions.
                                tempX = Mathf.FloorToInt(tempX);
                                tempY = Mathf.FloorToInt(tempY);
                            }
                            valueList.Add(new Vector2(tempX, tempY));
                        }
                        // The key index is KEYS.MOVE offset by k, so the two keys after MOVE
                        // receive the alpha and scale lists.
                        obj2.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.MOVE + k], valueList);
                    }
                }
                obj2.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.EASE_TYPE], br.ReadInt32());
                obj2.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.EASE_POWER], br.ReadInt32().ToString());
                // The saved step time is multiplied by 1000 and stored as a string: 1.5 becomes
                // "1500".
                obj2.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.ANIMATION_TIME], (br.ReadSingle() * 1000).ToString());

                // COMMAND_TYPE
                obj2.Add("COMMAND_TYPE", tempType);
                // NameKey
                obj2.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.NAME], tempSavePass);
                // Delay
                obj2.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.DELAY], 0.ToString());

                // Each step carries its object's command type and name key and a zero delay, so it
                // can stand on its own in objList.
                objList.Add(obj2);
            }
        }

        int buttonLen = br.ReadInt32();
        for (int i = 0; i < buttonLen; i++)
        {
            Hashtable obj = new Hashtable();

            // The read order matches WriteButton: text, eventText, savekey, effect.
            string show = br.ReadString();
            string eventValue = br.ReadString();
            string saveKey = br.ReadString();
            string pass = br.ReadString();


            // Buttons come back as SELECT_ADD commands holding the four saved strings.
            obj.Add("COMMAND_TYPE", AL_SFR_S_Command.TABLE.SELECT_ADD);
            obj.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.SAVE_KEY], saveKey); // saveKey
            obj.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.TEXTEVENT], eventValue); // eventValue
            obj.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.SHOW], show); // showData
            obj.Add(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEYS.EFF_KEY], pass); // pass
            buttonList.Add(obj);

        }

        // Reading past the end of the file throws; catching it lets a file that ends before this
        // value load with windowHidden 0.
        try
        {
            windowHidden = br.ReadInt32();
        }
        catch (System.Exception)
        {
            windowHidden = 0;
        }

        br.Close();
        fs.Close();

        return true;
    }

    /// <summary>
    /// After the count, four strings per button: text, eventText, savekey, effect.
    /// </summary>
    private void WriteButton(BinaryWriter writer, List<AdventureButtonData> dataList)
    {
        writer.Write(dataList.Count);
        foreach (AdventureButtonData data in dataList)
        {
            writer.Write(data.text);
            writer.Write(data.eventText);
            writer.Write(data.savekey);
            writer.Write(data.effect);
        }
    }

    /// <summary>
    /// Per object: fixed fields, the LIVE2D-only Neutral string, then a step count. Each step has
    /// three flag-guarded point lists (move with its curve flag, alpha, scale), then ease type,
    /// ease power and time.
    /// </summary>
    private void WriteObj(BinaryWriter writer, List<AdventureObjectData> dataList)
    {
        writer.Write(dataList.Count);
        foreach (AdventureObjectData data in dataList)
        {
            writer.Write(data.CommandType);
            writer.Write(data.NameKey);
            writer.Write(data.Filename);
            writer.Write(data.ScreenType);
            writer.Write(data.PosX);
            writer.Write(data.PosY);
            writer.Write(data.PosZ);
            writer.Write(data.Scale);
            writer.Write(data.Alpha);
            writer.Write(data.Priority);
            writer.Write(data.Reverse);
            if (data.CommandType == (int)AL_SFR_S_Command.TABLE.LIVE2D)
            {
                writer.Write(data.Neutral);
            }

            int processLen = data.processDataList.Count;
            writer.Write(processLen);
            foreach (AdventureProcessData process in data.processDataList)
            {
                writer.Write(process.MoveFlg);
                if (process.MoveFlg == true)
                {
                    writer.Write(process.MoveCurveFlg);
                    int len = process.MoveData.Count;
                    writer.Write(len);
                    foreach (Vector2 pos in process.MoveData)
                    {
                        writer.Write(pos.x);
                        writer.Write(pos.y);
                    }
                }
                writer.Write(process.AlphaFlg);
                if (process.AlphaFlg == true)
                {
                    int len = process.AlphaData.Count;
                    writer.Write(len);
                    foreach (Vector2 pos in process.AlphaData)
                    {
                        writer.Write(pos.x);
                        writer.Write(pos.y);
                    }
                }
                writer.Write(process.ScaleFlg);
                if (process.ScaleFlg == true)
                {
                    int len = process.ScaleData.Count;
                    writer.Write(len);
                    foreach (Vector2 pos in process.ScaleData)
                    {
                        writer.Write(pos.x);
                        writer.Write(pos.y);
                    }
                }
                writer.Write(process.EaseType);
                writer.Write(process.EasePower);
                writer.Write(process.ProcessTime);
            }
        }
    }

    /// <summary>
    /// Takes the GameObject under each Hashtable's DATA entry; entries whose object has no
    /// AL_AdventureObj are skipped, so the result can be shorter than the input.
    /// </summary>
    private List<AdventureObjectData> convertObjectListToDataList(List<Hashtable> objList)
    {
        List<AdventureObjectData> newDataList = new List<AdventureObjectData>();

        foreach (Hashtable baseData in objList)
        {
            AdventureObjectData data = new AdventureObjectData();

            GameObject baseObj = (GameObject)baseData["DATA"];
            AL_AdventureObj saveObj = baseObj.GetComponent<AL_AdventureObj>();
            if (saveObj == null)
            {
                continue;
            }
            data.CommandType = (int)saveObj.CommandType;
            data.NameKey = saveObj.NameKey;
            data.Filename = saveObj.Filename;
            data.ScreenType = (int)saveObj.ScreenType;
            data.PosX = saveObj.getPos().x;
            data.PosY = saveObj.getPos().y;
            data.PosZ = saveObj.getPos().z;
            // Only the x scale is kept; Load restores it as a single SCALE value.
            data.Scale = saveObj.getScale().x;
            data.Alpha = saveObj.getAlpha();
            data.Priority = saveObj.getPriority();
            data.Reverse = saveObj.Reverse;
            data.ScreenType = (int)saveObj.ScreenType;

            if (saveObj.CommandType == AL_SFR_S_Command.TABLE.LIVE2D)
            {
                // LIVE2D objects are cast to AL_AdventureLive2D to save their last motion key,
                // which Load restores under LIVE2D_RESET.
                data.Neutral = ((AL_AdventureLive2D)saveObj).LastMotionKey;
            }
            List<AL_AdventureProcessData> list = saveObj.getLoopProcessDataList();

            data.processDataList = new List<AdventureProcessData>();
            foreach (AL_AdventureProcessData process in list)
            {
                AdventureProcessData newData = new AdventureProcessData();
                newData.MoveFlg = false;
                newData.AlphaFlg = false;
                newData.ScaleFlg = false;
                // m_processType is a bit mask, so one step can combine move, alpha and scale;
                // parts not set keep their flag false and write no points.
                if ((process.m_processType & AL_AdventureProcessData.PROCESS_TYPE.MOVE) != 0)
                {
                    newData.MoveFlg = true;
                    // Curved moves save the spline's points and straight moves the plain move
                    // points; MoveCurveFlg records which, and Load stores it as CURVE.
                    if (process.m_curveFlag == true)
                    {
                        newData.MoveCurveFlg = true;
                        newData.MoveData = process.m_moveDataSpline.SetData;
                    }
                    else
                    {
                        newData.MoveCurveFlg = false;
                        newData.MoveData = process.m_moveData.SetData;
                    }
                }
                if ((process.m_processType & AL_AdventureProcessData.PROCESS_TYPE.ALPHA) != 0)
                {
                    newData.AlphaFlg = true;
                    newData.AlphaData = process.m_alphaData.SetData;
                }
                if ((process.m_processType & AL_AdventureProcessData.PROCESS_TYPE.SCALE) != 0)
                {
                    newData.ScaleFlg = true;
                    newData.ScaleData = process.m_scaleData.SetData;
                }
                newData.EasePower = process.m_easePower;
                newData.EaseType = (int)process.m_easeType;
                newData.ProcessTime = process.m_time;
                data.processDataList.Add(newData);
            }
            newDataList.Add(data);
        }


        return newDataList;
    }

    /// <summary>
    /// One AdventureButtonData per GameObject, copying the AL_AdventureButton's text, event text,
    /// save key and effect key.
    /// </summary>
    public List<AdventureButtonData> convertButtonListToDataList(List<GameObject> buttonlist)
    {
        List<AdventureButtonData> newList = new List<AdventureButtonData>();
        foreach (GameObject obj in buttonlist)
        {
            AL_AdventureButton script = obj.GetComponent<AL_AdventureButton>();
            AdventureButtonData data = new AdventureButtonData();
            data.text = script.Text;
            data.eventText = script.TextEvent;
            data.savekey = script.SaveKey;
            data.effect = script.EffKey;
            newList.Add(data);
        }
        return newList;
    }

    /// <summary>
    /// Opens the file only to compare its leading scenario key with nowScenarioKey; true means a
    /// save for this scenario exists.
    /// </summary>
    public static bool checkSavedata(string charakey, string nowScenarioKey)
    {
        string fullPath = Application.persistentDataPath + "/" + charakey;
        if (File.Exists(fullPath) == false)
        {
            return false;
        }
        FileStream fs;
        fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read);
        BinaryReader br = new BinaryReader(fs);
        if (br == null)
        {
            fs.Close();
            return false;
        }

        string savedScenarioKey = br.ReadString();
        if (nowScenarioKey != savedScenarioKey)
        {
            br.Close();
            fs.Close();
            return false;
        }

        br.Close();
        fs.Close();
        return true;
    }

    /// <summary>
    /// Deletes the file only when it exists and was saved for nowScenarioKey; a null key does
    /// nothing.
    /// </summary>
    public static void deleteSaveData(string charakey, string nowScenarioKey)
    {
        if (charakey == null) return;

        if (checkSavedata(charakey, nowScenarioKey) == true)
        {
            string fullPath = Application.persistentDataPath + "/" + charakey;
            File.Delete(fullPath);
        }
    }


}
