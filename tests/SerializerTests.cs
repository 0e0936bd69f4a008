/*
 * Checks that a message written by the packet serializer reads back with the same values. Nested
 * lists, nested item records and enum fields are included. So are the optional fields whose
 * Specified flags tell whether a value was sent.
 */
using System.IO;
using arca;
using Xunit;

public class SerializerTests
{
	// As PANetwork_2_Crypto.Assemble writes a message and PAPacketAssemble.Disassemble reads it.
	private static object RoundTrip(object message)
	{
		MemoryStream memoryStream = new MemoryStream();
		// A fresh serializer on each side means nothing can carry over from the write to the read.
		new PASerializer().Serialize(memoryStream, message);
		// Rewound to the start; otherwise the read would begin at the end of what was just
		// written.
		memoryStream.Position = 0L;
		return new PASerializer().Deserialize(memoryStream, null, message.GetType());
	}

	[Fact]
	public void RequestAndAckComeBackEqual()
	{
		ARCACLIENT_SHOP_ENCHANT_ITEM_REQ_PACKET req = new ARCACLIENT_SHOP_ENCHANT_ITEM_REQ_PACKET();
		req.transaction_id = 101;
		req.target_item_id = 1234567890123UL;
		req.material_items.Add(new MaterialItem { item_id = 7, item_amount = 3 });
		ARCACLIENT_SHOP_ENCHANT_ITEM_REQ_PACKET reqBack = (ARCACLIENT_SHOP_ENCHANT_ITEM_REQ_PACKET)RoundTrip(req);
		Assert.Equal(101u, reqBack.transaction_id);
		Assert.Equal(1234567890123UL, reqBack.target_item_id);
		Assert.Single(reqBack.material_items);
		Assert.Equal(7UL, reqBack.material_items[0].item_id);
		Assert.Equal(3UL, reqBack.material_items[0].item_amount);

		ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET ack = new ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET();
		ack.result = ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET.eResultCode.NO_MATERIAL;
		ack.target_item_info = new ItemInfo { item_id = 1234567890123UL, name_id = 10000, enchantment_level = 2, inventory_type = ItemInfo.eInventoryType.WEAPON };
		ack.use_item_info_list.Add(new ItemInfo { item_id = 7, amount = 3 });
		ack.update_info_list.Add(new ItemUpdateInfo { type = ItemUpdateInfo.eItemInfoType.INFO_SKILL, change_amount = 42 });
		ack.crystals = 500;
		ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET ackBack = (ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET)RoundTrip(ack);
		// NO_MATERIAL was sent but RESULT_FAIL_NO_MATERIAL is expected, so the two names must
		// share one underlying value; WEAPON and EquipItem, and INFO_SKILL and SKILL_CODE, below
		// likewise.
		Assert.Equal(ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET.eResultCode.RESULT_FAIL_NO_MATERIAL, ackBack.result);
		Assert.Equal(1234567890123UL, ackBack.target_item_info.item_id);
		Assert.Equal(10000u, ackBack.target_item_info.name_id);
		Assert.Equal(2u, ackBack.target_item_info.enchantment_level);
		Assert.Equal(ItemInfo.eInventoryType.EquipItem, ackBack.target_item_info.inventory_type);
		// is_lock was never set, so it must come back marked as not sent, as cost does below.
		Assert.False(ackBack.target_item_info.is_lockSpecified);
		Assert.Equal(3UL, ackBack.use_item_info_list[0].amount);
		Assert.Equal(ItemUpdateInfo.eItemInfoType.SKILL_CODE, ackBack.update_info_list[0].type);
		Assert.Equal(42u, ackBack.update_info_list[0].change_amount);
		// Setting crystals marks it as sent, so it survives the round trip with its value.
		Assert.True(ackBack.crystalsSpecified);
		Assert.Equal(500UL, ackBack.crystals);
		Assert.False(ackBack.costSpecified);
	}
}
