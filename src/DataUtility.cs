/*
 * Turns text into data objects: MiniJSON output becomes a List<T> or a single T for the table
 * loader, and XML becomes any type through XmlSerializer. A JSON serialize wrapper is also
 * provided. Failures are logged and reported through the return value instead of being thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// 轉換JsonList 成List<T>之用
/// </summary>
/// <typeparam name="T"></typeparam>
[Serializable]
public class ListContainer<T>
{
    [UnityEngine.SerializeField]
    public List<T> DataList;
    public ListContainer(List<T> target)
    {
        DataList = target;
    }
}

/// <summary>
/// 與資料讀取有關之輔助類別
/// </summary>
public class DataUtility
{
    //給Debug測試用
    public DataUtility()
    {
    }

    public static string SerializeObject(object ob)
    {
        return Json.Serialize(ob);
    }

    /// <summary>
    /// 將Json 字串轉成ListObject
    /// 需指定要轉換的型別 T
    /// </summary>
    public static bool DeserializeObject<T>(string encodingString, ref object refObj) where T : class, new()
    {
        // refObj receives a List<T> when the JSON root is an array and a single T when the root is
        // an object. It is left untouched for any other root, which still returns true, and on an
        // exception, which returns false.
        try
        {
            // 反序列化遊戲存檔內容. 
            object deserialized = Json.Deserialize(encodingString);

            // 判斷該物件是否為配列.
            if (deserialized is IList)
            {
                // 預備一個回傳型態為 IEnulator<T> 的容器.
                List<T> dataList = new List<T>();

                // 第一層: 外層的陣列迴圈.
                foreach (object item in (deserialized as IList))
                {
                    // 第二層: 第一凿存放的字典物件.
                    if (item is Dictionary<string, object>)
                    {
                        // Array elements that are not JSON objects are skipped, so "[{...}, 5,
                        // {...}]" yields a list of two items.
                        T iData = new T();
                        iData = Util.toObject<T>(iData, item as Dictionary<string, object>);
                        dataList.Add(iData);
                    }
                }

                refObj = dataList;
            }
            else if (deserialized is Dictionary<string, object>)
            {
                T data = new T();
                refObj = Util.toObject<T>(data, deserialized as Dictionary<string, object>);
            }

            return true;
        }
        catch (Exception ex)
        {
            CommonFunction.DebugMsgFormat("JSONDeserializeObject error!(type = {0})\n{1}\n{2}\n", typeof(T).ToString(), ex.Message, ex.StackTrace);
            return false;
        }
    }

    /// <summary>
    /// Same name as the JSON overload but takes one parameter, so calls to it always go through
    /// XML.
    /// </summary>
    public static T DeserializeObject<T>(string pXmlizedString)
    {
        return XMLDeserializeObject<T>(pXmlizedString);
    }

    /// <summary>
    /// 將XML格式的字串還原成指定型別的object
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="pXmlizedString"></param>
    /// <returns></returns>
    private static T XMLDeserializeObject<T>(string pXmlizedString)
    {
        // An empty string returns default(T) at once, before timing starts.
        if (pXmlizedString == string.Empty) return default(T);
        var startTime = UnityEngine.Time.realtimeSinceStartup;
        try
        {
            XmlReaderSettings _settings = new XmlReaderSettings();

            // With CheckCharacters off, characters outside the XML character ranges pass through.
            // A null XmlResolver stops external resources from being fetched.
            _settings.CheckCharacters = false;
            _settings.XmlResolver = null;
            using (MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString)))
            {
                using (XmlReader xmlReader = XmlReader.Create(memoryStream, _settings))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(T));
                    return (T)xs.Deserialize(xmlReader);
                }
            }
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogError(string.Format("XMLDeserializeObject<{0}>() Error!\n{1}\n{2}", typeof(T).ToString(), ex.Message, ex.StackTrace));
            return default(T);
        }
        finally
        {
            // Only clears the local parameter; the caller's string is unaffected.
            pXmlizedString = null;
            var endTime = UnityEngine.Time.realtimeSinceStartup;
            float diff = (endTime - startTime) * 1000;
            // Logs only slow runs. Example: 1.5 s elapsed gives a diff of 1500 and a log line,
            // while 0.2 s gives nothing.
            if (diff > 1000)
            {
                UnityEngine.Debug.Log(string.Format("XMLDeserializeObject<{0}> 花費時間 {1} ms", typeof(T).ToString(), diff));
            }
        }
    }

    /// <summary>
    /// 將字串結果轉成UTF8的bytes陣列.
    /// </summary>
    /// <param name="pXmlString"></param>
    /// <returns></returns>
    public static Byte[] StringToUTF8ByteArray(String pXmlString)
    {
        var encoding = new System.Text.UTF8Encoding();
        return encoding.GetBytes(pXmlString);
    }
}
