using System;
using System.IO;
using Xunit;

// Options (volumes, notifications, credits, privacy page, tutorial replay) and the tutorial.
public class OptionTests
{
	// Logs in for the first time, leaves the tutorial and opens the options.
	static void OpenOptions(GameRun run)
	{
		run.Start();
		run.LogIn("hunter1", "pass1234");
		Assert.True(run.RunTo(LMHSceneGame.eGameMode.Tutorial), run.Player.Screen());
		run.Do("click Button_Skip");
		Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal), run.Player.Screen());
		WaitForHunting(run);
		run.Do("click Button_Menu_Option");
		Assert.True(run.RunTo(LMHSceneGame.eGameMode.Option), run.Player.Screen());
	}

	// Runs until the hunting screen is up and its requests are answered (the network indicator covers the
	// screen until then).
	public static void WaitForHunting(GameRun run)
	{
		Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[m_UILabel_CharacterName]")
			&& !PAGlobalUI.Instance.m_UIPanel_Indicator.gameObject.activeSelf, 30f), run.Player.Screen());
	}

	[Fact]
	public void OptionsAreKeptForTheNextStart()
	{
		using (GameRun run = new GameRun())
		{
			OpenOptions(run);
			Assert.Contains("[Label_BgmVol] 100%", run.Player.Screen());
			Assert.Contains("[Label_NotifyDesc] Notifications are on.", run.Player.Screen());

			Assert.Contains("[Label_BgmVol] 40%", run.Do("slide Slider_BgmVol 0.4"));
			Assert.Equal(0.4f, PALocalSettings.instance.BGM_Vol);
			// A change of 0.01 or less does not count.
			run.Do("slide Slider_FxVol 0.995");
			Assert.Equal(1f, PALocalSettings.instance.Fx_Vol);
			Assert.Contains("[Label_NotifyDesc] Notifications are off.", run.Do("click Button_NotySystem"));

			Assert.Equal(LMHSceneGame.eGameMode.Battle_Normal, run.Start());
			WaitForHunting(run);
			run.Do("click Button_Menu_Option");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Option));
			string strScreen = run.Player.Screen();
			Assert.Contains("[Label_BgmVol] 40%", strScreen);
			Assert.Contains("[Label_FxVol] 100%", strScreen);
			Assert.Contains("[Label_NotifyDesc] Notifications are off.", strScreen);
			Assert.Contains("[Label_ClientVersion] Version " + PAVersion.version, strScreen);
		}
	}

	[Fact]
	public void CreditsAreBuiltFromCreditText()
	{
		using (GameRun run = new GameRun())
		{
			OpenOptions(run);
			run.Do("click Button_Credit");
			// The roll starts once its picture's bundle has loaded.
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Button_BackCredit]"), 10f));
			string strScreen = run.Player.Screen();
			Assert.Contains("picture: Credit_Logo", strScreen);
			Assert.Contains("] Credits\n", strScreen);
			Assert.Contains("] Characters and effects\n", strScreen);
			Assert.DoesNotContain("Credits screen", strScreen);
			Assert.DoesNotContain("[Button_Credit]", strScreen);

			Assert.Contains("[Button_Credit]", run.Do("click Button_BackCredit"));
		}
	}

	[Fact]
	public void PrivacyPageOpensItsAddress()
	{
		using (GameRun run = new GameRun())
		{
			OpenOptions(run);
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				run.Do("click Button_Privacy");
			}
			finally
			{
				Console.SetOut(console);
			}
			Assert.Contains("OpenURL: " + LMHSubSceneGameUI.Instance.m_Option.m_StringPrivacyUrl, output.ToString());
		}
	}

	[Fact]
	public void TutorialReplayReturnsToOptions()
	{
		using (GameRun run = new GameRun())
		{
			OpenOptions(run);
			run.Do("click Button_Tutorial");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Tutorial));
			run.Do("click Button_Skip");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Option));
			run.Do("click Button_Back");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal));
		}
	}

	[Fact]
	public void TutorialComesOnTheFirstHuntingOnly()
	{
		using (GameRun run = new GameRun())
		{
			run.Start();
			run.LogIn("hunter1", "pass1234");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Tutorial), run.Player.Screen());
			// One page at a time, each from its own bundle; the last page's start button ends it.
			foreach (string strPage in new[] { "Tutorial_01", "Tutorial_02", "Tutorial_03" })
			{
				Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("picture: " + strPage), 10f), run.Player.Screen());
				// Wait for the fade-in: page buttons are ignored while a page loads.
				Assert.True(run.Player.RunUntil(() => LMHSubSceneGameUI.Instance.m_Tutorial.m_UITexture_Tutorial.alpha == 1f, 10f));
				run.Do("click Button_Right");
			}
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal), run.Player.Screen());

			Assert.Equal(LMHSceneGame.eGameMode.Battle_Normal, run.Start());
		}
	}
}
