/*
 * Represents one row of inventory cells and maps its local slots to a global cell index.
 * Initialize collects the LMHInvenUI_Cell components on the direct children, in child order, and
 * records the row index. The Set methods then fill or toggle a cell by slot and ignore slots past
 * the collected count. Whether a filled cell looks selectable depends on the game mode and, in the
 * blacksmith's enchant mode, on the item itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class LMHInvenUI_Molecule : MonoBehaviour 
{
	/// <summary>
	/// Row index used for global cell indices. Setting RealIndex also calls changeIndexLabel, while
	/// Initialize writes the field directly.
	/// </summary>
	private int 				m_realIndex;
	public int RealIndex
	{
		get { return m_realIndex;}
		set 
		{ 
			m_realIndex = value;
			changeIndexLabel();
		}
	}

	[HideInInspector]
	public List<LMHInvenUI_Cell> m_ItemCellList = new List<LMHInvenUI_Cell>();

	//-------------------------------------
	public void Initialize( int molIdx)
	{
		LMHInvenUI_Cell cell = null;

		// Child order decides slot order, and children without the cell component are skipped.
		if( m_ItemCellList != null)	m_ItemCellList.Clear();

		for( int i=0; i<gameObject.transform.childCount; i++)
		{
			cell = gameObject.transform.GetChild(i).GetComponent<LMHInvenUI_Cell>();
			if( cell != null)
				m_ItemCellList.Add( cell);
		}

		m_realIndex = molIdx;
	}

	public void Clear()
	{
		// Resets every cell and then drops them all, so Initialize must run again before any Set
		// method finds a slot.
		foreach( LMHInvenUI_Cell iCell in m_ItemCellList)
			iCell.Clear();

		if( m_ItemCellList != null)	m_ItemCellList.Clear();
	}

	public void SetItemCell( int cellIdx, arca.ItemInfo itemInfo)
	{
		if( cellIdx >= m_ItemCellList.Count) return;

		// Assumes every row holds the same number of slots: row 3 with 5 cells puts slot 2 at
		// global index 17.
		int realCellIdx = m_realIndex * m_ItemCellList.Count + cellIdx;

		m_ItemCellList[cellIdx].Initialize( realCellIdx, itemInfo);

		if( LMHSceneGame.Instance.CurrentGameMode == LMHSceneGame.eGameMode.Blacksmith)
		{
			if( LMHSubSceneGameUI.Instance.m_Blacksmith.CurSmithMode == LMHGameUI_Blacksmith.eSmithMode.Enchant)
			{
				// In enchant mode, cells holding name_id 0 or the weapon equipped for boss-mode
				// ready look unselectable. Every other case looks selectable.
				if( itemInfo.name_id == 0) 
				{
					m_ItemCellList[cellIdx].SetSelectableVisual(false);
				}
				else if( itemInfo.item_id == LMHSubSceneGameUI.Instance.m_BossModeReady.EquipedWeaponId)
				{
					m_ItemCellList[cellIdx].SetSelectableVisual(false);
				}
				else
				{
					m_ItemCellList[cellIdx].SetSelectableVisual(true);
				}
			}
			else
			{
				m_ItemCellList[cellIdx].SetSelectableVisual(true);
			}
		}
		else
		{
			m_ItemCellList[cellIdx].SetSelectableVisual(true);
		}
	}

	public void SetSupplyItemCell( int cellIdx, arca.ItemInfo itemInfo)
	{
		if( cellIdx >= m_ItemCellList.Count) return;
		
		int realCellIdx = m_realIndex * m_ItemCellList.Count + cellIdx;
		
		m_ItemCellList[cellIdx].Initialize( realCellIdx, itemInfo);

		// Supply items look unselectable only while the game mode is BossModeReady.
		if( LMHSceneGame.Instance.CurrentGameMode == LMHSceneGame.eGameMode.BossModeReady)
		{
			m_ItemCellList[cellIdx].SetSelectableVisual(false);
		}
		else
		{
			m_ItemCellList[cellIdx].SetSelectableVisual(true);
		}
	}
	public void SetVisibleCell( int cellIdx, bool bVisible)
	{
		if( cellIdx >= m_ItemCellList.Count) return;
		
		m_ItemCellList[cellIdx].SetEnable( bVisible);
	}

	public void SetEnchantModeCell( int cellIdx, bool bEnchantMode)
	{
		if( cellIdx >= m_ItemCellList.Count) return;
		
		m_ItemCellList[cellIdx].SetEnable_MaterailMenu( bEnchantMode);
	}


	/// <summary>
	/// Enables the first cellCount slots in list order and disables the rest, so a count of 0 hides
	/// them all.
	/// </summary>
	public void ControllVisibility( int cellCount)
	{
		int tmpCount = 0;
		foreach( LMHInvenUI_Cell iCell in m_ItemCellList)
		{
			if( tmpCount < cellCount)
			{
				iCell.SetEnable( true);
			} 
			else 
			{
				iCell.SetEnable( false);
			}
			
			tmpCount++;
		}
	}

	private void changeIndexLabel()
	{
		
	}
}
