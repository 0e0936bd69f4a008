/*
 * Keeps a character's skills grouped by skill group, joining each server-sent arca.SkillInfo with
 * its row from RALTENORDataTableManager's skill table, plus a 3 by 3 grid of slot assignments.
 * SetSkillInfoList rebuilds the groups sorted by group ID, and ChangeSkillInfo swaps one group's
 * entry in place. Slots store group IDs that GetSkillSlot resolves back to groups through
 * GetcSkillGroup. OnSkillSlotLoaded fills the grid from the server, ChangeSkillSlot edits it and
 * marks it dirty, and SaveChangedSkillSlot sends all three sets only when the grid is dirty.
 */
using System.Collections.Generic;
using UnityEngine;

// 스킬과 관련된 데이터들 --> 이 Script 는 DataTable 을 Loading 한 후에 만들어줇
public class RALTENORGameData_Skill
{
	/// <summary>
	/// One entry per skill group, holding whichever level's skill the server reported for that
	/// group.
	/// </summary>
	public class cSkillGroup
	{
		public uint m_uiGroupID;			// Skill Group ID
		public string m_strSkillGroupName;	// Skill 명
		public int m_nCurrentLevel;			// 현재 Level

		public arca.SkillInfo m_arcaSkillInfo;		// Arca SkillInfo Table
		public RALTENORDataTable_Skill.RALTENORSkillData m_SkillData;	// Fixed DataTable
	}

	List<cSkillGroup> m_listSkillGroups = new List<cSkillGroup>();
	public List<cSkillGroup> ListSkillGroups { get { return m_listSkillGroups; } }

	public void SetSkillInfoList( List<arca.SkillInfo> skillInfoList )
	{
		m_listSkillGroups.Clear();

		foreach( arca.SkillInfo skillInfo in skillInfoList )
		{
			cSkillGroup skillGroup = new cSkillGroup();
			skillGroup.m_arcaSkillInfo = skillInfo;
			skillGroup.m_SkillData = RALTENORDataTableManager.Instance.SkillTable.GetSkillData(skillInfo.skill_id);
			skillGroup.m_uiGroupID = skillGroup.m_SkillData.m_GROUP_ID;
			skillGroup.m_strSkillGroupName = getSkillGroupNameFromSkillName(skillGroup.m_SkillData.m_NAME);
			// An unlearned skill counts as level 0 even though its table row carries its own
			// level.
			skillGroup.m_nCurrentLevel = skillInfo.is_learned ? skillGroup.m_SkillData.m_LEVEL : 0;

			m_listSkillGroups.Add(skillGroup);
		}

		// Sorting keeps lookups and display ordered by group ID whatever order the server sent.
		m_listSkillGroups.Sort( ( x,  y) => x.m_uiGroupID.CompareTo(y.m_uiGroupID));
	}

	string getSkillGroupNameFromSkillName( string strSkillName )
	{
		// Strips the level suffix, so Slash_Lv3 becomes Slash; nPos > 0 keeps a name that starts
		// with _Lv whole, and a name without the suffix comes back unchanged.
		int nPos = strSkillName.IndexOf("_Lv");
		if( nPos > 0 )
		{
			return strSkillName.Substring(0, nPos);
		}
		else
		{
			return strSkillName;
		}
	}

	public void ShowDebugLog()
	{
		foreach( cSkillGroup skillGroup in m_listSkillGroups )
		{
			arca.SkillInfo si = skillGroup.m_arcaSkillInfo;

			Debug.Log(string.Format("GroupID : {7}   GroupName : {8}   Level : {9}\n   Name : {10}\n   Skill_id : {0}\n   prev_skill_id : {1}\n   next_skill_id : {2}\n   account_grade : {3}\n   crystal : {4}\n   training_book : {5}\n   is_learned : {6}",
				si.skill_id, si.prev_skill_id, si.next_skill_id, si.account_grade, si.crystal, si.training_book, si.is_learned,
				skillGroup.m_uiGroupID, skillGroup.m_strSkillGroupName, skillGroup.m_nCurrentLevel, skillGroup.m_SkillData.m_NAME) );
		}
	}

