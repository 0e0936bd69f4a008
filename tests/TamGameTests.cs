using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

// The Tam mini-game: a play spends the character's mana on balls, each bringing hunting points.
public class TamGameTests
{
	// Logs in for the first time, leaves the tutorial and opens the Tam game.
	static void OpenTamGame(GameRun run, string strId, string strPassword)
	{
		run.Start();
		run.LogIn(strId, strPassword);
		Assert.True(run.RunTo(LMHSceneGame.eGameMode.Tutorial), run.Player.Screen());
		run.Do("click Button_Skip");
		Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal), run.Player.Screen());
		OptionTests.WaitForHunting(run);
		run.Do("click Button_Menu_TamGame");
		Assert.True(run.RunTo(LMHSceneGame.eGameMode.TamGame), run.Player.Screen());
	}

	[Fact]
	public void PlaySpendsManaForHuntingPoints()
	{
		using (GameRun run = new GameRun())
		{
			OpenTamGame(run, "hunter1", "pass1234");
			// 300 of 500 MP at 100 a ball: three balls.
			Assert.Contains("[Label_GameCount] 03", run.Player.Screen());
			PAGameData_Character character = PAGameDataManager.instance.GetCurrentAccount().GetCharacter(0);
			uint uiManaBefore = character.ManaPoint;
			ulong ulPointsBefore = character.HuntingPoint;

			run.Do("click Button_Start");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Button_Result_Ok]"), 20f), run.Player.Screen());
			string strScreen = run.Player.Screen();
			List<ulong> listBalls = new List<ulong>();
			foreach (Match m in Regex.Matches(strScreen, @"\[RewardCell(?:\(Clone\))?\] ([\d,]+)\n"))
				listBalls.Add(ulong.Parse(m.Groups[1].Value.Replace(",", "")) * 100);
			Assert.Equal(3, listBalls.Count);
			ulong ulSum = 0;
			lock (run.Server.State)
				foreach (ulong ulBall in listBalls)
				{
					Assert.Contains(run.Server.State.TamGamePrizes, p => p.HuntingPoint == ulBall);
					ulSum += ulBall;
				}
			Assert.Contains("[Label_TotalTam] " + string.Format("{0:n0}", ulSum / 100), strScreen);

			// The client now holds the server's hunting state after the play.
			ulong ulCost = 3 * PANetwork.Instance.GetConfigAckPacket().mana_cost_per_tam_game;
			Assert.InRange(uiManaBefore - character.ManaPoint, ulCost - 200000, ulCost);
			Assert.InRange(character.HuntingPoint - ulPointsBefore, ulSum, ulSum + 100000);

			// Two MP left: one ball, and GO does not respond.
			run.Do("click Button_Result_Ok");
			Assert.Contains("[Label_GameCount] 01", run.Player.Screen());
			Assert.Contains("Button_Start does not respond", run.Do("click Button_Start"));

			// Back reloads the account, as the hunting state has changed.
			run.Do("click Button_Back");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal), run.Player.Screen());
		}
	}

	[Fact]
	public void NoPlayWithTooLittleMana()
	{
		using (GameRun run = new GameRun())
		{
			// hunter2's character has 50 of the 100 MP a ball costs: GO is greyed and sends nothing.
			OpenTamGame(run, "hunter2", "secret99");
			Assert.Equal(UnityEngine.Color.gray, LMHSubSceneGameUI.Instance.m_TamGame.m_UILabel_GameCount.color);
			Assert.Contains("Button_Start does not respond", run.Do("click Button_Start"));
			Assert.False(run.Player.RunUntil(() => run.Player.Screen().Contains("[Button_Result_Ok]"), 2f));
			Assert.Contains("[Label_GameCount] 01", run.Player.Screen());
		}
	}
}
