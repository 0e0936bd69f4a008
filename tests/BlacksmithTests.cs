using arca;
using StandInServer;
using Xunit;

// Blacksmith jobs (the new blacksmith and the shared inventory): browse, sort, equip, lock, enchant, sell.
// hunter1's inventory: scrolls (item 4, x5), blessed scrolls (8, x2), base Training Sword (1), Iron Swords
// (2 equipped, 6, 7 locked), Flame Blade (3).
public class BlacksmithTests
{
	/// <summary>
	/// The 5,000 start is the base for the crystal sums below: 4,980 after a 20-crystal enchant,
	/// 5,350 after a 350-crystal sale.
	/// </summary>
	static GameRun Enter()
	{
		GameRun run = SkillTests.Enter("Button_Menu_NewBlacksmith", LMHSceneGame.eGameMode.NewBlacksmith);
		Assert.Contains("[Label_CrystalCount] 5,000", run.Player.Screen());
		return run;
	}

	/// <summary>
	/// Equipment is searched before supplies. The result is null once neither list has the item,
	/// which is how the tests see that a sold item or a fully spent stack is gone.
	/// </summary>
	static ItemInfo ServerItem(GameRun run, ulong ulItemId)
	{
		lock (run.Server.State)
		{
			InventoryInfo inventory = SkillTests.Hunter1(run).Inventory;
			return inventory.equipment_list.Find(i => i.item_id == ulItemId) ?? inventory.supply_list.Find(i => i.item_id == ulItemId);
		}
	}

	static ulong ServerCrystals(GameRun run)
	{
		lock (run.Server.State)
			return SkillTests.Hunter1(run).Crystals;
	}

	// The cell of the inventory showing an item ("Row_0/item_cell_3").
	static string Cell(ulong ulItemId)
	{
		// The cell is worked out at click time, so it follows the item after a sort or a sale.
		// Five cells per row: index 7 gives Row_1/item_cell_2. An item not in the list gives index
		// -1, so Row_0/item_cell_-1.
		int nIdx = LMHSubSceneGameUI.Instance.m_Inventory.m_InvenUI.ItemInfoList.FindIndex(i => i.item_id == ulItemId);
		return "Row_" + nIdx / 5 + "/item_cell_" + nIdx % 5;
	}

	[Fact]
	public void BrowseInventoryAndItemDetails()
	{
		using (GameRun run = Enter())
		{
			run.Do("click btn_menu_list");
			string strScreen = run.Do("click " + Cell(3));
			Assert.Contains("[m_Label_ItemInfo] Flame Blade", strScreen);
			run.Do("click Button_Back");
			strScreen = run.Do("click btn_menu_enchant");
			// Seven entries from the header's inventory. A stack counts once, so five scrolls are
			// one entry.
			Assert.Contains("(7/100)", strScreen);
			Assert.Contains("[Label_ItemName] Iron Sword [ff0000](Equipped)[-]", strScreen);
			strScreen = run.Do("click " + Cell(3));
			Assert.Contains("[Label_ItemName] Flame Blade", strScreen);
			Assert.Contains("[m_Label_ItemOption] [337FDC]Attack:[-][FCD5A3]14~20[-]", strScreen);
		}
	}

	[Fact]
	public void SortIsKeptInLocalSettings()
	{
		using (GameRun run = Enter())
		{
			// A weapon that the client's item table lacks stays in the list when sorted by property.
			PAGameDataManager.instance.GetCurrentAccount().AccountInventory.AddItem(new ItemInfo { item_id = 9, name_id = 3, amount = 1, inventory_type = ItemInfo.eInventoryType.WEAPON });
			run.Do("click btn_menu_list");
			run.Do("click btn_sorting");
			run.Do("click btn_sorting_2");
			Assert.Contains(LMHSubSceneGameUI.Instance.m_Inventory.m_InvenUI.ItemInfoList, i => i.item_id == 9);
			run.Do("click btn_sorting");
			string strScreen = run.Do("click btn_sorting_1");
			Assert.Contains("[Label_Sorting] Enchant level", strScreen);
			// Scrolls first, then the locked Iron Sword (7).
			Assert.Equal(7uL, LMHSubSceneGameUI.Instance.m_Inventory.m_InvenUI.ItemInfoList[2].item_id);

			// Saved when the program quits; a new start reads it back from localsetting.dat.
			run.Do("quit");
			// A fresh instance drops the in-memory sort. The check after Start can then pass only
			// if the sort was read back from the saved file.
			PALocalSettings.instance = new PALocalSettings();
			run.Start();
			Assert.Equal(LMHGameUI_Inventory.SortingType.Enchant, PALocalSettings.instance.InventorySortingType);
		}
	}

