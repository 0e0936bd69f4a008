/*
 * Drives the quest book, reward claims and the achievement book through a full game run against
 * the local server. Some tests also change the server's account state first. Screen text is
 * asserted as rendered lines such as "[Label_Reward] ...". The server's state is read under its
 * lock because server threads change it.
 */
using StandInServer;
using Xunit;

// Quests and achievements: the quest book, claiming a reward (FINISH_QUEST) and the achievement book.
public class QuestTests
{
	// Sends FINISH_QUEST as the claim button does and returns the answer.
	static arca.ARCACLIENT_FINISH_QUEST_ACK_PACKET Claim(GameRun run, uint uiQuestId)
	{
		// The callback fills answer from another tick, so the wait below polls for it; after a
		// successful wait it is never null.
		arca.ARCACLIENT_FINISH_QUEST_ACK_PACKET answer = null;
		PANetwork.Instance.GetQuestNetwork().DoRequestFinishQuest(uiQuestId, ack => answer = ack);
		Assert.True(run.Player.RunUntil(() => answer != null, 10f));
		return answer;
	}

	[Fact]
	public void QuestBookShowsTheQuestsInOrderWithProgress()
	{
		using (GameRun run = new GameRun())
		{
			// Reversing the server's list checks that the book's order does not come from the
			// order the quests arrive in.
			run.Server.State.FindAccount("u1001").Quests.Reverse();
			HuntingTests.EnterHunting(run, "hunter1", "pass1234");
			// The reward marker appears only once the quest data has loaded, so the book is opened
			// after it.
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[QuestOn] Quest reward ready"), 10f), run.Player.Screen());

			string strScreen = run.Do("click Button_Menu_Quest");
			Assert.Contains("[Label_Title] Quests", strScreen);
			// Only the finished quest (100 / 100) gets a Complete button; the boss quest at 1 / 3
			// has none.
			Assert.Contains("[Label_Description] Defeat monsters\n[Label_Reward] EXP 1000\n[Label_Counting] 100 / 100\n[Button_Complete] Complete\n"
				+ "[Label_Description] Defeat a boss\n[Label_Reward] Crystals 500\n[Label_Counting] 1 / 3\n", strScreen);

			Assert.DoesNotContain("[Label_Title]", run.Do("click Button_Close"));
		}
	}

	[Fact]
	public void ClaimingAQuestGivesItsRewardOnce()
	{
		using (GameRun run = new GameRun())
		{
			HuntingTests.EnterHunting(run, "hunter2", "secret99");
			run.Do("click Button_Menu_Quest");
			run.Do("click Button_Complete");
			// The result popup appears only after the server's answer, so it is waited for rather
			// than read straight after the click.
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Label_ResultDesc] Iron Sword"), 10f), run.Player.Screen());
			string strScreen = run.Player.Screen();
			Assert.Contains("[Label_ResultName] Weapon", strScreen);
			Assert.Contains("[RewardComplete] Claimed", strScreen);
			Assert.DoesNotContain("[Button_Complete]", strScreen);
			Assert.DoesNotContain("[QuestOn]", strScreen);
			// One weapon held before the claim plus the rewarded one.
			Assert.Equal(2, PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetEquipItemCount());
			GameAccount account = run.Server.State.FindAccount("u1002");
			lock (run.Server.State)
			{
				Assert.Equal(arca.Quest.eQuestStatus.COMPLETED, account.Quests.Find(q => q.quest_id == 4).status);
				// The reward is appended after the existing item, so its new id follows and it
				// sits at index 1.
				Assert.Equal(new ulong[] { 11, 12 }, account.Inventory.equipment_list.ConvertAll(i => i.item_id).ToArray());
				Assert.Equal(1u, account.Inventory.equipment_list[1].name_id);
			}
			Assert.DoesNotContain("[Label_ResultName]", run.Do("click Button_CloseQuestResult"));

			// A claimed quest is refused the second time.
			Assert.NotEqual(arca.ARCACLIENT_FINISH_QUEST_ACK_PACKET.eResultCode.OK, Claim(run, 4).result);
			// The refused claim must not have added a second reward.
			lock (run.Server.State)
				Assert.Equal(2, account.Inventory.equipment_list.Count);
		}
	}

	[Fact]
	public void AnItemRewardIsRefusedWithAFullInventory()
	{
		using (GameRun run = new GameRun())
		{
			// hunter2 holds one weapon.
			run.Server.State.GameConfig.max_inventory_size = 1;
			HuntingTests.EnterHunting(run, "hunter2", "secret99");
			run.Do("click Button_Menu_Quest");
			Assert.Contains("Inventory is full.", run.Do("click Button_Complete"));
			run.Player.RunFrames(10);
			// Ten frames give a wrongly sent request time to show a result popup.
			Assert.DoesNotContain("[Label_ResultName]", run.Player.Screen());

			// The server refuses it too.
			Assert.NotEqual(arca.ARCACLIENT_FINISH_QUEST_ACK_PACKET.eResultCode.OK, Claim(run, 4).result);
			lock (run.Server.State)
				Assert.Equal(arca.Quest.eQuestStatus.IN_PROGRESS, run.Server.State.FindAccount("u1002").Quests.Find(q => q.quest_id == 4).status);
		}
	}

	[Fact]
	public void AchievementBookShowsTheAchievementsAndCountsClaimedQuests()
	{
		using (GameRun run = new GameRun())
		{
			HuntingTests.EnterHunting(run, "hunter1", "pass1234");
			run.Do("click Button_Menu_Quest");
			string strScreen = run.Do("click Button_Achievement");
			Assert.Contains("[Label_Title] Achievements", strScreen);
			Assert.Contains("[Label_Description] Raise your account level\n[Label_Reward] Reward:Tam\n"
				+ "[Label_Description] Defeat monsters\n[Label_Reward] Reward:Tam\n"
				+ "[Label_Description] Complete quests\n[Label_Reward] Reward:Crystals\n", strScreen);
			Assert.DoesNotContain("[Label_Counting]", strScreen);

			// A claimed quest counts towards "Complete quests" the next time the lists load.
			Assert.Equal(arca.ARCACLIENT_FINISH_QUEST_ACK_PACKET.eResultCode.OK, Claim(run, 1).result);
			// Leaving for the options screen and coming back reloads the lists, which is when the
			// claimed quest is counted.
			run.Do("click Button_Close");
			run.Do("click Button_Menu_Option");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Option));
			run.Do("click Button_Back");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal));
			LMHBattleUI_Achievement book = LMHBattle.Instance.m_BattleUI_Normal.m_QuestAchievement.m_AchievementBook;
			// Cell 2 is "Complete quests", the third entry in the order asserted above.
			Assert.True(run.Player.RunUntil(() => book.m_AchievementCells[2].AchievementInfo.quantity == 5, 10f));
		}
	}
}
