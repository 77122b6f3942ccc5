/*
 * Caches the language index from the PlayerPrefs key "lang". It is read once on first request,
 * defaulting to 0, and every set writes straight through to PlayerPrefs.
 */
using UnityEngine;

public static class GameSetting
{
    private static int Language = -1;
    //讀取持久存的語系設定
    private const string LANG = "lang";
    public static int GetLanguageSetting()
    {
        if (Language < 0)
        {
            Language = PlayerPrefs.GetInt(LANG, 0);
        }
        return Language >= 0 ? Language : 0;
    }
    //存語系設定
    public static void SetLanguageSetting(int langIndex)
    {
        Language = langIndex;
        PlayerPrefs.SetInt(LANG, Language);
    }

}