	[Fact]
	public void EquipWeaponButNotScroll()
	{
		using (GameRun run = Enter())
		{
			run.Do("click btn_menu_enchant");
			// Cell 4 holds the scrolls, which the equip button refuses with a toast.
			run.Do("click " + Cell(4));
			Assert.Contains("[Label_Toast] Scrolls can't be equipped.", run.Do("click Button_Equip"));
			run.Do("click " + Cell(3));
			run.Do("click Button_Equip");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Label_ItemName] Flame Blade [ff0000](Equipped)[-]"), 10f));
			lock (run.Server.State)
				Assert.Equal(3uL, SkillTests.Hunter1(run).UserSetting.equip_weapon);
			Assert.Contains("[Label_Toast] Already equipped.", run.Do("click Button_Equip"));
		}
	}

	[Fact]
	public void LockedItemIsNeitherSoldNorSpent()
	{
		using (GameRun run = Enter())
		{
			run.Do("click btn_menu_enchant");
			run.Do("click " + Cell(3));
			run.Do("click btn_lock");
			// Waits for both the server's flag and the screen label, since the lock request
			// completes on a later frame.
			Assert.True(run.Player.RunUntil(() => ServerItem(run, 3).is_lock && run.Player.Screen().Contains("[Label] Locked"), 10f));

			// Not as material for another item.
			run.Do("click " + Cell(6));
			run.Do("click Button_Enchant");
			// Item 6 is the enchant target; picking the locked Flame Blade (3) as its material is
			// refused with a toast.
			Assert.Contains("[Label_Toast] Locked items can't be used as material.", run.Do("click " + Cell(3)));
			run.Do("click Button_Back");
			run.Do("click Button_Back");

			// Not for sale.
			run.Do("click btn_menu_sell");
			Assert.Contains("[Label_Toast] Locked items can't be sold.", run.Do("click " + Cell(3)));
			Assert.Empty(LMHSubSceneGameUI.Instance.m_NewBlacksmith.m_SmithUI_Sell.MatItemInfoList);

			// Unlocked again.
			run.Do("click Button_Cancel");
			run.Do("click btn_menu_enchant");
			run.Do("click " + Cell(3));
			run.Do("click btn_lock");
			Assert.True(run.Player.RunUntil(() => !ServerItem(run, 3).is_lock, 10f));
		}
	}

	[Fact]
	public void EnchantWithScrolls()
	{
		using (GameRun run = Enter())
		{
			run.Do("click btn_menu_enchant");
			run.Do("click " + Cell(6));
			run.Do("click Button_Enchant");
			Assert.Contains("[Label_Toast] Select materials first.", run.Do("click Button_Enchant"));
			run.Do("click " + Cell(4));
			// A second click on the same cell adds a second scroll. Two scrolls give +200 exp and
			// cost 20 crystals, and the stack drops from 5 to 3.
			string strScreen = run.Do("click " + Cell(4));
			Assert.Contains("[Label_RequiredCrystal] 20 / 5,000", strScreen);
			Assert.Contains("(+200)", strScreen);
			run.Do("click Button_Enchant");
			run.Do("click Button_Confirm_Ok");
			// 200 exp passes step 1 (100) of a level 1 item: +1.
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Label_Description] [ffc018]+1[-] Iron Sword"), 10f), run.Player.Screen());
			ItemInfo sword = ServerItem(run, 6);
			Assert.Equal(1u, sword.enchantment_level);
			Assert.Equal(200uL, sword.item_exp);
			Assert.Equal(3uL, ServerItem(run, 4).amount);
			// 5,000 - 20 = 4,980.
			Assert.Equal(4980uL, ServerCrystals(run));
			run.Do("click black_bg");
			Assert.Contains("[Label_CrystalCount] 4,980", run.Player.Screen());
			Assert.DoesNotContain("[Label_RequiredCrystal]", run.Player.Screen());
		}
	}

	// The server checks the price against its own crystal count.
	[Fact]
	public void EnchantRefusedWithoutCrystals()
	{
		using (GameRun run = Enter())
		{
			lock (run.Server.State)
				SkillTests.Hunter1(run).Crystals = 30;
			run.Do("click btn_menu_enchant");
			run.Do("click " + Cell(3));
			run.Do("click Button_Enchant");
			run.Do("click " + Cell(8));
			run.Do("click Button_Enchant");
			run.Do("click Button_Confirm_Ok");
			Assert.True(run.RunToMessage("Not enough crystals. (2)"), run.Player.Screen());
			// A plain box after the start-up notice's two-button box: one OK button.
			Assert.Contains("[Button_MessageBox_1] OK", run.Player.Screen());
			Assert.DoesNotContain("[Button_MessageBox_2]", run.Player.Screen());
			// Nothing is spent on a refusal: both blessed scrolls remain and the Flame Blade stays
			// at level 0.
			Assert.Equal(2uL, ServerItem(run, 8).amount);
			Assert.Equal(0u, ServerItem(run, 3).enchantment_level);
		}
	}

	// The old blacksmith: enchant with materials through the confirm popup, sell one item at a time; it
	// leaves the locked check to the server.
	[Fact]
	public void OldBlacksmithEnchantsAndSells()
	{
		using (GameRun run = SkillTests.Enter("Button_Menu_Blacksmith", LMHSceneGame.eGameMode.Blacksmith))
		{
			run.Do("click " + Cell(3));
			run.Do("click Button_Enchant");
			Assert.Contains("[Label_Toast] Select materials first.", run.Do("click Button_Enchant_Ok"));
			// Five clicks take the whole stack of five scrolls, so item 4 is gone from the server
			// afterwards.
			for (int i = 0; i < 5; i++)
				run.Do("click " + Cell(4));
			run.Do("click Button_Enchant_Ok");
			Assert.Contains("[m_Label_Crystal] 50 / 5,000", run.Player.Screen());
			run.Do("click Button_Enc_Popup_Ok");
			// 500 exp passes step 1 (500) of a level 5 item.
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[m_Label_Description] [ffc018]+1[-] Flame Blade"), 10f), run.Player.Screen());
			Assert.Equal(1u, ServerItem(run, 3).enchantment_level);
			Assert.Null(ServerItem(run, 4));
			run.Do("click black_bg");
			// 5,000 - 50 = 4,950.
			Assert.Contains("[Label_CrystalCount] 4,950", run.Player.Screen());

			run.Do("click " + Cell(6));
			Assert.Contains("[m_Label_Crystal] +100", run.Do("click Button_Sell"));
			run.Do("click Button_Sell_Ok");
			// The sale of item 6 adds 100: 4,950 + 100 = 5,050.
			Assert.True(run.Player.RunUntil(() => ServerItem(run, 6) == null && run.Player.Screen().Contains("[Label_CrystalCount] 5,050"), 10f));

			// Item 7 is the locked Iron Sword. This blacksmith sends the sale anyway, the server
			// refuses it, and the item stays.
			run.Do("click " + Cell(7));
			run.Do("click Button_Sell");
			run.Do("click Button_Sell_Ok");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Label_Log] Trade failed. (1)"), 10f), run.Player.Screen());
			Assert.NotNull(ServerItem(run, 7));
		}
	}

	[Fact]
	public void SellTwoItems()
	{
		using (GameRun run = Enter())
		{
			run.Do("click btn_menu_sell");
			// Cell 1 is the base Training Sword, which this screen refuses before any server call.
			Assert.Contains("[Label_Toast] The base weapon can't be sold or enchanted.", run.Do("click " + Cell(1)));
			run.Do("click " + Cell(8));
			string strScreen = run.Do("click " + Cell(3));
			// The 350 is the combined value of one blessed scroll and the Flame Blade.
			Assert.Contains("[Label_AcquiredCrystal] 350", strScreen);
			run.Do("click Button_Sell");
			run.Do("click Button_Confirm_Ok");
			Assert.True(run.RunToMessage("Items sold."), run.Player.Screen());
			// 5,000 + 350 = 5,350. Only one of the two blessed scrolls was picked, so one remains.
			Assert.Equal(5350uL, ServerCrystals(run));
			Assert.Null(ServerItem(run, 3));
			Assert.Equal(1uL, ServerItem(run, 8).amount);
			run.Do("click Button_MessageBox_1");
			Assert.Contains("[Label_CrystalCount] 5,350", run.Player.Screen());
			// Seven entries less the sold Flame Blade gives six. The blessed scroll stack still
			// counts as one entry.
			Assert.Contains("(6/100)", run.Player.Screen());
		}
	}
}
