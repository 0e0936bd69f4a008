using StandInServer;
using arca;
using Xunit;

// Boss stage jobs: choose a stage, skill set and weapon, enter (the server's checks), fight, finish with the
// reward the server allows, retry; and a guest's soul chances.
public class BossTests
{
	const ulong CHARACTER = 101;

	// Logs in and opens the boss-ready screen with its list.
	static void ToBossReady(GameRun run, bool bGuest = false)
	{
		run.Start();
		if (bGuest)
		{
			run.Do("click Button_GuestLogin");
			Assert.True(run.RunToMessage("Play as a guest? Guest data is not saved."));
			run.Do("click Button_MessageBox_2");
		}
		else
			run.LogIn("hunter1", "pass1234");
		Assert.True(run.RunTo(LMHSceneGame.eGameMode.Tutorial), run.Player.Screen());
		run.Do("click Button_Skip");
		Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal), run.Player.Screen());
		// The hunting screen, once up, loads its quests, achievements and events; the client keeps one
		// request at a time, so the boss menu waits for them.
		Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[m_UILabel_CharacterName]")
			&& !PAGlobalUI.Instance.IsShowingNetworkIndicator(), 30f), run.Player.Screen());
		run.Do("click Button_Menu_Boss");
		Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[BossUI_Cell_1]"), 30f), run.Player.Screen());
		// The cells become selectable in their next update.
		run.Player.RunFrames(2);
	}

	// Chooses the Goblin King (or the cell given) and starts; the first skill set has an empty slot, which is confirmed.
	static void Enter(GameRun run, string strCell = "BossUI_Cell_1")
	{
		run.Do("click " + strCell);
		// The start button is dimmed while the MP shown is below the stage's.
		Assert.True(run.Player.RunUntil(() => Ready.m_Button_Start.enabled, 10f));
		run.Do("click Button_StartBattle");
		Assert.True(run.RunToMessage("The skill set is not full. Start anyway?"));
		run.Do("click Button_MessageBox_2");
	}

	static GameAccount Hunter(GameRun run)
	{
		return run.Server.State.FindAccount("u1001");
	}

	static HuntingInfo Hunting(GameRun run)
	{
		return Hunter(run).HuntingInfo.Find(h => h.arca_character_id == CHARACTER);
	}

	static LMHGameUI_BossModeReady Ready { get { return LMHSubSceneGameUI.Instance.m_BossModeReady; } }

	[Fact]
	public void ChooseStageSkillSetAndWeapon()
	{
		using (GameRun run = new GameRun())
		{
			ToBossReady(run);
			// The cells are coloured against the MP shown, which counts up first.
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[BossUI_Cell_0] Not enough MP")
				&& !run.Player.Screen().Contains("[BossUI_Cell_1] Not enough MP"), 10f), run.Player.Screen());
			string strScreen = run.Player.Screen();
			// Newest stage first; the one above the character's MP says so; the one above the grade is not listed.
			Assert.Contains("[BossUI_Cell_0] [3bc117]Fire Demon[-]", strScreen);
			Assert.Contains("[BossUI_Cell_0] Not enough MP", strScreen);
			Assert.Contains("[BossUI_Cell_1] [ffffff]Goblin King[-]", strScreen);
			Assert.Contains("[BossUI_Cell_1] 30", strScreen);
			Assert.DoesNotContain("Frost Wraith", strScreen);

			run.Do("click BossUI_Cell_1");
			Assert.Equal(LMHGameUI_BossModeReady.eBossReadyMenuMode.MenuMode_Select_SkillWeapon, Ready.CurrentBossReadyMode);
			Assert.Contains("[Selected_Boss] [ffffff]Goblin King[-]", run.Player.Screen());

			// Set 2 is empty, set 0 holds Fireball (group 2) and Ice Dagger (group 3).
			run.Do("click Button_Set_2");
			Assert.Equal(0u, Ready.m_SkillSet.m_SkillCell[0].SkillGroupID);
			run.Do("click Button_Set_0");
			Assert.Equal(2u, Ready.m_SkillSet.m_SkillCell[0].SkillGroupID);
			Assert.Equal(3u, Ready.m_SkillSet.m_SkillCell[1].SkillGroupID);
			// A touched cell's balloon tells its skill.
			Assert.Contains("[Label_SkillInfo] Fireball Lv 1 / Hurls a fireball", run.Do("click skill_cell_0"));

			// The Flame Blade (item 3) from the inventory, saved on the server before it is taken.
			run.Do("click Button_changeWeapon");
			Assert.Equal(LMHGameUI_BossModeReady.eBossReadyMenuMode.MenuMode_PopUp, Ready.CurrentBossReadyMode);
			// Every row has an "item_cell_4"; the Flame Blade's cell is touched itself.
			foreach (LMHInvenUI_Cell cell in LMHSubSceneGameUI.Instance.m_Inventory.GetComponentsInChildren<LMHInvenUI_Cell>())
				if (cell.ItemId == 3 && cell.GetComponent<UnityEngine.Collider>() != null)
					cell.gameObject.SendMessage("OnClick", null, UnityEngine.SendMessageOptions.DontRequireReceiver);
			run.Do("click Button_Change");
			Assert.True(run.Player.RunUntil(() => Ready.EquipedWeaponId == 3, 10f));
			lock (run.Server.State)
				Assert.Equal(3uL, Hunter(run).UserSetting.equip_weapon);
			Assert.Equal(LMHGameUI_BossModeReady.eBossReadyMenuMode.MenuMode_Select_SkillWeapon, Ready.CurrentBossReadyMode);

			run.Do("click Selected_Boss");
			Assert.Equal(LMHGameUI_BossModeReady.eBossReadyMenuMode.MenuMode_Select_CharBoss, Ready.CurrentBossReadyMode);
			// The status panel switches the character: its button is marked and takes no touch.
			strScreen = run.Do("click Button_Char_1");
			Assert.Contains("[m_UILabel_CharacterName] Brisa", strScreen);
			Assert.Contains("[Button_Char_1] selected", strScreen);
			Assert.DoesNotContain("[Button_Char_0] selected", strScreen);
			Assert.Contains("Button_Char_1 does not respond", run.Do("click Button_Char_1"));
			run.Do("click Button_Back");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal));
		}
	}

	[Fact]
	public void EnterFightWinAndRetry()
	{
		using (GameRun run = new GameRun())
		{
			ToBossReady(run);
			ulong ulCrystals;
			lock (run.Server.State)
			{
				Hunting(run).mana_point = 1000000;
				Hunting(run).last_evaluation_time = GameServerState.UnixNow();
				ulCrystals = Hunter(run).Crystals;
			}
			Enter(run);
			Assert.True(run.Player.RunUntil(() => LMHBattle.Instance.m_BattleUI_Boss.IsMissionPlaying(), 30f), run.Player.Screen());
			Assert.Contains("[m_UILabel_Mission] Defeat", run.Player.Screen());
			Assert.Contains("[Button_Auto] on", run.Player.Screen());
			// A skill used shows its cooldown running down on its button.
			run.Do("click Button_Skill_1");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Button_Skill_1] CoolTime"), 10f), run.Player.Screen());
			// The stage's 300000 MP is paid (plus a few seconds of regeneration).
			lock (run.Server.State)
				Assert.InRange(Hunting(run).mana_point, 700000u, 760000u);

			// Auto attack (the saved setting) fights; a kill adds to the rewards shown.
			Assert.True(run.Player.RunUntil(() => LMHBattle.Instance.m_BattleUI_Boss.m_UILabel_RewardTam.text != "0", 60f), run.Player.Screen());

			// All monsters down, the boss among them: the result and the account's new state.
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Button_Result_Ok]"), 90f), run.Player.Screen());
			string strScreen = run.Player.Screen();
			Assert.Contains("[RewardCell] 3,900", strScreen);
			Assert.Contains("Enchant scroll x2", strScreen);
			lock (run.Server.State)
			{
				Assert.Equal(ulCrystals + 39 + 20, Hunter(run).Crystals);
				Assert.Equal(7uL, Hunter(run).Inventory.supply_list.Find(i => i.name_id == 10000).amount);
				Assert.Empty(run.Server.State.BossStageEntries);
			}
			Assert.Equal(ulCrystals + 39 + 20, PAGameDataManager.instance.GetCurrentAccount().AccountCrystal);

			// Retry goes back to the same stage, ready to start.
			run.Do("click Button_Result_Retry");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Selected_Boss] [ffffff]Goblin King[-]"), 30f), run.Player.Screen());
			Assert.Equal(LMHGameUI_BossModeReady.eBossReadyMenuMode.MenuMode_Select_SkillWeapon, Ready.CurrentBossReadyMode);
		}
	}

	[Fact]
	public void FeverStartsWhenTheGaugeIsFull()
	{
		using (GameRun run = new GameRun())
		{
			// The goblin camp, newest in the list, opens at grade 6.
			lock (run.Server.State)
				Hunter(run).AccountGrade.grade = 6;
			ToBossReady(run);
			Enter(run, "BossUI_Cell_0");
			Assert.True(run.Player.RunUntil(() => LMHBattle.Instance.m_BattleUI_Boss.IsMissionPlaying(), 30f), run.Player.Screen());
			Assert.DoesNotContain("[Button_Fever] Ready", run.Player.Screen());

			// Auto attack clears the goblin runts around the start; each kill adds 0.05, so the 20th fills the gauge.
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Button_Fever] Ready"), 60f), run.Player.Screen());
			run.Do("click Button_Fever");
			Assert.Contains("[Label_Fever] FEVER", run.Player.Screen());
			Assert.DoesNotContain("[Button_Fever] Ready", run.Player.Screen());

			// The gauge runs down in 10 s and fever ends.
			Assert.True(run.Player.RunUntil(() => !run.Player.Screen().Contains("[Label_Fever] FEVER"), 30f), run.Player.Screen());
		}
	}

	[Fact]
	public void LeaveEarlyKeepsOnlyWhatTheStageGives()
	{
		using (GameRun run = new GameRun())
		{
			ToBossReady(run);
			ulong ulCrystals;
			lock (run.Server.State)
				ulCrystals = Hunter(run).Crystals;
			Enter(run);
			Assert.True(run.Player.RunUntil(() => LMHBattle.Instance.m_BattleUI_Boss.IsMissionPlaying(), 30f), run.Player.Screen());
			Assert.True(run.Player.RunUntil(() => LMHBattle.Instance.m_BattleUI_Boss.m_UILabel_RewardTam.text != "0", 60f), run.Player.Screen());

			// A claim beyond the stage: the server gives at most the 39 crystals its monsters carry.
			PANetwork.Instance.GetBossStageNetwork().AddReward_Crystal(100000);
			// The question depends on what has fallen (most often the boss is still alive).
			run.Do("click Button_Exit");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("Leave"), 10f), run.Player.Screen());
			run.Do("click Button_MessageBox_2");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Button_Result_Ok]"), 30f), run.Player.Screen());
			Assert.Contains("[RewardCell(Clone)] 39\n", run.Player.Screen());
			lock (run.Server.State)
			{
				Assert.InRange(Hunter(run).Crystals - ulCrystals, 39uL, 59uL);
				Assert.Equal(Hunter(run).Crystals, PAGameDataManager.instance.GetCurrentAccount().AccountCrystal);
			}

			run.Do("click Button_Result_Ok");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal));
		}
	}

	[Fact]
	public void ServerRefusesEntryWithoutMana()
	{
		using (GameRun run = new GameRun())
		{
			ToBossReady(run);
			// The client still shows the MP it loaded; the server has spent it.
			lock (run.Server.State)
			{
				Hunting(run).mana_point = 0;
				Hunting(run).last_evaluation_time = GameServerState.UnixNow();
			}
			Enter(run);
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("Not enough MP. (3)"), 30f), run.Player.Screen());
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal));
			lock (run.Server.State)
				Assert.Empty(run.Server.State.BossStageEntries);
		}
	}

	// A boss-stage event for Normal stages prices the Goblin King at 10 instead of 30; the Hard Fire Demon,
	// which no entry prices, keeps its cost.
	[Fact]
	public void BossEventPricesOnlyItsStages()
	{
		using (GameRun run = new GameRun())
		{
			BossStageEvent bossEvent = new BossStageEvent { stage_mode = BossStageEvent.eStageMode.Normal };
			bossEvent.extend_data_list.Add(new BossStageEvent.ExtendData { boss_stage_id = 1, original_mana = 300000, event_mana = 100000 });
			lock (run.Server.State)
				run.Server.State.Events.Add(new GameEvent { StartsIn = -60, Lasts = 2592000, BossStage = bossEvent });
			ToBossReady(run);
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[BossUI_Cell_1] 10\n"), 10f), run.Player.Screen());
			string strScreen = run.Player.Screen();
			Assert.Contains("[BossUI_Cell_1] 30 →", strScreen);
			Assert.Contains("[BossUI_Cell_0] Not enough MP", strScreen);
			Assert.DoesNotContain("[BossUI_Cell_0] 0 →", strScreen);
			Assert.Equal(6000000uL, LMHSubSceneGameUI.Instance.m_BossModeReady.m_Panel_BossUI.m_BossUIList.StageInfoList.Find(s => s.boss_stage_id == 2).required_mana_point);
		}
	}

	[Fact]
	public void GuestSpendsASoulChance()
	{
		using (GameRun run = new GameRun())
		{
			ToBossReady(run, true);
			Assert.Contains("SOUL 3/3", run.Player.Screen());
			Enter(run);
			Assert.True(run.Player.RunUntil(() => LMHBattle.Instance.m_BattleUI_Boss.IsMissionPlaying(), 30f), run.Player.Screen());
			GameAccount guest = run.Server.State.Accounts.Find(a => a.AccountInfo.user_id.StartsWith("guest"));
			lock (run.Server.State)
				Assert.Equal(2u, run.Server.State.GhostChances(guest));

			run.Do("click Button_Exit");
			Assert.True(run.RunToMessage("The boss is still alive. Leave anyway?"));
			run.Do("click Button_MessageBox_2");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Button_Result_Ok]"), 30f), run.Player.Screen());
			// A guest earns no Tam.
			Assert.Contains("[RewardCell] 0\n", run.Player.Screen());
		}
	}

	[Fact]
	public void EventEndClosesTheWeaponPopup()
	{
		using (GameRun run = new GameRun())
		{
			// The seed's event ends 40 s from now; its end sends every screen back to hunting.
			long lEnd = GameServerState.UnixNow() + 40;
			lock (run.Server.State)
				run.Server.State.Events[0].Lasts = lEnd - run.Server.State.StartTime - run.Server.State.Events[0].StartsIn;
			ToBossReady(run);
			run.Do("click BossUI_Cell_1");
			run.Do("click Button_changeWeapon");
			Assert.Equal(LMHGameUI_BossModeReady.eBossReadyMenuMode.MenuMode_PopUp, Ready.CurrentBossReadyMode);
			Assert.True(GameServerState.UnixNow() < lEnd, "the popup opened after the event's end");

			Assert.True(run.Player.RunUntil(() => run.Mode == LMHSceneGame.eGameMode.Battle_Normal, 60f), run.Player.Screen());
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal), run.Player.Screen());
			// The hunting screen shows no inventory left over from the popup.
			Assert.DoesNotContain("[item_cell_", run.Player.Screen());
		}
	}
}
