/*
 * Lays out one row per achievement by cloning a template cell, then shows or hides all rows
 * together. Initialize must run before ShowUI. It grows the cached cell list only when the new
 * achievement list is longer, so cells are reused across calls and never destroyed. Every cached
 * cell is cleared, and only the first achievementList.Count cells are filled; each filled cell
 * stays inactive until ShowUI asks every cell to show.
 */
using UnityEngine;
using System.Collections.Generic;

public class LMHBattleUI_Achievement : MonoBehaviour 
{
	public			LMHQuestUI_Cell					m_AchievementCell;
		
	[HideInInspector]
	public			List<LMHQuestUI_Cell>			m_AchievementCells = new List<LMHQuestUI_Cell>();
	
	private			List<arca.Achievement>			m_achievementList;
	
	void Awake()
	{
		m_achievementList	= new List<arca.Achievement>();
	}

	public void Initialize(List<arca.Achievement> achievementList)
	{
		// The list passed in last time is cleared here, unless the same list is passed in again.
		if(m_achievementList != null && m_achievementList != achievementList)
		{
			// Clear empties the previous list object itself, so any other holder of that list also
			// sees it empty.
			m_achievementList.Clear();
		}
		
		m_achievementList = achievementList;
		
		// Clones copy the template's active state, so the template is switched on only while
		// cloning and off again afterwards.
		m_AchievementCell.gameObject.SetActive(true);
		
		LMHQuestUI_Cell achievementCell =null;
		
		if(m_AchievementCells.Count < achievementList.Count)
		{
			for(int index = m_AchievementCells.Count; index < m_achievementList.Count; index++)
			{
				achievementCell = GameObject.Instantiate(m_AchievementCell) as LMHQuestUI_Cell;
			
				achievementCell.transform.parent = m_AchievementCell.transform.parent;
				// Rows stack downward from the template, 128 units apart: index 2 sits 256 below
				// it.
				achievementCell.transform.localPosition = new Vector3(m_AchievementCell.transform.localPosition.x
				                                                     ,m_AchievementCell.transform.localPosition.y - index * 128.0f
				                                                     ,m_AchievementCell.transform.localPosition.z);
				achievementCell.transform.localRotation = Quaternion.identity;
				achievementCell.transform.localScale = new Vector3(1,1,1);
		
				achievementCell.name = string.Format("Achievement_{0}", index);
				
				m_AchievementCells.Add(achievementCell);
			}
		}
		
		m_AchievementCell.gameObject.SetActive(false);
		
		for(int index =0; index < m_AchievementCells.Count; index++)
		{
			m_AchievementCells[index].Clear();
		}
		
		for(int index =0; index < achievementList.Count; index++)
		{
			m_AchievementCells[index].Initialize(achievementList[index]);
			m_AchievementCells[index].gameObject.SetActive(false);
		}
	}
	
	public void ShowUI	()
	{
		this.gameObject.SetActive(true);
		
		for(int i = 0; i < m_AchievementCells.Count; i++)
		{
			// Show goes to every cached cell, including cells beyond the current list that were
			// only cleared.
			m_AchievementCells[i].Show(LMHQuestUI_Cell.CellInfoType.Achievement);
		}
	}
	
	public void HideUI	()
	{
		for(int i = 0; i < m_AchievementCells.Count; i++)
		{
			m_AchievementCells[i].Hide(LMHQuestUI_Cell.CellInfoType.Achievement);
		}
		
		this.gameObject.SetActive(false);
	}
}
