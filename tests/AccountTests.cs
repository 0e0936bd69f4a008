/*
 * Drives the game client through a GameRun to the account screen and checks both what that screen
 * shows and the state it leaves in PAGameDataManager and on the server. EnterWith logs in the
 * given accounts in order, each one after the first by way of the account screen's add button, so
 * the last ID given ends up as the current account. OpenAccounts starts from the hunting ground
 * and waits until the account cards are built, so tests can read their labels. Each test owns its
 * GameRun in a using block, so the run is disposed even when an assert fails.
 */
using Xunit;

// Account screen jobs: view the saved accounts, switch account or character, add one, log out, back and tip.
public class AccountTests
{
	// Logs in the first ID, then adds the others through the account screen's Button_AddAccount.
	internal static void EnterWith(GameRun run, params string[] idsAndPasswords)
	{
		Assert.Equal(LMHSceneGame.eGameMode.Login, run.Start());
		// IDs and passwords come in pairs, so the loop steps by two and the array must hold an
		// even number of strings.
		for (int i = 0; i < idsAndPasswords.Length; i += 2)
		{
			// Start leaves the first pair on the Login screen; every later pair must first leave
			// the hunting ground through the account screen.
			if (i > 0)
			{
				OpenAccounts(run);
				run.Do("click Button_AddAccount");
				Assert.True(run.RunTo(LMHSceneGame.eGameMode.Login));
			}
			// The screen dump is the failure message, so a failed login shows where the client
			// stopped.
			Assert.True(run.EnterGame(idsAndPasswords[i], idsAndPasswords[i + 1]), run.Player.Screen());
		}
	}

	// From the hunting ground to the account screen with its cards built.
	static void OpenAccounts(GameRun run)
	{
		string strClick = run.Do("click Button_Menu_Account");
		Assert.True(run.RunTo(LMHSceneGame.eGameMode.Account), strClick);
		// The mode switch comes before the cards are filled, so this waits, with a limit of 30,
		// for the "[account_top]" marker.
		Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[account_top]"), 30f), run.Player.Screen());
	}

	[Fact]
	public void ViewSavedAccounts()
	{
		using (GameRun run = new GameRun())
		{
			EnterWith(run, "hunter1", "pass1234");
			OpenAccounts(run);
			string strScreen = run.Player.Screen();
			Assert.Contains("[m_UILabel_AccountName] Hunter One", strScreen);
			Assert.Contains("[m_UILabel_AccountExp] 1200 / 2000", strScreen);
			Assert.Contains("[m_UILabel_AccountCrystal] 5,000", strScreen);
			Assert.Contains("[Character_0] Blade Dancer / Lv 42", strScreen);
			Assert.Contains("[Character_0] Server 1", strScreen);
			// 30 days from the server's start, a moment ago.
			Assert.Contains("[Character_0] 29 days", strScreen);
			Assert.Contains("[Character_0] Extra activation ready", strScreen);
			// The third character shows its remaining time in hours, not days.
			Assert.Contains("[Character_2] 19 hours", strScreen);
		}
	}

	[Fact]
	public void SwitchAccountOrCharacter()
	{
		using (GameRun run = new GameRun())
		{
			EnterWith(run, "hunter1", "pass1234", "hunter2", "secret99");
			// After EnterWith the last account logged in, u1002, is the current one.
			Assert.Equal("u1002", PAGameDataManager.instance.GetCurrentAccount().UserId);

			OpenAccounts(run);
			// A character card of the account that is not current switches account as well:
			// entering hunting with Brisa makes u1001 current again.
			run.Do("click Account_0/Character_1");
			Assert.True(run.Player.RunUntil(() => run.Mode == LMHSceneGame.eGameMode.Battle_Normal
				&& run.Player.Screen().Contains("[m_UILabel_CharacterName] Brisa"), 30f), run.Player.Screen());
			Assert.Equal("u1001", PAGameDataManager.instance.GetCurrentAccount().UserId);
		}
	}