	/// <summary>
	/// Finds the group through the new skill's table group ID and updates only the first match; if
	/// no group matches, nothing changes. The level rule is the same as in SetSkillInfoList.
	/// </summary>
	public void ChangeSkillInfo( arca.SkillInfo skillInfo )
	{
		// Skill Group ID 에 해당하는 cSkillGroup 을 얻고,
		uint uiGroupID = RALTENORDataTableManager.Instance.SkillTable.GetSkillData(skillInfo.skill_id).m_GROUP_ID;
		
		for( int i=0 ; i<m_listSkillGroups.Count ; i++ )
		{
			if( m_listSkillGroups[i].m_uiGroupID == uiGroupID )
			{
				m_listSkillGroups[i].m_arcaSkillInfo = skillInfo;

				m_listSkillGroups[i].m_SkillData = RALTENORDataTableManager.Instance.SkillTable.GetSkillData(skillInfo.skill_id);
				m_listSkillGroups[i].m_nCurrentLevel = skillInfo.is_learned ? m_listSkillGroups[i].m_SkillData.m_LEVEL : 0;

				break;
			}
		}
	}

	public cSkillGroup GetcSkillGroup( uint uiGroupID)
	{
		foreach( cSkillGroup skillGroup in m_listSkillGroups )
		{
			if( skillGroup.m_uiGroupID == uiGroupID )
				return skillGroup;
		}

		return null;
	}

	// 스킬 슬롯
	uint[,] m_skillSlot = new uint[3,3];

	public cSkillGroup GetSkillSlot( int nSkillSet, int nSkillSlot )
	{
		// Zero marks an empty slot; both indices must be 0 to 2.
		uint uiSkillGroupID = m_skillSlot[nSkillSet, nSkillSlot];
		if( uiSkillGroupID == 0 )
			return null;

		return GetcSkillGroup(uiSkillGroupID);
	}

	bool m_bSkillSlotChanged = false;
	public void ChangeSkillSlot( int nSkillSet, int nSkillSlot, uint uiSkillGroupID )
	{
		m_skillSlot[nSkillSet, nSkillSlot] = uiSkillGroupID;
		m_bSkillSlotChanged = true;
	}

	public void OnSkillSlotLoaded( List<arca.SkillSet> listSkillSet )
	{
		// Skill Set 모두 Clear
		for( int i=0 ; i<3 ; i++ )
			for( int j=0 ; j<3 ; j++ )
				m_skillSlot[i,j] = 0;

		foreach( arca.SkillSet skillSet in listSkillSet )
		{
			Debug.Log(string.Format("SkillSet set_index({0}) set_1({1}) set_2({2}) set_3({3})", skillSet.set_index, skillSet.set_1, skillSet.set_2, skillSet.set_3));
			
			// set_index is used directly as the row, so it must be 0 to 2; any set missing from
			// the list stays all zero after the reset above.
			m_skillSlot[skillSet.set_index, 0] = skillSet.set_1;
			m_skillSlot[skillSet.set_index, 1] = skillSet.set_2;
			m_skillSlot[skillSet.set_index, 2] = skillSet.set_3;
		}
		
		// The grid now matches the server, so nothing is pending to save.
		m_bSkillSlotChanged = false;
	}

	public void SaveChangedSkillSlot()
	{
		if(!m_bSkillSlotChanged )
			return;

		// The flag is cleared before the request, so a repeat call sends nothing until
		// ChangeSkillSlot sets it again.
		m_bSkillSlotChanged = false;

		List<arca.SkillSet> listSkillSet = new List<arca.SkillSet>();
		for( int i=0 ; i<3 ; i++ )
		{
			arca.SkillSet skillSet = new arca.SkillSet();

			skillSet.set_index = (uint)i;
			skillSet.set_1 = m_skillSlot[i,0];
			skillSet.set_2 = m_skillSlot[i,1];
			skillSet.set_3 = m_skillSlot[i,2];

			listSkillSet.Add(skillSet);
		}

		PANetwork.Instance.GetUserSettingNetwork().DoRequestSaveUserSetting_SkillSet( listSkillSet, onSkillSetSaveComplete );
	}

	void onSkillSetSaveComplete()
	{
	
	}
}
