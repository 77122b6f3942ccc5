/*
 * Each test's constructor points the engine's data folder at a fresh temporary directory and sets
 * the culture to en-US. Start writes the given save there and starts the host against the shared
 * ranking server. Run fails the test on the first command the host does not answer with an empty
 * string. Dispose quits the host, so each test starts the game anew.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a player on the host, with a data folder of its own and the ranking server stand-in on a free loopback port.
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// One server for the whole test run, made on the first read of Server and never stopped.
	/// </summary>
	static RankServer server;
	protected readonly Host host = new Host();
	protected readonly string dataPath = Directory.CreateTempSubdirectory().FullName;
	protected readonly List<string> logs = new List<string>();

	protected GameTest()
	{
		// The engine reads this variable for persistentDataPath, so saves go to this test's
		// folder.
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("en-US");
	}

	/// <summary>
	/// The system picks a free port, which is released at once so the server can bind it.
	/// </summary>
	protected static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	protected static string Server
	{
		get
		{
			if (server == null)
			{
				server = new RankServer(FreePort());
				server.Start();
			}
			return server.BaseAddress;
		}
	}

	// A named English-speaking player of today, as the save file holds it before the start.
	protected static PlayerSaveData NewSave(params ItemAbility[] items)
	{
		return new PlayerSaveData { PlayerName = "Tester", LanguageSet = 2, ticks = DateTime.Today.Ticks, iab = items, ItemUidCounter = 100 };
	}

	protected static ItemAbility Item(ushort id, ulong uid, int amount = 1)
	{
		return new ItemAbility { ID = id, Uid = uid, AM = amount };
	}

	protected static AccountUnit Entry(int uid, DateTime day, int type, float price, string dis = "x")
	{
		return new AccountUnit { Uid = uid, YY = day.Year, MM = day.Month, DD = day.Day, t = type, Price = price, Dis = dis };
	}

	/// <summary>
	/// Without a save, the host loads whatever this test's folder already holds, which lets a test
	/// restart on its own saved state.
	/// </summary>
	protected void Start(PlayerSaveData save = null, string server = null)
	{
		if (save != null)
			SaveLoadData.SaveDataJ(save);
		host.Start(server ?? Server);
		Application.RegisterLogCallback((message, stack, type) => logs.Add(message));
	}

	protected void Run(params string[] commands)
	{
		foreach (var c in commands)
			Assert.Equal("", host.Run(c));
	}

	protected void WaitFor(Func<bool> done)
	{
		// At most 50 steps of 0.1 s, or 5 s of game time, before the final check.
		for (int i = 0; i < 50 && !done(); i++)
			host.Run("wait 0.1");
		Assert.True(done());
	}

	protected static PlayerSaveData Save => GameMain.saveData;
	protected static string S(uint id) => DataTableManager.GetTableString(id);
	protected static GameObject Find(string path) => SceneRunner.Find(path);
	protected static string Text(string path) => Find(path).GetComponent<UILabel>().text;
	protected static bool Shown(string path) => Find(path) != null;
	protected static List<string> SideHints() => SceneRunner.FindAll("SideHint/Post(Clone)").Select(p => p.GetComponent<UILabel>().text).ToList();
	protected static List<ItemUnit> Pack => GameMain.Inst.Pack.Values.ToList();

	public virtual void Dispose()
	{
		host.Quit();
	}
}
