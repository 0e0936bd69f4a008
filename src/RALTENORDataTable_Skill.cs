/*
 * Loads the skill CSV table into RALTENORSkillData rows and offers lookups by ID, by name and by
 * group, plus a debug walk to the next skill of another group. Parsing uses the same hooks as the
 * other tables: OnParsed_ColumnRow checks size and creates the list, OnParsed_HeaderColumns
 * compares 25 header names, and OnParsed_Data builds one row per call. Each skill carries a single
 * condition rather than a per-enchant-level array.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 스킬 테이블
/// </summary>
public class RALTENORDataTable_Skill : RALTENORDataTable_CSV
{
    /// <summary>
    /// One parsed row; the field order differs from the columns, where ENABLE_LEARN at 13 comes
    /// before GRADE at 14.
    /// </summary>
    public class RALTENORSkillData
    {
        public uint m_ID;               // 스킬ID
        public uint m_GROUP_ID;         // 그룹ID
        public string m_NAME;           // NAME
        public uint m_EFFECT_MISSILE;  // Missile이펙트
        public uint m_EFFECT_BURST;			   // Burst이펙트
        public uint m_EFFECT_CONDITION;      // 상태 이상 이펙트
        public NorvoNix.eMotion m_MOTION;				   // 스킬사용모션
        public int m_RANGE;				   // 사정거리
        public int m_RADIUS;				   // 범위
        public int m_MAXTARGET;            // 최대 타겟 수
        public int m_COOLTIME;				   // 쿨타임
        public NorvoNix.eSkillTarget m_TARGET;				   // 타겟
        public NorvoNix.eSkillType m_TYPE;					   // 타입
        public int m_GRADE;					   // 스킬 gradation
        public bool m_ENABLE_LEARN;			   // Learn을 요청 할 수 있는지에 대한 flag
        public int m_LEVEL;					   // 필요레벨
        public int m_CRYSTAL;				   // 필요 결정체 
        public int m_BOOK;					   // 필요서 
        public NorvoNix.eElemental m_ELEMENTAL;				   // 원소성질
        public int m_DAMAGE_MIN;			   // 스킬로 발생하는 추가 피해량
        public int m_DAMAGE_MAX;			   // 스킬로 발생하는 추가 피해량

        /// <summary>
        /// Built from columns 21 to 24 in OnParsed_Data.
        /// </summary>
        public NorvoNix.cConditionData m_Condition;

        /// <summary>
        /// UnityEngine.Random.Range with int arguments excludes its upper bound, so the +1 makes
        /// DAMAGE_MAX reachable: min 10, max 12 returns 10, 11 or 12.
        /// </summary>
        public int GetRandomDamage()
        {
            return Random.Range(m_DAMAGE_MIN, m_DAMAGE_MAX + 1);
        }
    }

    List<RALTENORSkillData> m_listSkillData;
    /// <summary>
    /// The header at index 9 is MAX, read into m_MAXTARGET.
    /// </summary>
    string[] m_aHeaderColumns_Need = new string[]{"ID", "GROUP_ID", "NAME", "EFFECT_MISSILE", "EFFECT_BURST", "EFFECT_CONDITION", 
                                                    "MOTION", "RANGE", "RADIUS", "MAX",
                                                    "COOLTIME", "TARGET", "TYPE", "ENABLE_LEARN",
                                                    "GRADE", "LEVEL", "CRYSTAL", "BOOK",
                                                    "ELEMENTAL", "DAMAGE_MIN", "DAMAGE_MAX",
                                                    "CONDITION", "CONDITION_PROB", "CONDITION_VALUE", "TIMER"
                                                    };

    public RALTENORDataTable_Skill()
		{
        
	}

    /// <summary>
    /// First row with this ID, or null.
    /// </summary>
    public RALTENORSkillData GetSkillData(uint uiID)
    {
        return m_listSkillData.Find(obj => obj.m_ID == uiID);
    }
    
    /// <summary>
    /// Returns 0 when the skill ID is not in the table.
    /// </summary>
    public uint FindGroupID(uint uiSkillID)
    {
        RALTENORSkillData data = GetSkillData(uiSkillID);

        if (data != null)
            return data.m_GROUP_ID;

        return 0;
    }

    /// <summary>
    /// 주어진 스킬의 다음 스킬을 찾아준다.
    /// </summary>
    /// <param name="uiID"></param>
    /// <returns></returns>
    public RALTENORSkillData DebugGetSkillDataNextOf(uint uiID)
    {
        // Walks forward from the given skill, wrapping from the end of the list back to index 0,
        // skips passive skills, and stops at the first whose group differs from the given skill's.
        // With groups A, A, B and the start at index 0, index 1 shares group A and is passed over,
        // and index 2 is returned.
        int iID = m_listSkillData.FindIndex(obj => obj.m_ID == uiID);
        int iNextIdx = iID;
        int iExceptionIdx = 0;
        while (true)
        {
            if (++iNextIdx >= m_listSkillData.Count) iNextIdx = iExceptionIdx;
            if (m_listSkillData[iNextIdx].m_TYPE == NorvoNix.eSkillType.Passive)
                continue;

            if (m_listSkillData[iID].m_GROUP_ID != m_listSkillData[iNextIdx].m_GROUP_ID)
            {
                break;
            }
        }
        return m_listSkillData[iNextIdx];
    }

    /// <summary>
    /// 주어진 스킬 이름에 대한 스킬 아이디를 찾아준다.
    /// </summary>
    /// <param name="strSkillName"></param>
    /// <returns></returns>
    public uint GetSkillIDBySkillName(string strSkillName)
    {
        // Both sides are lowercased, so the match ignores case; the first matching row wins, and a
        // miss logs an error and returns 0.
        strSkillName = strSkillName.ToLower();
        int nTarget = m_listSkillData.FindIndex(obj => obj.m_NAME.ToLower() == strSkillName);
        if (nTarget < 0)
        {
            Debug.LogError(m_strTableName + " GetSkillIdBySkillName error : could not find [" + strSkillName + "]");
            return 0;
        }
        return m_listSkillData[nTarget].m_ID;
    }

    /// <summary>
    /// Fails on fewer than 25 columns or no rows; otherwise replaces the list.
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

        m_listSkillData = new List<RALTENORSkillData>();
        return true;
    }

    /// <summary>
    /// Mismatches are logged only; the method returns true regardless.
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
        RALTENORSkillData skillData = new RALTENORSkillData();

        // Warnings from every getter collect in strWarning and are logged together below.
        string strWarning = string.Empty;
        skillData.m_ID = getUInt32Value(strDataColumns, 0, nRow, ref strWarning);
        skillData.m_GROUP_ID = getUInt32Value(strDataColumns, 1, nRow, ref strWarning);
        skillData.m_NAME = getStrValue(strDataColumns, 2, nRow, ref strWarning);
        skillData.m_EFFECT_MISSILE = getUInt32Value(strDataColumns, 3, nRow, ref strWarning);
        skillData.m_EFFECT_BURST = getUInt32Value(strDataColumns, 4, nRow, ref strWarning);
        skillData.m_EFFECT_CONDITION = getUInt32Value(strDataColumns, 5, nRow, ref strWarning);
        skillData.m_MOTION = getEnumValue<NorvoNix.eMotion>(strDataColumns, 6, nRow, ref strWarning);
        skillData.m_RANGE = getIntValue(strDataColumns, 7, nRow, ref strWarning);
        skillData.m_RADIUS = getIntValue(strDataColumns, 8, nRow, ref strWarning);
        skillData.m_MAXTARGET = getIntValue(strDataColumns, 9, nRow, ref strWarning);
        skillData.m_COOLTIME = getIntValue(strDataColumns, 10, nRow, ref strWarning);
        skillData.m_TARGET = getEnumValue<NorvoNix.eSkillTarget>(strDataColumns, 11, nRow, ref strWarning);
        skillData.m_TYPE = getEnumValue<NorvoNix.eSkillType>(strDataColumns, 12, nRow, ref strWarning);
        skillData.m_ENABLE_LEARN = getBoolValue(strDataColumns, 13, nRow, ref strWarning);
        skillData.m_GRADE = getIntValue(strDataColumns, 14, nRow, ref strWarning);
        skillData.m_LEVEL = getIntValue(strDataColumns, 15, nRow, ref strWarning);
        skillData.m_CRYSTAL = getIntValue(strDataColumns, 16, nRow, ref strWarning);
        skillData.m_BOOK = getIntValue(strDataColumns, 17, nRow, ref strWarning);
        skillData.m_ELEMENTAL = getEnumValue<NorvoNix.eElemental>(strDataColumns, 18, nRow, ref strWarning);
        skillData.m_DAMAGE_MIN = getIntValue(strDataColumns, 19, nRow, ref strWarning);
        skillData.m_DAMAGE_MAX = getIntValue(strDataColumns, 20, nRow, ref strWarning);

        // The single condition reads scalar CONDITION_PROB and CONDITION_VALUE columns, not
        // per-level lists as in the item table.
        skillData.m_Condition = new NorvoNix.cConditionData();
        skillData.m_Condition.m_CONDITION = getEnumValue<NorvoNix.eCondition>(strDataColumns, 21, nRow, ref strWarning);
        skillData.m_Condition.m_CONDITION_PROB = getFloatValue(strDataColumns, 22, nRow, ref strWarning);
        skillData.m_Condition.m_CONDITION_VALUE = getFloatValue(strDataColumns, 23, nRow, ref strWarning);
        skillData.m_Condition.m_TIMER = getFloatValue(strDataColumns, 24, nRow, ref strWarning);

        // A range of zero or less is raised to 1, so 0 or -3 becomes 1; no warning is recorded for
        // this.
        if (skillData.m_RANGE <= 0)
            skillData.m_RANGE = 1;

        // The row is added even if warnings were logged.
        if (strWarning.Length > 0)
        {
            LoadError("OnParsed_Data()\n" + strWarning);
        }

        m_listSkillData.Add(skillData);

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