	[Fact]
	public void AddAccountsUpToThree()
	{
		using (GameRun run = new GameRun())
		{
			EnterWith(run, "hunter1", "pass1234", "hunter2", "secret99");
			OpenAccounts(run);
			run.Do("click Button_AddAccount");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Login));
			// With accounts saved the Login screen leads back to their list.
			run.Do("click Button_Back");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Account));
			run.Do("click Button_AddAccount");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Login));
			run.Do("click Button_AccountType2");
			Assert.True(run.EnterGame("hunter3", "third333"), run.Player.Screen());

			OpenAccounts(run);
			// With three accounts saved, the add button does nothing and the count stays at 3.
			Assert.Contains("does not respond", run.Do("click Button_AddAccount"));
			Assert.Equal(3, PAGameDataManager.instance.GetAccountCount());
		}
	}

	[Fact]
	public void LogoutAccountsUntilLogin()
	{
		// On the Android device the accounts register for pushes, so logging out unregisters too.
		using (GameRun run = new GameRun(true))
		{
			EnterWith(run, "hunter1", "pass1234", "hunter2", "secret99");
			// The server's record is taken before logout, so its device tokens can be compared
			// before and after.
			StandInServer.GameAccount hunter1 = run.Server.State.FindAccount("u1001");
			// The session is kept so the server can be asked about it once the client has logged
			// out.
			string strSession = PAGameDataManager.instance.GetAccountByIdx(0).Session;
			Assert.True(PAGameDataManager.instance.GetAccountByIdx(0).GcmRegistered);
			// Server state is read under its lock, as everywhere in these tests.
			lock (run.Server.State)
				Assert.Single(hunter1.DeviceTokens);

			OpenAccounts(run);
			run.Do("click Account_0/account_logout_btn");
			Assert.True(run.RunToMessage("Log out of Hunter One?"));
			run.Do("click Button_MessageBox_2");
			Assert.True(run.Player.RunUntil(() => !run.Player.Screen().Contains("Hunter One"), 30f), run.Player.Screen());
			StandInServer.GameAccount account;
			lock (run.Server.State)
			{
				// The session taken before logout must now give a nonzero result from
				// CheckSession, and the push token must be gone.
				Assert.NotEqual(0, run.Server.State.CheckSession(strSession, out account));
				Assert.Empty(hunter1.DeviceTokens);
			}
			// The remaining account becomes current and moves to the first card, which is why the
			// next logout clicks Account_0 again.
			Assert.Equal("u1002", PAGameDataManager.instance.GetCurrentAccount().UserId);

			run.Do("click Account_0/account_logout_btn");
			run.RunToMessage("Log out of Hunter Two?");
			run.Do("click Button_MessageBox_2");
			// Logging out the last account leads to Login with no accounts left.
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Login), run.Player.Screen());
			Assert.Equal(0, PAGameDataManager.instance.GetAccountCount());
		}
	}

	[Fact]
	public void BackTipAndGuestEnd()
	{
		using (GameRun run = new GameRun())
		{
			EnterWith(run, "hunter1", "pass1234");
			OpenAccounts(run);
			run.Do("click Button_Tip");
			// The tip is an overlay, found and then missed by its close button.
			Assert.Contains("[Button_CloseTip]", run.Player.Screen());
			run.Do("click Button_CloseTip");
			Assert.DoesNotContain("[Button_CloseTip]", run.Player.Screen());
			run.Do("click Button_Back");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal), run.Player.Screen());

			// A guest's account menu ends the guest play.
			OpenAccounts(run);
			run.Do("click Button_AddAccount");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Login));
			run.Do("click Button_GuestLogin");
			run.RunToMessage("Play as a guest? Guest data is not saved.");
			run.Do("click Button_MessageBox_2");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal), run.Player.Screen());
			run.Do("click Button_Menu_Account");
			Assert.True(run.RunToMessage("Stop guest play? Guest data will be deleted."));
			run.Do("click Button_MessageBox_2");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Login), run.Player.Screen());
			// Ending guest play leaves only hunter1 saved.
			Assert.Equal(1, PAGameDataManager.instance.GetAccountCount());
		}
	}
}
