// Stand-in game server: boss stages — the list, entering (mana, grade, weapon, skills, inventory; a guest
// spends one of its chances instead of mana) and finishing, where the reward the client claims is held
// to what the entered stage can give.
using System;
using System.Collections.Generic;
using System.IO;
using arca;
using eEnter = arca.ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode;

namespace StandInServer
{
	// One entry of seed.json "boss_stages": the list entry, the grade it needs and the stage an entry
	// opens (map and zones; each monster with the item it may carry).
	public class BossStage
	{
		public BossStageInfo Info { get; set; }
		public uint RequiredGrade { get; set; }
		public InstanceBossStage Stage { get; set; }
		public List<BossStageMonster> Monsters { get; set; } = new List<BossStageMonster>();
	}

	public class BossStageMonster
	{
		public InstanceBossStageMonster Monster { get; set; }
		public ItemInfo Loot { get; set; }
	}

	// A stage entered and not yet finished; the loot ids are the ones the client got for the carried items.
	public class BossStageEntry
	{
		public GameAccount Account;
		public ulong CharacterId;
		public BossStage Stage;
		public Dictionary<ulong, ItemInfo> Loot = new Dictionary<ulong, ItemInfo>();
	}

	public partial class GameServerState
	{
		public const uint GHOST_ENTER_CHANCES = 3;

		public List<BossStage> BossStages { get; set; } = new List<BossStage>();

		public Dictionary<ulong, BossStageEntry> BossStageEntries = new Dictionary<ulong, BossStageEntry>();
		private ulong m_ulLastBossStageEntry = 0;
		// user_id -> chances a guest has used.
		private Dictionary<string, uint> m_dictGhostChancesUsed = new Dictionary<string, uint>();

		public uint GhostChances(GameAccount account)
		{
			uint nUsed;
			m_dictGhostChancesUsed.TryGetValue(account.AccountInfo.user_id, out nUsed);
			return GHOST_ENTER_CHANCES - nUsed;
		}

		public void UseGhostChance(GameAccount account)
		{
			m_dictGhostChancesUsed[account.AccountInfo.user_id] = GHOST_ENTER_CHANCES - GhostChances(account) + 1;
		}

		// A running boss-stage event for the stage's level may set another price.
		public ulong BossStageMana(BossStage stage)
		{
			long lNow = UnixNow();
			foreach (GameEvent e in Events)
			{
				if (e.BossStage == null || lNow < StartTime + e.StartsIn || lNow >= StartTime + e.StartsIn + e.Lasts
					|| e.BossStage.stage_mode.ToString() != stage.Info.boss_stage_level.ToString())
					continue;
				BossStageEvent.ExtendData data = e.BossStage.extend_data_list.Find(d => d.boss_stage_id == stage.Info.boss_stage_id);
				if (data != null)
					return data.event_mana;
			}
			return stage.Info.required_mana_point;
		}

		// The stage as this entry sends it: a new instance id, and an item id for each carried item.
		public InstanceBossStage EnterBossStage(GameAccount account, ulong ulCharacterId, BossStage stage, PASerializer serializer)
		{
			BossStageEntry entry = new BossStageEntry { Account = account, CharacterId = ulCharacterId, Stage = stage };
			InstanceBossStage sent = (InstanceBossStage)serializer.DeepClone(stage.Stage);
			sent.instance_boss_stage_id = ++m_ulLastBossStageEntry;
			ulong ulLootId = NewItemId(account);
			foreach (BossStageMonster m in stage.Monsters)
			{
				InstanceBossStageMonster monster = (InstanceBossStageMonster)serializer.DeepClone(m.Monster);
				if (m.Loot != null)
				{
					monster.item_in_loot = new ItemInLoot { item_id = ulLootId, item_name_id = m.Loot.name_id, item_amount = m.Loot.amount };
					entry.Loot[ulLootId++] = m.Loot;
				}
				sent.monster.Add(monster);
			}
			BossStageEntries[sent.instance_boss_stage_id] = entry;
			return sent;
		}
	}

	public partial class GameServerConnection
	{
		private bool IsGhost()
		{
			return m_Account.Characters.Count == 0;
		}

		private ARCACLIENT_BOSS_STAGE_LIST_ACK_PACKET BossStageList()
		{
			ARCACLIENT_BOSS_STAGE_LIST_ACK_PACKET ack = new ARCACLIENT_BOSS_STAGE_LIST_ACK_PACKET();
			foreach (BossStage stage in m_State.BossStages)
			{
				BossStageInfo info = (BossStageInfo)m_Serializer.DeepClone(stage.Info);
				info.is_enable = stage.Info.is_enable && m_Account.AccountGrade.grade >= stage.RequiredGrade;
				ack.boss_stage_list.Add(info);
			}
			if (IsGhost())
				ack.ghost_enter_chances = m_State.GhostChances(m_Account);
			return ack;
		}

