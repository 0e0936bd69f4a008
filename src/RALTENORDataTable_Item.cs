/*
 * Loads the weapon item CSV table into a list of RALTENORItemData rows and answers lookups by item
 * ID. Parsing runs through the overridden OnParsed_ hooks of the CSV base class:
 * OnParsed_ColumnRow checks the table size and creates the list, OnParsed_HeaderColumns compares
 * header names, and OnParsed_Data turns each data row into one item, which needs the list to exist
 * first. Condition and auto-skill values are expanded per row into fixed 11-entry arrays, one per
 * enchant level 0 to 10, which GetCondition and GetAutoSkillProb index with clamping.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 아이템 테이블 - 무기
/// </summary>
public class RALTENORDataTable_Item : RALTENORDataTable_CSV
{
    /// <summary>
    /// One parsed row; fields follow the CSV column order except the condition columns, which are
    /// folded into m_ArrayCondition.
    /// </summary>
    public class RALTENORItemData
    {
        public uint m_ID;			// 아이템ID
        public int m_ICON;				// 아이콘
        public string m_NAME;			// 이름
        public int m_GRAPHIC;			// 그래픽
        public int m_EFFECT;			// 아이템장착이펙트

        public NorvoNix.eBodyParts m_BodyParts;                // 장착부위
        public int m_ItemLevel;                // 필요레벨
        public bool m_Mergeable;            // 합성가능여부
        public bool m_Enchantable;            // 인챈트가능여부
        public int m_Durability;            // 내구도
        public NorvoNix.eInventoryType m_InventoryType;        // 인벤토리타입
        public bool m_SpellBind;            // 대화시에도 유지될여부.

        public int m_Dmg_min;			    // 물리 공격력 최소
        public int m_Dmg_max;			    // 물리 공격력 최대

        public uint m_EFFECT_CONDITION;      // 상태 이상 이펙트
        public NorvoNix.cConditionData[] m_ArrayCondition;

        public float[] m_aAUTO_SKILL_PROB;     // 자동 스킬 확률(인챈트단계)
        public int m_PRICE;             // 구매가격
        public int m_EXP;               // 제작경험치

        /// <summary>
        /// Returns the level 0 entry, the same as GetCondition(0).
        /// </summary>
        public NorvoNix.cConditionData GetCondition()
        {
            return m_ArrayCondition[0];
        }

        /// <summary>
        /// Clamps the level to the last entry: with 11 entries, level 15 gives iMax 10 and returns
        /// m_ArrayCondition[10], while level 3 returns index 3.
        /// </summary>
        public NorvoNix.cConditionData GetCondition(uint nEnchantLevel)
        {
            int iMax = m_ArrayCondition.Length - 1;
            if (iMax >= nEnchantLevel) return m_ArrayCondition[nEnchantLevel];
            return m_ArrayCondition[iMax];
        }

        /// <summary>
        /// Same clamping as GetCondition, over the auto-skill probabilities.
        /// </summary>
        public float GetAutoSkillProb(uint nEnchantLevel)
        {
            int iMax = m_aAUTO_SKILL_PROB.Length - 1;
            if (iMax >= nEnchantLevel) return m_aAUTO_SKILL_PROB[nEnchantLevel];
            return m_aAUTO_SKILL_PROB[iMax];
        }
    }

    /// <summary>
    /// Rows in file order; stays null until OnParsed_ColumnRow runs.
    /// </summary>
    List<RALTENORItemData> m_listItemData;
    /// <summary>
    /// Expected header names in column order; their count is also the minimum column count checked
    /// in OnParsed_ColumnRow.
    /// </summary>
    string[] m_aHeaderColumns_Need = new string[]{"ID", "ICON", "NAME", "GRAPHIC", "EFFECT", "BodyParts", "ItemLevel", "Mergeable", "Enchantable",
                                                    "Durability", "InventoryType", "Spellbind", 
                                                    "Dmg_min", "Dmg_max", 
                                                    "EFFECT_CONDITION", "CONDITION", "CONDITION_PROB", "CONDITION_VALUE", "TIMER",
                                                    "AUTO_SKILL_PROB", "PRICE", "EXP"
                                                    };

    public RALTENORDataTable_Item()
		{
        
	}

    /// <summary>
    /// Linear search returning the first row with this ID, or null when none matches; duplicate IDs
    /// resolve to the earliest row.
    /// </summary>
    public RALTENORItemData GetItemData(uint uiID)
    {
        return m_listItemData.Find(obj => obj.m_ID == uiID);
    }

    /// <summary>
    /// The ulong argument is compared with the uint ID after widening, so values above the uint
    /// range never match; a miss returns an empty string rather than null.
    /// </summary>
    public string GetItemName(ulong uiID)
    {
        var itemData = m_listItemData.Find(obj => obj.m_ID == uiID);

        if (itemData == null)
            return string.Empty;

        return itemData.m_NAME;
    }


    /// <summary>
    /// Rejects the table through LoadError when it has fewer columns than expected headers or no
    /// rows; extra columns are allowed. Otherwise it starts a fresh list.
    /// </summary>
    protected override bool OnParsed_ColumnRow()
    {
        if (m_nColumn < m_aHeaderColumns_Need.Length)
        {
            LoadError("OnParsed_ColumnRow() -- Column < " + m_aHeaderColumns_Need.Length);
            return false;
        }

        if (m_nRow < 1)
        {
            LoadError("OnParsed_ColumnRow() -- Row < 1");
            return false;
        }

        m_listItemData = new List<RALTENORItemData>();
        return true;
    }

    /// <summary>
    /// Checks only the first expected-count headers by exact, case-sensitive comparison; a mismatch
    /// is logged but the method still returns true, so loading continues.
    /// </summary>
    protected override bool OnParsed_HeaderColumns(string[] strHeaderColumns)
    {
        for (int i = 0; i < m_aHeaderColumns_Need.Length; i++)
        {
            if (m_aHeaderColumns_Need[i] != strHeaderColumns[i])
            {
                LoadError("OnParsed_HeaderColumns() -- strHeaderColumns[" + i + "](" + strHeaderColumns[0] + ") != " +
                            "[" + m_aHeaderColumns_Need[i] + "]");
            }
        }

        return true;
    }

    protected override bool OnParsed_Data(int nRow, string[] strDataColumns)
    {
        RALTENORItemData itemData = new RALTENORItemData();

        // Each getter takes strWarning by ref, so problems from every column in the row add up and
        // are logged once at the end.
        string strWarning = string.Empty;
        itemData.m_ID = getUInt32Value(strDataColumns, 0, nRow, ref strWarning);
        itemData.m_ICON = getIntValue(strDataColumns, 1, nRow, ref strWarning);
        itemData.m_NAME = getStrValue(strDataColumns, 2, nRow, ref strWarning);
        itemData.m_GRAPHIC = getIntValue(strDataColumns, 3, nRow, ref strWarning);
        itemData.m_EFFECT = getIntValue(strDataColumns, 4, nRow, ref strWarning);

        itemData.m_BodyParts = getEnumValue<NorvoNix.eBodyParts>(strDataColumns, 5, nRow, ref strWarning);
        itemData.m_ItemLevel = getIntValue(strDataColumns, 6, nRow, ref strWarning);
        itemData.m_Mergeable = getBoolValue(strDataColumns, 7, nRow, ref strWarning);
        itemData.m_Enchantable = getBoolValue(strDataColumns, 8, nRow, ref strWarning);
        itemData.m_Durability = getIntValue(strDataColumns, 9, nRow, ref strWarning);
        itemData.m_InventoryType = getEnumValue<NorvoNix.eInventoryType>(strDataColumns, 10, nRow, ref strWarning);
        itemData.m_SpellBind = getBoolValue(strDataColumns, 11, nRow, ref strWarning);

        itemData.m_Dmg_min = getIntValue(strDataColumns, 12, nRow, ref strWarning);
        itemData.m_Dmg_max = getIntValue(strDataColumns, 13, nRow, ref strWarning);
        
        itemData.m_EFFECT_CONDITION = getUInt32Value(strDataColumns, 14, nRow, ref strWarning);
        NorvoNix.eCondition condition = getEnumValue<NorvoNix.eCondition>(strDataColumns, 15, nRow, ref strWarning);
        // Columns 16 and 17 hold lists split by getArrayString, read straight from the array
        // rather than through the getters that record warnings.
        string[] conditionProbArray = getArrayString(strDataColumns[16]);
        string[] conditionValueArray = getArrayString(strDataColumns[17]);
        float timer = getFloatValue(strDataColumns, 18, nRow, ref strWarning);

        itemData.m_ArrayCondition = new NorvoNix.cConditionData[11];
        // Per level, a list entry is used by position and levels past its end reuse the first
        // entry, not the last: probabilities "5,10" give 5 at level 0, 10 at level 1 and 5 at
        // levels 2 to 10. Condition type and timer are the same at every level.
        for (int i = 0; i < 11; i++)
        {
            // An empty list yields 0 at every enchant level, as for the auto-skill column below.
            string tempProb = conditionProbArray.Length == 0 ? "0" : (i < conditionProbArray.Length ? conditionProbArray[i] : conditionProbArray[0]);
            string tempValue = conditionValueArray.Length == 0 ? "0" : (i < conditionValueArray.Length ? conditionValueArray[i] : conditionValueArray[0]);

            itemData.m_ArrayCondition[i] = new NorvoNix.cConditionData();
            itemData.m_ArrayCondition[i].m_CONDITION = condition;
            itemData.m_ArrayCondition[i].m_CONDITION_PROB = getFloatValue(tempProb, ref strWarning);
            itemData.m_ArrayCondition[i].m_CONDITION_VALUE = getFloatValue(tempValue, ref strWarning);
            itemData.m_ArrayCondition[i].m_TIMER = timer;
        }

        string[] strSkillArray = getArrayString(strDataColumns[19]);
        // Same expansion as the condition lists: an empty list gives 0 everywhere, and a short
        // list repeats its first value.
        itemData.m_aAUTO_SKILL_PROB = new float[11];
        for(int i =0; i < 11; i++)
        {
            if (strSkillArray.Length == 0)
            {
                itemData.m_aAUTO_SKILL_PROB[i] =0;
                continue;
            }
            string tempSkill = i < strSkillArray.Length ? strSkillArray[i] : strSkillArray[0];
            itemData.m_aAUTO_SKILL_PROB[i] = getFloatValue(tempSkill, ref strWarning);
        }

        itemData.m_PRICE = getIntValue(strDataColumns, 20, nRow, ref strWarning);
        itemData.m_EXP = getIntValue(strDataColumns, 21, nRow, ref strWarning);

        // Warnings are reported but the row is still added, keeping whatever values the getters
        // returned.
        if (strWarning.Length > 0)
        {
            LoadError("OnParsed_Data()\n" + strWarning);
        }

        m_listItemData.Add(itemData);

        return true;
    }

	/// <summary>
	/// Nothing to finish after the last row; returns true.
	/// </summary>
	protected override bool OnParsed_End()
	{
		return true;
	}

}
