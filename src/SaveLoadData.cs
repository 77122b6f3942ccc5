/*
 * Saves the whole record as JSON to save.json under persistentDataPath, overwriting the file each
 * time; if the file is missing, loading returns a fresh PlayerSaveData.
 */
using UnityEngine;
using System.IO;

public static class SaveLoadData
{
	static string SavePath
	{
		get
		{
			return Path.Combine(Application.persistentDataPath, "save.json");
		}
	}
	
	public static PlayerSaveData LoadDataJ()
	{
		if(!File.Exists(SavePath))
			return new PlayerSaveData();
		
		return JsonUtility.FromJson<PlayerSaveData>(File.ReadAllText(SavePath));
	}
	
	public static void SaveDataJ(PlayerSaveData data)
	{
		File.WriteAllText(SavePath, JsonUtility.ToJson(data));
	}
}