		// The checks both kinds of entry make; the codes are the same in both answers.
		private eEnter CheckBossStageEntry(BossStage stage, ulong ulWeapon, params uint[] skills)
		{
			if (stage == null || !stage.Info.is_enable)
				return eEnter.INVALID_STAGE_ID;
			if (m_Account.AccountGrade.grade < stage.RequiredGrade)
				return eEnter.NOT_ENOUGH_GRADE;
			// 0 is the bare hand of an account without weapons.
			if (ulWeapon != 0 && m_Account.Inventory.equipment_list.Find(i => i.item_id == ulWeapon) == null)
				return eEnter.INVALID_ITEM_ID;
			foreach (uint skill in skills)
				if (skill != 0 && m_Account.Skills.Find(s => s.skill_id == skill && s.is_learned) == null)
					return eEnter.INVALID_SKILL_ID;
			if (m_Account.Inventory.equipment_list.Count >= m_State.GameConfig.max_inventory_size)
				return eEnter.INVENTORY_FULL;
			return eEnter.SUCCESS;
		}

		// The character's mana pays for the stage; the answer carries the hunting state after it.
		private ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET EnterBossStage(Stream body)
		{
			ARCACLIENT_ENTER_BOSS_STAGE_REQ_PACKET req = Read<ARCACLIENT_ENTER_BOSS_STAGE_REQ_PACKET>(body);
			ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET ack = new ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET();
			ack.arca_character_id = req.arca_character_id;
			BossStage stage = m_State.BossStages.Find(s => s.Info.boss_stage_id == req.boss_stage_id);
			ack.result = CheckBossStageEntry(stage, req.equip_weapon, req.skill_id_1, req.skill_id_2, req.skill_id_3);

			ARCACLIENT_HUNTING_INFO_ACK_PACKET hunting = HuntingInfoAck();
			HuntingInfo info = m_Account.HuntingInfo.Find(h => h.arca_character_id == req.arca_character_id);
			if (ack.result == eEnter.SUCCESS && (IsGhost() || info == null))
				ack.result = eEnter.FAIL;
			else if (ack.result == eEnter.SUCCESS && info.mana_point < m_State.BossStageMana(stage))
				ack.result = eEnter.NOT_ENOUGH_MANA;

			if (ack.result == eEnter.SUCCESS)
			{
				info.mana_point -= (uint)m_State.BossStageMana(stage);
				ack.stage = m_State.EnterBossStage(m_Account, req.arca_character_id, stage, m_Serializer);
			}
			ack.server_time = hunting.server_time;
			ack.hunting_info_list.AddRange(hunting.hunting_info_list);
			ack.tam = m_Account.Tam;
			return ack;
		}

		// A guest has no mana; each entry takes one of its chances.
		private ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET GhostEnterBossStage(Stream body)
		{
			ARCACLIENT_GHOST_ENTER_BOSS_STAGE_REQ_PACKET req = Read<ARCACLIENT_GHOST_ENTER_BOSS_STAGE_REQ_PACKET>(body);
			ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET ack = new ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET();
			BossStage stage = m_State.BossStages.Find(s => s.Info.boss_stage_id == req.boss_stage_id);
			ack.result = (ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode)CheckBossStageEntry(stage, req.equip_weapon,
				req.skill_id_1, req.skill_id_2, req.skill_id_3);
			if (ack.result == ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.SUCCESS && !IsGhost())
				ack.result = ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.FAIL;
			else if (ack.result == ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.SUCCESS && m_State.GhostChances(m_Account) == 0)
				ack.result = ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.NOT_ENOUGH_CHANCE;

			if (ack.result == ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.SUCCESS)
			{
				m_State.UseGhostChance(m_Account);
				ack.stage = m_State.EnterBossStage(m_Account, 0, stage, m_Serializer);
			}
			return ack;
		}

