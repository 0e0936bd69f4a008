// Stand-in game server: the requests that no screen of the client sends — the shop's goods, buying
// and repairing, using an item on another, completing an achievement — and the token login with an
// authentication token from AUTHN_TOKEN. Their acknowledgements carry nothing the client reads, so
// the result shows in the account's state (inventory, crystals, achievements).
using System.Collections.Generic;
using System.IO;
using System.Text;
using arca;

namespace StandInServer
{
	public partial class GameServerState
	{
		// Goods by index; each with its buying_price.
		public List<ItemInfo> ShopGoods { get; set; } = new List<ItemInfo>();
		public ulong RepairCostPerDurability { get; set; }
		public ulong AchievementRewardCrystals { get; set; }
	}

	public partial class GameServerConnection
	{
		private ARCACLIENT_SHOP_GOODS_LIST_ACK_PACKET ShopGoodsList()
		{
			ARCACLIENT_SHOP_GOODS_LIST_ACK_PACKET ack = new ARCACLIENT_SHOP_GOODS_LIST_ACK_PACKET();
			foreach (ItemInfo item in m_State.ShopGoods)
				ack.goods_list.Add(new GoodsInfo { goods_item = item });
			return ack;
		}

		// Paid in crystals; weapons come one per item, other goods join the stack of their kind.
		private ARCACLIENT_SHOP_BUYING_ITEM_ACK_PACKET BuyItem(Stream body)
		{
			ARCACLIENT_SHOP_BUYING_ITEM_REQ_PACKET req = Read<ARCACLIENT_SHOP_BUYING_ITEM_REQ_PACKET>(body);
			InventoryInfo inventory = m_Account.Inventory;
			if (req.goods_index >= m_State.ShopGoods.Count || req.buying_amount == 0)
				return new ARCACLIENT_SHOP_BUYING_ITEM_ACK_PACKET();
			ItemInfo goods = m_State.ShopGoods[(int)req.goods_index];
			bool bWeapon = goods.inventory_type == ItemInfo.eInventoryType.WEAPON;
			ulong ulCost = goods.buying_price * req.buying_amount;
			if (ulCost > m_Account.Crystals || (bWeapon && (ulong)inventory.equipment_list.Count + req.buying_amount > m_State.GameConfig.max_inventory_size))
				return new ARCACLIENT_SHOP_BUYING_ITEM_ACK_PACKET();

			m_Account.Crystals -= ulCost;
			if (bWeapon)
			{
				for (ulong n = 0; n < req.buying_amount; n++)
					inventory.equipment_list.Add(NewItem(goods, 1));
			}
			else
			{
				ItemInfo stack = inventory.supply_list.Find(i => i.name_id == goods.name_id);
				if (stack == null)
					inventory.supply_list.Add(stack = NewItem(goods, 0));
				stack.amount += req.buying_amount;
			}
			return new ARCACLIENT_SHOP_BUYING_ITEM_ACK_PACKET();
		}

		private ItemInfo NewItem(ItemInfo goods, ulong ulAmount)
		{
			ItemInfo item = (ItemInfo)m_Serializer.DeepClone(goods);
			item.buying_priceSpecified = false;
			item.item_id = GameServerState.NewItemId(m_Account);
			item.amount = ulAmount;
			return item;
		}

		// A worn weapon back to full durability, for crystals per point restored.
		private ARCACLIENT_SHOP_REPAIRING_ITEM_ACK_PACKET RepairItem(Stream body)
		{
			ARCACLIENT_SHOP_REPAIRING_ITEM_REQ_PACKET req = Read<ARCACLIENT_SHOP_REPAIRING_ITEM_REQ_PACKET>(body);
			ItemInfo item = m_Account.Inventory.equipment_list.Find(i => i.item_id == req.item_id);
			if (item != null && item.durability < item.max_durability)
			{
				ulong ulCost = (ulong)(item.max_durability - item.durability) * m_State.RepairCostPerDurability;
				if (ulCost <= m_Account.Crystals)
				{
					m_Account.Crystals -= ulCost;
					item.durability = (int)item.max_durability;
				}
			}
			return new ARCACLIENT_SHOP_REPAIRING_ITEM_ACK_PACKET();
		}

