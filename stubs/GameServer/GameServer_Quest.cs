// Stand-in game server: an account's quests and achievements, claiming a quest's reward (FINISH_QUEST)
// with the account experience and grades, and the timed events.
using System.Collections.Generic;
using System.IO;
using arca;

namespace StandInServer
{
	public partial class GameAccount
	{
		public List<Quest> Quests { get; set; } = new List<Quest>();
		public List<Achievement> Achievements { get; set; } = new List<Achievement>();
	}

	// One entry of seed.json "events": times in seconds from the server's start (negative: already running).
	public class GameEvent
	{
		public long StartsIn { get; set; }
		public long Lasts { get; set; }
		public BossStageEvent BossStage { get; set; }
		public RaffleTicketEvent RaffleTicket { get; set; }
	}

	public partial class GameServerState
	{
		public List<GameEvent> Events { get; set; } = new List<GameEvent>();
		// Per grade: exp_for_next_grade and max_mana_point (exp unused).
		public List<ArcaAccountGrade> AccountGrades { get; set; } = new List<ArcaAccountGrade>();
		// quest_id -> the weapon an ITEM quest gives (item_id is assigned when it is given).
		public Dictionary<uint, ItemInfo> QuestRewardItems { get; set; } = new Dictionary<uint, ItemInfo>();

		// exp counts within the grade; each full exp_for_next_grade raises the grade while a next one exists.
		public void AddAccountExp(GameAccount account, ulong ulExp)
		{
			ArcaAccountGrade grade = account.AccountGrade;
			grade.exp += ulExp;
			ArcaAccountGrade next;
			while (grade.exp >= grade.exp_for_next_grade && (next = AccountGrades.Find(g => g.grade == grade.grade + 1)) != null)
			{
				grade.exp -= grade.exp_for_next_grade;
				grade.grade = next.grade;
				grade.exp_for_next_grade = next.exp_for_next_grade;
				grade.max_mana_point = next.max_mana_point;
			}
		}

		public static ulong NewItemId(GameAccount account)
		{
			ulong ulMax = 0;
			foreach (ItemInfo item in account.Inventory.equipment_list) if (item.item_id > ulMax) ulMax = item.item_id;
			foreach (ItemInfo item in account.Inventory.supply_list) if (item.item_id > ulMax) ulMax = item.item_id;
			return ulMax + 1;
		}
	}

	public partial class GameServerConnection
	{
		private ARCACLIENT_QUEST_LIST_ACK_PACKET QuestListAck()
		{
			ARCACLIENT_QUEST_LIST_ACK_PACKET ack = new ARCACLIENT_QUEST_LIST_ACK_PACKET();
			ack.quests.AddRange(m_Account.Quests);
			return ack;
		}

		private ARCACLIENT_ACHIEVEMENT_LIST_ACK_PACKET AchievementListAck()
		{
			ARCACLIENT_ACHIEVEMENT_LIST_ACK_PACKET ack = new ARCACLIENT_ACHIEVEMENT_LIST_ACK_PACKET();
			ack.achievements.AddRange(m_Account.Achievements);
			return ack;
		}

		private ARCACLIENT_EVENT_LIST_ACK_PACKET EventListAck()
		{
			ARCACLIENT_EVENT_LIST_ACK_PACKET ack = new ARCACLIENT_EVENT_LIST_ACK_PACKET();
			foreach (GameEvent e in m_State.Events)
			{
				Event ev = new Event();
				ev.utc_start_unix_time = (ulong)(m_State.StartTime + e.StartsIn);
				ev.utc_end_unix_time = ev.utc_start_unix_time + (ulong)e.Lasts;
				if (e.BossStage != null)
					ev.event_effects.Add(NewEventEffect(EventEffect.eEventEffectType.BOSS_STAGE, e.BossStage));
				if (e.RaffleTicket != null)
					ev.event_effects.Add(NewEventEffect(EventEffect.eEventEffectType.RAFFLE_TICKET, e.RaffleTicket));
				ack.events.Add(ev);
			}
			return ack;
		}

		// An effect's message travels encoded in msg_raw_data.
		private EventEffect NewEventEffect(EventEffect.eEventEffectType type, object message)
		{
			MemoryStream stream = new MemoryStream();
			m_Serializer.Serialize(stream, message);
			EventEffect effect = new EventEffect();
			effect.type = type;
			effect.msg_raw_data = stream.ToArray();
			return effect;
		}

