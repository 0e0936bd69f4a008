/*
 * Drives a Player directly, not a GameRun, and controls its server and clock to make connection
 * events happen. Each test gets its own data folder, m_Data, under the temp path, which Dispose
 * deletes. StartToLogin clears banners and notices, accepts the download question and waits for
 * the login screen; LoggedIn then logs in hunter1 and waits until no request is pending. PauseFor
 * and the keep-alive test set private timestamps back by reflection, so long waits pass at once.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The life of the connection to the game server through the Player: no answer, maintenance, a lost connection,
// keep-alive, a second logon and a kick, the protocol version, and pause and resume.
public class ConnectionTests : IDisposable
{
	/// <summary>
	/// The GUID makes the folder unique; xUnit builds a new class instance for each test, so tests
	/// never share data.
	/// </summary>
	readonly string m_Data = Path.Combine(Path.GetTempPath(), "connection-test-" + Guid.NewGuid().ToString("N"));

	public void Dispose()
	{
		if (Directory.Exists(m_Data)) Directory.Delete(m_Data, true);
	}

	// A start without banner or notices, to the login screen.
	static Player StartToLogin(string data)
	{
		Player player = new Player(data, false, null, 5f);
		// Cleared under the server's lock, so no banner or notice comes between the start and the
		// login screen.
		lock (player.Server.State)
		{
			player.Server.State.Web.Banners.Clear();
			player.Server.State.Notices.Clear();
		}
		StartupTests.UntilShown(player, "MB of new data?");
		player.Command("click Button_MessageBox_2");
		StartupTests.Until(player, () => LMHSceneGame.Instance != null && LMHSceneGame.Instance.CurrentGameMode == LMHSceneGame.eGameMode.Login, "the login screen");
		return player;
	}

	static Player LoggedIn(string data)
	{
		Player player = StartToLogin(data);
		player.Command("type Input_ID hunter1");
		player.Command("type Input_Password pass1234");
		player.Command("click Button_Login");
		// Leaving the Login mode is not enough: the wait also needs the login done and the network
		// indicator off, so no request is still pending.
		StartupTests.Until(player, () => LMHSceneGame.Instance.CurrentGameMode != LMHSceneGame.eGameMode.Login && PANetwork.Instance.IsLogedIn()
			&& !PAGlobalUI.Instance.IsShowingNetworkIndicator(), "the login");
		return player;
	}

	// As if the device had been in the background for that long.
	static void PauseFor(Player player, int nSeconds, Action whilePaused)
	{
		player.Command("pause");
		// Moving the saved pause time back makes resume see a pause of nSeconds.
		typeof(PAGlobalUI).GetField("m_PausedTime", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(PAGlobalUI.Instance, DateTime.UtcNow.AddSeconds(-nSeconds));
		// Changes made here are in place when the client resumes.
		whilePaused();
		player.Command("resume");
	}

	[Fact]
	public void NoAnswerIn30SecondsOffersRetry()
	{
		using (Player player = new Player(m_Data, false, null, 5f))
		{
			// The server (and its maintenance page) waits for the state: the game config request gets no answer.
			lock (player.Server.State)
			{
				StartupTests.UntilShown(player, "MB of new data?");
				player.Command("click Button_MessageBox_2");
				StartupTests.Until(player, () => PAGlobalUI.Instance != null && PAGlobalUI.Instance.IsShowingNetworkIndicator(), "the network indicator");
				EngineHost.TimeScale = 30f;
				StartupTests.UntilShown(player, "Network error. Try again?");
				EngineHost.TimeScale = 5f;
				Assert.False(LMNetworkManager.instance.isConnected);
			}
			// The lock is released now, so the retry is answered and the start goes on to the
			// welcome.
			player.Command("click Button_MessageBox_2");
			StartupTests.UntilShown(player, "Welcome, hunter!");
		}
	}

	[Fact]
	public void MaintenanceShowsItsMessageAndRetryGoesOnAfterIt()
	{
		using (Player player = new Player(m_Data, false, null, 5f))
		{
			player.Server.Maintenance("Back at 18:00 UTC.");
			StartupTests.UntilShown(player, "MB of new data?");
			player.Command("click Button_MessageBox_2");
			StartupTests.UntilShown(player, "Back at 18:00 UTC.");
			// Maintenance ends before the retry, so the retry reaches the game config.
			player.Server.Maintenance(null);
			player.Command("click Button_MessageBox_2");
			StartupTests.Until(player, () => PANetwork.Instance.HaveConfig(), "the game config");
		}
	}

	[Fact]
	public void LostConnectionAndLongPauseLogInAgainSilentlyAndReload()
	{
		using (Player player = LoggedIn(m_Data))
		{
			string strAddr = Environment.GetEnvironmentVariable(LMNetworkManager.SERVER_ADDR_SETTING);
			player.Server.Stop();
			StartupTests.Until(player, () => !LMNetworkManager.instance.isConnected, "the lost connection");
			// The server restarts on the same port, the text after the last colon of the address:
			// a value ending in ":7000" gives 7000.
			player.Server.Start(int.Parse(strAddr.Substring(strAddr.LastIndexOf(':') + 1)));

			// More than five minutes away: the account reloads; its first request finds no connection.
			PauseFor(player, 301, () =>
			{
				lock (player.Server.State)
					player.Server.State.FindAccount("u1001").Crystals = 7777;
			});
			bool bBox = false;
			// bBox latches if the retry box ever shows; the wait ends on either the box or the
			// reload, and the assert below then requires that the reload came without any box.
			StartupTests.Until(player, () => (bBox |= PAGlobalUI.Instance.m_Messagebox_NetworkRetry.IsShow)
				|| (PAGameDataManager.instance.GetCurrentAccount().AccountCrystal == 7777 && !PAGlobalUI.Instance.IsShowingNetworkIndicator()), "the reload");
			Assert.False(bBox);
			Assert.True(PANetwork.Instance.IsLogedIn());
		}
	}

	[Fact]
	public void ResumeWithOutdatedClientQuits()
	{
		using (Player player = StartToLogin(m_Data))
		{
			// A newer version in version.txt, written during the pause, is read on resume and
			// leads to the update message.
			PauseFor(player, 10, () => File.WriteAllText(Path.Combine(UCUpdater.Updater.PatchSourceFolder, "version.txt"), "version = 2.0.11.0\n"));
			StartupTests.UntilShown(player, "A new version is out. Please update.");
			player.Command("click Button_MessageBox_1");
			Assert.True(player.QuitRequested);
		}
	}

	[Fact]
	public void TwoIdleMinutesSendAlive()
	{
		using (Player player = LoggedIn(m_Data))
		{
			// The last send is set 121 seconds back; the wait ends once a new packet has gone out,
			// and 10 more frames check that the connection stays up.
			typeof(LMNetworkManager).GetProperty("LastPacketSentTime").SetValue(LMNetworkManager.instance, DateTime.UtcNow.AddSeconds(-121));
			StartupTests.Until(player, () => (DateTime.UtcNow - LMNetworkManager.instance.LastPacketSentTime).TotalSeconds < 60, "ALIVE_REQ");
			player.RunFrames(10);
			Assert.True(LMNetworkManager.instance.isConnected);
		}
	}

	[Fact]
	public void SecondLogonOfTheAccountIsToldToTheFirst()
	{
		using (Player player = LoggedIn(m_Data))
		{
			// The saved login (written on pause) goes to a copy of this device's data; that second device logs in by itself.
			player.Command("pause");
			player.Command("resume");
			string strData2 = m_Data + "-2";
			CopyFolder(m_Data, strData2);
			// The second device is a separate dotnet process on the copied data and the same
			// server address.
			ProcessStartInfo start = new ProcessStartInfo("dotnet");
			foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "--data", strData2, "--timescale", "5",
				"--server", Environment.GetEnvironmentVariable(LMNetworkManager.SERVER_ADDR_SETTING) })
				start.ArgumentList.Add(arg);
			start.RedirectStandardInput = true;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			using (Process second = Process.Start(start))
			{
				// Output and errors are read and dropped, so the child never blocks on a full
				// pipe.
				second.OutputDataReceived += (sender, e) => { };
				second.ErrorDataReceived += (sender, e) => { };
				second.BeginOutputReadLine();
				second.BeginErrorReadLine();
				try
				{
					StartupTests.UntilShown(player, "Your account logged in on another device.");
				}
				finally
				{
					// The second device is killed and its data deleted even when the wait fails.
					second.Kill();
					second.WaitForExit();
					Directory.Delete(strData2, true);
				}
			}
		}
	}

	[Fact]
	public void KickShowsItsTextAndQuits()
	{
		using (Player player = LoggedIn(m_Data))
		{
			Assert.True(player.Server.State.Kick("u1001"));
			StartupTests.UntilShown(player, "Disconnected: logged in elsewhere.");
			player.Command("click Button_MessageBox_1");
			Assert.True(player.QuitRequested);
		}
	}

	[Fact]
	public void OtherProtocolVersionQuits()
	{
		using (Player player = new Player(m_Data, false, null, 5f))
		{
			lock (player.Server.State)
				player.Server.State.GameConfig.arca_protocol_version = 4;
			StartupTests.UntilShown(player, "MB of new data?");
			player.Command("click Button_MessageBox_2");
			StartupTests.UntilShown(player, "A new version is out. Please update.");
			player.Command("click Button_MessageBox_1");
			Assert.True(player.QuitRequested);
		}
	}

	static void CopyFolder(string from, string to)
	{
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			// Files keep their relative paths under the new folder.
			string target = Path.Combine(to, Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
	}
}
