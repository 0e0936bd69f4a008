/*
 * Loads the stage CSV table into RALTENORStageData rows, all integer fields except the BOSS name
 * string, and looks stages up by integer ID. OnParsed_ColumnRow checks that the table has at least
 * the 14 expected columns and a data row and creates the list, OnParsed_HeaderColumns compares
 * header names, and OnParsed_Data adds one stage per row in file order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 스테이지 테이블
/// </summary>
public class RALTENORDataTable_Stage : RALTENORDataTable_CSV
{
    /// <summary>
    /// One row; fields are declared in column order, from ID at index 0 to BONUS_CRYSTAL at 13.
    /// </summary>
    public class RALTENORStageData
    {
        public int m_ID;                //		"ID"	    
        public int m_PASS;              //		"PASS"	    
        public int m_KEY;               //		"KEY"	    
        public int m_MAP_NO;            //		"MAP_NO"	
        public int m_DIVIDE_X;          //		"DIVIDE_X"	
        public int m_DIVIDE_Y;          //		"DIVIDE_Y"	
        public string m_BOSS;           //		"BOSS"	    
        public int m_BOSS_LEVEL;        //		"BOSS_LEVEL"
        public int m_UNIT_GROUP;        //		"UNIT_GROUP"
        public int m_START_ZONE;        //		"START_ZONE"
        public int m_LEVEL;             //		"LEVEL"	    
        public int m_MANA;              //		"MANA"	    
        public int m_MAIN_REWARD;       //		"MAIN_REWARD"
        public int m_BONUS_CRYSTAL;     //		"BONUS_CRYSTAL"

    }

    List<RALTENORStageData> m_listStageData;
    /// <summary>
    /// The same 14 names, in the order OnParsed_Data reads them.
    /// </summary>
    string[] m_aHeaderColumns_Need = new string[]{"ID", "PASS", "KEY", "MAP_NO", "DIVIDE_X", "DIVIDE_Y", "BOSS", "BOSS_LEVEL", "UNIT_GROUP", "START_ZONE",
                                                    "LEVEL", "MANA", "MAIN_REWARD", "BONUS_CRYSTAL"};

    public RALTENORDataTable_Stage()
		{
        
	}

    /// <summary>
    /// 주어진 ID와 일치하는 스테이지 테이블 정보
    /// </summary>
    /// <param name="nID"></param>
    /// <returns></returns>
    public RALTENORStageData GetStageData(int nID)
    {
        // Linear search; the first row with this ID wins, and null means no such stage.
        return m_listStageData.Find(obj => obj.m_ID == nID);
    }

    /// <summary>
    /// Returns false after LoadError when there are fewer than 14 columns or no data rows.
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

        // A new list each time the column and row checks pass.
        m_listStageData = new List<RALTENORStageData>();
        return true;
    }

    /// <summary>
    /// Header mismatches are logged but do not fail the load.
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
        RALTENORStageData stageData = new RALTENORStageData();

        // Each getter appends to strWarning by ref; one LoadError below reports the whole row.
        string strWarning = string.Empty;
        stageData.m_ID = getIntValue(strDataColumns, 0, nRow, ref strWarning);
        stageData.m_PASS = getIntValue(strDataColumns, 1, nRow, ref strWarning);
        stageData.m_KEY = getIntValue(strDataColumns, 2, nRow, ref strWarning);
        stageData.m_MAP_NO = getIntValue(strDataColumns, 3, nRow, ref strWarning);
        stageData.m_DIVIDE_X = getIntValue(strDataColumns, 4, nRow, ref strWarning);
        stageData.m_DIVIDE_Y = getIntValue(strDataColumns, 5, nRow, ref strWarning);
        // BOSS is kept as text, not resolved to an ID here.
        stageData.m_BOSS = getStrValue(strDataColumns, 6, nRow, ref strWarning);
        stageData.m_BOSS_LEVEL = getIntValue(strDataColumns, 7, nRow, ref strWarning);
        stageData.m_UNIT_GROUP = getIntValue(strDataColumns, 8, nRow, ref strWarning);
        stageData.m_START_ZONE = getIntValue(strDataColumns, 9, nRow, ref strWarning);
        stageData.m_LEVEL = getIntValue(strDataColumns, 10, nRow, ref strWarning);
        stageData.m_MANA = getIntValue(strDataColumns, 11, nRow, ref strWarning);
        stageData.m_MAIN_REWARD = getIntValue(strDataColumns, 12, nRow, ref strWarning);
        stageData.m_BONUS_CRYSTAL = getIntValue(strDataColumns, 13, nRow, ref strWarning);

        // A row with warnings is still added.
        if (strWarning.Length > 0)
        {
            LoadError("OnParsed_Data()\n" + strWarning);
        }

        m_listStageData.Add(stageData);

        return true;
    }

	/// <summary>
	/// Nothing to do after the last row.
	/// </summary>
	protected override bool OnParsed_End()
	{
		return true;
	}

}
