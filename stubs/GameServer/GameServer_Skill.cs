// Stand-in game server: learning and levelling up skills (LEARN_SKILL), checked against the skill table.
using System.Collections.Generic;
using System.IO;
using arca;
using eLearn = arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode;

namespace StandInServer
{
	public partial class GameServerState
	{
		// Every skill step: its links and what learning it takes (grade, crystals or training books).
		public List<SkillInfo> SkillTable { get; set; }

		// The account's row for a skill: a learned one shows the price of the next step, as the skill book shows it.
		public SkillInfo SkillRow(uint uiSkillID, bool bLearned)
		{
			SkillInfo step = SkillTable.Find(s => s.skill_id == uiSkillID);
			SkillInfo price = bLearned ? SkillTable.Find(s => s.skill_id == step.next_skill_id) : step;
			SkillInfo row = new SkillInfo();
			row.skill_id = step.skill_id;
			row.is_learned = bLearned;
			row.prev_skill_id = step.prev_skill_id;
			row.next_skill_id = step.next_skill_id;
			if (price != null)
			{
				row.account_grade = price.account_grade;
				row.crystal = price.crystal;
				row.training_book = price.training_book;
			}
			return row;
		}
	}

	public partial class GameServerConnection
	{
		public const uint TRAINING_BOOK_NAME_ID = 20000;

		private ARCACLIENT_LEARN_SKILL_ACK_PACKET LearnSkill(Stream body)
		{
			ARCACLIENT_LEARN_SKILL_REQ_PACKET req = Read<ARCACLIENT_LEARN_SKILL_REQ_PACKET>(body);
			GameAccount account = m_Account;
			ARCACLIENT_LEARN_SKILL_ACK_PACKET ack = new ARCACLIENT_LEARN_SKILL_ACK_PACKET();

			SkillInfo step = m_State.SkillTable.Find(s => s.skill_id == req.skill_id);
			// The account's row of the skill's group: the skill itself, or the step before it.
			int nRow = account.Skills.FindIndex(s => s.skill_id == req.skill_id || s.next_skill_id == req.skill_id);
			ItemInfo book = account.Inventory.supply_list.Find(i => i.name_id == TRAINING_BOOK_NAME_ID);
			bool bCrystal = req.currency_type == ARCACLIENT_LEARN_SKILL_REQ_PACKET.eCurrencyType.CRYSTAL;

			if (step == null || nRow < 0)
				ack.result = eLearn.INVALID_SKILLID;
			else if (account.Skills[nRow].skill_id == req.skill_id && account.Skills[nRow].is_learned)
				ack.result = eLearn.ALREADY_LEARNED;
			else if (account.Skills[nRow].skill_id != req.skill_id && !account.Skills[nRow].is_learned)
				ack.result = eLearn.NEED_PREV_SKILL;
			else if (account.AccountGrade.grade < step.account_grade)
				ack.result = eLearn.NOT_ENOUGH_ACCOUNT_GRADE;
			else if (bCrystal ? account.Crystals < step.crystal : book == null || book.amount < step.training_book)
				ack.result = eLearn.NOT_ENOUGH_MONEY;
			else
			{
				ack.result = eLearn.SUCCESS;
				if (bCrystal)
				{
					account.Crystals -= step.crystal;
					ack.crystals = account.Crystals;
				}
				else
				{
					book.amount -= step.training_book;
					ack.used_item = book;
				}
				account.Skills[nRow] = m_State.SkillRow(req.skill_id, true);
				ack.skill_info = account.Skills[nRow];
			}
			return ack;
		}
	}
}
