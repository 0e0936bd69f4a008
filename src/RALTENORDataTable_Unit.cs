/*
 * Loads the unit CSV table into RALTENORUnitData rows and serves lookups by ID and a step-by-step
 * search by unit group. OnParsed_ColumnRow checks size and creates the list,
 * OnParsed_HeaderColumns compares 12 header names, and OnParsed_Data builds each row, turning the
 * MONSTER_ID column's name into an enemy ID through the enemy table of RALTENORDataTableManager.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 유닛 테이블
/// </summary>
public class RALTENORDataTable_Unit : RALTENORDataTable_CSV
{
    public class RALTENORUnitData
    {
        public int m_ID;            // 	"ID"
        public int m_ZONE;          //  "ZONE"	
        public int m_UNIT_GROUP_ID; //  "UNIT_GROUP_ID"
        public int m_BOSS_GROUP;    //  "BOSS_GROUP"
        /// <summary>
        /// Resolved from a name in the CSV, not read as a number.
        /// </summary>
        public uint m_MONSTER_ID;   //  "MONSTER_ID"
        public int m_COUNT;         //  "COUNT"		
        public float m_RATE;        //  "RATE"		
        public int m_PATROL_RANGE;  //  "PATROL_RANGE"
        public int m_ITEM_BOX;      //  "ITEM_BOX"	
        public int m_TAM;           //  "TAM"		
        public int m_EXP;           //  "EXP"		
        public int m_CRYSTAL;       //  "CRYSTAL"	
    }

    List<RALTENORUnitData> m_listUnitData;
    string[] m_aHeaderColumns_Need = new string[]{"ID", "ZONE", "UNIT_GROUP_ID", "BOSS_GROUP", "MONSTER_ID", "COUNT", "RATE", "PATROL_RANGE", "ITEM_BOX", "TAM",
                                                    "EXP", "CRYSTAL"};

    public RALTENORDataTable_Unit()
	{
        
	}

    /// <summary>
    /// 주어진 ID와 일치하는 유닛 정보
    /// </summary>
    /// <param name="nID"></param>
    /// <returns></returns>
    public RALTENORUnitData GetUnitData(int nID)
    {
        // First row with this ID, or null.
        return m_listUnitData.Find(obj => obj.m_ID == nID);
    }

    /// <summary>
    /// 주어진 유닛그룹의 첫번째 Index를 구해서 반환한다
    /// </summary>
    /// <param name="UnitGroupID">찾고싶은 유닛 그룹 ID</param>
    /// <param name="nLastIdx">기존에 찾은 인덱스. 호출한 곳은 -1로 해주고 다음번부터 반환된 index값을 넣어서 검색한다</param>
    /// <returns>유닛 정보</returns>
    public RALTENORUnitData GetUnitDataByUnitGroup(int nUnitGroupID, ref int nLastIdx)
    {
        // nLastIdx is a cursor: start at -1 and pass back the returned value to get the next row
        // of the group. With groups 3, 5, 3 and group 3, calls give index 0, then index 2, then
        // null with the cursor at 3.
        for (int i = (nLastIdx + 1); i < m_listUnitData.Count; i++)
        {
            if (m_listUnitData[i].m_UNIT_GROUP_ID == nUnitGroupID)
            {
                nLastIdx = i;
                return m_listUnitData[i];
            }
        }
        // With no further match the cursor is set to Count, so later calls with it start past the
        // end and return null at once.
        nLastIdx = m_listUnitData.Count;
        return null;
    }

    /// <summary>
    /// Fails on fewer than 12 columns or no rows; otherwise creates a fresh list.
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

        m_listUnitData = new List<RALTENORUnitData>();
        return true;
    }

    /// <summary>
    /// Mismatches are only logged; loading continues.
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
        RALTENORUnitData unitData = new RALTENORUnitData();

        string strWarning = string.Empty;
        unitData.m_ID = getIntValue(strDataColumns, 0, nRow, ref strWarning);
        unitData.m_ZONE = getIntValue(strDataColumns, 1, nRow, ref strWarning);
        unitData.m_UNIT_GROUP_ID = getIntValue(strDataColumns, 2, nRow, ref strWarning);
        unitData.m_BOSS_GROUP = getIntValue(strDataColumns, 3, nRow, ref strWarning);
        // Column 4 holds a monster name; GetEnemyID depends on the enemy table already holding its
        // rows, so that table has to be loaded before this one. Its result is not checked here, so
        // an unknown name adds no warning.
        string strMonstertName = getStrValue(strDataColumns, 4, nRow, ref strWarning);
        unitData.m_MONSTER_ID = RALTENORDataTableManager.Instance.EnemyTable.GetEnemyID(strMonstertName);
        unitData.m_COUNT = getIntValue(strDataColumns, 5, nRow, ref strWarning);
        unitData.m_RATE = getFloatValue(strDataColumns, 6, nRow, ref strWarning);
        unitData.m_PATROL_RANGE = getIntValue(strDataColumns, 7, nRow, ref strWarning);
        unitData.m_ITEM_BOX = getIntValue(strDataColumns, 8, nRow, ref strWarning);
        unitData.m_TAM = getIntValue(strDataColumns, 9, nRow, ref strWarning);
        unitData.m_EXP = getIntValue(strDataColumns, 10, nRow, ref strWarning);
        unitData.m_CRYSTAL = getIntValue(strDataColumns, 11, nRow, ref strWarning);

        // The row is added whether or not warnings were logged.
        if (strWarning.Length > 0)
        {
            LoadError("OnParsed_Data()\n" + strWarning);
        }

        m_listUnitData.Add(unitData);

        return true;
    }

	/// <summary>
	/// No post-processing.
	/// </summary>
	protected override bool OnParsed_End()
	{
		return true;
	}

}
