using System;
using System.IO;
using Xunit;

// The program's start through the Player: update scene (download confirmed), banner, notices, global UI,
// managers, game scene, battle start, and with no saved account the Login screen.
public class StartTests
{
	[Fact]
	public void StartReachesLogin()
	{
		string data = Path.Combine(Path.GetTempPath(), "start-test-" + Guid.NewGuid().ToString("N"));
		using (Player player = new Player(data, false, null, 10f))
		{
			Assert.True(player.RunUntil(() => player.Screen().Contains("[Button_MessageBox_2] Download"), 60f), player.Screen());
			player.Command("click Button_MessageBox_2");
			bool login = player.RunUntil(() =>
			{
				if (player.Screen().Contains("[Button_MessageBox_1] OK")) player.Command("click Button_MessageBox_1");	// a notice
				if (player.Screen().Contains("[Button_Close]")) player.Command("click Button_Close");	// the banner
				return LMHSceneGame.Instance != null && LMHSceneGame.Instance.CurrentGameMode == LMHSceneGame.eGameMode.Login;
			}, 60f);
			Assert.True(login, player.Screen());
			Assert.Contains("[Button_Login] Login", player.Screen());
			Assert.True(File.Exists(Path.Combine(data, "UCUpdater", "106002.lmh")));
		}
		Directory.Delete(data, true);
	}
}