		// The message names only OK; any other value is a refusal.
		private const ARCACLIENT_FINISH_QUEST_ACK_PACKET.eResultCode FINISH_QUEST_FAIL = (ARCACLIENT_FINISH_QUEST_ACK_PACKET.eResultCode)1;
		private const uint SCROLL_NAME_ID = 10000;

		// A quest is claimed once, when its count has reached the target; its reward goes into the account.
		private ARCACLIENT_FINISH_QUEST_ACK_PACKET FinishQuest(Stream body)
		{
			ARCACLIENT_FINISH_QUEST_REQ_PACKET req = Read<ARCACLIENT_FINISH_QUEST_REQ_PACKET>(body);
			ARCACLIENT_FINISH_QUEST_ACK_PACKET ack = new ARCACLIENT_FINISH_QUEST_ACK_PACKET();
			GameAccount account = m_Account;
			Quest quest = account.Quests.Find(q => q.quest_id == req.quest_id);
			if (quest == null || quest.status == Quest.eQuestStatus.COMPLETED || quest.current_counts < quest.target_counts
				|| (quest.reward_type == Quest.eQuestRewardType.ITEM
					&& (!m_State.QuestRewardItems.ContainsKey(quest.quest_id)
						|| account.Inventory.equipment_list.Count >= m_State.GameConfig.max_inventory_size)))
			{
				ack.result = FINISH_QUEST_FAIL;
				return ack;
			}

			QuestReward reward = new QuestReward();
			switch (quest.reward_type)
			{
				case Quest.eQuestRewardType.ITEM:
					ItemInfo weapon = (ItemInfo)m_Serializer.DeepClone(m_State.QuestRewardItems[quest.quest_id]);
					weapon.item_id = GameServerState.NewItemId(account);
					account.Inventory.equipment_list.Add(weapon);
					reward.item = weapon;
					break;
				case Quest.eQuestRewardType.SCROLL:
					// The client adds the given amount to its stack of the same name_id.
					ItemInfo stack = account.Inventory.supply_list.Find(i => i.name_id == SCROLL_NAME_ID);
					if (stack == null)
					{
						stack = new ItemInfo { item_id = GameServerState.NewItemId(account), name_id = SCROLL_NAME_ID, item_level = 1,
							inventory_type = ItemInfo.eInventoryType.SCROLL };
						account.Inventory.supply_list.Add(stack);
					}
					stack.amount += (uint)quest.reward_amount;
					reward.item = (ItemInfo)m_Serializer.DeepClone(stack);
					reward.item.amount = (uint)quest.reward_amount;
					break;
				case Quest.eQuestRewardType.CRYSTAL:
					account.Crystals += quest.reward_amount;
					reward.crystal = quest.reward_amount;
					break;
				case Quest.eQuestRewardType.ACCOUNT_EXP:
					m_State.AddAccountExp(account, quest.reward_amount);
					reward.account_exp = quest.reward_amount;
					break;
				case Quest.eQuestRewardType.TAM_POINT:
					account.Tam += quest.reward_amount;
					reward.tam_point = quest.reward_amount;
					break;
				case Quest.eQuestRewardType.RAFFLE_TICKET:
					// A ticket of the round now open (its grade is the draw's result, none here).
					ulong ulTicketId = 1;
					foreach (RaffleTicket t in account.RaffleTickets)
						if (t.raffle_ticket_id >= ulTicketId) ulTicketId = t.raffle_ticket_id + 1;
					RaffleTicket ticket = new RaffleTicket { raffle_ticket_id = ulTicketId, round = m_State.RaffleRound, status = RaffleTicket.eRaffleTicketStatus.ISSUED };
					account.RaffleTickets.Add(ticket);
					reward.raffle_ticket = ticket;
					break;
			}

			quest.status = Quest.eQuestStatus.COMPLETED;
			foreach (Achievement achievement in account.Achievements)
				if (achievement.achievement_type == Achievement.eAchievementType.COMPLETE_A_QUEST)
					achievement.quantity++;

			ack.result = ARCACLIENT_FINISH_QUEST_ACK_PACKET.eResultCode.OK;
			ack.reward = reward;
			ack.account_grade = account.AccountGrade;
			ack.crystals = account.Crystals;
			ack.updated_quests.Add(quest);
			return ack;
		}
	}
}
