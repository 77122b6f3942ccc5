/*
 * Keeps the game server's address and runs coroutines for delayed callbacks and HTTP form posts.
 * The first instance to wake becomes Inst and is kept across scene loads. CheckHost downloads
 * ipcheckURL and, on success, takes the response as the new host before posting InsertData, so
 * Server (host followed by /Accountingknight/) points at the fetched address. SendInsertData and
 * SendGetRank each store one pending callback in a field and start a coroutine that posts the uid
 * and the current ServerPlayerData string. The callback is cleared after it is invoked.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class CorutineInstance : MonoBehaviour
{
	public string host = "http://203.0.113.10";
	public string ipcheckURL = "https://www-drv.com/~game.host@mail.example/gd/www/ipcheck.json";
	
	public string Server
	{
		get{
			return host + "/Accountingknight/";
		}
	}

	public static CorutineInstance Inst
	{
		get;
		private set;
	}
	
	void Awake(){
		if (Inst == null){
			Inst = this;
		}
		DontDestroyOnLoad(gameObject);
	}
	
	
	/// <summary>
	/// 等待事件
	/// </summary>
	/// <param name="evn">事件</param>
	/// <param name="timeDelay">延遲時間</param>
	public void TimeWaitEvent(EventDelegate.Callback evn, float timeDelay)
	{
		EventDelegate e = new EventDelegate(evn);
		StartCoroutine(TimeWait(e, timeDelay));
	}

	IEnumerator TimeWait(EventDelegate evt, float timeDelay)
	{
		yield return new WaitForSeconds(timeDelay);
		evt.Execute();
	}


	public void CheckHost()
	{
		print("Checking Host...");
		StartCoroutine(OnCheckHost());
	}
	
	IEnumerator OnCheckHost()
	{
		WWW www = new WWW(ipcheckURL);
		yield return www;
		print(www.text);
		if(www == null || !string.IsNullOrEmpty(www.error))
		{
			print("無網路...");
		}else{
			print(www.text);
			// The whole response body is used unchanged, so Server becomes that text followed by
			// /Accountingknight/.
			host = www.text;
			// With a null callback, the reply only updates the saved UID.
			Inst.SendInsertData (GameMain.saveData.UID, null);
		}
	}

	public delegate void OnRequestCallback(string data);

	public void SendInsertData(int uid, OnRequestCallback callback)
	{
		print("---SendInsertData---");
		// Only one insert callback is held at a time; a second request made before the reply
		// replaces it.
		onInsertDataCallback = callback;
		StartCoroutine (InsertData(uid));
	}

	private OnRequestCallback onInsertDataCallback;

	/// <summary>
	/// [POST] 取得新的UID
	/// </summary>
	IEnumerator InsertData(int uid)
	{		
		string url = Server + "InsertData.php";

		WWWForm form = new WWWForm ();
		form.AddField ("uid",uid);
		ServerPlayerData p = new ServerPlayerData ();
		form.AddField ("datas", p.TransToStr());

		WWW www = new WWW (url, form);
		
		yield return www;
		if(www == null || !string.IsNullOrEmpty(www.error))
		{
			print("無網路...");
		}
		else
		{
			print("InsertData back:" + www.text);
			int newUid = 0;
			// A reply that is not an integer leaves UID as it was, but the callback still receives
			// the text. On a network error no callback runs and the stored one stays set.
			if(int.TryParse(www.text, out newUid)){
				GameMain.saveData.UID = newUid;
			}

			if(onInsertDataCallback != null)
			{
				onInsertDataCallback(www.text);
				onInsertDataCallback = null;
			}
		}
	}


	/// <summary>
	/// 排行榜
	/// </summary>
	public void SendGetRank(int uid, OnRequestCallback callback)
	{
		
		print("---SendGetRank---");
		onGetRankCallback = callback;
		StartCoroutine (GetRank(uid));
	}
	
	OnRequestCallback onGetRankCallback;
	
	IEnumerator GetRank(int uid)
	{
		string url = Server + "GetRank.php";
		
		WWWForm form = new WWWForm ();
		form.AddField ("uid",uid);
		ServerPlayerData p = new ServerPlayerData ();
		form.AddField ("datas", p.TransToStr());
		
		WWW www = new WWW (url, form);
		
		yield return www;
		print(www.text);
		if(www == null || !string.IsNullOrEmpty(www.error))
		{
			print("無網路...");
			if(onGetRankCallback != null)
			{
				// "-1" tells the caller that the request failed; on success the raw body is passed
				// on.
				onGetRankCallback("-1");
				onGetRankCallback = null;
			}
		}
		else
		{
			if(onGetRankCallback != null)
			{
				onGetRankCallback(www.text);
				onGetRankCallback = null;
			}
		}
	}
	
	
	
	string RandomUrlParam()
	{
		return "?p="+UnityEngine.Random.Range(0,10000000);
	}
}

[Serializable]
public class ServerPlayerData
{
	public int Uid;
	public string Name;
	public int Level;
	public int HighDmg;

	public ushort E_hand;
	public int E_hand_lv;
	public ushort E_head;
	public int E_head_lv;
	public ushort E_acc;
	public int E_acc_lv;

	/// <summary>
	/// An equip slot of 0 means nothing is equipped and leaves that item's ID and level at 0; any
	/// other value is a key into GameMain.Inst.Pack.
	/// </summary>
	public ServerPlayerData()
	{
		PlayerSaveData s = GameMain.saveData;
		Uid = s.UID;
		Name = s.PlayerName;
		Level = s.Lv;
		HighDmg = s.HighDmg;

		if (s.Equip_hand != 0)
		{
			ItemUnit it = GameMain.Inst.Pack[s.Equip_hand];
			E_hand = it.ID;
			E_hand_lv = it.QulaLv;
		}

		if (s.Equip_hat != 0)
		{
			ItemUnit it = GameMain.Inst.Pack[s.Equip_hat];
			E_head = it.ID;
			E_head_lv = it.QulaLv;
		}

		if (s.Equip_acc != 0)
		{
			ItemUnit it = GameMain.Inst.Pack[s.Equip_acc];
			E_acc = it.ID;
			E_acc_lv = it.QulaLv;
		}
	}
	
	/// <summary>
	/// Ten fields joined by #, for example 5#Name#3#1200#0#0#0#0#0#0 for a player with no
	/// equipment.
	/// </summary>
	public string TransToStr()
	{
		return
		(
			Uid + "#"
			+ Name + "#"
			+ Level + "#"
			+ HighDmg + "#"
			+ E_hand + "#"
			+ E_hand_lv + "#"
			+ E_head + "#"
			+ E_head_lv + "#"
			+ E_acc + "#"
			+ E_acc_lv
		);
	}

}
