/*
 * Loads the six-column weapon CSV table into RALTENORWeaponData rows looked up by weapon ID, with
 * the same hook sequence as the other tables: size check and list creation, header comparison,
 * then one row per OnParsed_Data call. The header names are lowercase with underscores and are
 * compared case-sensitively.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 무기 테이블
/// </summary>
public class RALTENORDataTable_Weapon : RALTENORDataTable_CSV
{
    public class RALTENORWeaponData
    {
        public uint m_weaponID;          //		"weapon_id"	
        public string m_weaponName;      //		"weapon_name"	
        public int m_soundType;        //		"sound_type"	
        /// <summary>
        /// Read as int here, while PAWeaponDataProperty stores the level as UInt32.
        /// </summary>
        public int m_weaponLevel;      //		"weapon_level"	
        public int m_victoryProbability;//		"victory_prob"	
        public int m_pocketBonus;       //		"pocket_bonus"	
    }

    /// <summary>
    /// Stays null until OnParsed_ColumnRow succeeds.
    /// </summary>
    List<RALTENORWeaponData> m_listWeaponData;
    string[] m_aHeaderColumns_Need = new string[]{"weapon_id", "weapon_name", "sound_type", 
                                                    "weapon_level", "victory_prob", "pocket_bonus"};

    public RALTENORDataTable_Weapon()
		{
        
	}


    /// <summary>
    /// 무기 ID에 해당하는 무기 정보를 읽어온다
    /// </summary>
    /// <param name="uiID"></param>
    /// <returns></returns>
    public RALTENORWeaponData GetWeaponData(uint uiID)
    {
        // Returns the first row with this ID, or null.
        return m_listWeaponData.Find(obj => obj.m_weaponID == uiID);
    }
    

    /// <summary>
    /// Fails on fewer than six columns or no data rows.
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

        m_listWeaponData = new List<RALTENORWeaponData>();
        return true;
    }

    /// <summary>
    /// Logs each mismatched header name and returns true anyway.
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
        RALTENORWeaponData weaponData = new RALTENORWeaponData();

        // Getter warnings collect in strWarning; the row is still added after they are logged.
        string strWarning = string.Empty;
        weaponData.m_weaponID = getUInt32Value(strDataColumns, 0, nRow, ref strWarning);
        weaponData.m_weaponName = getStrValue(strDataColumns, 1, nRow, ref strWarning);
        weaponData.m_soundType = getIntValue(strDataColumns, 2, nRow, ref strWarning);
        weaponData.m_weaponLevel = getIntValue(strDataColumns, 3, nRow, ref strWarning);
        weaponData.m_victoryProbability = getIntValue(strDataColumns, 4, nRow, ref strWarning);
        weaponData.m_pocketBonus = getIntValue(strDataColumns, 5, nRow, ref strWarning);

        if (strWarning.Length > 0)
        {
            LoadError("OnParsed_Data()\n" + strWarning);
        }

        m_listWeaponData.Add(weaponData);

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