		// The claim counts only up to what the stage's monsters carry (a guest gets no hunting points), the
		// bonus only as the stage's own, and items only those the stage gave out; the entry then closes.
		// null when the instance is not an open entry of this account and character.
		private BossStageReward FinishBossStage(ulong ulInstanceId, ulong ulCharacterId, RequestBossStageReward claim)
		{
			BossStageEntry entry;
			if (!m_State.BossStageEntries.TryGetValue(ulInstanceId, out entry) || entry.Account != m_Account || entry.CharacterId != ulCharacterId)
				return null;
			m_State.BossStageEntries.Remove(ulInstanceId);
			if (claim == null)
				claim = new RequestBossStageReward();

			ulong ulHunting = 0, ulExp = 0, ulCrystal = 0;
			foreach (BossStageMonster m in entry.Stage.Monsters)
			{
				// Each of the count monsters carries an equal share, as the client splits it.
				ulHunting += m.Monster.hunting_point / m.Monster.count * m.Monster.count;
				ulExp += m.Monster.account_exp / m.Monster.count * m.Monster.count;
				ulCrystal += m.Monster.crystal / m.Monster.count * m.Monster.count;
			}
			BossStageReward reward = new BossStageReward();
			reward.hunting_point = IsGhost() ? 0 : Math.Min(claim.hunting_point, ulHunting);
			reward.account_exp = Math.Min(claim.account_exp, ulExp);
			reward.crystal = Math.Min(claim.crystal, ulCrystal);
			reward.bonus_crystal = claim.bonus_crystal == entry.Stage.Stage.bonus_crystal ? claim.bonus_crystal : 0;

			HuntingInfo info = m_Account.HuntingInfo.Find(h => h.arca_character_id == ulCharacterId);
			if (info != null)
				info.hunting_point += reward.hunting_point;
			m_State.AddAccountExp(m_Account, reward.account_exp);
			m_Account.Crystals += reward.crystal + reward.bonus_crystal;
			foreach (ItemID id in claim.drop_item_list)
			{
				ItemInfo loot;
				if (!entry.Loot.TryGetValue(id.item_id, out loot))
					continue;
				entry.Loot.Remove(id.item_id);
				reward.item.Add(GiveItem(loot));
			}
			return reward;
		}

		// A weapon becomes a new item; anything else is added to the account's stack of its kind. The
		// client adds the returned amount to its own stack.
		private ItemInfo GiveItem(ItemInfo loot)
		{
			ItemInfo given = (ItemInfo)m_Serializer.DeepClone(loot);
			if (loot.inventory_type == ItemInfo.eInventoryType.ITEM)
			{
				given.item_id = GameServerState.NewItemId(m_Account);
				m_Account.Inventory.equipment_list.Add((ItemInfo)m_Serializer.DeepClone(given));
				return given;
			}
			ItemInfo stack = m_Account.Inventory.supply_list.Find(i => i.name_id == loot.name_id);
			if (stack == null)
			{
				stack = (ItemInfo)m_Serializer.DeepClone(loot);
				stack.item_id = GameServerState.NewItemId(m_Account);
				stack.amount = 0;
				m_Account.Inventory.supply_list.Add(stack);
			}
			stack.amount += loot.amount;
			given.item_id = stack.item_id;
			return given;
		}

		// The message names no result codes: 0 is taken, 1 refuses an unknown instance.
		private ARCACLIENT_FINISH_BOSS_STAGE_ACK_PACKET FinishBossStage(Stream body)
		{
			ARCACLIENT_FINISH_BOSS_STAGE_REQ_PACKET req = Read<ARCACLIENT_FINISH_BOSS_STAGE_REQ_PACKET>(body);
			ARCACLIENT_FINISH_BOSS_STAGE_ACK_PACKET ack = new ARCACLIENT_FINISH_BOSS_STAGE_ACK_PACKET();
			ack.reward = FinishBossStage(req.instance_boss_stage_id, req.arca_character_id, req.request_reward);
			ack.result = (ARCACLIENT_FINISH_BOSS_STAGE_ACK_PACKET.eResultCode)(ack.reward == null ? 1 : 0);
			if (ack.reward == null)
				ack.reward = new BossStageReward();
			ack.account_grade = m_Account.AccountGrade;
			ack.crystals = m_Account.Crystals;
			return ack;
		}

		private ARCACLIENT_GHOST_FINISH_BOSS_STAGE_ACK_PACKET GhostFinishBossStage(Stream body)
		{
			ARCACLIENT_GHOST_FINISH_BOSS_STAGE_REQ_PACKET req = Read<ARCACLIENT_GHOST_FINISH_BOSS_STAGE_REQ_PACKET>(body);
			ARCACLIENT_GHOST_FINISH_BOSS_STAGE_ACK_PACKET ack = new ARCACLIENT_GHOST_FINISH_BOSS_STAGE_ACK_PACKET();
			ack.reward = FinishBossStage(req.instance_boss_stage_id, 0, req.request_reward);
			ack.result = (ARCACLIENT_GHOST_FINISH_BOSS_STAGE_ACK_PACKET.eResultCode)(ack.reward == null ? 1 : 0);
			if (ack.reward == null)
				ack.reward = new BossStageReward();
			ack.account_grade = m_Account.AccountGrade;
			ack.crystals = m_Account.Crystals;
			return ack;
		}
	}
}
