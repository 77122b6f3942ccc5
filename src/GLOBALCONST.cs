/*
 * Collects shared constants: numeric fractions, UI sizes, a retry delay, language slot indices,
 * server locations, file names, extensions and resource folders. It also holds the
 * screen-orientation helpers, small string-carrying attributes for enum members, and the row
 * classes that the data table loader fills from JSON. EnumClassValue links an enum member to a
 * class type and a lower-cased file name through reflection. Each row class exposes
 * GetDictionaryKey, which DataTableManager uses as its dictionary key, and the name and
 * description helpers look text up through DataTableManager.GetTableString.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public static class GLOBALCONST
{
    // 即時確認用IP
    public const int IP_VERSION_NUM = 13;   

    //一些常數..

    //全域變數寫在這裡 public static
    public const float VALUE_TENTHOUSANDTH = 0.0001f;
    public const float VALUE_THOUSANDTH = 0.001f;
    public const float VALUE_HUNDREDTH = 0.01f;
    public const float VALUE_TENTH = 0.1f;

    public const int UI_LAYER = 9;
    public const int UI_DEFAULT_HEIGHT = 1240;
    public const int UI_DEFAULT_WIDTH = 960;

    public const float CONN_WAIT_SECOND = 5f; //讀檔失敗後要重讀的時間


    /// <summary>
    /// These are slot indices into StringTableData.Content, and GetTableStringDebug reads slot 0
    /// directly. The array has four slots, but only these two are named.
    /// </summary>
    public const int LANG_JP = 0;
    public const int LANG_EN = 1;

    /// <summary>
    /// All four remote locations share one base. FILE_HOST_LIST_PATH and FILE_UPDATEINFO_PATH end
    /// in FILENAME_XML_FILESERVERLIST and FILENAME_XML_UPDATEINFO plus EXT_XML, so renaming one
    /// side means changing the other to match.
    /// </summary>
    public const string TEST_HOST = "http://203.0.113.10/monsters/";
    public const string FILE_HOST_LIST_PATH = "http://203.0.113.10/monsters/filehostlist.xml";
    public const string FILE_UPDATEINFO_PATH = "http://203.0.113.10/monsters/update_info.xml";
    public const string ASSETBUNDLE_PATH = "http://203.0.113.10/monsters/Resources/AssetBundles/MainAsset/";


    public const string FILENAME_XML_FILESERVERLIST = "filehostlist";
    public const string FILENAME_XML_UPDATEINFO = "update_info";
    public const string FILENAME_XML_MOVIEFILE = "moviefile";

    public const string WEAPON_ATLAS = "Atlas/weapon/WP_";

    public const string MAP_ATLAS = "Atlas/Dungeons/";

    public const string EXT_ASSETBUNDLE = ".unity3d";
    public const string EXT_JSON = ".json";
    public const string EXT_BYTES = ".bytes";
    public const string EXT_ASSET = ".asset";
    public const string EXT_XML = ".xml";

    public const string PROTOCOL_FILE = "file:///";
    public const string DIR_ASSETS = "Assets/";
    public const string DIR_RESOURCES = "Resources/";
    public const string DIR_ASSETBUNDLE = "assetbundles/";
    public const string DIR_ASSETBUNDLE_JSON = "assetbundles/JSON/";
    public const string DIR_XML = "xml/";
    public const string DIR_JSON = "json/";
    public const string DIR_ASSETBUNDLE_GAMEDATA = "assetbundles/Scene/";
    public const string DIR_ASSETBUNDLE_UI = "assetbundles/ui/";
    public const string DIR_ASSETBUNDLE_AVATAR = "assetbundles/Avatar/";
    public const string RES_CHARACTER = "Prefab/Characters/";
    public const string RES_SCENES = "Prefab/Scenes/";
    public const string DIR_RESOURCES_NGUI = "NGUI/";
    public const string DIR_RESOURCES_NGUI_ATLAS = "NGUI/_Atlas/";
    public const string DIR_RESOURCES_NGUI_FONT = "NGUI/_Font/";

    public const string DIR_EDITOR_OUTPUT = "FenranorOutput/";
    public const string DIR_EDITOR_ASSETBUNDLE_OUTPUT = "FenranorOutput/assetbundles/";

    public const string DIR_RESOURCES_PARTICLE = "Particle/";

    /// <summary>
    /// Application.dataPath is known only at run time, so these are static readonly rather than
    /// const. AltDirectorySeparatorChar is '/', which gives a root ending in a slash.
    /// </summary>
    public static readonly string DIR_DATA_ROOT = Application.dataPath + Path.AltDirectorySeparatorChar;
    public static readonly string DIR_DATA_JSON = DIR_DATA_ROOT + "JSON/";

    public static class DataTableFileName
    {
        /// <summary>
        /// Each name is already lower-case, the same form in which EnumClassValue stores the file
        /// names it receives.
        /// </summary>
        public const string ITEMDATA = "item";
        public const string STRINGDATA = "string";
        public const string DIALOGUEDATA = "dialogue";
        public const string NPCDATA = "npc";
        public const string EFFECTDATA = "effects";
    }

    public static class SceneID
    {
        public const int Empty = 1;
    }

    /// <summary>
    /// Sets a fixed landscape-left orientation first, then switches to auto-rotation, which the
    /// flags below limit to the two landscape directions.
    /// </summary>
    public static void SetDefaultOrientenSetting()
    {
        //強制橫屏
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
    }

    /// <summary>
    /// Same sequence as above, but all four directions are allowed, portrait included.
    /// </summary>
    public static void SetFullAutoRotateOrientenSetting()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;
    }
}


/// <summary>
/// Attribute carrying one string that is fixed at construction and read-only afterwards.
/// </summary>
public class StringValue : Attribute
{
    private string _value;
    public StringValue(string value)
    {
        _value = value;
    }

    public string Value
    {
        get
        {
            return _value;
        }
    }
}

/// <summary>
/// Attribute carrying a kind and a content string, both read-only after construction.
/// </summary>
public class DoubleStringValue : Attribute
{
    private string _kind;
    private string _content;
    public DoubleStringValue(string kind, string content)
    {
        _kind = kind;
        _content = content;
    }

    public string Content
    {
        get
        {
            return _content;
        }
    }

    public string Kind
    {
        get
        {
            return _kind;
        }
    }
}

//給enum格子使用的Custom attribute
public class EnumClassValue : Attribute
{
    protected string _fileName;
    protected Type _classType;

    /// <summary>
    /// The file name is stored lower-cased, so GetFileName returns "item" even when "Item" was
    /// declared. A null fileName throws here.
    /// </summary>
    public EnumClassValue(Type classType, string fileName)
    {
        _fileName = fileName.ToLower();
        _classType = classType;
    }

    /// <summary>
    /// In the type-only form, FileName becomes an empty string rather than null.
    /// </summary>
    public EnumClassValue(Type classType)
    {
        _fileName = string.Empty;
        _classType = classType;
    }

    /// <summary>
    /// Leaves both the file name and the class type null.
    /// </summary>
    public EnumClassValue()
    {
    }

    public string FileName
    {
        get
        {
            return _fileName;
        }
    }

    public Type ClassType
    {
        get
        {
            return _classType;
        }
    }

    //取得enum格子對應的檔名
    public static string GetFileName(Enum value)
    {
        // Returns null when the member has no EnumClassValue, which callers can tell apart from
        // the empty name that the type-only constructor stores.
        string ouput = null;
        EnumClassValue attribute = null;
        if (Retrieve(value, out attribute))
        {
            ouput = attribute.FileName;
        }
        return ouput;
    }

    //取得enum格子對應的Class type
    public static Type GetClassType(Enum value)
    {
        Type ouput = null;
        EnumClassValue attribute = null;
        if (Retrieve(value, out attribute))
        {
            ouput = attribute.ClassType;
        }
        return ouput;
    }

    //自行實作取得Custom attribute
    private static bool Retrieve(Enum value, out EnumClassValue output)
    {
        output = null;
        Type type = value.GetType();
        // Looks the field up by the value's name, so the value must match one declared member.
        // Only the first EnumClassValue on that member is used, and inherited attributes are
        // ignored.
        System.Reflection.FieldInfo fi = type.GetField(value.ToString());
        EnumClassValue[] attributes =
                fi.GetCustomAttributes(typeof(EnumClassValue), false) as EnumClassValue[];
        if (attributes.Length > 0)
        {
            output = attributes[0];
            return true;
        }
        return false;
    }
}

/// <summary>
/// ItemData參數定義
/// </summary>
public class ItemData : DataIDInterFace
{
    public ItemData() { }    
    public UInt16 ID;                             //_ID
    public String Art2D;                           //_圖片ID
    public String Art3D;
    public UInt16 NameID;                         //_名字
    public byte Kind;                             //_類型
    public Int32 Stack;                           //_堆疊數量
    public Int32 Dmg;                             //_參數A
    public UInt16 Cri;                            //_參數B
    public UInt16 CriRate;                        //_參數C
    public UInt16 Str;                            //_持續回合
    public UInt16 Descripts;                      //_道具說明
    
    public Int32 PicAngle;
    
    /// <summary>
    /// GetName and GetNameNoColor both return the same NameID lookup.
    /// </summary>
    public string GetName()
    {
        return DataTableManager.GetTableString(NameID);
    }
    public string GetNameNoColor()
    {
        return DataTableManager.GetTableString(NameID);
    }

    public string GetDiscript()
    {
        return DataTableManager.GetTableString(Descripts);
    }

    /// <summary>
    /// The UInt16 ID widens to uint as the dictionary key. Kind is the field that GetItemByType
    /// filters on.
    /// </summary>
    public uint GetDictionaryKey()
    {
        return ID;
    }
}

public class NpcData : DataIDInterFace
{
    public NpcData() { }
    public UInt16 ID;                               //_ID
    public String Art2D;                            //_圖片ID
    public UInt16 AtlasGroup;                       //_關係圖集ID
    public UInt16 NameID;                            //_名字
    /// <summary>
    /// Level is compared in GetAllNpcByLevel, which keeps NPCs at or below the requested level.
    /// </summary>
    public UInt16 Level;                             //_等級
    public UInt16 Def;                               //_行為
    public UInt16 Size;                              //_大小
    public UInt16 AnimSpd;                            //_動畫速度
    public UInt16 Descripts;                         //_道具說明
    public string GetDiscript()
    {
        return DataTableManager.GetTableString(Descripts);
    }
    public uint GetDictionaryKey()
    {
        return ID;
    }
}

public class EffectData : DataIDInterFace
{
    public EffectData() { }
    public UInt16 ID;                              //_ID
    /// <summary>
    /// Def is the group that GetEffectGroup filters on. Def 3, together with ParmF compared against
    /// the player level, selects the rows GetMarketGroup returns.
    /// </summary>
    public UInt16 Def;                             //_類型
    public UInt16 ParmA;                            //_參數A
    public UInt16 ParmB;                            //_參數B
    public UInt16 ParmC;                            //_參數C
    public UInt32 ParmD;                            //_參數D
    public UInt32 ParmE;                            //_參數E
    public UInt32 ParmF;                            //_參數F
    public UInt16 Dis;                              //_描述ID

    public uint GetDictionaryKey()
    {
        return ID;
    }
}

public class DialogueData : DataIDInterFace
{
    public DialogueData() { }
    public UInt16 ID;                             //_ID
    /// <summary>
    /// Group is the value GetDialogueGroup matches.
    /// </summary>
    public UInt16 Group;                          //_群組ID
    public String PicLeft;                            //_左圖
    public Boolean PicLeftsOn;                         //_左角色是否開啟
    public String PicRight;                           //_右圖
    public Boolean PicRightsOn;                        //_右角色是否開啟
    public UInt16 ContentID;                      //_內容
    public UInt16 NameID;                         //_名字
    public Boolean UseShake;
    public int L_XOffset;   //Offset
    public int R_XOffset;
    
    public uint GetDictionaryKey()
    {
        return ID;
    }
}

public class StringTableData : DataIDInterFace
{
    public StringTableData() { }
    public UInt16 ID;
    /// <summary>
    /// Preallocated with four slots, so a default-constructed row, such as GetData returns for a
    /// missing ID, still has an array whose null entries GetTableString turns into an empty string.
    /// </summary>
    public string[] Content = new string[4];
    public uint GetDictionaryKey()
    {
        return ID;
    }
}
