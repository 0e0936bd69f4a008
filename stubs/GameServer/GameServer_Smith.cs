// Stand-in game server: the blacksmith (ITEM_LOCK, SHOP_ENCHANT_ITEM, SHOP_SELLING_ITEM) on the account's inventory.
using System;
using System.IO;
using arca;
using eEnchant = arca.ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET.eResultCode;
using eLock = arca.ARCACLIENT_ITEM_LOCK_ACK_PACKET.eLockResult;

namespace StandInServer
{
	public partial class GameServerConnection
	{
		private const uint MAX_ENCHANT_LEVEL = 10;

		private ItemInfo FindItem(ulong ulItemID)
		{
			return m_Account.Inventory.equipment_list.Find(i => i.item_id == ulItemID)
				?? m_Account.Inventory.supply_list.Find(i => i.item_id == ulItemID);
		}

		// The base weapon (name_id 0) and the equipped weapon can't be sold or spent; nor can a locked item.
		private bool IsKept(ItemInfo item)
		{
			return item.name_id == 0 || item.is_lock || (m_Account.UserSetting != null && item.item_id == m_Account.UserSetting.equip_weapon);
		}

		private ARCACLIENT_ITEM_LOCK_ACK_PACKET ItemLock(Stream body)
		{
			ARCACLIENT_ITEM_LOCK_REQ_PACKET req = Read<ARCACLIENT_ITEM_LOCK_REQ_PACKET>(body);
			ARCACLIENT_ITEM_LOCK_ACK_PACKET ack = new ARCACLIENT_ITEM_LOCK_ACK_PACKET();
			ItemInfo item = m_Account.Inventory.equipment_list.Find(i => i.item_id == req.item_id);
			if (item == null)
				ack.result = eLock.RESULT_FAIL_ITEM_NOT_FOUND;
			else if (item.name_id == 0)
				ack.result = eLock.RESULT_FAIL;
			else
			{
				item.is_lock = req.is_lock;
				ack.target_item_info = item;
			}
			return ack;
		}

		// Materials give their enchant exp and cost their enchant cost, each times the amount spent. The target's
		// enchant level follows its exp: step n takes item_level * 100 * 2^(n-1), as the client's gauge shows it.
		private ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET Enchant(Stream body)
		{
			ARCACLIENT_SHOP_ENCHANT_ITEM_REQ_PACKET req = Read<ARCACLIENT_SHOP_ENCHANT_ITEM_REQ_PACKET>(body);
			ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET ack = new ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET();
			ItemInfo target = m_Account.Inventory.equipment_list.Find(i => i.item_id == req.target_item_id);
			ulong ulCost = 0, ulExp = 0;
			bool bMaterialsOk = req.material_items.Count > 0;
			foreach (MaterialItem mat in req.material_items)
			{
				ItemInfo item = FindItem(mat.item_id);
				if (item == null || item == target || IsKept(item) || mat.item_amount == 0 || mat.item_amount > item.amount)
					bMaterialsOk = false;
				else
				{
					ulCost += item.enchant_cost * mat.item_amount;
					ulExp += item.enchant_item_exp * mat.item_amount;
				}
			}

			if (target == null)
				ack.result = eEnchant.NOT_FOUND_ENC_ITEM;
			else if (!target.is_enchantable || target.name_id == 0)
				ack.result = eEnchant.FAIL;
			else if (!bMaterialsOk)
				ack.result = eEnchant.NO_MATERIAL;
			else if (m_Account.Crystals < ulCost)
				ack.result = eEnchant.NOT_ENOUGH_MONEY;
			else
			{
				ack.result = eEnchant.SUCCESS;
				foreach (MaterialItem mat in req.material_items)
				{
					ItemInfo item = FindItem(mat.item_id);
					item.amount -= mat.item_amount;
					// A spent weapon goes with amount 0, which tells the client to drop it.
					if (item.amount == 0 && m_Account.Inventory.equipment_list.Remove(item) == false)
						m_Account.Inventory.supply_list.Remove(item);
					ack.use_item_info_list.Add(item);
				}
				m_Account.Crystals -= ulCost;
				target.item_exp += ulExp;
				while (target.enchantment_level < MAX_ENCHANT_LEVEL
					&& target.item_exp >= target.item_level * 100UL * ((1UL << (int)(target.enchantment_level + 1)) - 1))
					target.enchantment_level++;
				ack.target_item_info = target;
				ack.cost = ulCost;
				ack.crystals = m_Account.Crystals;
			}
			return ack;
		}

		private ARCACLIENT_SHOP_SELLING_ITEM_ACK_PACKET SellItem(Stream body)
		{
			ARCACLIENT_SHOP_SELLING_ITEM_REQ_PACKET req = Read<ARCACLIENT_SHOP_SELLING_ITEM_REQ_PACKET>(body);
			ARCACLIENT_SHOP_SELLING_ITEM_ACK_PACKET ack = new ARCACLIENT_SHOP_SELLING_ITEM_ACK_PACKET();
			ItemInfo item = FindItem(req.item_id);
			if (item == null || IsKept(item) || req.amount == 0 || req.amount > item.amount)
				ack.result = eShopTradeResult.TRADE_FAIL;
			else
			{
				item.amount -= req.amount;
				if (item.amount == 0 && m_Account.Inventory.equipment_list.Remove(item) == false)
					m_Account.Inventory.supply_list.Remove(item);
				m_Account.Crystals += item.selling_price * req.amount;
			}
			ack.crystals = m_Account.Crystals;
			return ack;
		}
	}
}
