/*
 * Loads the player character CSV table into RALTENORPlayerData rows looked up by ID.
 * OnParsed_ColumnRow checks size and creates the list, OnParsed_HeaderColumns compares the eleven
 * expected header names, and OnParsed_Data fills one row per call, so the list must exist before
 * rows arrive.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 캐릭터 테이블 - 플레이어 캐릭터.
/// </summary>
public class RALTENORDataTable_Player : RALTENORDataTable_CSV
{
    /// <summary>
    /// One row of the player character table; combat stats go into a shared
    /// RALTENORCharacterBaseData.
    /// </summary>
    public class RALTENORPlayerData
    {
        public uint m_ID;               // 캐릭터ID
        public string m_NAME;			// 이름

        /// <summary>
        /// Created per row in OnParsed_Data, so each player has its own instance.
        /// </summary>
        public RALTENORCharacterBaseData m_BaseData;
    }

    List<RALTENORPlayerData> m_listPlayerData;
    /// <summary>
    /// Column order here is the order OnParsed_Data reads: ID, NAME, then the nine stat columns at
    /// indices 2 to 10.
    /// </summary>
    string[] m_aHeaderColumns_Need = new string[]{"ID", "NAME", 
                                                    "RANGE", "HP", "DEF", "MDEF", "ATK_MIN", "ATK_MAX", "ATK_SPD", "MOV_SPD", "CRITICAL"
                                                    };

    public RALTENORDataTable_Player()
		{
        
	}

    /// <summary>
    /// Returns the first row with the ID, or null.
    /// </summary>
    public RALTENORPlayerData GetPlayerData(uint uiID)
    {
        return m_listPlayerData.Find(obj => obj.m_ID == uiID);
    }


    /// <summary>
    /// Fails on fewer than 11 columns or no data rows; extra columns are accepted.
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

        m_listPlayerData = new List<RALTENORPlayerData>();
        return true;
    }

    /// <summary>
    /// Mismatched names are only logged; the method always returns true.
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
        RALTENORPlayerData playerData = new RALTENORPlayerData();

        string strWarning = string.Empty;
        playerData.m_ID = getUInt32Value(strDataColumns, 0, nRow, ref strWarning);
        playerData.m_NAME = getStrValue(strDataColumns, 1, nRow, ref strWarning);

        // Columns 2 to 7 are whole numbers; attack speed, move speed and critical at 8 to 10 are
        // read as floats.
        playerData.m_BaseData = new RALTENORCharacterBaseData();
        playerData.m_BaseData.m_RANGE = getIntValue(strDataColumns, 2, nRow, ref strWarning);
        playerData.m_BaseData.m_HP = getIntValue(strDataColumns, 3, nRow, ref strWarning);
        playerData.m_BaseData.m_DEF = getIntValue(strDataColumns, 4, nRow, ref strWarning);
        playerData.m_BaseData.m_MDEF = getIntValue(strDataColumns, 5, nRow, ref strWarning);
        playerData.m_BaseData.m_ATK_MIN = getIntValue(strDataColumns, 6, nRow, ref strWarning);
        playerData.m_BaseData.m_ATK_MAX = getIntValue(strDataColumns, 7, nRow, ref strWarning);
        playerData.m_BaseData.m_ATK_SPD = getFloatValue(strDataColumns, 8, nRow, ref strWarning);
        playerData.m_BaseData.m_MOV_SPD = getFloatValue(strDataColumns, 9, nRow, ref strWarning);
        playerData.m_BaseData.m_CRITICAL = getFloatValue(strDataColumns, 10, nRow, ref strWarning);

        // The row is kept even when a column produced a warning.
        if (strWarning.Length > 0)
        {
            LoadError("OnParsed_Data()\n" + strWarning);
        }

        m_listPlayerData.Add(playerData);

        return true;
    }

	/// <summary>
	/// No post-processing after the last row.
	/// </summary>
	protected override bool OnParsed_End()
	{
		return true;
	}

}
