using System;
using System.IO;
using System.Linq;
using StandInServer;
using UnityEngine;
using Xunit;

// Android-only paths, run with the Player's Android option on the stand-in device: the push token and its
// registration, the SDK sign-in, local pushes and the local settings keyed by the device id.
public class AndroidTests
{
	static void LogIn(GameRun run)
	{
		Assert.Equal(LMHSceneGame.eGameMode.Login, run.Start());
		run.LogIn("hunter1", "pass1234");
		Assert.True(run.RunTo(LMHSceneGame.eGameMode.Tutorial), run.Player.Screen());
	}

	static GameAccount Hunter1(GameRun run)
	{
		return run.Server.State.Accounts.First(a => a.AccountInfo.user_id == "u1001");
	}

	// What the device printed while action ran.
	static string Printed(Action action)
	{
		TextWriter stdout = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try { action(); }
		finally { Console.SetOut(stdout); }
		return printed.ToString();
	}

	[Fact]
	public void PushTokenFromTheDeviceIsRegisteredAndReplacedWhenItChanges()
	{
		using (GameRun run = new GameRun(true))
		{
			LogIn(run);
			string strToken = PAGCM.Instance.DeviceToken;
			Assert.StartsWith("push-", strToken);
			lock (run.Server.State)
				Assert.Equal(new[] { strToken }, Hunter1(run).DeviceTokens);

			// The push service hands out a new token: the old one is unregistered, the new one registered.
			File.Delete(Path.Combine(run.DataPath, "push_token"));
			run.Start();
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal), run.Player.Screen());
			Assert.NotEqual(strToken, PAGCM.Instance.DeviceToken);
			lock (run.Server.State)
				Assert.Equal(new[] { PAGCM.Instance.DeviceToken }, Hunter1(run).DeviceTokens);
		}
	}

	[Fact]
	public void SdkIsInitialisedWithTheServersSignatureAndSignsInWithItsToken()
	{
		using (GameRun run = new GameRun(true))
		{
			string strPrinted = Printed(() =>
			{
				LogIn(run);
				Assert.True(run.Player.RunUntil(() => PANetwork.Instance.GetModSdkNetwork().IsTokenLoginCompleted(), 30f));
			});
			Assert.True(PANetwork.Instance.GetInitMobSdkNetwork().IsInitialized());
			Assert.Contains("[device] SDK initialised: app YOUR_APP_ID, version 2.0.10.19", strPrinted);
			Assert.Contains("[device] SDK log sendInstallLog", strPrinted);
			// game_account_id of AUTHN_TOKEN: hunter1 is the first account.
			Assert.Contains("[device] SDK log setUserId 1", strPrinted);
		}
	}

	[Fact]
	public void LocalPushesReachTheDeviceAndItsIdKeysTheSettings()
	{
		using (GameRun run = new GameRun(true))
		{
			string strPrinted = Printed(() =>
			{
				LogIn(run);
				EngineHost.Pause(true);
			});
			// Activation running out (set at login) and mana full (at pause).
			Assert.Contains(" s: Brisa expires soon.", strPrinted);
			Assert.Matches(@"\[device\] local push 0 in \d+ s: Your MP is full\.", strPrinted);
			EngineHost.Pause(false);

			// The saved login is read back on the same device only.
			run.Start();
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal), run.Player.Screen());
			File.Delete(Path.Combine(run.DataPath, "android_id"));
			Assert.Equal(LMHSceneGame.eGameMode.Login, run.Start());
		}
	}

	[Fact]
	public void WebViewLoadsThePageAndTheBackKeyClosesIt()
	{
		using (GameRun run = new GameRun(true))
		{
			run.Start();
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Login), run.Player.Screen());
			LMHWebView view = LMHSceneGame.Instance.m_WebView;
			string strMessage = null;
			bool bBack = false;
			string strPrinted = Printed(() => view.ShowWebView("http://www.game-service.example/guide/android", true, (m, b) => { strMessage = m; bBack = b; }));
			Assert.Contains("OpenURL: http://www.game-service.example/guide/android", strPrinted);
			Assert.Contains("[Button_WebViewBack]", run.Player.Screen());

			run.Do("back");
			Assert.True(run.Player.RunUntil(() => bBack, 10f));
			Assert.Equal("", strMessage);
			Assert.False(view.IsShowing());
		}
	}
}
