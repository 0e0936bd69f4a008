/*
 * Holds an account's items in two lists and answers lookups by list index, item_id or name_id.
 * Equipment items are individual entries that are added and removed whole. Supply items are stacks
 * whose amount is raised, set or lowered. Lookups by item_id search the supply list before the
 * equipment list. SetInventoryInfo replaces both lists from server data. The other update methods
 * patch single entries, and the HaveNew flags record additions until something resets them.
 */
using UnityEngine;
using System.Collections.Generic;
using arca;
using System;

public class PAGameData_Inventory
{
    public PAGameData_Account m_OwnerAccount;

    /// <summary>
    /// Set when items are added, and cleared here only by InitInventory; other code can reset them
    /// through the public setters.
    /// </summary>
    public bool HaveNewItem { get; set; }
    public bool HaveNewSupplyItem { get; set; }

    /// <summary>
    /// Refers to the same ItemInfo object held in the equipment list.
    /// </summary>
    public ItemInfo CurrentEquippedItem { get; private set; }
    private ulong m_ulCurrentEquippedItemID;

    private List<ItemInfo> m_listEquipmentItems = new List<ItemInfo>();
    private List<ItemInfo> m_listSupplyItems = new List<ItemInfo>();

    public void InitInventory()
    {
        this.HaveNewItem = false;
        this.HaveNewSupplyItem = false;
    }

    /// <summary>
    /// Requires a non-empty equipment list; an ID that is not found resolves to index 0 and so
    /// selects the first item.
    /// </summary>
    public void SetCurrentEquippedWeapon(ulong ulItemID)
    {
        m_ulCurrentEquippedItemID = ulItemID;
        int nInventoryIdx = GetInventoryIdxByItemUID(m_ulCurrentEquippedItemID);
        this.CurrentEquippedItem = m_listEquipmentItems[nInventoryIdx];
    }

    /// <summary>
    /// Replaces both lists with the server's contents, keeping references to the received ItemInfo
    /// objects; the new-item flags are left unchanged.
    /// </summary>
    public void SetInventoryInfo(InventoryInfo inventoryInfo)
    {
        m_listEquipmentItems.Clear();
        for (int i = 0; i < inventoryInfo.equipment_list.Count; ++i)
        {
            m_listEquipmentItems.Add(inventoryInfo.equipment_list[i]);
        }

        m_listSupplyItems.Clear();
        for (int idx = 0; idx < inventoryInfo.supply_list.Count; idx++)
        {
            m_listSupplyItems.Add(inventoryInfo.supply_list[idx]);
        }
    }

    /// <summary>
    /// Adds to the equipment list only.
    /// </summary>
    public void AddItem(ItemInfo newItem)
    {
        m_listEquipmentItems.Add(newItem);
        this.HaveNewItem = true;
    }


    /// <summary>
    /// Looks in the supply list first, then in equipment, and replaces the whole object; an item
    /// found in neither list is ignored.
    /// </summary>
    public void UpdateArcaItemData(ItemInfo item)
    {
        int nFindItemIdx = m_listSupplyItems.FindIndex(obj =>
                                                        {
                                                            return obj.item_id == item.item_id;
                                                        });
        if (nFindItemIdx >= 0)
        {
            this.m_listSupplyItems[nFindItemIdx] = item;
        }
        else
        {
            nFindItemIdx = m_listEquipmentItems.FindIndex(obj =>
            {
                return obj.item_id == item.item_id;
            });
            if(nFindItemIdx >= 0 )
            {
                this.m_listEquipmentItems[nFindItemIdx] = item;
            }
        }
    }

    /// <summary>
    /// Searches the equipment list only; items that are not found are ignored.
    /// </summary>
    public void UpdateEquipItemData(ItemInfo item)
    {
        int nFindItemIdx = m_listEquipmentItems.FindIndex(obj =>
                                                        {
                                                            return obj.item_id == item.item_id;
                                                        });
        if (nFindItemIdx >= 0)
        {
            this.m_listEquipmentItems[nFindItemIdx] = item;
        }
    }

    /// <summary>
    /// Matches by name_id, so an incoming stack merges with an existing stack of the same kind even
    /// when its item_id differs. A stored amount of 3 plus an incoming 2 gives 5, and the stored
    /// object is changed in place.
    /// </summary>
    public void ChangeSupplyItemData_AddAmount(ItemInfo item)
    {
        int nFindItemIdx = m_listSupplyItems.FindIndex(obj =>
                                                        {
                                                            return obj.name_id == item.name_id;
                                                        });
        if (nFindItemIdx >= 0)
        {
            this.m_listSupplyItems[nFindItemIdx].amount += item.amount;
        }
        else
        {
            // When there is no stack of that kind, the incoming object itself is stored.
            m_listSupplyItems.Add(item);
        }

        this.HaveNewSupplyItem = true;
    }

    /// <summary>
    /// Sets, rather than adds to, the amount of the supply item with the same item_id; no entry is
    /// created when it is missing.
    /// </summary>
    public void ChangeSupplyItemData(ItemInfo item)
    {
        int nFindItemIdx = m_listSupplyItems.FindIndex(obj =>
                                                        {
                                                            return obj.item_id == item.item_id;
                                                        });
        if(nFindItemIdx >= 0)
        {
            this.m_listSupplyItems[nFindItemIdx].amount = item.amount;
        }
    }

