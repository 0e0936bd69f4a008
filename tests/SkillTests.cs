using System.Collections.Generic;
using arca;
using StandInServer;
using Xunit;
using eLearn = arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode;

// Skill book jobs: learn and level up skills (by crystal or training book), edit the skill sets.
public class SkillTests
{
	// hunter1 on the hunting ground, then the given menu's screen.
	public static GameRun Enter(string strMenu, LMHSceneGame.eGameMode mode)
	{
		GameRun run = new GameRun();
		run.Start();
		run.LogIn("hunter1", "pass1234");
		Assert.True(run.RunTo(LMHSceneGame.eGameMode.Tutorial), run.Player.Screen());
		run.Do("click Button_Skip");
		Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal), run.Player.Screen());
		// The hunting ground's loading requests (quests, achievements, events) come first: the client keeps one
		// request waiting to be sent, and a later one would take its place.
		Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Label_Toast] Demo mode")
			&& !PAGlobalUI.Instance.IsShowingNetworkIndicator(), 30f), run.Player.Screen());
		run.Do("click " + strMenu);
		Assert.True(run.RunTo(mode), run.Player.Screen());
		return run;
	}

	public static GameAccount Hunter1(GameRun run)
	{
		return run.Server.State.Accounts.Find(a => a.LoginName == "hunter1@login.example");
	}

	static SkillInfo ServerSkill(GameRun run, uint uiGroupFirstSkill)
	{
		lock (run.Server.State)
			return Hunter1(run).Skills.Find(s => s.skill_id == uiGroupFirstSkill || s.prev_skill_id == uiGroupFirstSkill);
	}

	[Fact]
	public void LearnSkillsByBookAndCrystalsButNotUnaffordable()
	{
		using (GameRun run = Enter("Button_Menu_Skill", LMHSceneGame.eGameMode.SkillBook))
		{
			// War Cry (not learned) with a training book.
			run.Do("click skill_mol_2");
			run.Do("click button_learn");
			Assert.Contains("[m_Label_Name] War Cry Lv 0 → [ffc018]1[-]", run.Player.Screen());
			run.Do("click Toggle_TrainingBook");
			run.Do("click Button_PopUp_Enchant");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Label_TrainingBookCount] 2"), 10f), run.Player.Screen());
			Assert.True(ServerSkill(run, 40).is_learned);

			// Iron Skin (passive) with crystals.
			run.Do("click skill_mol_15");
			run.Do("click button_learn");
			run.Do("click Toggle_Crystal");
			run.Do("click Button_PopUp_Enchant");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Label_CrystalCount] 4,900"), 10f), run.Player.Screen());
			Assert.Contains("[skill_mol_15] 1", run.Player.Screen());

			// Its level 2 costs 6000 crystals or 5 books: the button stays greyed and nothing is sent.
			run.Do("click button_enchant");
			Assert.Contains("[m_Label_RequiredCrystal] 6000", run.Player.Screen());
			run.Do("click Button_PopUp_Enchant");
			run.Do("click Toggle_TrainingBook");
			run.Do("click Button_PopUp_Enchant");
			run.Player.RunFrames(20);
			Assert.Contains("[m_Label_Title] Enchant skill", run.Player.Screen());
			Assert.Equal(60u, ServerSkill(run, 60).skill_id);
			lock (run.Server.State)
				Assert.Equal(4900uL, Hunter1(run).Crystals);
		}
	}

	// The server's checks: account grade (through the book), previous skill, already learned, unknown skill.
	[Fact]
	public void LearnSkillRefusals()
	{
		using (GameRun run = Enter("Button_Menu_Skill", LMHSceneGame.eGameMode.SkillBook))
		{
			run.Do("click skill_mol_2");
			run.Do("click button_learn");
			run.Do("click Button_PopUp_Enchant");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[button_enchant]"), 10f), run.Player.Screen());
			// War Cry Lv 2 needs account grade 6; hunter1 has 5.
			run.Do("click button_enchant");
			run.Do("click Button_PopUp_Enchant");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("Account level too low. (4)"), 10f), run.Player.Screen());

			List<eLearn> results = new List<eLearn>();
			PAGameData_Account account = PAGameDataManager.instance.GetCurrentAccount();
			foreach (uint uiSkill in new uint[] { 61, 20, 999 })
			{
				account.LearnSkill(uiSkill, ARCACLIENT_LEARN_SKILL_REQ_PACKET.eCurrencyType.CRYSTAL, ack => results.Add(ack.result));
				int nCount = results.Count;
				Assert.True(run.Player.RunUntil(() => results.Count > nCount, 10f));
			}
			Assert.Equal(new[] { eLearn.NEED_PREV_SKILL, eLearn.ALREADY_LEARNED, eLearn.INVALID_SKILLID }, results);
			lock (run.Server.State)
				Assert.Equal(4900uL, Hunter1(run).Crystals);
		}
	}

	// The new book: learn from its enchant tab, fill a set cell from its set tab; its Back does not save the sets.
	[Fact]
	public void NewSkillBookLearnsButKeepsSetsLocal()
	{
		using (GameRun run = Enter("Button_Menu_NewSkill", LMHSceneGame.eGameMode.NewSkillBook))
		{
			run.Do("click Button_Tab_Enchant");
			run.Do("click Button_Passive");
			run.Do("click skill_mol_0");
			run.Do("click button_learn");
			Assert.Contains("[m_Label_Name] Iron Skin Lv 0 → [ffc018]1[-]", run.Player.Screen());
			run.Do("click Button_PopUp_Enchant");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Label_CrystalCount] 4,900"), 10f), run.Player.Screen());
			Assert.True(ServerSkill(run, 60).is_learned);

			run.Do("click Button_Tab_Submit");
			run.Do("click Button_Active");
			run.Do("click Button_Set_2");
			run.Do("click skill_mol_1");
			run.Do("click button_submit");
			Assert.Contains("[skill_mol_1] Equipped", run.Do("click set_cell_0"));
			Assert.Equal(3u, PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(2, 0).m_uiGroupID);
			run.Do("click Button_Back");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal), run.Player.Screen());
			run.Player.RunFrames(20);
			lock (run.Server.State)
				Assert.Equal(0u, Hunter1(run).UserSetting.skill_set_list.Find(s => s.set_index == 2).set_1);
		}
	}

	[Fact]
	public void EditSkillSetSavedOnBack()
	{
		using (GameRun run = Enter("Button_Menu_Skill", LMHSceneGame.eGameMode.SkillBook))
		{
			// Set 1 holds Ice Dagger in cell 0: put Fireball in cell 1, clear cell 0.
			run.Do("click Button_Set_1");
			run.Do("click skill_mol_0");
			run.Do("click button_submit");
			run.Do("click set_cell_1");
			run.Do("click set_cell_0");
			run.Do("click button_remover");
			Assert.Contains("[skill_mol_0] Equipped", run.Player.Screen());
			Assert.DoesNotContain("[skill_mol_1] Equipped", run.Player.Screen());
			run.Do("click Button_Back");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal), run.Player.Screen());
			Assert.True(run.Player.RunUntil(() =>
			{
				lock (run.Server.State)
				{
					SkillSet set = Hunter1(run).UserSetting.skill_set_list.Find(s => s.set_index == 1);
					return set.set_1 == 0 && set.set_2 == 2 && set.set_3 == 0;
				}
			}, 10f));
		}
	}
}
