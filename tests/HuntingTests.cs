/*
 * Checks the idle hunting screen a logged-in account lands on, using EnterHunting, which other
 * test classes can call as well. Tests read the screen dump and also the battle objects: Players
 * reaches LMHBattle's private m_PlayerList by reflection to inspect the five character slots.
 * Several tests run two GameRuns one after the other, the second with a guest or with changed
 * server state. Waits poll a predicate each step, up to a limit, and latch states that only show
 * briefly.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using StandInServer;
using UnityEngine;
using Xunit;

// The idle hunting screen: the auto battle, character switching, the menus, the level-up popup, the
// event marks and the demo-mode toast.
public class HuntingTests
{
	// Logs in (the first time through the tutorial) and runs until the hunting screen is up.
	public static void EnterHunting(GameRun run, string strId, string strPassword)
	{
		Assert.True(run.Start() == LMHSceneGame.eGameMode.Login, run.Player.Screen());
		run.LogIn(strId, strPassword);
		// The first login of the run goes through the tutorial, which is skipped.
		Assert.True(run.RunTo(LMHSceneGame.eGameMode.Tutorial), run.Player.Screen());
		run.Do("click Button_Skip");
		Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal), run.Player.Screen());
		// Waiting for the character name means the hunting screen is filled before tests read it.
		Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[m_UILabel_CharacterName]"), 30f), run.Player.Screen());
	}

	static List<LMHCharacter> Players()
	{
		return (List<LMHCharacter>)typeof(LMHBattle).GetField("m_PlayerList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(LMHBattle.Instance);
	}

	[Fact]
	public void AutoBattleRunsAndAKillAnimatesTheGauge()
	{
		using (GameRun run = new GameRun())
		{
			EnterHunting(run, "hunter1", "pass1234");
			string strScreen = run.Player.Screen();
			Assert.Contains("[m_UILabel_CharacterName] Aria", strScreen);
			Assert.Contains("[m_UILabel_AccountLevel] 5", strScreen);
			Assert.Contains("[m_UILabel_TAM] 12", strScreen);
			Assert.Matches(@"\[m_UILabel_MP\] \d+ / 500", strScreen);
			Assert.Matches(@"\[m_UILabel_MP_RemainTime\] 00:\d\d:\d\d", strScreen);
			// Remaining activation time and whether an extra activation exists take turns.
			Assert.Matches(@"\[m_UILabel_AccountRemainTime\] (\d+ days left|Extra activation ready)", strScreen);

			// Three characters of the account fight; the other two slots stay empty.
			List<LMHCharacter> players = Players();
			// Five slots exist; only the account's three characters are active.
			Assert.Equal(new[] { true, true, true, false, false }, players.ConvertAll(p => p.gameObject.activeSelf).ToArray());
			Vector3 vecStart = players[0].transform.localPosition;
			PAGameData_Character character = PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter();
			// The gauge value before the battle, compared against once a kill has been seen.
			ulong ulShown = character.DisplayHuntingPoint;
			// Each flag latches because these states show only briefly; all of them must have been
			// seen by some point, and a positive interpolation time means the gauge is animating.
			bool bMoved = false, bAttacked = false, bEnemySkill = false, bEffect = false, bKilled = false, bPickup = false;
			Assert.True(run.Player.RunUntil(() =>
			{
				bMoved |= players[0].transform.localPosition != vecStart;
				bAttacked |= players[0].IsAttackState();
				bEnemySkill |= LMHBattle.Instance.EnemyCharacters.Exists(e => e.IsSkillState());
				bKilled |= LMHBattle.Instance.EnemyCharacters.Exists(e => e.IsDead());
				foreach (GameObject go in EngineHost.AllGameObjects)
				{
					bEffect |= go.activeInHierarchy && go.GetComponent<LMHEffect_Burst>() != null;
					bPickup |= go.activeInHierarchy && go.GetComponent<RALTENORGetItem>() != null;
				}
				return bMoved && bAttacked && bEnemySkill && bEffect && bKilled && bPickup && character.GetInterpTime_HuntingPoint() > 0f;
			}, 60f), "moved " + bMoved + " attack " + bAttacked + " enemy skill " + bEnemySkill + " effect " + bEffect + " kill " + bKilled + " pickup " + bPickup);
			// The kill's points flow into the gauge.
			string strGauge = Regex.Match(strScreen, @"\[m_Label_HuntingPoint\] .*").Value;
			Assert.True(run.Player.RunUntil(() => character.DisplayHuntingPoint > ulShown && !run.Player.Screen().Contains(strGauge), 10f));
		}
	}

	[Fact]
	public void SwitchCharactersAndAnEmptySlot()
	{
		using (GameRun run = new GameRun())
		{
			EnterHunting(run, "hunter1", "pass1234");
			string strScreen = run.Do("click Button_Char_1");
			Assert.Contains("[m_UILabel_CharacterName] Brisa", strScreen);
			Assert.Contains("[Button_Char_1] selected", strScreen);
			Assert.DoesNotContain("[Button_Char_0] selected", strScreen);
			Assert.Same(Players()[1], LMHBattle.Instance.CurrentPlayerCharacter);
			// The selection is saved on the account as index 1.
			Assert.Equal(1, PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacterIdx());

			// hunter1 has three characters: slot 4 is empty and nothing changes.
			strScreen = run.Do("click Button_Char_4");
			Assert.Contains("No character in this slot.", strScreen);
			Assert.Contains("[m_UILabel_CharacterName] Brisa", strScreen);
			Assert.Contains("[m_UILabel_CharacterName] Aria", run.Do("click Button_Char_0"));
		}
	}

	[Fact]
	public void MenusOpenTheirScreensAndAGhostGetsNoTamGame()
	{
		using (GameRun run = new GameRun())
		{
			EnterHunting(run, "hunter1", "pass1234");
			run.Do("click Button_Menu_Option");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Option));
			run.Do("click Button_Back");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal));
			run.Do("click Button_Menu_TamGame");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.TamGame));
			run.Do("click Button_Back");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal));
			run.Do("click Button_Menu_Account");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Account));
		}
		using (GameRun run = new GameRun())
		{
			// A guest has no characters of its own (a tour character stands in).
			Assert.Equal(LMHSceneGame.eGameMode.Login, run.Start());
			run.Do("click Button_GuestLogin");
			run.Do("click Button_MessageBox_2");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Tutorial), run.Player.Screen());
			run.Do("click Button_Skip");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal), run.Player.Screen());
			// A guest is refused the TamGame and stays hunting.
			Assert.Contains("No activated character.", run.Do("click Button_Menu_TamGame"));
			Assert.Equal(LMHSceneGame.eGameMode.Battle_Normal, run.Mode);
			Assert.Contains("No character in this slot.", run.Do("click Button_Char_0"));
		}
	}

	[Fact]
	public void AHigherGradeInAnAnswerShowsTheLevelUpPopup()
	{
		using (GameRun run = new GameRun())
		{
			EnterHunting(run, "hunter1", "pass1234");
			run.Do("click Button_Menu_Quest");
			// Quest 1 gives 1000 exp: 1200 + 1000 passes grade 5's 2000.
			run.Do("click Button_Complete");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[m_UILabel_LevelUP_NextLevel] Lv 6"), 10f), run.Player.Screen());
			string strScreen = run.Player.Screen();
			Assert.Contains("[m_UILabel_LevelUP_PrevLevel] Lv 5", strScreen);
			Assert.Contains("[m_UILabel_LevelUP_PrevMP] 500", strScreen);
			Assert.Contains("[m_UILabel_LevelUP_NextMP] 600", strScreen);
			Assert.Contains("[m_UILabel_AccountLevel] 6", strScreen);
			// After the quest, 1,200 plus 1,000 is 2,200 exp; grade 6 keeps the 200 above grade
			// 5's 2,000.
			GameAccount account = run.Server.State.FindAccount("u1001");
			lock (run.Server.State)
			{
				Assert.Equal(6u, account.AccountGrade.grade);
				Assert.Equal(200uL, account.AccountGrade.exp);
			}
			run.Do("click Button_CloseLevelUp");
			Assert.True(run.Player.RunUntil(() => !run.Player.Screen().Contains("[m_UILabel_LevelUP_NextLevel]"), 10f));
			// Back goes on past the closed popup: it closes the quest result, the quest book, then asks to quit.
			run.Do("back");
			run.Do("back");
			// The third back must no longer show the quest book.
			Assert.DoesNotContain("[Label_Title] Quests", run.Do("back"));
			Assert.True(run.RunToMessage("Quit the game?"), run.Player.Screen());
		}
	}

	[Fact]
	public void EventListShowsARunningEventOnly()
	{
		using (GameRun run = new GameRun())
		{
			EnterHunting(run, "hunter1", "pass1234");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Event_Raffle] Lucky paper event"), 10f), run.Player.Screen());
			// The seed's event is a raffle event only.
			Assert.DoesNotContain("Boss event", run.Player.Screen());
		}
		using (GameRun run = new GameRun())
		{
			// An event that starts in an hour is not marked yet.
			run.Server.State.Events[0].StartsIn = 3600;
			EnterHunting(run, "hunter1", "pass1234");
			// The predicate is never true, so this just runs for the limit of 1 and then checks
			// that no mark appeared.
			run.Player.RunUntil(() => false, 1f);
			Assert.DoesNotContain("Lucky paper event", run.Player.Screen());
		}
	}

	[Fact]
	public void DemoToastRepeats()
	{
		using (GameRun run = new GameRun())
		{
			EnterHunting(run, "hunter1", "pass1234");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Label_Toast] Demo mode"), 10f), run.Player.Screen());
			// The toast must go away and then come back, each within the limit of 10.
			Assert.True(run.Player.RunUntil(() => !run.Player.Screen().Contains("[Label_Toast] Demo mode"), 10f));
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Label_Toast] Demo mode"), 10f));
		}
	}
}
