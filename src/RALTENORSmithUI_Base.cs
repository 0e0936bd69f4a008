/*
 * Base for smithing screens that collect up to five material entries picked from inventory cells
 * and turn them into an arca.MaterialItem list for a request. AddMaterialItem adds, stacks or
 * removes a cell's item in m_matItemInfoList, and getMaterialItemList copies the entries' items
 * into m_matItemList. Subclasses override the empty virtual hooks.
 */
using UnityEngine;
using System.Collections.Generic;
using arca;

public class RALTENORSmithUI_Base : MonoBehaviour
{
	public LMHInvenUI_Cell[] m_MaterialCells;

	public struct MatItemInfo
	{
		public int realIndex;
		public arca.MaterialItem matItem;
		
		public MatItemInfo(int idx)
		{
			realIndex = idx;
			matItem = new MaterialItem();
		}
	}

	protected List<MatItemInfo> m_matItemInfoList;
	protected List<arca.MaterialItem> m_matItemList;

	public List<MatItemInfo> MatItemInfoList
	{
		get { return m_matItemInfoList; }
	}

	public List<arca.MaterialItem> MaterialItemList
	{
		get { return m_matItemList; }
	}

	public virtual bool AddMaterialItem(LMHInvenUI_Cell cell)
	{
		bool bResult = false;

		MatItemInfo matItemInfo;

		// Entries are matched by item ID, so each item appears at most once, and a sixth distinct
		// item is refused.
		int iMatItemIndex = m_matItemInfoList.FindIndex(item => item.matItem.item_id == cell.ItemId);
		if (iMatItemIndex < 0)
		{
			if (m_matItemInfoList.Count < 5)
			{
				matItemInfo = new MatItemInfo(cell.RealIndex);

				// The ID is read from the inventory list at the cell's RealIndex, not from the
				// cell itself.
				matItemInfo.matItem.item_id = LMHSubSceneGameUI.Instance.m_Inventory.m_InvenUI.ItemInfoList[cell.RealIndex].item_id;
				matItemInfo.matItem.item_amount = 1;

				m_matItemInfoList.Add(matItemInfo);

				if (cell.ItemInfo != null)
				{
					if (cell.ItemInfo.name_id == 10000 ||
						cell.ItemInfo.name_id == 10002)
					{
						cell.DecreaseItemCount();
					}
				}
				bResult = true;
			}
		}
		else
		{
			if (cell.ItemInfo != null )
			{
				if( cell.ItemInfo.name_id == 10000 ||
					cell.ItemInfo.name_id == 10002 )
				{
					// For the two listed name_id values, the amount rises by one per pick until it
					// reaches the cell's amount. The write persists through the list's struct copy
					// because matItem is a reference.
					if( m_matItemInfoList[ iMatItemIndex ].matItem.item_amount < cell.ItemInfo.amount)
					{
						m_matItemInfoList[iMatItemIndex].matItem.item_amount += 1;
						cell.DecreaseItemCount();
					}
					bResult = true;
				}
				else
				{
					// Any other item already present is removed, so picking it a second time
					// toggles it off and returns false.
					m_matItemInfoList.RemoveAt( iMatItemIndex );
					bResult = false;
				}
			}
		}

		return bResult;
	}

	protected virtual void setMaterialItems()
	{

	}

	public virtual void DoConfirmedAction()
	{

	}

	// Packet에 사용할 Meterial Item List를 정리한다.
	protected bool getMaterialItemList()
	{
		if (m_matItemInfoList == null || m_matItemInfoList.Count == 0)
		{
			return false;
		}

		if (m_matItemList != null)
			m_matItemList.Clear();

		// Builds a fresh list on each call and returns false when there are no entries to send.
		m_matItemList = new List<MaterialItem>();

		foreach (MatItemInfo matItemInfo in m_matItemInfoList)
		{
			if (matItemInfo.matItem != null)
				m_matItemList.Add(matItemInfo.matItem);
		}

		if (m_matItemList == null || m_matItemList.Count == 0)
		{
			return false;
		}

		return true;
	}

}