    /// <summary>
    /// Amount of the first supply entry with name_id 10000, or 0 when there is none.
    /// </summary>
    public int GetSupplyItemCount_Enchant()
    {
        int nFindItemIdx = m_listSupplyItems.FindIndex(obj =>
                                                        {
                                                            return obj.name_id == 10000u;
                                                        });
        if (nFindItemIdx >= 0)
        {
            return (int)m_listSupplyItems[nFindItemIdx].amount;
        }

        return 0;
    }

    public string GetSupplyItemName_Enchant()
    {
        // Localized text for the same name_id that GetSupplyItemCount_Enchant counts.
        return PADataManager.Instance.GetText(PADataManager.PADataType.ItemText, "ItemName_10000");
    }

    /// <summary>
    /// Same lookup as above, for name_id 10001.
    /// </summary>
    public int GetSupplyItemCount_RecoverDurability()
    {
        int nFindItemIdx = m_listSupplyItems.FindIndex(obj =>
                                                        {
                                                            return obj.name_id == 10001u;
                                                        });
        if(nFindItemIdx >= 0)
        {
            return (int)m_listSupplyItems[nFindItemIdx].amount;
        }
        
        return 0;
    }

    /// <summary>
    /// Returns 0 when no supply item has that name_id.
    /// </summary>
    public ulong GetSupplyItemUID_byNameId(ulong uiNameId)
    {
        int nFindItemIdx = m_listSupplyItems.FindIndex(obj =>
                                                        {
                                                            return obj.name_id == uiNameId;
                                                        });

        if(nFindItemIdx >= 0)
        {
            return m_listSupplyItems[nFindItemIdx].item_id;
        }

        return 0;
    }

    public int GetEquipItemCount()
    {
        return m_listEquipmentItems.Count;
    }

    public int GetSupplyItemCount()
    {
        return m_listSupplyItems.Count;
    }

    /// <summary>
    /// Amount of the supply entry with name_id 20000, returned as a ulong, or 0 when there is none.
    /// </summary>
    public ulong GetTrainingBookCount()
    {
        int nItemIdx = m_listSupplyItems.FindIndex(obj =>
                                                    {
                                                        return obj.name_id == 20000u;
                                                    });

        if(nItemIdx >= 0)
        {
            return m_listSupplyItems[nItemIdx].amount;
        }

        return 0;
    }

    /// <summary>
    /// Indexes at or beyond the count return 0.
    /// </summary>
    public ulong GetItem_ItemUID(int nInventoryIdx)
    {
        if (nInventoryIdx >= m_listEquipmentItems.Count)
        {
            return 0;
        }

        return m_listEquipmentItems[nInventoryIdx].item_id;
    }

    /// <summary>
    /// Returns null for indexes at or beyond the count.
    /// </summary>
    public ItemInfo GetArcaItemByInvenoryIdx(int nInventoryIdx)
    {
        if (nInventoryIdx >= m_listEquipmentItems.Count)
        {
            return null;
        }

        return m_listEquipmentItems[nInventoryIdx];
    }

    public ItemInfo GetArcaSupplyItemByInventoryIdx(int nInventoryIdx)
    {
        if (nInventoryIdx >= m_listSupplyItems.Count)
        {
            return null;
        }

        return m_listSupplyItems[nInventoryIdx];
    }

    /// <summary>
    /// Supply items are searched before equipment; returns null when the ID is in neither list.
    /// </summary>
    public ItemInfo GetArcaItemByItemId(ulong itemId)
    {
        ItemInfo result = null;
        int nFindItemIdx = m_listSupplyItems.FindIndex(obj =>
                                                    {
                                                        return obj.item_id == itemId;
                                                    });
        if(nFindItemIdx >= 0)
        {
            return m_listSupplyItems[nFindItemIdx];
        }
        else
        {
            nFindItemIdx = m_listEquipmentItems.FindIndex(obj =>
                                                        {
                                                            return obj.item_id == itemId;
                                                        });
            if (nFindItemIdx >= 0)
            {
                return m_listEquipmentItems[nFindItemIdx];
            }
        }

        return result;
    }
    /// <summary>
    /// Returns -1 for an index at or beyond the count.
    /// </summary>
    public int GetItem_NameId(int nInventoryIdx)
    {
        if (nInventoryIdx >= m_listEquipmentItems.Count)
        {
            return -1;
        }

        return (int)m_listEquipmentItems[nInventoryIdx].name_id;
    }

    /// <summary>
    /// Linear scan that returns 0 when nothing matches, which is also the first item's index.
    /// </summary>
    public int GetInventoryIdxByItemUID(ulong item_id)
    {
        for (int nInventoryIdx = 0; nInventoryIdx < m_listEquipmentItems.Count; nInventoryIdx++)
        {
            if (m_listEquipmentItems[nInventoryIdx].item_id == item_id)
            {
                return nInventoryIdx;
            }
        }

        return 0;
    }

