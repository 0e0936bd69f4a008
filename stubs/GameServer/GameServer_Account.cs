// Stand-in game server: an account's data and the requests that load it after a login (characters,
// hunting, Tam, inventory, skills, user setting).
using System;
using System.Collections.Generic;
using arca;

namespace StandInServer
{
	public partial class GameAccount
	{
		// activation_remain_time counts from the server's start.
		public List<ArcaCharacter> Characters { get; set; } = new List<ArcaCharacter>();
		public ArcaAccountGrade AccountGrade { get; set; }
		public ulong Crystals { get; set; }
		public ulong Tam { get; set; }
		// One per character; without last_evaluation_time it counts from the server's start.
		public List<HuntingInfo> HuntingInfo { get; set; } = new List<HuntingInfo>();
		public InventoryInfo Inventory { get; set; } = new InventoryInfo();
		public List<SkillInfo> Skills { get; set; } = new List<SkillInfo>();
		public UserSetting UserSetting { get; set; }

		// Points and mana gained since the last evaluation are added; mana stops at the grade's maximum.
		public void EvaluateHunting(HuntingConfig config, long lNow)
		{
			foreach (HuntingInfo info in HuntingInfo)
			{
				long lElapsed = Math.Max(0, lNow - info.last_evaluation_time);
				info.hunting_point += (ulong)lElapsed * config.hunting_point_per_second;
				info.mana_point = (uint)Math.Min(AccountGrade.max_mana_point, info.mana_point + lElapsed * config.mana_point_per_second);
				info.last_evaluation_time = lNow;
			}
		}

		public GameAccount Copy(PASerializer serializer)
		{
			GameAccount copy = (GameAccount)MemberwiseClone();
			copy.AccountInfo = (ArcaAccount)serializer.DeepClone(AccountInfo);
			copy.DeviceTokens = new List<string>();
			copy.Characters = Characters.ConvertAll(c => (ArcaCharacter)serializer.DeepClone(c));
			copy.AccountGrade = (ArcaAccountGrade)serializer.DeepClone(AccountGrade);
			copy.HuntingInfo = HuntingInfo.ConvertAll(h => (HuntingInfo)serializer.DeepClone(h));
			copy.Inventory = (InventoryInfo)serializer.DeepClone(Inventory);
			copy.Skills = Skills.ConvertAll(s => (SkillInfo)serializer.DeepClone(s));
			copy.UserSetting = UserSetting == null ? null : (UserSetting)serializer.DeepClone(UserSetting);
			copy.Quests = Quests.ConvertAll(q => (Quest)serializer.DeepClone(q));
			copy.Achievements = Achievements.ConvertAll(a => (Achievement)serializer.DeepClone(a));
			return copy;
		}
	}

	public partial class GameServerState
	{
		public readonly long StartTime = UnixNow();
	}

	public partial class GameServerConnection
	{
		private ARCACLIENT_CHARACTER_LIST_ACK_PACKET CharacterListAck()
		{
			ARCACLIENT_CHARACTER_LIST_ACK_PACKET ack = new ARCACLIENT_CHARACTER_LIST_ACK_PACKET();
			long lRunning = GameServerState.UnixNow() - m_State.StartTime;
			foreach (ArcaCharacter character in m_Account.Characters)
			{
				ArcaCharacter sent = (ArcaCharacter)m_Serializer.DeepClone(character);
				if (sent.activation_remain_timeSpecified)
					sent.activation_remain_time = (uint)Math.Max(0, sent.activation_remain_time - lRunning);
				ack.character_list.Add(sent);
			}
			ack.account_grade = m_Account.AccountGrade;
			ack.crystals = m_Account.Crystals;
			return ack;
		}

		private ARCACLIENT_HUNTING_INFO_ACK_PACKET HuntingInfoAck()
		{
			ARCACLIENT_HUNTING_INFO_ACK_PACKET ack = new ARCACLIENT_HUNTING_INFO_ACK_PACKET();
			ack.server_time = GameServerState.UnixNow();
			foreach (HuntingInfo info in m_Account.HuntingInfo)
				if (!info.last_evaluation_timeSpecified)
					info.last_evaluation_time = m_State.StartTime;
			m_Account.EvaluateHunting(m_State.GameConfig.hunting_config, ack.server_time);
			ack.hunting_info_list.AddRange(m_Account.HuntingInfo);
			return ack;
		}

		private ARCACLIENT_TAM_INFO_ACK_PACKET TamInfoAck()
		{
			ARCACLIENT_TAM_INFO_ACK_PACKET ack = new ARCACLIENT_TAM_INFO_ACK_PACKET();
			ack.tam = m_Account.Tam;
			return ack;
		}

		private ARCACLIENT_ACCOUNT_INVENTORY_ACK_PACKET AccountInventoryAck(ARCACLIENT_ACCOUNT_INVENTORY_REQ_PACKET req)
		{
			ARCACLIENT_ACCOUNT_INVENTORY_ACK_PACKET ack = new ARCACLIENT_ACCOUNT_INVENTORY_ACK_PACKET();
			ack.transaction_id = req.transaction_id;
			ack.inventory = m_Account.Inventory;
			return ack;
		}

		private ARCACLIENT_ACCOUNT_SKILL_LIST_ACK_PACKET AccountSkillListAck()
		{
			ARCACLIENT_ACCOUNT_SKILL_LIST_ACK_PACKET ack = new ARCACLIENT_ACCOUNT_SKILL_LIST_ACK_PACKET();
			ack.skill_info.AddRange(m_Account.Skills);
			return ack;
		}

		private ARCACLIENT_USER_SETTING_ACK_PACKET UserSettingAck()
		{
			ARCACLIENT_USER_SETTING_ACK_PACKET ack = new ARCACLIENT_USER_SETTING_ACK_PACKET();
			ack.user_setting = m_Account.UserSetting;
			return ack;
		}

		private ARCACLIENT_SAVE_USER_SETTING_ACK_PACKET SaveUserSettingAck(ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET req)
		{
			m_Account.UserSetting = req.user_setting;
			return new ARCACLIENT_SAVE_USER_SETTING_ACK_PACKET();
		}
	}
}
