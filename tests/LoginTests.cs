using System;
using System.IO;
using StandInServer;
using UnityEngine;
using Xunit;

// A Player on stand-in servers of the test's own, so the test can read and change the server's state.
public sealed class GameRun : IDisposable
{
	public readonly GameServer Server = new GameServer();
	readonly WebServer m_Web;
	readonly string m_strServer, m_strWeb;
	readonly bool m_bAndroid;
	public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-run-" + Guid.NewGuid().ToString("N"));
	public Player Player;

	public GameRun(bool bAndroid = false)
	{
		m_bAndroid = bAndroid;
		m_strServer = "127.0.0.1:" + Server.Start();
		m_Web = new WebServer(Server.State);
		m_strWeb = m_Web.Start();
	}

	// (Re)starts the program on the same persistentDataPath and runs it, answering the update scene's
	// download box, banner and notices, until the game scene is in a mode.
	public LMHSceneGame.eGameMode Start()
	{
		if (Player != null)
			Player.Dispose();
		Environment.SetEnvironmentVariable(WWW.SERVER_ADDR_SETTING, m_strWeb);
		Player = new Player(DataPath, m_bAndroid, m_strServer, 10f);
		Player.RunUntil(() =>
		{
			if (PAPersistent.Instance != null && PAPersistent.Instance.CurrentSceneType == PAPersistent.eGameSceneType.v2Scene010_Update)
			{
				string strScreen = Player.Screen();
				if (strScreen.Contains("[Button_MessageBox_2] Download"))
					Player.Command("click Button_MessageBox_2");
				else if (strScreen.Contains("[Button_MessageBox_1] OK"))
					Player.Command("click Button_MessageBox_1");
				else if (strScreen.Contains("[Button_Close]"))
					Player.Command("click Button_Close");
			}
			return LMHSceneGame.Instance != null && LMHSceneGame.Instance.CurrentGameMode != LMHSceneGame.eGameMode.None;
		}, 60f);
		return Mode;
	}

	public LMHSceneGame.eGameMode Mode
	{
		get { return LMHSceneGame.Instance == null ? LMHSceneGame.eGameMode.None : LMHSceneGame.Instance.CurrentGameMode; }
	}

	public string Do(string strCommand)
	{
		return Player.Command(strCommand);
	}

	// Runs until the mode is reached and the screen takes touches again (the fade's collider is off).
	public bool RunTo(LMHSceneGame.eGameMode mode)
	{
		return Player.RunUntil(() => Mode == mode && !PAGlobalUI.Instance.m_GO_FadeCollider.activeSelf, 30f);
	}

	// Runs until a message box shows the text.
	public bool RunToMessage(string strText)
	{
		return Player.RunUntil(() => Player.Screen().Contains("[Label_Message] " + strText), 30f);
	}

	public void LogIn(string strId, string strPassword)
	{
		Do("type Input_ID " + strId);
		Do("type Input_Password " + strPassword);
		Do("click Button_Login");
	}

	// Logs in from the Login screen and runs on to the hunting ground (past the tutorial the first time).
	public bool EnterGame(string strId, string strPassword)
	{
		LogIn(strId, strPassword);
		if (!Player.RunUntil(() => Mode == LMHSceneGame.eGameMode.Tutorial || Mode == LMHSceneGame.eGameMode.Battle_Normal, 30f))
			return false;
		if (Mode == LMHSceneGame.eGameMode.Tutorial && RunTo(LMHSceneGame.eGameMode.Tutorial))
			Do("click Button_Skip");
		return RunTo(LMHSceneGame.eGameMode.Battle_Normal);
	}

	public void Dispose()
	{
		if (Player != null)
			Player.Dispose();
		Server.Stop();
		m_Web.Stop();
		Directory.Delete(DataPath, true);
	}
}

