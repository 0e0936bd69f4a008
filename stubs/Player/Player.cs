// Stand-in Unity player (host): chooses persistentDataPath, loads the first scene and runs the frames;
// the commands are the touches, keys and display of a device. Usable in-process by tests.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

public sealed class Player : IDisposable
{
	public const float FramesPerSecond = 30f;

	readonly string m_PatchFolder = Path.Combine(Path.GetTempPath(), "player-patch-" + Guid.NewGuid().ToString("N"));
	StandInServer.GameServer m_Server;
	StandInServer.WebServer m_Web;

	public string DataPath { get; private set; }

	/// <summary>dataPath: persistentDataPath (kept in the temp folder if null); server: "host:port" of a running
	/// game server, or null to start the stand-in server in-process on a free loopback port; release: the version
	/// the patch announces (null: this client's own).</summary>
	public Player(string dataPath, bool android, string server, float timeScale, string release = null)
	{
		EngineHost.Reset();
		// A new Player is a new run of the program: the game's plain singletons start anew too.
		PAGameDataManager.instance = new PAGameDataManager();
		PALocalSettings.instance = new PALocalSettings();
		foreach (Type type in new[] { typeof(RALTENOREventScheduler), typeof(RALTENORGameData_Event) })
			type.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "player-data");
		Directory.CreateDirectory(DataPath);
		EngineHost.PersistentDataPath = DataPath;
		EngineHost.Platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		if (android) AndroidDevice.Install();
		EngineHost.TimeScale = timeScale;
		EngineHost.AssetBundleLoader = Bundles.Load;
		WebHosts.Register();

		if (server == null)
		{
			m_Server = new StandInServer.GameServer();
			server = "127.0.0.1:" + m_Server.Start();
			// The web pages the game reads (maintenance, banner, captcha), from the same state.
			m_Web = new StandInServer.WebServer(m_Server.State);
			Environment.SetEnvironmentVariable(WWW.SERVER_ADDR_SETTING, m_Web.Start());
		}
		Environment.SetEnvironmentVariable(LMNetworkManager.SERVER_ADDR_SETTING, server);

		// The patch the stand-in updater finds on its "server": the placeholder bundles and music.
		Bundles.Make(m_PatchFolder, release ?? PAVersion.version);
		UCUpdater.Updater.PatchSourceFolder = m_PatchFolder;

		EngineHost.RegisterScene(Scenes.Persistent, Scenes.Builder(Scenes.Persistent));
		EngineHost.RegisterScene(Scenes.Update, Scenes.Builder(Scenes.Update));
		Application.LoadLevel(Scenes.Persistent);
	}

	/// <summary>The in-process game server (null when a server was given).</summary>
	public StandInServer.GameServer Server { get { return m_Server; } }

	public bool QuitRequested { get { return EngineHost.QuitRequested; } }

	public void Frame() { EngineHost.Frame(); }

	public void RunFrames(int count)
	{
		for (int i = 0; i < count; i++) Frame();
	}

	/// <summary>Runs frames until done() or seconds of wall time have passed; returns done().</summary>
	public bool RunUntil(Func<bool> done, float seconds)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!done())
		{
			if (watch.Elapsed.TotalSeconds > seconds || QuitRequested) return done();
			Frame();
			Thread.Sleep(1);
		}
		return true;
	}

	// Game seconds at about FramesPerSecond frames per wall second.
	void Wait(float seconds)
	{
		float end = Time.time + seconds;
		while (Time.time < end && !QuitRequested)
		{
			Frame();
			Thread.Sleep((int)(1000f / FramesPerSecond));
		}
	}

	/// <summary>Runs one typed command and returns what it printed (its answer, then the screen).</summary>
	public string Command(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		string answer = null;
		switch (words[0])
		{
			case "click":
				if (words.Length < 2) return "usage: click NAME\n";
				answer = Device.Click(line.Trim().Substring(6).Trim());
				Frame();
				break;
			case "type":
				if (words.Length < 2) return "usage: type NAME TEXT\n";
				answer = Device.Type(words[1], words.Length > 2 ? words[2] : "");
				Frame();
				break;
			case "slide":
				float value;
				if (words.Length < 3 || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
					return "usage: slide NAME VALUE\n";
				answer = Device.Slide(words[1], value);
				Frame();
				break;
			case "back":
				// Counted in the frame of the press, handled in the next.
				EngineHost.PressKey(KeyCode.Escape);
				RunFrames(2);
				break;
			case "wait":
				float seconds;
				if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					return "usage: wait SECONDS\n";
				Wait(seconds);
				break;
			case "pause":
			case "resume":
				// The app goes to the background or comes back.
				EngineHost.Pause(words[0] == "pause");
				Frame();
				break;
			case "screen":
				break;
			case "quit":
				Application.Quit();
				Frame();
				return "bye\n";
			default:
				return "commands: click NAME, type NAME TEXT, slide NAME VALUE, back, wait SECONDS, pause, resume, screen, quit\n";
		}
		return (answer == null ? "" : answer + "\n") + Device.Screen();
	}

	/// <summary>The text on the screen now.</summary>
	public string Screen() { return Device.Screen(); }

	public void Dispose()
	{
		if (!QuitRequested)
		{
			Application.Quit();
			Frame();
		}
		EngineHost.Reset();
		if (m_Server != null) m_Server.Stop();
		if (m_Web != null)
		{
			m_Web.Stop();
			Environment.SetEnvironmentVariable(WWW.SERVER_ADDR_SETTING, null);
		}
		Environment.SetEnvironmentVariable(LMNetworkManager.SERVER_ADDR_SETTING, null);
		try { Directory.Delete(m_PatchFolder, true); } catch (IOException) { }
	}
}