		// One of a supply item (a scroll) spent on an enchantable weapon gives it the item's enchant exp,
		// with enchant levels as at the blacksmith.
		private ARCACLIENT_ITEM_USE_TO_TARGET_ACK_PACKET ItemUse(Stream body)
		{
			ARCACLIENT_ITEM_USE_TO_TARGET_REQ_PACKET req = Read<ARCACLIENT_ITEM_USE_TO_TARGET_REQ_PACKET>(body);
			ItemInfo item = m_Account.Inventory.supply_list.Find(i => i.item_id == req.item_id);
			ItemInfo target = m_Account.Inventory.equipment_list.Find(i => i.item_id == req.target_item_id);
			if (item != null && item.amount > 0 && item.enchant_item_exp > 0 && target != null && target.is_enchantable && target.name_id != 0)
			{
				item.amount--;
				if (item.amount == 0)
					m_Account.Inventory.supply_list.Remove(item);
				target.item_exp += item.enchant_item_exp;
				while (target.enchantment_level < MAX_ENCHANT_LEVEL
					&& target.item_exp >= target.item_level * 100UL * ((1UL << (int)(target.enchantment_level + 1)) - 1))
					target.enchantment_level++;
			}
			return new ARCACLIENT_ITEM_USE_TO_TARGET_ACK_PACKET();
		}

		// An achievement whose quantity has reached its requirement rises a criteria level (the next one
		// asks twice as much) and pays its crystals.
		private ARCACLIENT_ACHIEVEMENT_COMPLETE_ACK_PACKET AchievementComplete(Stream body)
		{
			ARCACLIENT_ACHIEVEMENT_COMPLETE_REQ_PACKET req = Read<ARCACLIENT_ACHIEVEMENT_COMPLETE_REQ_PACKET>(body);
			Achievement achievement = m_Account.Achievements.Find(a => a.achievement_id == req.achievement_id);
			if (achievement != null && achievement.quantity >= achievement.requirement_quantity
				&& achievement.criteria_level < achievement.max_criteria_level)
			{
				achievement.criteria_level++;
				achievement.requirement_quantity *= 2;
				m_Account.Crystals += m_State.AchievementRewardCrystals;
			}
			return new ARCACLIENT_ACHIEVEMENT_COMPLETE_ACK_PACKET();
		}

		// login_token: an authentication token from AUTHN_TOKEN; qqid: the account id that came with it.
		private ARCACLIENT_LOGIN_ACK_PACKET TokenLogin(ARCACLIENT_LOGIN_TOKEN_REQ_PACKET req)
		{
			ARCACLIENT_LOGIN_ACK_PACKET ack = new ARCACLIENT_LOGIN_ACK_PACKET();
			ack.transaction_id = req.transaction_id;
			ack.arca_protocol_version = PROTOCOL_VERSION;
			GameAccount account = m_State.AuthnTokenAccount(Encoding.UTF8.GetString(req.login_token));
			if (account == null || m_State.GameAccountId(account) != req.qqid)
				ack.result = ARCACLIENT_LOGIN_ACK_PACKET.eResult.ID_PWD_INCORRECT;
			else if (account.AccountInfo.status == "restricted" || account.AccountInfo.status == "dormant")
				ack.result = ARCACLIENT_LOGIN_ACK_PACKET.eResult.RESTRICTED_ACCOUNT;
			else
			{
				ack.result = ARCACLIENT_LOGIN_ACK_PACKET.eResult.SUCCESS;
				ack.account_info = m_State.OpenSession(account, m_Serializer);
				m_Account = account;
				LoggedOn();
			}
			return ack;
		}
	}
}