    /// <summary>
    /// Supply items lose the given amount, while equipment items are removed outright and the
    /// amount is ignored.
    /// </summary>
    public void RemoveItemByItemId(ulong nItemId, ulong nAmount)
    {
        if(nItemId < 0)
        {
            return;
        }

        foreach (ItemInfo item in m_listSupplyItems)
        {
            if (item.item_id == nItemId)
            {
                removeSupplyItemByItemId(nItemId, nAmount);
                return;
            }
        }

        foreach (ItemInfo item in m_listEquipmentItems)
        {
            if (item.item_id == nItemId)
            {
                // Returning right after Remove matters, because continuing a foreach over a List
                // after changing it throws InvalidOperationException.
                m_listEquipmentItems.Remove(item);
                return;
            }
        }

        

        return;
    }

    /// <summary>
    /// Supply entries are replaced whole. An equipment entry is removed only when the incoming
    /// amount is 0; otherwise nothing changes.
    /// </summary>
    public void ChangeArcaItemData(ItemInfo item)
    {
        int nFindItemIdx = m_listSupplyItems.FindIndex(obj =>
                                                    {
                                                        return obj.item_id == item.item_id;
                                                    });

        if (nFindItemIdx >= 0)
        {
            m_listSupplyItems[nFindItemIdx] = item;
        }
        else
        {
            foreach (ItemInfo arcaItem in m_listEquipmentItems)
            {
                if (arcaItem.item_id == item.item_id && item.amount == 0)
                {
                    m_listEquipmentItems.Remove(arcaItem);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Subtracts only while the stored amount is above 0, and the entry stays in the list even
    /// after it reaches 0.
    /// </summary>
    private void removeSupplyItemByItemId(ulong itemId, ulong nAmount)
    {
        int nFindItemIdx = m_listSupplyItems.FindIndex(obj =>
                                                    {
                                                        return obj.item_id == itemId;
                                                    });

        if (nFindItemIdx >= 0)
        {
            if (m_listSupplyItems[nFindItemIdx].amount > 0)
            {
                m_listSupplyItems[nFindItemIdx].amount -= nAmount;
            }
        }
    }

    public int GetItemLevelByInventoryIdx(int nInventoryIdx)
    {
        if (nInventoryIdx < 0 || nInventoryIdx >= m_listEquipmentItems.Count)
        {
            return 0;
        }

        return (int)m_listEquipmentItems[nInventoryIdx].item_level;
    }

    /// <summary>
    /// Returns 0 when the index is out of range or the item carries no durability value.
    /// </summary>
    public int GetItemDurabilityByInventoryIdx(int nInventoryIdx)
    {
        if (nInventoryIdx < 0 || nInventoryIdx >= m_listEquipmentItems.Count)
        {
            return 0;
        }

        if (m_listEquipmentItems[nInventoryIdx].durabilitySpecified == false)
        {
            return 0;
        }

        return m_listEquipmentItems[nInventoryIdx].durability;
    }

    public int GetItemMaxDurabilityByInventoryIdx(int nInventoryIdx)
    {
        if (nInventoryIdx < 0 || nInventoryIdx >= m_listEquipmentItems.Count)
        {
            return 0;
        }

        if (m_listEquipmentItems[nInventoryIdx].max_durabilitySpecified == false)
        {
            return 0;
        }

        return (int)m_listEquipmentItems[nInventoryIdx].max_durability;
    }

    /// <summary>
    /// Returns an empty string for null. An enchanted item gets a prefix: level 3 gives
    /// "[ffc018]+3[-] " followed by the text for the key ItemName_{name_id}.
    /// </summary>
    public string GetItemName(ItemInfo itemInfo)
    {
        if (itemInfo == null)
        {
            return string.Empty;
        }

        if (itemInfo.enchantment_level > 0)
            return "[ffc018]+" + itemInfo.enchantment_level.ToString() + "[-] " + PADataManager.Instance.GetText(PADataManager.PADataType.ItemText, string.Format("ItemName_{0}", itemInfo.name_id));
        else
            return PADataManager.Instance.GetText(PADataManager.PADataType.ItemText, string.Format("ItemName_{0}", itemInfo.name_id));
    }

    public string GetItemNameByInventoryIdx(int nInventoryIdx)
    {
        return GetItemName(GetArcaItemByInvenoryIdx(nInventoryIdx));
    }

    public int GetItemEnchantLevelByInventoryIdx(int nInventoryIdx)
    {
        if (nInventoryIdx < 0 || nInventoryIdx >= m_listEquipmentItems.Count)
        {
            return 0;
        }

        return (int)m_listEquipmentItems[nInventoryIdx].enchantment_level;
    }

    /// <summary>
    /// Returns false for indexes out of range.
    /// </summary>
    public bool GetItemIsEnchantableByInventoryIdx(int nInventoryIdx)
    {
        if (nInventoryIdx < 0 || nInventoryIdx >= m_listEquipmentItems.Count)
        {
            return false;
        }

        return m_listEquipmentItems[nInventoryIdx].is_enchantable;
    }
}
