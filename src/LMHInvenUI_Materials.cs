/*
 * Shows the material items picked for an enchant and the crystal total they need. Initialize sets
 * the total to zero and disables every cell. SetMaterialItems fills cells from the given list,
 * sums the cost and keeps the list, so MatItemInfoList returns it until Clear empties it.
 */
using System.Collections.Generic;
using UnityEngine;

public class LMHInvenUI_Materials : MonoBehaviour 
{
	public LMHInvenUI_Cell[]    m_MaterialCells;
	public PAUILabel    m_Label_RequiredCrystal;
	/// <summary>
	/// Holds the same list object last passed to SetMaterialItems, so Clear also empties the
	/// caller's list.
	/// </summary>
	private List<LMHInvenUI.MatItemInfo> m_matItemInfoList;
	public List<LMHInvenUI.MatItemInfo> MatItemInfoList
	{
		get { return m_matItemInfoList;}
	}
	//-----------------------------------------
	public void Initialize()
	{
		setAmount_RequiredCrystal( 0);
		
		foreach( LMHInvenUI_Cell iCell in m_MaterialCells)
			iCell.SetEnable(false);
	}

	public void Clear()
	{
		if( m_matItemInfoList != null)	m_matItemInfoList.Clear();
	}
	
	public void SetMaterialItems( List<LMHInvenUI.MatItemInfo> matItemInfoList)
	{
		ulong requiredCrystal = 0;
		// Logs the count and every entry before any cell changes.
		Debug.Log("LMHInvenUI_Materials::SetMaterialItems\t\t\t matItemList.Count = " + matItemInfoList.Count);
		
		foreach( LMHInvenUI.MatItemInfo iMatInfo in matItemInfoList)
		{
			Debug.Log("matItemInfo\t\t realIndex = " + iMatInfo.realIndex + ", item_id = " + iMatInfo.matItem.item_id + ", item_amount = " + iMatInfo.matItem.item_amount);
		}
		
		// Only cells with an index below the list count are filled. A material not found in the
		// inventory leaves its cell untouched and adds no cost.
		for( int i=0; i<m_MaterialCells.Length; i++)
		{
			if( i >= matItemInfoList.Count)
			{
				m_MaterialCells[i].SetEnable(false);
			}
			else
			{
				arca.ItemInfo	itemInfo = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId( matItemInfoList[i].matItem.item_id);
				if( itemInfo != null)
				{
					m_MaterialCells[i].SetEnable(true);
					
					if( itemInfo.name_id == 10000) //강화의 두루마리
					{
						m_MaterialCells[i].Initialize( i, itemInfo, matItemInfoList[i].matItem.item_amount);

						// Scrolls add enchant_cost times amount, while equipment adds enchant_cost
						// once. A scroll costing 20 with amount 5 plus a weapon costing 100 gives
						// 200.
						if( itemInfo.enchant_costSpecified)
							requiredCrystal += itemInfo.enchant_cost * matItemInfoList[i].matItem.item_amount;
					}
					else if( itemInfo.name_id == 10002) //특별강화의 두루마리
					{
						m_MaterialCells[i].Initialize( i, itemInfo, matItemInfoList[i].matItem.item_amount);

						if( itemInfo.enchant_costSpecified)
							requiredCrystal += itemInfo.enchant_cost * matItemInfoList[i].matItem.item_amount;
					}
					else if( itemInfo.name_id < 10000) //장비아이템
					{
						m_MaterialCells[i].SetEnable(true);
						m_MaterialCells[i].Initialize( i, itemInfo);

						if( itemInfo.enchant_costSpecified)
							requiredCrystal += itemInfo.enchant_cost;
					}
					
					// Each found material also gets its cell's remover enabled.
					m_MaterialCells[i].SetEnable_Remover(true);
				}
			}
		}

		setAmount_RequiredCrystal( requiredCrystal);
		
		// Stored only after the label is updated, so the list is kept even when the cost is too
		// high.
		m_matItemInfoList = matItemInfoList;
	}

	private void setAmount_RequiredCrystal( ulong amount)
	{
		// A zero amount always uses the plain format; otherwise red is used only on a shortfall,
		// as with 300 needed and 250 held.
		if( amount == 0 || PAGameDataManager.instance.GetCurrentAccount().AccountCrystal >= amount)
			m_Label_RequiredCrystal.text = string.Format("{0:n0} / {1:n0}", amount, PAGameDataManager.instance.GetCurrentAccount().AccountCrystal);
		else
			m_Label_RequiredCrystal.text = string.Format("[ff0000]{0:n0} / {1:n0}", amount, PAGameDataManager.instance.GetCurrentAccount().AccountCrystal);
	}
}
