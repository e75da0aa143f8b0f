/*
 * Holds app-wide constants, server addresses chosen by whether this is a debug build, path helpers
 * and scene-change helpers. LoadLevel is the handoff between scenes: it clears LateResource's
 * cache, stores its arguments in SceneParams for the next scene to read, then loads the level.
 * GotoQuest and FinishQuest build those arguments.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// アプリケーション全体で使われるクラス.
/// </summary>
public static class MyApplication
{
	#region constants
	public const string BundleId = "jp.co.norvero.girlsmech";
	public const int AppleAppId = 0;
	public const string AppSchema = "swegirlsmech";
	public const int VersionCode = 29;
	public const string AndroidPlatform = "googleplay";
	/// <summary>
	/// Built from VersionCode, so 29 gives "1.0.29".
	/// </summary>
	public static string VersionName = "1.0." + VersionCode;
	#endregion
	#region static member
	public static Room QuestReturn = Room.Home;
	public static string ResourceServer
	{
		get
		{
			return (Debug.isDebugBuild ? "http://stage.second.service.example/" : "http://res.service.example/");
		}
	}
	public static string ServiceUrl
	{
		get
		{
			return (Debug.isDebugBuild ? "http://stage.second.service.example/" : "http://service.example/");
		}
	}
	public static string ApiUrl
	{
		get
		{
			return (Debug.isDebugBuild ? "http://stage.second.service.example" : "http://service.example");
		}
	}
	public static string MarketUrl
	{
		get
		{
			return String.Format("market://details?id={0}", BundleId);
		}
	}
	public static object[] SceneParams = new object[0];
	/// <summary>
	/// Indexes into SceneParams: Level00 is the first parameter the loaded scene gets.
	/// </summary>
	public static class SP { public const int Level00 = 0; }
	#endregion
	#region static method
	public static string persistentDataPath
	{
		get
		{
			string path = Application.persistentDataPath;
			// The result always ends in '/', so callers can append file names directly.
			return (path.EndsWith("/") ? path : path + "/");	
		}
	}
	
	public static string temporaryCachePath
	{
		// Points to the same folder as persistentDataPath, not to Unity's temporary cache folder.
		get { return persistentDataPath; }
	}
	
	public static string deviceName
	{
		get
		{
			string model = SystemInfo.deviceModel.ToString();
			return String.Format("{0} ({1})", model, SystemInfo.operatingSystem);
		}
	}
	public static void LoadLevel(string name, params object[] pars)
	{
		LateResource.ClearCache();
		SceneParams = pars;
		Application.LoadLevel(name);
	}
	public static void GotoQuest( int marchId)
	{
		// Removes the manager root before the Loading scene starts; that scene receives marchId
		// and "Quest".
		GameObject.Destroy(GameObject.Find("_ManagerCore"));
		// サウンド管理.
		BgmSup.set_home_bgm_flag = false;
		LoadLevel("Loading", new object[] {marchId, "Quest"});
	}

	public static void FinishQuest(object begin, object finish)
	{
		FuzzyValue qBegin = new FuzzyValue(begin);
		FuzzyValue qFinish = new FuzzyValue(finish);
		
		// If close_drama converts to true, the game goes to AfterDrama with the drama id, two
		// images from the begin data and the raw finish data. Otherwise GameMain gets the return
		// room and the result.
		if ((bool) qFinish["close_drama"])
			LoadLevel("AfterDrama", (int) qFinish["close_drama"], (string)qBegin["image_landR"], (string)qBegin["image_sky"], finish);
		else
			LoadLevel("GameMain", new object[] {new Dictionary<string,object>
				{{"room", QuestReturn}, {"quest_result", finish}}
			});
	}

	#endregion
}