// Login screen jobs: ID and password, the error texts, captcha, guest login, and the saved login at start.
public class LoginTests
{
	[Fact]
	public void LoginWithIdAndPasswordEntersTheGame()
	{
		using (GameRun run = new GameRun())
		{
			Assert.Equal(LMHSceneGame.eGameMode.Login, run.Start());
			// No saved account: no way back to an account list.
			Assert.DoesNotContain("[Button_Back]", run.Player.Screen());

			// An empty password sends nothing.
			run.Do("type Input_ID hunter1");
			run.Do("click Button_Login");
			run.Player.RunFrames(10);
			Assert.DoesNotContain("[Label_Message]", run.Player.Screen());

			run.LogIn("hunter1", "pass1234");
			// The first time the tutorial comes before the hunting ground.
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Tutorial), run.Player.Screen());
			PAGameData_Account account = PAGameDataManager.instance.GetCurrentAccount();
			Assert.Equal("Hunter One", account.PortalName);
			Assert.Equal(3, account.GetCharacterCount());
			Assert.Equal(5000uL, account.AccountCrystal);
		}
	}

	[Fact]
	public void LoginErrorsShowTheirText()
	{
		using (GameRun run = new GameRun())
		{
			run.Start();
			// hunter3's ID is of the second type; with the first the server knows no such ID.
			run.LogIn("hunter3", "third333");
			Assert.True(run.RunToMessage("This ID does not exist."), run.Player.Screen());
			run.Do("click Button_MessageBox_1");

			run.LogIn("banned", "banned00");
			Assert.True(run.RunToMessage("This account is restricted."), run.Player.Screen());
			run.Do("click Button_MessageBox_1");

			run.Do("click Button_AccountType2");
			run.LogIn("hunter3", "third333");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Tutorial), run.Player.Screen());
			Assert.Equal("u1003", PAGameDataManager.instance.GetCurrentAccount().UserId);
		}
	}

	[Fact]
	public void CaptchaAfterRepeatedWrongPasswords()
	{
		using (GameRun run = new GameRun())
		{
			run.Start();
			for (int i = 1; i < run.Server.State.FailedLoginsBeforeCaptcha; i++)
			{
				run.LogIn("hunter2", "wrong" + i);
				Assert.True(run.RunToMessage("Wrong password."));
				run.Do("click Button_MessageBox_1");
			}
			run.LogIn("hunter2", "wrong");
			Assert.True(run.RunToMessage("Enter the security code."));
			run.Do("click Button_MessageBox_1");

			// The image comes from the stand-in web server.
			UITexture image = LMHSubSceneGameUI.Instance.m_Login.m_UITexture_Captcha;
			Assert.True(run.Player.RunUntil(() => image.mainTexture != null, 10f));
			Assert.Equal(200, image.mainTexture.width);

			// Even the right password needs the captcha now.
			run.Do("type Input_Captcha 0");
			run.LogIn("hunter2", "secret99");
			Assert.True(run.RunToMessage("Wrong security code."));
			run.Do("click Button_MessageBox_1");

			string strAnswer;
			lock (run.Server.State)
				strAnswer = new System.Collections.Generic.List<string>(run.Server.State.Captchas.Values)[0];
			run.Do("type Input_Captcha " + strAnswer);
			run.Do("click Button_Login");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Tutorial), run.Player.Screen());
		}
	}

	[Fact]
	public void ChangingTheIdClearsTheCaptcha()
	{
		using (GameRun run = new GameRun())
		{
			run.Start();
			for (int i = 0; i < run.Server.State.FailedLoginsBeforeCaptcha; i++)
			{
				run.LogIn("hunter2", "wrong");
				run.Player.RunUntil(() => run.Player.Screen().Contains("[Button_MessageBox_1] OK"), 30f);
				run.Do("click Button_MessageBox_1");
			}
			// Another ID logs in without a captcha answer.
			run.LogIn("hunter1", "pass1234");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Tutorial), run.Player.Screen());
		}
	}

	[Fact]
	public void GuestLoginIsNotSaved()
	{
		using (GameRun run = new GameRun())
		{
			run.Start();
			run.Do("click Button_GuestLogin");
			Assert.True(run.RunToMessage("Play as a guest? Guest data is not saved."));
			run.Do("click Button_MessageBox_2");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Tutorial), run.Player.Screen());
			Assert.True(PAGameDataManager.instance.GetCurrentAccount().GuestLogin);
			Assert.True(PAGameDataManager.instance.GetCurrentAccount().IsGhostUser());

			Assert.Equal(LMHSceneGame.eGameMode.Login, run.Start());
		}
	}

	[Fact]
	public void SavedLoginAtStartIsCheckedRefreshedOrDropped()
	{
		using (GameRun run = new GameRun())
		{
			run.Start();
			run.LogIn("hunter1", "pass1234");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Tutorial));

			// The saved session logs in by itself.
			run.Start();
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal), run.Player.Screen());
			string strSession = PAGameDataManager.instance.GetCurrentAccount().Session;

			// A timed-out session is refreshed into a new one.
			lock (run.Server.State)
				run.Server.State.SessionSeconds = 0;
			run.Start();
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal), run.Player.Screen());
			Assert.NotEqual(strSession, PAGameDataManager.instance.GetCurrentAccount().Session);

			// A session the server does not know is dropped, and with no account left the Login screen opens.
			lock (run.Server.State)
				run.Server.State.SessionKey = "another key";
			Assert.Equal(LMHSceneGame.eGameMode.Login, run.Start());
			Assert.Equal(0, PAGameDataManager.instance.GetAccountCount());
		}
	}

	[Fact]
	public void FailedSavedLoginTriesTheNextAccount()
	{
		using (GameRun run = new GameRun())
		{
			AccountTests.EnterWith(run, "hunter1", "pass1234", "hunter2", "secret99");
			lock (run.Server.State)
				run.Server.State.CloseSession(PAGameDataManager.instance.GetCurrentAccount().Session);

			// hunter2's saved login fails and is deleted; hunter1's comes next.
			run.Start();
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal), run.Player.Screen());
			Assert.Equal("u1001", PAGameDataManager.instance.GetCurrentAccount().UserId);
			Assert.Equal(1, PAGameDataManager.instance.GetAccountCount());
		}
	}
}
