/*
 * Starts the game through the Player in a fresh data folder and checks the start-up flow step by
 * step. That flow is the patch question and copy, the outdated-version prompt, updater failures
 * with and without a maintenance message, the banner and the notices. It ends at the login screen
 * or a quit. Each test gets its own folder, deleted on dispose. A test that starts several Players
 * in one folder checks what a second start remembers from the first. The updater's patch source is
 * a static setting, so tests that break it point it at a folder that does not exist.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start-up jobs through the Player: patch, maintenance page, banner, notices and quit.
public class StartupTests : IDisposable
{
	/// <summary>
	/// xUnit creates a new instance for every test, so each test gets its own unique folder.
	/// </summary>
	readonly string m_Data = Path.Combine(Path.GetTempPath(), "startup-test-" + Guid.NewGuid().ToString("N"));

	public void Dispose()
	{
		if (Directory.Exists(m_Data)) Directory.Delete(m_Data, true);
	}

	internal static void Until(Player player, Func<bool> done, string what)
	{
		// Allows 30 seconds; on failure the message includes the current screen, showing where the
		// flow stopped.
		Assert.True(player.RunUntil(done, 30f), "waiting for " + what + ":\n" + player.Screen());
	}

	internal static void UntilShown(Player player, string text)
	{
		Until(player, () => player.Screen().Contains(text), "\"" + text + "\"");
	}

	[Fact]
	public void PatchAsksBeforeCopyingAndNotAgain()
	{
		using (Player player = new Player(m_Data, false, null, 5f))
		{
			UntilShown(player, "Download 0.");
			Assert.Contains("[Button_MessageBox_1] Quit", player.Screen());
			player.Command("click Button_MessageBox_2");
			Until(player, () => PAGlobalUI.Instance != null, "the global UI after the patch");
			Assert.Contains("[Label_Progress] 100 / 100", player.Screen());
			// The source holds one version.txt besides the patch files, and it is not counted
			// among the copied files.
			int nPatchFiles = Directory.GetFiles(UCUpdater.Updater.PatchSourceFolder).Length - 1;	// less version.txt
			Assert.Equal(nPatchFiles, Directory.GetFiles(Path.Combine(m_Data, "UCUpdater")).Length);
		}
		// Everything is patched: the next start goes on without asking.
		using (Player player = new Player(m_Data, false, null, 5f))
		{
			Until(player, () => PAGlobalUI.Instance != null, "the global UI without a question");
		}
	}

	[Fact]
	public void DecliningThePatchQuits()
	{
		using (Player player = new Player(m_Data, false, null, 5f))
		{
			UntilShown(player, "MB of new data?");
			player.Command("click Button_MessageBox_1");
			Until(player, () => player.QuitRequested, "the quit");
			Assert.False(Directory.Exists(Path.Combine(m_Data, "UCUpdater")) && Directory.GetFiles(Path.Combine(m_Data, "UCUpdater")).Length > 0);
		}
	}

	[Fact]
	public void OutdatedClientOffersUpdateOrQuit()
	{
		using (Player player = new Player(m_Data, false, null, 5f, "2.0.11.0"))
		{
			UntilShown(player, "A new version is available");
			Assert.Contains("[Button_MessageBox_2] Update", player.Screen());
			player.Command("click Button_MessageBox_2");
			// Checked at once: the Update button asks to quit within the click itself.
			Assert.True(player.QuitRequested);
		}
	}

	[Fact]
	public void UpdaterErrorWithoutMaintenanceOffersRetry()
	{
		using (Player player = new Player(m_Data, false, null, 5f))
		{
			string strSource = UCUpdater.Updater.PatchSourceFolder;
			// A folder that does not exist makes the update fail.
			UCUpdater.Updater.PatchSourceFolder = Path.Combine(m_Data, "missing");
			UntilShown(player, "The update failed. Try again?");
			// Restored before Retry, so the second attempt succeeds and reaches the download
			// question.
			UCUpdater.Updater.PatchSourceFolder = strSource;
			player.Command("click Button_MessageBox_2");
			UntilShown(player, "MB of new data?");
		}
	}

	[Fact]
	public void UpdaterErrorShowsMaintenanceMessage()
	{
		using (Player player = new Player(m_Data, false, null, 5f))
		{
			player.Server.Maintenance("Maintenance until 18:00 UTC.");
			UCUpdater.Updater.PatchSourceFolder = Path.Combine(m_Data, "missing");
			UntilShown(player, "Maintenance until 18:00 UTC.");
			Assert.Contains("[Button_MessageBox_2] Retry", player.Screen());
			// Button 1 quits; button 2 is Retry.
			player.Command("click Button_MessageBox_1");
			Assert.True(player.QuitRequested);
		}
	}

	[Fact]
	public void MaintenancePageThatDoesNotAnswerTimesOut()
	{
		using (Player player = new Player(m_Data, false, null, 5f))
		{
			UCUpdater.Updater.PatchSourceFolder = Path.Combine(m_Data, "missing");
			// The web server waits for the state, so only the 3-second timeout can end the check.
			lock (player.Server.State)
			{
				player.Server.Maintenance("Maintenance");
				UntilShown(player, "The update failed. Try again?");
			}
		}
	}

	[Fact]
	public void BannerLinkThenNoMoreHidesIt()
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		using (Player player = new Player(m_Data, false, null, 5f))
		{
			UntilShown(player, "MB of new data?");
			player.Command("click Button_MessageBox_2");
			UntilShown(player, "[Button_NoMore]");
			// The list's "noob" entry is shown; a tap opens its link, the return to the game closes it.
			Assert.Equal(720, PASceneUpdate.Instance.m_PABanner.m_UITexture_Banner.width);
			// The link is opened by writing to the console, so output is captured for the click
			// alone and always restored.
			Console.SetOut(output);
			try { player.Command("click Texture_Banner"); }
			finally { Console.SetOut(console); }
			Assert.Contains("OpenURL: http://www.game-service.example/guide/ios", output.ToString());
			// Leaving the app and returning closes the opened link and lets start-up continue to
			// the notices.
			player.Command("pause");
			player.Command("resume");
			UntilShown(player, "Welcome, hunter!");
			Assert.DoesNotContain("[Button_NoMore]", player.Screen());
		}
		using (Player player = new Player(m_Data, false, null, 5f))
		{
			UntilShown(player, "[Button_NoMore]");
			player.Command("click Button_NoMore");
			// The image address is stored in local settings, which the next start in the same
			// folder reads.
			Assert.Equal("http://www.game-service.example/banner/welcome.png", PALocalSettings.instance.DoNotShowBanner_URL);
			UntilShown(player, "Welcome, hunter!");
		}
		// Not shown again for that image.
		using (Player player = new Player(m_Data, false, null, 5f))
		{
			bool bShown = false;
			// bShown accumulates over every polled frame, so a banner shown and closed before the
			// notices still counts.
			Until(player, () => (bShown |= player.Screen().Contains("[Button_NoMore]")) || player.Screen().Contains("Welcome, hunter!"), "the notices");
			Assert.False(bShown);
		}
	}

	[Fact]
	public void NoticesOneByOneThenGameEvenWithoutBanner()
	{
		using (Player player = new Player(m_Data, false, null, 5f))
		{
			lock (player.Server.State)
				player.Server.State.Web.Banners.Clear();	// a list without a start-up banner
			UntilShown(player, "MB of new data?");
			player.Command("click Button_MessageBox_2");
			UntilShown(player, "Welcome, hunter!");
			// The first notice has no link, so it offers only one button, which moves on to the
			// next.
			Assert.DoesNotContain("[Button_MessageBox_2]", player.Screen());
			player.Command("click Button_MessageBox_1");
			UntilShown(player, "The blacksmith now repairs");
			Assert.Contains("[Button_MessageBox_2] Open link", player.Screen());
			player.Command("click Button_MessageBox_2");
			// Opening the second notice's link still ends in the login screen.
			Until(player, () => LMHSceneGame.Instance != null && LMHSceneGame.Instance.CurrentGameMode == LMHSceneGame.eGameMode.Login, "the login screen");
		}
	}

	[Fact]
	public void BackKeyAsksThenQuits()
	{
		using (Player player = new Player(m_Data, false, null, 5f))
		{
			// In the update scene, before the global UI.
			Until(player, () => PASceneUpdate.Instance != null, "the update scene");
			// Back in the update scene asks first; button 1 cancels there and start-up carries on.
			player.Command("back");
			UntilShown(player, "Quit the game?");
			player.Command("click Button_MessageBox_1");
			Assert.False(player.QuitRequested);

			// In the game.
			UntilShown(player, "MB of new data?");
			player.Command("click Button_MessageBox_2");
			UntilShown(player, "[Button_NoMore]");
			player.Command("click Button_Close");
			UntilShown(player, "Welcome, hunter!");
			player.Command("click Button_MessageBox_1");
			UntilShown(player, "The blacksmith now repairs");
			player.Command("click Button_MessageBox_1");
			Until(player, () => LMHSceneGame.Instance != null && LMHSceneGame.Instance.CurrentGameMode == LMHSceneGame.eGameMode.Login, "the login screen");
			player.Command("back");
			UntilShown(player, "Quit the game?");
			// On the login screen button 2 confirms, and the quit is requested within the click.
			player.Command("click Button_MessageBox_2");
			Assert.True(player.QuitRequested);
		}
	}
}
