/*
 * Holds the game's lookup tables for items, strings, dialogue, NPCs and effects, and tracks a load
 * status for each table. Callers pass the raw JSON for one table to LoadIntoTable. It rebuilds
 * that table's dictionary through the private LoadData helpers and DataUtility, then marks the
 * table's slot HaveLoad. The status array belongs to the singleton instance, but the dictionaries
 * are static, so every static getter reads whatever LoadIntoTable stored last. Lookups by ID go
 * through GetData, which returns a new default object instead of null when a table or an ID is
 * missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// 讀取Table的管理者 實作singeton
/// </summary>
public class DataTableManager
{
    /// <summary>
    /// Created lazily on first access to Instance. The constructor is also public, so a separately
    /// built instance gets its own DataState but shares the static tables.
    /// </summary>
    private static DataTableManager _instance;
    public static DataTableManager Instance {
        get {
            if (_instance == null)
            {
                _instance = new DataTableManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 狀態用 會反應是否有讀到檔案
    /// Loading 讀取中
    /// Unload 尚未讀取
    /// ReadError 出現讀取錯誤
    /// HaveLoad 讀取成功
    /// </summary>
    public ReadDataState[] DataState;

    public DataTableManager() 
    {
        // One status slot per EnumDataTables member, indexed by the member's integer value; only
        // slot 0 is set here, and the others keep ReadDataState's zero value.
        DataState = new ReadDataState[Enum.GetValues(typeof(EnumDataTables)).Length];
        DataState[0] = ReadDataState.Unload;
    }

    ~DataTableManager()
    {
    }

    public int RestUnloadTable
    {
        get
        {
            int restCount = 0;
            // Counting starts at 1, so slot 0 is never counted. Loading falls through to Unload,
            // so both are counted, while ReadError and HaveLoad are not. Example: slots 1 to 4
            // holding Loading, HaveLoad, ReadError and Unload give 2.
            for (int type = 1; type < DataState.Length; ++type)
            {
                switch (DataState[type])
                {
                    case ReadDataState.Loading:

                    case ReadDataState.Unload:
                        restCount++;
                        break;

                    default:
                        break;
                }
            }
            return restCount;
        }
    }
    public bool AllLoaded { 
        get 
        { 
            // Uses the same rule as RestUnloadTable: a table that ended in ReadError counts as
            // finished, so this can be true even though that table holds no data.
            for (int type = 1; type < DataState.Length; ++type)
            {
                switch (DataState[type])
                {
                    case ReadDataState.Loading:

                    case ReadDataState.Unload:
                        return false;
                    default:
                        break;
                }
            }
            return true;
        } 
    }

    /// <summary>
    /// Prints only a fixed header and footer, with no table state.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("DataTableManager:\n");
        sb.Append("End Of DataTableManager\n");
        return sb.ToString();
    }

    private static Dictionary<uint, ItemData> _itemDatas;
    private static Dictionary<uint, StringTableData> _stringDatas;
    private static Dictionary<uint, DialogueData> _dialogueData;
    private static Dictionary<uint, NpcData> _npcData;
    private static Dictionary<uint, EffectData> _effectData;

    
    public void LoadAllTable()
    {

    }

    public void LoadTableError(EnumDataTables tableKind, WWWErrorType error)
    {
        DataState[(int)tableKind] = ReadDataState.ReadError;
    }

    public void SetFileState(EnumDataTables tableKind, ReadDataState state)
    {
        DataState[(int)tableKind] = state;
    }

    /// <summary>
    /// Progress is 1 minus an equal share for each slot in Loading. Unload, ReadError and HaveLoad
    /// do not lower it, and slot 0 is included, unlike in RestUnloadTable. Example: 6 slots with 2
    /// Loading give 1 - 2/6 ≈ 0.667.
    /// </summary>
    public float GetLoadingProgress()
    {
        if (DataState.Length > 0)
        {
            float partValue = 1.0f / DataState.Length;
            float currentValue = 1.0f;
            foreach (var state in DataState)
            {
                if (state == ReadDataState.Loading)
                {
                    currentValue -= partValue;
                }
            }
            return currentValue;
        }
        return 1.0f;
    }

    /// <summary>
    /// Key 型別 Content 型別
    /// 必須讓Content型別有一個指定當成Key Field
    ///  Example:
    /// 
    /// Dictionary<int, StringTableContent> dictnary = DataTableManager.LoadData<int, StringTableContent>("ID", theJsonStringFromCSVFile);
    /// dictnary 會是一個以Key為Int, 儲存的型別為StringTableContent 的Dictionary.
    /// </summary>
    private static Dictionary<Key, Content> LoadData<Key, Content>(String keyFieldName, String jsonString) where Content : class, new()
    {
        // Returns null for empty JSON. Returns an empty dictionary when keyFieldName names no
        // public field, or when that field's type is not exactly Key; for example, a UInt16 ID
        // field asked for with Key = uint is rejected, because nothing is widened.
        Dictionary<Key, Content> dictnary = new Dictionary<Key, Content>();
        // Starts as an empty list, so if DeserializeObject fails and leaves it untouched, the loop
        // below adds nothing.
        object obj = new List<Content>();
        if (jsonString == String.Empty)
        {
            CommonFunction.DebugError(" json String is empty");
            return null;
        }
        var field = typeof(Content).GetField(keyFieldName);
        if (field == null)
        {
            CommonFunction.DebugError("指定的KeyField不存在");
            return dictnary;
        }
        if (field.FieldType != typeof(Key))
        {
            CommonFunction.DebugError("指定的KeyField type跟KeyType不同");
            return dictnary;
        }
        DataUtility.DeserializeObject<Content>(jsonString, ref obj);
        List<Content> dataArray = obj as List<Content>;
        foreach (Content data in dataArray)
        {
            Key key = (Key)field.GetValue(data);
            // When rows share a key, the first row seen is kept and later ones are dropped.
            if (!dictnary.ContainsKey(key))
            {
                dictnary.Add(key, data);
            }
        }
        return dictnary;
    }

    /// <summary>
    /// Same pattern as the overload above, but the key comes from each row's GetDictionaryKey, and
    /// rows go into the dictionary the caller already created.
    /// </summary>
    private static void LoadData<Content>(ref Dictionary<uint, Content> dictnary, String jsonString) where Content : class, DataIDInterFace, new()
    {
        object obj = new List<Content>();
        if (jsonString == String.Empty)
        {
            CommonFunction.DebugError(" json String is empty");
            dictnary = null;
        }
        DataUtility.DeserializeObject<Content>(jsonString, ref obj);
        List<Content> dataArray = obj as List<Content>;
        foreach (Content data in dataArray)
        {
            uint key = data.GetDictionaryKey();
            if (!dictnary.ContainsKey(key))
            {
                dictnary.Add(key, data);
            }
        }
    }

    private static List<T> DeserializeJsonString<T>(string jsonString) where T : class, new()
    {
        // The result is null when the JSON root is a single object, because DeserializeObject then
        // stores a T instead of a List<T>.
        object result = new List<T>();
        DataUtility.DeserializeObject<T>(jsonString, ref result);
        return result as List<T>;
    }

    /// <summary>
    /// 實際讀取資料
    /// </summary>
    /// <param name="content"></param>
    public void LoadIntoTable(EnumDataTables tableKind, string content)
    {
        // Each case installs a fresh dictionary before loading, so reloading a table discards its
        // earlier rows instead of merging with them.
        switch (tableKind)
        {
            case EnumDataTables.ItemData:
                _itemDatas = new Dictionary<uint, ItemData>();
                LoadData(ref _itemDatas, content);
                break;
            case EnumDataTables.DialogueData:
                _dialogueData = new Dictionary<uint, DialogueData>();
                LoadData(ref _dialogueData, content);
                break;
            case EnumDataTables.NpcData:
                _npcData = new Dictionary<uint, NpcData>();
                LoadData(ref _npcData, content);
                break;
            case EnumDataTables.EffectData:
                _effectData = new Dictionary<uint, EffectData>();
                LoadData(ref _effectData, content);
                break;
            case EnumDataTables.StringData:
                _stringDatas = new Dictionary<uint, StringTableData>();
                LoadData(ref _stringDatas, content);
                // Escaped newlines are converted once at load time, so GetTableString can return
                // the stored text as is.
                ReplaceNewlineSymble();
                break;
            default:
                CommonFunction.DebugMsgFormat(" Table 類型({0})尚未讀取", tableKind);
                break;
        }
        // Reached for every kind, including the default branch, so an unhandled kind is still
        // marked HaveLoad.
        DataState[(int)tableKind] = ReadDataState.HaveLoad;
    }

    private void ReplaceNewlineSymble()
    {
        if (_stringDatas != null)
        {
            foreach (StringTableData data in _stringDatas.Values)
            {
                // Replaces the two-character sequence backslash-n with a real newline in each
                // non-empty language slot, editing the stored row in place.
                for (int i = 0; i < data.Content.Length; ++i)
                {
                    if (!string.IsNullOrEmpty(data.Content[i]))
                    {
                        data.Content[i] = data.Content[i].Replace("\\n", "\n");
                    }
                }
            }
        }
    }

    //ItemData
    public static ItemData GetItemData(uint ID)
    {
        return GetData<ItemData>(_itemDatas, ID);
    }

    public static List<ItemData> GetAllItemData()
    {
        return _itemDatas.Values.ToList();
    }

    public static List<ItemData> GetItemByType(byte kind)
    {
        return _itemDatas.Values.Where(i => i.Kind == kind).ToList();
    }

    public static List<ItemData> GetItemByType(byte k1, byte k2)
    {
        return _itemDatas.Values.Where(i => i.Kind == k1 || i.Kind == k2).ToList();
    }
    //NPCData
    public static NpcData GetNpcData(uint ID)
    {
        return GetData<NpcData>(_npcData, ID);
    }

    public static EffectData GetEffectData(uint ID)
    {
        return GetData<EffectData>(_effectData, ID);
    }

    public static List<EffectData> GetEffectGroup(ushort g)
    {
        return _effectData.Values.Where(i => i.Def == g).ToList();

    }

    public static List<EffectData> GetMarketGroup()
    {
        // Selects effects whose Def equals 3 and whose ParmF does not exceed the saved player
        // level Lv. The level is read at call time, so the result grows as the player levels up.
        return _effectData.Values.Where(i => GameMain.saveData.Lv >= i.ParmF && i.Def == 3).ToList();

    }

    public static List<NpcData> GetAllNpcData()
    {
        return _npcData.Values.ToList();
    }

    public static List<NpcData> GetAllNpcByLevel(ushort lv)
    {
        // Keeps NPCs whose Level is at or below lv.
        return _npcData.Values.Where(i => lv >= i.Level).ToList();
    }
    //DialogueData
    public static DialogueData GetDialogueData(uint ID)
    {
        return GetData<DialogueData>(_dialogueData, ID);
    }

    public static List<DialogueData> GetDialogueGroup(ushort groupID)
    {
        return _dialogueData.Values.Where(i => i.Group == groupID).ToList();
    }
    //StringData
    /// <summary>
    /// 取得所處語系的對應字元
    /// </summary>
    public static string GetTableString(uint ID)
    {
        // A missing ID yields a default row whose four Content slots are null, so the method
        // returns an empty string instead of failing.
        StringTableData data = GetData<StringTableData>(_stringDatas, ID);
        // LanguageSet selects the Content slot, so it must be below the array's length of four.
        int languageIndex = GameMain.saveData.LanguageSet;
        string content = data.Content[languageIndex];

        if (string.IsNullOrEmpty(content))
        {
            return string.Empty;
        }
        else
        {
            // %n is replaced here, before the overloads below replace %a and %b. Example: the
            // stored text "%n found %a" with replaceA "sword" becomes the player's name followed
            // by " found sword".
            content = content.Replace("%n", GameMain.saveData.PlayerName);
        }
        return content;
    }

    public static string GetTableString(uint ID, string replaceA)
    {
        return GetTableString(ID).Replace("%a", replaceA);
    }

    public static string GetTableString(uint ID, string replaceA, string replaceB)
    {
        return GetTableString(ID).Replace("%a", replaceA).Replace("%b", replaceB);
    }
    /// <summary>
    /// 確認測試用 (抓日文目前Table狀態)
    /// </summary>
    public static string GetTableStringDebug(uint ID)
    {
        StringTableData data = GetData<StringTableData>(_stringDatas, ID);
        // Fixed at slot 0, the index LANG_JP names, and skips the %n substitution, so the stored
        // text comes back raw.
        int languageIndex = 0;
        string content = data.Content[languageIndex];

        if (string.IsNullOrEmpty(content))
        {
            return string.Empty;
        }
        return content;
    }
    
    private static T GetData<T>(Dictionary<uint, T> dictnary, uint key) where T : new()
    {
        // A null table or a missing key gives a new default T instead of null. Callers can read
        // its fields safely, but the return value alone does not tell a miss from a real row.
        if (dictnary == null) return new T();

        T output;
        if (dictnary.TryGetValue(key, out output))
        {
            return output;
        }
        else
        {
            return new T();
        }
    }

    public static void ReleaseStringData()
    {
        // Unlike ClearAllDatas, this call has no null check, so the string table must already have
        // been loaded.
        _stringDatas.Clear();
    }
    public static void ClearAllDatas()
    {
        // The null-conditional calls skip tables that were never loaded. Loaded tables stay
        // allocated but empty, so getters afterwards return default objects or empty lists.
        _itemDatas?.Clear();
        _stringDatas?.Clear();
        _dialogueData?.Clear();
        _npcData?.Clear();
        _effectData?.Clear();
    }

}
