// Stand-in Android device (host), used with the Player's Android option: what the game's Java calls
// reach — the activity (device id, push registration, local pushes, notification settings, linked
// apps), the mobile SDK's bridges (initialise, logs, token sign-in) and java.util.HashMap. The push and
// sign-in services are not rebuilt: the device hands out its own push token and a plain sign-in
// stand-in takes any token. Answers go back as the Java side sends them: to the named object's method.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

static class AndroidDevice
{
	const string Activity = "com.unity3d.player.UnityPlayerActivity";

	// Static fields of the activity that the game sets (StringSendID, UnityGcmGameObjectName, ...).
	static readonly Dictionary<string, object> s_Fields = new Dictionary<string, object>();
	static bool s_SdkInitialized;

	public static void Install()
	{
		s_Fields.Clear();
		s_SdkInitialized = false;
		EngineHost.AndroidHandler = Handle;
	}

	static void Print(string text) { Console.WriteLine("[device] " + text); }

	// A value the device keeps in the data folder: the same folder is the same device.
	static string Kept(string name, Func<string> make, out bool made)
	{
		string path = Path.Combine(EngineHost.PersistentDataPath, name);
		made = !File.Exists(path);
		if (made) File.WriteAllText(path, make());
		return File.ReadAllText(path);
	}

	static string Hex(int bytes) { return Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant(); }

	// What UnitySendMessage does: the method of that name on the active object of that name.
	static void SendToGame(string objectName, string method, string value)
	{
		foreach (GameObject go in EngineHost.AllGameObjects)
			if (go.name == objectName && go.activeInHierarchy)
			{
				go.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
				return;
			}
	}

	static object Handle(string className, string member, object[] args)
	{
		bool made;
		switch (className + "/" + member)
		{
			case "com.unity3d.player.UnityPlayer/currentActivity":
				return new AndroidJavaClass(Activity);
			case Activity + "/CanUseGCM":
				return true;
			case Activity + "/StringAndroidID":
				return Kept("android_id", () => Hex(8), out made);
			case Activity + "/GcmRegisterID":
				// The push service's registration id for this device; a new one is reported as registered.
				string token = Kept("push_token", () => "push-" + Hex(16), out made);
				Print("push registration " + token);
				SendToGame((string)s_Fields["UnityGcmGameObjectName"], made ? "OnRegistered" : "OnAlreadyRegistered", token);
				return null;
			case Activity + "/SaveLocalSettings":
				Print("notifications " + (true.Equals(s_Fields["LocalSetting_NotySystem"]) ? "on" : "off"));
				return null;
			case Activity + "/MakeLocalPush":
				Print("local push " + args[0] + " in " + Convert.ToInt64(args[2]) / 1000 + " s: " + args[1]);
				return null;
			case Activity + "/ClearLocalPush":
				Print("local push " + args[0] + " cleared");
				return null;
			case Activity + "/LinkOtherApp":
				Print("open app " + s_Fields["linkAppPackageName"]);
				return null;
			case "com.ncsoft.android.mop.unity.NcMopSdkUnity/initialize":
				s_SdkInitialized = true;
				Print("SDK initialised: app " + args[0] + ", version " + args[2]);
				return null;
			case "com.ncsoft.android.mop.unity.NcMopSdkUnity/getInitialized":
				return s_SdkInitialized;
			case "NcAuthUnity/tokenLogin":
				Print("SDK token login");
				SendToGame((string)args[0], "OnTokenLogin", "{\"result\":" + (!string.IsNullOrEmpty((string)args[1]) ? "true" : "false") + "}");
				return null;
			case "NcAuthUnity/logout":
				Print("SDK logout");
				return null;
			case "com.ncsoft.android.mop.unity.NcLoggerUnity/setUserId":
			case "com.ncsoft.android.mop.unity.NcLoggerUnity/setStore":
			case "com.ncsoft.android.mop.unity.NcLoggerUnity/setUserLevel":
			case "com.ncsoft.android.mop.unity.NcLoggerUnity/sendInstallLog":
			case "com.ncsoft.android.mop.unity.NcLoggerUnity/sendStartLog":
			case "com.ncsoft.android.mop.unity.NcLoggerUnity/sendEndLog":
				Print("SDK log " + member + (member.StartsWith("set") ? " " + args[0] : ""));
				return null;
		}
		// Field writes of the activity are kept; everything else (constructors, map puts, SDK options) needs no answer.
		if (className == Activity && args.Length == 1) s_Fields[member] = args[0];
		return null;
	}
}
