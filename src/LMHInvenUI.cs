/*
 * Drives a vertically scrolling item grid that reuses a fixed pool of child rows
 * (LMHInvenUI_Molecule), each holding a list of cells. initData builds one flat list of ItemInfo
 * from the current account: in All mode up to two scroll supply entries come first, then the equip
 * items. A cell's real index is its position in that list, that is row times cells per row plus
 * column. Once initialized, Update moves rows that leave the panel to the opposite end and rebinds
 * them through updateItem, while Initialize, Refresh and RefreshSorting rebind every row at once
 * through initCellData. After StartEnchantMode, cells can be picked as enchant materials, kept in
 * m_matItemInfoList with at most five entries and pushed to LMHSubSceneGameUI after each change.
 */
using UnityEngine;
using System.Collections.Generic;


public class LMHInvenUI : MonoBehaviour
{
	/// <summary>
	/// Vertical spacing between rows in local units. Row i is laid out at m_startMolYpos minus i
	/// times this value, and updateContent divides a row's y by it to get the row's real index, so
	/// changing it in the Inspector changes both the layout and the index mapping.
	/// </summary>
	public int m_ItemHeight = 133;
	/// <summary>
	/// Offset of the first row. Because it is below half of m_ItemHeight, rounding y / m_ItemHeight
	/// gives back the row number: 10 / 133 rounds to 0, and row 5 at 10 - 665 = -655 gives -4.92,
	/// which rounds to -5.
	/// </summary>
	private float m_startMolYpos = 10f;

	/// <summary>
	/// Supplies the current sorting type and CheckSelectedMark. RefreshSorting, initData in
	/// NewBlacksmith mode and every row wrap read it, so it must be assigned before any of them
	/// runs.
	/// </summary>
	public LMHGameUI_Inventory m_OwnerGameUI = null;
	/// <summary>
	/// Clipping panel. updateContent converts its world corners into this object's local space to
	/// find the visible centre.
	/// </summary>
	public UIPanel m_ParentPanel = null;

	/// <summary>
	/// Guards Update: while false, updateContent does not run, so rows are neither moved nor
	/// rebound during Initialize, Refresh or RefreshSorting, or at any time after Clear.
	/// </summary>
	private bool m_bInitialized = false;

	/// <summary>
	/// Row pool in child order. Its count sets the wrap distance in updateContent and the modulo in
	/// initCellData. Cell lookups by index or by id scan only these rows, so an item that is
	/// scrolled out of view has no cell.
	/// </summary>
	List<LMHInvenUI_Molecule> m_childMolecules;

	/// <summary>
	/// Set by Initialize. All places supply entries before the equip items; OnlyWeapon shows equip
	/// items only.
	/// </summary>
	LMHGameUI_Inventory.eInventoryType m_curInvenType;

	//인벤토리 리프레쉬할 때에, 가장 위에 보이던 것을 기억함.
	//인벤토리 내 아이템이 소팅될 경우에는, 적용이 안 됨. scroll중에도 적용이 안 됨.
	int m_topMolRealIndex = 0; 

	/// <summary>
	/// With these bounds, updateContent lets a row wrap only to a rounded y index from -19 to 0,
	/// that is real rows 0 through 19. If the two bounds were equal, the range test would be
	/// skipped.
	/// </summary>
	private int m_minIndex = -19;
	private int m_maxIndex = 0;

	/// <summary>
	/// Amounts of the two scroll supply items as read by initData. updateItem uses them to decide
	/// which supply cells row 0 shows.
	/// </summary>
	ulong m_encScrollCount = 0;
	ulong m_blessedEncScrollCount = 0;
	int m_weaponCount = 0;

	/// <summary>
	/// In All mode this is the number of supply entries added plus m_weaponCount; in OnlyWeapon it
	/// is the equip count. updateItem subtracts m_weaponCount from it to get the supply count.
	/// </summary>
	int m_totalCellDataCount = 0;

	/// <summary>
	/// Flat data behind the grid: the cell with real index n shows entry n. initData fills it and
	/// SortItems reorders it in place. The ItemInfoList property hands out this same object, so
	/// callers see those changes.
	/// </summary>
	List<arca.ItemInfo> m_itemInfoList;

	public List<arca.ItemInfo> ItemInfoList { get { return m_itemInfoList; } }

	/// <summary>
	/// Pairs a selected material with the real index of the cell it was picked from.
	/// RemoveMaterialItem uses that index to find the cell whose displayed count it restores.
	/// </summary>
	public struct MatItemInfo
	{
		public int realIndex;
		public arca.MaterialItem matItem;

		/// <summary>
		/// Starts the entry with a new, empty MaterialItem. AddMaterialItem then sets its id and an
		/// amount of 1.
		/// </summary>
		public MatItemInfo(int idx)
		{
			realIndex = idx;
			matItem = new arca.MaterialItem();
		}
	}

	List<MatItemInfo> m_matItemInfoList; //강화실패한 것들은 이 리스트에는 남으나, send 시에는 지워져서 나간다.
	/// <summary>
	/// Built by GetMaterialItemList from the matItem of each entry in m_matItemInfoList.
	/// </summary>
	List<arca.MaterialItem> m_matItemList;

	/// <summary>
	/// Returns the live list, which stays null until StartEnchantMode first runs.
	/// </summary>
	public List<MatItemInfo> MatItemInfoList { get { return m_matItemInfoList; } }
	/// <summary>
	/// Selects which name id getSupplyItemInfo and getSupplyItem_InvenList match: 10000, 10002 or
	/// 20000, in member order.
	/// </summary>
	private enum eSupplyItemType
	{
		EncScroll = 0,
		BlessedEncScroll = 1,
		Book = 2
	}

	public List<arca.MaterialItem> MaterialItemList { get { return m_matItemList; } }

	/// <summary>
	/// Rebuilds the whole view for an inventory type. The steps run in order: rows are collected
	/// and laid out from the top, m_topMolRealIndex is reset, the data is rebuilt, and then
	/// initCellData binds list rows 0 to n-1 to real rows 0 to n-1.
	/// </summary>
	public void Initialize(LMHGameUI_Inventory.eInventoryType invenType)
	{
		// Set to false first so that Update does not call updateContent while the rows and the
		// data are half rebuilt.
		m_bInitialized = false;

		//Init. view position.
		gameObject.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		//--

		if (m_childMolecules != null)
		{
			// Each old row is cleared before the list is emptied. Rows are found again from the
			// children below, so the same objects may be added back.
			foreach (LMHInvenUI_Molecule mol in m_childMolecules)
			{
				if (mol != null)
					mol.Clear();
			}
			m_childMolecules.Clear(); //at the behind of delete.
		}
		else
		{
			m_childMolecules = new List<LMHInvenUI_Molecule>();
		}
		//--

		if (m_itemInfoList != null)
			m_itemInfoList.Clear(); //이건 ClearInventory가 아니라, client에 이미 저장되어 있는 ItemInfo만 지우면 됨. 서버에는 안 건드림.
		// A new list replaces the cleared one. If a caller kept the old object through
		// ItemInfoList, that object stays empty.
		m_itemInfoList = new List<arca.ItemInfo>();

		//when this function is called, we can't expect Molecules have been already loaded.
		LMHInvenUI_Molecule tempMol = null;
		// Scans every child of this transform, but only children with LMHInvenUI_Molecule become
		// rows. Each row is initialized with its child index i, which differs from its place in
		// m_childMolecules if other children come before it.
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			tempMol = gameObject.transform.GetChild(i).GetComponent<LMHInvenUI_Molecule>();
			if (tempMol != null)
			{
				m_childMolecules.Add(tempMol);
				tempMol.Initialize(i);
			}
		}

		// reset molecule position 
		{
			float movedYPos;
			for (int i = 0; i < m_childMolecules.Count; i++)
			{
				// Lays the rows out top-down by list index. With the defaults, row 0 sits at y 10,
				// row 1 at -123 and row 2 at -256.
				movedYPos = m_startMolYpos - (m_ItemHeight * i);

				m_childMolecules[i].transform.localPosition = new Vector3(0f, movedYPos, 0f);
			}
		}

		m_curInvenType = invenType;
		// A new inventory type always starts at the top, unlike Refresh, which keeps this value.
		m_topMolRealIndex = 0;

		// initData must run before initCellData, which reads m_itemInfoList through updateItem.
		initData();

		initCellData();

		//Init. view position.
		gameObject.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		//--

		m_bInitialized = true;
	}

	/// <summary>
	/// Releases the data and the rows. Afterwards m_itemInfoList and m_childMolecules are null, so
	/// Refresh, RefreshSorting and the lookups need Initialize first. The material lists are only
	/// emptied, not set to null.
	/// </summary>
	public void Clear()
	{
		m_bInitialized = false;

		if (m_matItemInfoList != null)
			m_matItemInfoList.Clear();

		if (m_matItemList != null)
			m_matItemList.Clear();

		if (m_itemInfoList != null)
		{
			m_itemInfoList.Clear();
			m_itemInfoList = null;
		}

		if (m_childMolecules != null)
		{
			foreach (LMHInvenUI_Molecule mol in m_childMolecules)
			{
				mol.Clear();
			}
			m_childMolecules.Clear();
			m_childMolecules = null;
		}
	}

	//this function _can_ be called with scrolling while initialization is not completed, actually.
	public void Refresh()
	{
		// Reloads the data from the account but keeps m_topMolRealIndex and the rows' current
		// positions, so initCellData rebinds the rows starting from the remembered top.
		m_bInitialized = false;

		initData();

		initCellData();

		m_bInitialized = true;
	}

	/// <summary>
	/// Reorders the data already loaded instead of reading the account again, then rebinds the
	/// rows. The sorting type comes from m_OwnerGameUI.
	/// </summary>
	public void RefreshSorting()
	{
		m_bInitialized = false;

		SortItems(m_OwnerGameUI.m_CurrentSortingType);

		initCellData();

		m_bInitialized = true;
	}

	/// <summary>
	/// Rebuilds m_itemInfoList and the counts from the current account; m_itemInfoList must already
	/// exist, as Initialize creates it. Example in All mode: 3 enchant scrolls, no blessed scrolls
	/// and 7 equip items give 8 entries and an m_totalCellDataCount of 8.
	/// </summary>
	private void initData()
	{
		if (m_itemInfoList != null)
			m_itemInfoList.Clear();

		m_totalCellDataCount = 0;

		if (m_curInvenType == LMHGameUI_Inventory.eInventoryType.All)
		{
			//supply item.
			arca.ItemInfo supplyInfo = getSupplyItemInfo(eSupplyItemType.EncScroll);
			if (supplyInfo != null)
			{
				m_encScrollCount = supplyInfo.amount;
				// A stack with zero amount gets no entry, but the stored count still becomes 0,
				// and updateItem reads that count.
				if (m_encScrollCount > 0)
				{
					m_totalCellDataCount++;

					m_itemInfoList.Add(supplyInfo);
				}
			}

			supplyInfo = getSupplyItemInfo(eSupplyItemType.BlessedEncScroll);
			if (supplyInfo != null)
			{
				m_blessedEncScrollCount = supplyInfo.amount;
				if (m_blessedEncScrollCount > 0)
				{
					m_totalCellDataCount++;

					m_itemInfoList.Add(supplyInfo);
				}
			}

			m_weaponCount = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetEquipItemCount();

			m_totalCellDataCount += m_weaponCount;
		}
		else if (m_curInvenType == LMHGameUI_Inventory.eInventoryType.OnlyWeapon)
		{
			// m_weaponCount is not updated here; updateItem reads it only in All mode.
			m_totalCellDataCount = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetEquipItemCount();
		}

		//weapon.
		for (int i = 0; i < PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetEquipItemCount(); i++)
		{
			// Null entries are skipped, so the list can hold fewer equip items than
			// GetEquipItemCount reports, while m_totalCellDataCount still counts them.
			arca.ItemInfo equipItemInfo = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByInvenoryIdx(i);
			if (equipItemInfo != null)
			{
				m_itemInfoList.Add( equipItemInfo );
			}
		}
		//--

        LMHSubSceneGameUI.Instance.SetItemTotalCount(m_itemInfoList.Count);
        // Only NewBlacksmith mode sorts during initData, after the total count has been reported.
        // In other modes the list stays in inventory order until RefreshSorting.
        if(LMHSceneGame.Instance.CurrentGameMode == LMHSceneGame.eGameMode.NewBlacksmith)
            SortItems(m_OwnerGameUI.m_CurrentSortingType);
	}

	private void initCellData()
	{
		// Walks the pool in a circle starting from the row that should be on top. Example with 6
		// rows and m_topMolRealIndex 8: the start is 8 % 6 = 2, so list rows 2, 3, 4, 5, 0 and 1
		// get real rows 8 to 13. The pool needs at least one row, because the modulo divides by
		// its count.
		int topMolListIdx = m_topMolRealIndex % m_childMolecules.Count;
		int curMolListIdx = 0;
		for (int loopCnt = 0; loopCnt < m_childMolecules.Count; loopCnt++)
		{
			if (topMolListIdx + loopCnt < m_childMolecules.Count)
			{
				curMolListIdx = topMolListIdx + loopCnt;
			}
			else
			{
				curMolListIdx = topMolListIdx + loopCnt - m_childMolecules.Count;
			}

			updateItem(m_childMolecules[curMolListIdx], loopCnt, m_topMolRealIndex + loopCnt);
		}
	}

	void Update()
	{
		if (m_bInitialized)
		{
			updateContent();
		}
	}

	/// <summary>
	/// True for any index outside m_itemInfoList, negative ones included. Only the index is
	/// checked, not whether the entry is null.
	/// </summary>
	public bool IsEmptyCell(int cellIdx)
	{
		if (cellIdx >= m_itemInfoList.Count || cellIdx < 0)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Splits a real index into row (index / cells per row) and column (index % cells per row),
	/// using the first row's cell count for every row. Example with 4 cells per row: index 9 is row
	/// 2, column 1. The y comes from the pooled row bound to that row; if no row is bound to it,
	/// list row 0 is used.
	/// </summary>
	public Vector3 GetCellPosition(int cellRealIdx)
	{
		//column idx.
		int molIdx = cellRealIdx / m_childMolecules[0].m_ItemCellList.Count;

		//row idx.
		int cellIdx = cellRealIdx % m_childMolecules[0].m_ItemCellList.Count;

		//mol list idx.
		int molListIdx = 0;
		for (int i = 0; i < m_childMolecules.Count; i++)
		{
			if (m_childMolecules[i].RealIndex == molIdx)
			{
				molListIdx = i;
				break;
			}
		}

		//position y
		float posY = m_childMolecules[molListIdx].transform.localPosition.y;

		//position x
		float posX = m_childMolecules[molListIdx].m_ItemCellList[cellIdx].transform.localPosition.x;

		Vector3 pos = new Vector3(posX, posY, 0f);

		return pos;
	}

	/// <summary>
	/// Finds the item among the cells that are bound now and returns that cell's position. An item
	/// that is in no bound cell gets the fixed vector at the end instead.
	/// </summary>
	public Vector3 GetCellPosition(ulong itemId)
	{
		for (int i = 0; i < m_childMolecules.Count; i++)
		{
			for (int j = 0; j < m_childMolecules[i].m_ItemCellList.Count; j++)
			{
				if (m_childMolecules[i].m_ItemCellList[j].ItemId == itemId)
				{
					return GetCellPosition(m_childMolecules[i].m_ItemCellList[j].RealIndex);
				}
			}
		}

		return new Vector3(-280f, 45f, 0f);
	}

	/// <summary>
	/// Returns 0 when the index is at or past the end of the list. A negative index is passed on to
	/// the list indexer, which throws.
	/// </summary>
	public ulong GetSelectedItemId(int cellRealIdx)
	{
		if (cellRealIdx >= m_itemInfoList.Count)
		{
			return 0;
		}

		return m_itemInfoList[cellRealIdx].item_id;
	}

	/// <summary>
	/// Returns the position of the first entry with this id, which is also that item's cell real
	/// index, or -1 when the list is empty or has no match.
	/// </summary>
	public int GetCellIndexFromId(ulong id)
	{
		if(m_itemInfoList.Count == 0)
			return -1;

		return m_itemInfoList.FindIndex(delegate (arca.ItemInfo obj) { return obj.item_id == id; });
	}

	/// <summary>
	/// Gives both material lists new objects; AddMaterialItem and RemoveMaterialItem need
	/// m_matItemInfoList, so this must run before either of them. The old lists are emptied first,
	/// so a caller still holding one through a property sees it empty.
	/// </summary>
	public void StartEnchantMode()
	{
		if (m_matItemInfoList != null)
			m_matItemInfoList.Clear();

		m_matItemInfoList = new List<MatItemInfo>();

		if (m_matItemList != null)
			m_matItemList.Clear();

		m_matItemList = new List<arca.MaterialItem>();
	}

	/// <summary>
	/// Empties the selections but keeps the list objects, so a later AddMaterialItem still works
	/// without StartEnchantMode.
	/// </summary>
	public void StopEnchantMode()
	{
		if (m_matItemInfoList != null)
			m_matItemInfoList.Clear();

		if (m_matItemList != null)
			m_matItemList.Clear();
	}

	public bool IsSelectableAsMaterial(GameObject go)
	{
		bool result = false;

		return result;
	}

	/// <summary>
	/// Picks the clicked cell's item as a material and returns true when a pick for that item is
	/// held afterwards. Name id 0 and the weapon equipped for boss mode are refused with a toast. A
	/// new item is added with amount 1 while fewer than five entries exist. A repeat pick of either
	/// scroll id adds one more, while any other item picked again is removed. Every path past the
	/// early returns sends the list to LMHSubSceneGameUI.
	/// </summary>
	public bool AddMaterialItem(GameObject go)
	{
		bool result = false;

		LMHInvenUI_Cell cell = go.GetComponent<LMHInvenUI_Cell>();
		if (cell == null)
		{
			return false;
		}

		Debug.Log("cell real index = " + cell.RealIndex);
		MatItemInfo data;
		// The id comes from m_itemInfoList at the cell's real index. The fuller record, including
		// the stack amount used below, is then read back from the account.
		arca.ItemInfo info = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId( m_itemInfoList[cell.RealIndex].item_id );
		if (info == null)
		{
			return false; //impossible code route.
		}

		if (info.name_id == 0)
		{
			LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoMat_IvoryTower"));
			return false ;
		}

		if (info.item_id == LMHSubSceneGameUI.Instance.m_BossModeReady.EquipedWeaponId)
		{
			LMHBattle.Instance.ShowToastMessage( PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Toast_NoMat_Equipped") );
			return false;
		}

		// Entries are matched by item id, so each item has at most one entry; for scrolls, its
		// amount counts the repeated picks.
		int lookIdx = m_matItemInfoList.FindIndex(delegate (MatItemInfo item) { return item.matItem.item_id == m_itemInfoList[cell.RealIndex].item_id; });

        if (lookIdx < 0)
         {
             // At five entries a new item is not added and result stays false, although the list
             // is still sent below. For example, with five weapons picked, a sixth pick returns
             // false.
             if (m_matItemInfoList.Count < 5)
             {
                 data = new MatItemInfo(cell.RealIndex);
                 data.matItem.item_id = m_itemInfoList[cell.RealIndex].item_id; //아이디를 복사.
                 data.matItem.item_amount = 1;

                 m_matItemInfoList.Add(data);

                 if (info != null)
                 {
                     // For the two scroll name ids, the cell's shown count drops by one with each
                     // pick, matching item_amount. Other items leave their cell unchanged.
                     if (info.name_id == 10000 || info.name_id == 10002)
                     {
                         go.GetComponent<LMHInvenUI_Cell>().DecreaseItemCount();
                     }
                 }
                 
                 result = true;
             }
         }
         else
         {
		     if (info != null)
		     {
                 if (info.name_id == 10000 || info.name_id == 10002)
				{

                     // Picks are capped at the stack's amount: with 3 scrolls owned and 3 already
                     // picked, nothing changes, but result is still true.
                     if (m_matItemInfoList[lookIdx].matItem.item_amount >= info.amount)
                     {
                         //user message: max count over.
                     }
                     else
                     {
                         // The indexer returns a copy of the struct. Writing through that copy is
                         // only allowed because matItem is a reference, so the increment lands on
                         // the MaterialItem stored in the list.
                         m_matItemInfoList[lookIdx].matItem.item_amount++;

                         go.GetComponent<LMHInvenUI_Cell>().DecreaseItemCount();
                     }

                     result = true;
				}
				else //stack material ex) book
				{
					//해당 아이템 자체가 사라지는게 아니라, 지워진 모양으로 보이게만 한다.
					m_matItemInfoList.RemoveAt(lookIdx);

					// A second pick of a non-scroll item deselects it and returns false; its cell
					// is not touched here.
					result = false;
				}
		     }
         }


		 // Sent after every change, and also when nothing changed, for example at the five-entry
		 // limit.
		 LMHSubSceneGameUI.Instance.SetMaterialItems(m_matItemInfoList);

		return result;
	}

	/// <summary>
	/// Undoes one pick of the given material. For the scroll ids, the amount drops by one and the
	/// cell recorded in realIndex gets one count back; at zero the entry is removed. Other items
	/// lose their entry outright. A cell is found only while its row is bound, so a scrolled-off
	/// cell keeps its lowered count. Items no longer in the account are ignored.
	/// </summary>
	public void RemoveMaterialItem(MatItemInfo matItemInfo)
	{
		arca.ItemInfo info = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId( matItemInfo.matItem.item_id );
		if (info == null)
		{
			return;
		}

		if (info.name_id == 10000 || info.name_id == 10002)
		{
			for(int i=0;i<m_matItemInfoList.Count;i++)
			{
				LMHInvenUI_Cell cell = null;
				if (m_matItemInfoList[i].matItem.item_id == matItemInfo.matItem.item_id)
				{
                    // As in AddMaterialItem, this changes the amount on the stored MaterialItem,
                    // not on a copy.
                    m_matItemInfoList[i].matItem.item_amount--;

					if (m_matItemInfoList[i].matItem.item_amount <= 0)
					{
						cell = GetCelllbyRealIndex(matItemInfo.realIndex);
						if (cell != null)
						{
							cell.IncreaseItemCount();
						}

						m_matItemInfoList.RemoveAt(i);

						// AddMaterialItem keeps ids unique, so at most one entry matches and the
						// loop can stop once it is removed.
						break;
					}
					else
					{
						cell = GetCelllbyRealIndex(matItemInfo.realIndex);
						if (cell != null)
						{
							cell.IncreaseItemCount();
						}
					}
				}
			}
		}
		else //stack material ex) book
		{
			for (int i = 0; i < m_matItemInfoList.Count; i++)
			{
				if (m_matItemInfoList[i].matItem.item_id == matItemInfo.matItem.item_id)
				{
					m_matItemInfoList.RemoveAt(i);
					break;
				}
			}
		}

		LMHSubSceneGameUI.Instance.SetMaterialItems(m_matItemInfoList);
	}

	/// <summary>
	/// Returns null rather than an empty list when nothing is picked. Otherwise it builds a new
	/// list of the MaterialItem objects themselves and empties the list returned by the previous
	/// call.
	/// </summary>
	public List<arca.MaterialItem> GetMaterialItemList()
	{
		if (m_matItemInfoList == null || m_matItemInfoList.Count == 0)
		{
			return null;
		}

		if (m_matItemList != null)
			m_matItemList.Clear();

		m_matItemList = new List<arca.MaterialItem>();

		foreach (MatItemInfo matInfo in m_matItemInfoList)
		{
			if (matInfo.matItem != null)
				m_matItemList.Add(matInfo.matItem);
		}

		return m_matItemList;
	}

	/// <summary>
	/// Finds the cell bound to this real index among the rows now in the pool, or returns null when
	/// that cell is scrolled out of view.
	/// </summary>
	public LMHInvenUI_Cell GetCelllbyRealIndex(int realIdx)
	{
		for (int i = 0; i < m_childMolecules.Count; i ++ )
		{
			for (int j = 0; j < m_childMolecules[i].m_ItemCellList.Count; j++ )
			{
				if (m_childMolecules[i].m_ItemCellList[j].RealIndex == realIdx)
				{
					return m_childMolecules[i].m_ItemCellList[j];
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Compares each bound cell's ItemInfo.item_id and returns null when no bound cell shows the
	/// item.
	/// </summary>
	public LMHInvenUI_Cell GetCellByItemId(ulong itemId)
	{
		for (int i = 0; i < m_childMolecules.Count; i++)
		{
			for (int j = 0; j < m_childMolecules[i].m_ItemCellList.Count; j++)
			{
				if (m_childMolecules[i].m_ItemCellList[j].ItemInfo.item_id == itemId)
				{
					return m_childMolecules[i].m_ItemCellList[j];
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Scans the account's supply inventory for the first entry whose name id matches the type.
	/// Returns null when there is none or the inventory is empty. initData takes the amount from
	/// the result.
	/// </summary>
	private arca.ItemInfo getSupplyItemInfo(eSupplyItemType type)
	{
		//in inventory.
		for (int i = 0; i < PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetSupplyItemCount(); i++)
		{
			arca.ItemInfo tempItemInfo  = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaSupplyItemByInventoryIdx(i);
			if (tempItemInfo != null)
			{
				if (type == eSupplyItemType.EncScroll)
				{
					if (tempItemInfo.name_id == 10000) //hard coding
					{
					    return tempItemInfo;
					}
				}
				else if (type == eSupplyItemType.BlessedEncScroll)
				{
					if (tempItemInfo.name_id == 10002) //hard coding
					{
					    return tempItemInfo;
					}
				}
				else if (type == eSupplyItemType.Book)
				{
					if (tempItemInfo.name_id == 20000) //hard coding
					{
						return tempItemInfo;
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Same match as getSupplyItemInfo but over m_itemInfoList, so it finds a scroll only if
	/// initData added it, which needs an amount above zero.
	/// </summary>
	private arca.ItemInfo getSupplyItem_InvenList(eSupplyItemType type)
	{
		//in inventory.
		for (int i = 0; i < m_itemInfoList.Count; i++)
		{
			if (type == eSupplyItemType.EncScroll)
			{
				if (m_itemInfoList[i].name_id == 10000) //hard coding
				{
					return m_itemInfoList[i];
				}
			}
			else if (type == eSupplyItemType.BlessedEncScroll)
			{
				if (m_itemInfoList[i].name_id == 10002) //hard coding
				{
					return m_itemInfoList[i];
				}
			}
			else if (type == eSupplyItemType.Book)
			{
				if (m_itemInfoList[i].name_id == 20000) //hard coding
				{
					return m_itemInfoList[i];
				}
			}
		}

		return null;
	}

	//<-- about updating of infinite scrolling<--
	private void updateContent()
	{
		// Recycles rows as the panel scrolls. A row more than half the pool height from the panel
		// centre moves by the whole pool height. Example with 6 rows of 133: half is 399, so a row
		// 400 below the centre moves up by 798 and ends 398 above it. A row moves only if its new
		// index passes the m_minIndex to m_maxIndex test; otherwise it stays put.
		float half_height = m_ItemHeight * m_childMolecules.Count * 0.5f;
		
		// The corners are converted into this transform's space, so the centre and the rows' y
		// values below are compared in the same local units.
		Vector3[] corners = m_ParentPanel.worldCorners;
		
		for (int j = 0; j < 4; ++j)
		{
			Vector3 w = corners[j];
			w = transform.InverseTransformPoint(w);
			corners[j] = w;
		}
		
		Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
		float extents = half_height * 2f;
		
		for (int i = 0; i < m_childMolecules.Count; i++)
		{
			Transform t = m_childMolecules[i].transform;
			
			float distance = t.localPosition.y - center.y;

			// A row this far below the centre jumps up by the whole pool height to become the new
			// top row.
			if (distance < -half_height)
			{
				Vector3 pos = t.localPosition;
				pos.y += extents;
				distance = pos.y - center.y;
				
				// Below the start, y is negative, so the rounded index is 0 or less and Mathf.Abs
				// turns it into the real row. Example: y = -921 gives -6.92, which rounds to -7,
				// so the row shows real row 7.
				int numRealIndex = Mathf.RoundToInt(pos.y / m_ItemHeight);
				
				if ((m_minIndex == m_maxIndex) || m_minIndex <= numRealIndex && numRealIndex <= m_maxIndex)
				{
					t.localPosition = pos;
					updateItem(m_childMolecules[i], i, Mathf.Abs(numRealIndex));

					// A row that wraps to the top means the view moved up, so the remembered top
					// row goes down by one.
					m_topMolRealIndex--;

					// Every wrap asks the owner to recheck the selected mark, because the rebound
					// cells now show other items.
					m_OwnerGameUI.CheckSelectedMark();
				}
			}
			else if (distance > half_height)
			{
				// Mirror case: a row too far above jumps down to become the new bottom row, and
				// the top index grows by one.
				Vector3 pos = t.localPosition;
				pos.y -= extents;
				distance = pos.y - center.y;
				
				int numRealIndex = Mathf.RoundToInt(pos.y / m_ItemHeight);
				
				if ((m_minIndex == m_maxIndex) || m_minIndex <= numRealIndex && numRealIndex <= m_maxIndex)
				{
					t.localPosition = pos;
					updateItem(m_childMolecules[i], i, Mathf.Abs(numRealIndex));

					m_topMolRealIndex++;

					m_OwnerGameUI.CheckSelectedMark();
				}
			}
		}
	}

	private void updateItem(LMHInvenUI_Molecule mol, int index, int realIdx)
	{
		int supplyCellCount = 0;
		// Binds a pooled row to real row realIdx. Each cell is filled from m_itemInfoList at
		// realIdx times the cells per row plus the column, and cells past the end or with null
		// data are hidden.
		if (m_curInvenType == LMHGameUI_Inventory.eInventoryType.All)
		{
			supplyCellCount = m_totalCellDataCount - m_weaponCount;
		}
		else if (m_curInvenType == LMHGameUI_Inventory.eInventoryType.OnlyWeapon)
		{
			supplyCellCount = 0;
		}

		// GetCellPosition finds rows by this value, so it must match the data bound below.
		mol.RealIndex = realIdx;

		arca.ItemInfo info = null;

	    if (m_curInvenType == LMHGameUI_Inventory.eInventoryType.All)
		{
			
			int depth = 0;
			if (realIdx == 0)
			{
				//supply item.

				//encchant scroll.
				if (m_encScrollCount > 0)
				{
					info = getSupplyItem_InvenList(eSupplyItemType.EncScroll);
					if (info != null)
					{
						mol.SetSupplyItemCell(depth, info);
						++depth;
					}

					if (m_blessedEncScrollCount > 0)
					{
						info = getSupplyItem_InvenList(eSupplyItemType.BlessedEncScroll);
						if (info != null)
						{
							mol.SetSupplyItemCell(depth, info);
							++depth;
						}
					}
				}
            
                //only blessed encchant scroll.
                else if (m_blessedEncScrollCount > 0)
				{
					info = getSupplyItem_InvenList(eSupplyItemType.BlessedEncScroll);
					if (info != null)
					{
						mol.SetSupplyItemCell(depth, info);
						++depth;
					}
				}
	
				// Starting at depth keeps the supply columns in place. Column i then shows entry
				// i, which lines up because initData and SortItems put the scrolls at the front of
				// the list; with one scroll, i = 1 is the first equip item.
				for (int i = depth; i < mol.m_ItemCellList.Count; i++)
                {
                    if (i < m_itemInfoList.Count)
					{
                        info = m_itemInfoList[i];
                        if (info != null)
						{
                            mol.SetVisibleCell(i, true);
                            mol.SetItemCell(i, info);
						}
						else
						{
                            mol.SetVisibleCell(i, false);
						}
					}
					else
					{
                        mol.SetVisibleCell(i, false);
					}
				}
			}
			else
			{
				//weapon.
				for (int i = 0; i < mol.m_ItemCellList.Count; i++)
				{
                    // Example with 4 cells per row: row 3, column 2 reads entry 14.
                    int cellDataIdx = realIdx * mol.m_ItemCellList.Count + i;
                    
                    if (cellDataIdx < 0)
					{
						continue; //impossible code route.
					}
                    
                    if (cellDataIdx < m_itemInfoList.Count)
					{
                        info = m_itemInfoList[cellDataIdx];
                        if(info != null)
						{
                            mol.SetItemCell(i, info);
                            mol.SetVisibleCell(i, true);
						}
						else
						{
                            mol.SetVisibleCell(i, false);
						}
					}
					else
					{
                        mol.SetVisibleCell(i, false);
					}
				}
			}
        }
		else if (m_curInvenType == LMHGameUI_Inventory.eInventoryType.OnlyWeapon)
		{
			//weapon only.
			for (int i = 0; i < mol.m_ItemCellList.Count; i++)
			{
				// OnlyWeapon reads m_itemInfoList, which holds only the weapons here, in the order
				// SortItems gives it, as selection does.
				int cellDataIdx = realIdx * mol.m_ItemCellList.Count + i - supplyCellCount;
				
				if (cellDataIdx < 0)
					continue; //impossible code route.
				
				if (cellDataIdx < m_itemInfoList.Count)
				{
					info = m_itemInfoList[cellDataIdx];
					if (info != null)
					{
						mol.SetVisibleCell(i, true);
						mol.SetItemCell(i, info);
					}
					else
					{
						mol.SetVisibleCell(i, false);
					}
				}
				else
				{
					mol.SetVisibleCell(i, false);
				}
			}
			//--
		}
	}
	//-->

	public void SortItems(LMHGameUI_Inventory.SortingType type)
	{
		// Rebuilds m_itemInfoList as the first enchant scroll and the first blessed scroll found,
		// followed by all other entries ordered by the chosen type. If the type has no case here,
		// nothing is added after the scrolls, leaving only them in the list.
		List<arca.ItemInfo> supplyList = new List<arca.ItemInfo>();

		int indexOfEncScroll = m_itemInfoList.FindIndex(delegate (arca.ItemInfo obj) { return obj.name_id == 10000; });

		if(indexOfEncScroll != -1)
		{
			supplyList.Add(m_itemInfoList[indexOfEncScroll]);
			// Remove drops the first equal entry, which is the one just copied, so each scroll
			// appears once in the result.
			m_itemInfoList.Remove(m_itemInfoList[indexOfEncScroll]);
		}

		int indexOfBlessedEncScroll = m_itemInfoList.FindIndex(delegate (arca.ItemInfo obj) { return obj.name_id == 10002; });

		if (indexOfBlessedEncScroll != -1)
		{
			supplyList.Add(m_itemInfoList[indexOfBlessedEncScroll]);
			m_itemInfoList.Remove(m_itemInfoList[indexOfBlessedEncScroll]);
		}

        switch (type)
        {
            case LMHGameUI_Inventory.SortingType.Acquired:

                // Acquired orders entries by item_id, largest first, without splitting locked from
                // unlocked items.
                m_itemInfoList.Sort(delegate (arca.ItemInfo x, arca.ItemInfo y) { return y.item_id.CompareTo(x.item_id); });

                foreach (arca.ItemInfo itemInfo in m_itemInfoList)
                {
                    supplyList.Add(itemInfo);
                }

                break;
            case LMHGameUI_Inventory.SortingType.Enchant:


                List<arca.ItemInfo> lockedList;
                List<arca.ItemInfo> unlockedList;
                // Locked items are appended before unlocked ones, and each part is ordered by
                // enchant level.
                getDividedList_byLocking(m_itemInfoList, out lockedList, out unlockedList);

                List<arca.ItemInfo> unlockOutList;
                sortList_byEnchantLevel(unlockedList, out unlockOutList);

                List<arca.ItemInfo> lockOutList;
                sortList_byEnchantLevel(lockedList, out lockOutList);

                foreach (arca.ItemInfo itemInfo in lockOutList)
                {
                    supplyList.Add(itemInfo);
                }

                foreach (arca.ItemInfo itemInfo in unlockOutList)
                {
                    supplyList.Add(itemInfo);
                }

                break;
            case LMHGameUI_Inventory.SortingType.Property:

                List<arca.ItemInfo> unlockedList_p;
                List<arca.ItemInfo> lockedList_p;
                // The first out parameter receives the locked items, so unlockedList_p holds them
                // here, and the first loop below appends them before the unlocked ones, as in
                // Enchant.
                getDividedList_byLocking(m_itemInfoList, out unlockedList_p, out lockedList_p);

                Dictionary<string, List<arca.ItemInfo>> outputDic_p;
                // Each property group is ordered by enchant level and appended in the order the
                // dictionary enumerates its groups.
                sortedDic_byProperty(unlockedList_p, out outputDic_p);

                List<arca.ItemInfo> outList;
                foreach (KeyValuePair<string, List<arca.ItemInfo>> item in outputDic_p)
                {
                    List<arca.ItemInfo> tempList = new List<arca.ItemInfo>();
                    outputDic_p.TryGetValue(item.Key, out tempList);

                    sortList_byEnchantLevel(tempList, out outList);

                    foreach (arca.ItemInfo itemInfo in outList)
                    {
                        supplyList.Add(itemInfo);
                    }
                }

                Dictionary<string, List<arca.ItemInfo>> outputDic_p2;
                sortedDic_byProperty(lockedList_p, out outputDic_p2);

                List<arca.ItemInfo> outList2;
                foreach (KeyValuePair<string, List<arca.ItemInfo>> item in outputDic_p2)
                {
                    List<arca.ItemInfo> tempList = new List<arca.ItemInfo>();
                    outputDic_p2.TryGetValue(item.Key, out tempList);

                    sortList_byEnchantLevel(tempList, out outList2);

                    foreach (arca.ItemInfo itemInfo in outList2)
                    {
                        supplyList.Add(itemInfo);
                    }
                }

                break;
            case LMHGameUI_Inventory.SortingType.Magic:

                List<arca.ItemInfo> unlockedList_m;
                List<arca.ItemInfo> lockedList_m;
                // As in Property, unlockedList_m receives the locked items, so they are appended
                // first.
                getDividedList_byLocking(m_itemInfoList, out unlockedList_m, out lockedList_m);

                Dictionary<uint, List<arca.ItemInfo>> outputDic_m;
                // Groups come out by option_value, highest first, and each group is ordered by
                // enchant level.
                sortedDic_byOptionValue(unlockedList_m, out outputDic_m);
                List<arca.ItemInfo> outList_m;
                foreach (KeyValuePair<uint, List<arca.ItemInfo>> item in outputDic_m)
                {
                    List<arca.ItemInfo> tempList = new List<arca.ItemInfo>();
                    outputDic_m.TryGetValue(item.Key, out tempList);

                    sortList_byEnchantLevel(tempList, out outList_m);

                    foreach (arca.ItemInfo itemInfo in outList_m)
                    {
                        supplyList.Add(itemInfo);
                        Debug.Log("4.1 By OPTION-VALUE (" + itemInfo.item_id + ") magic value = " + itemInfo.option_value + ", name id = " + itemInfo.name_id+ ", exp = " + itemInfo.item_exp );
                    }

                }

                Dictionary<uint, List<arca.ItemInfo>> outputDic_m2;
                sortedDic_byOptionValue(lockedList_m, out outputDic_m2);
                List<arca.ItemInfo> outList_m2;
                foreach (KeyValuePair<uint, List<arca.ItemInfo>> item in outputDic_m2)
                {
                    List<arca.ItemInfo> tempList = new List<arca.ItemInfo>();
                    outputDic_m2.TryGetValue(item.Key, out tempList);

                    sortList_byEnchantLevel(tempList, out outList_m2);

                    foreach (arca.ItemInfo itemInfo in outList_m2)
                    {
                        supplyList.Add(itemInfo);
                        Debug.Log("4.2 By OPTION-VALUE (" + itemInfo.item_id + ") magic value = " + itemInfo.option_value + ", name id = " + itemInfo.name_id + ", exp = " + itemInfo.item_exp);
                    }
                }

                break;
        }

        // The list object is kept and refilled, so references obtained through ItemInfoList stay
        // valid.
        m_itemInfoList.Clear();

        foreach(arca.ItemInfo itemInfo in supplyList)
        {
            m_itemInfoList.Add(itemInfo);
        }
		

        supplyList.Clear();
	}


    /// <summary>
    /// Items whose lock flag is not specified count as unlocked. Order within each part follows the
    /// input.
    /// </summary>
    void getDividedList_byLocking(List<arca.ItemInfo> itemInfoList, out List<arca.ItemInfo> lockedList, out List<arca.ItemInfo> unlockedList)
    {
        lockedList = new List<arca.ItemInfo>();
        unlockedList = new List<arca.ItemInfo>();

        foreach(arca.ItemInfo itemInfo in itemInfoList)
        {
            if (itemInfo.is_lockSpecified)
            {
                if (itemInfo.is_lock)
                {
                    lockedList.Add(itemInfo);
                }
                else
                {
                    unlockedList.Add(itemInfo);
                }
            }
            else
            {
                unlockedList.Add(itemInfo);
            }
        }
    }

    /// <summary>
    /// Groups items by the condition in their item data into absorb, attackSpeed, meleeCritical and
    /// none, inserted in that fixed order. An item with no item data or no condition joins none.
    /// </summary>
    void sortedDic_byProperty(List<arca.ItemInfo> list, out Dictionary<string, List<arca.ItemInfo>> outputDic)
    {
        Dictionary<string, List<arca.ItemInfo>> dic = new Dictionary<string, List<arca.ItemInfo>>();

        foreach (arca.ItemInfo itemInfo in list)
        {
            RALTENORDataTable_Item.RALTENORItemData data = RALTENORDataTableManager.Instance.ItemTable.GetItemData(itemInfo.name_id);
            if (data == null || data.GetCondition() == null)
            {
                if (!dic.ContainsKey("none"))
                    dic.Add("none", new List<arca.ItemInfo>());
                dic["none"].Add(itemInfo);
                continue;
            }
            if (data != null)
            {
                var conditionData = data.GetCondition();
                if (conditionData != null)
                {
                    switch (conditionData.m_CONDITION)
                    {
                        case NorvoNix.eCondition.Absorb:

                            if (dic.ContainsKey("absorb"))
                            {
                                dic["absorb"].Add(itemInfo);
                            }
                            else
                            {
                                List<arca.ItemInfo> itemList = new List<arca.ItemInfo>();
                                itemList.Add(itemInfo);
                                dic.Add("absorb", itemList);
                            }
                            
                            break;
                        case NorvoNix.eCondition.AttackSpeed:

                            if (dic.ContainsKey("attackSpeed"))
                            {
                                dic["attackSpeed"].Add(itemInfo);
                            }
                            else
                            {
                                List<arca.ItemInfo> itemList = new List<arca.ItemInfo>();
                                itemList.Add(itemInfo);
                                dic.Add("attackSpeed", itemList);
                            }

                            break;

                        case NorvoNix.eCondition.MeleeCritical:

                            if (dic.ContainsKey("meleeCritical"))
                            {
                                dic["meleeCritical"].Add(itemInfo);
                            }
                            else
                            {
                                List<arca.ItemInfo> itemList = new List<arca.ItemInfo>();
                                itemList.Add(itemInfo);
                                dic.Add("meleeCritical", itemList);
                            }

                            break;

                        default:
                                                        
                            if (dic.ContainsKey("none"))
                            {
                                dic["none"].Add(itemInfo);
                            }
                            else
                            {
                                List<arca.ItemInfo> itemList = new List<arca.ItemInfo>();
                                itemList.Add(itemInfo);
                                dic.Add("none", itemList);
                            }

                            break;
                    }
                }
            }
        }
        
        // Copies the groups into a new dictionary in a fixed order. A group with no items is never
        // created, so it is simply absent from the result.
        outputDic = new Dictionary<string, List<arca.ItemInfo>>();
        
        foreach (KeyValuePair<string, List<arca.ItemInfo>> item in dic)
        {
            if(item.Key ==  "absorb")
            {
                outputDic.Add(item.Key, item.Value);
            }   
        }
        foreach (KeyValuePair<string, List<arca.ItemInfo>> item in dic)
        {
            if (item.Key == "attackSpeed")
            {
                outputDic.Add(item.Key, item.Value);
            }
        }
        foreach (KeyValuePair<string, List<arca.ItemInfo>> item in dic)
        {
            if (item.Key == "meleeCritical")
            {
                outputDic.Add(item.Key, item.Value);
            }
        }                
        foreach (KeyValuePair<string, List<arca.ItemInfo>> item in dic)
        {
            if (item.Key == "none")
            {
                outputDic.Add(item.Key, item.Value);
            }
        }
    }

    /// <summary>
    /// Groups items by option_value, with unspecified values joining group 0, and returns the
    /// groups keyed in descending value. Example: values 3, unset, 7 and 3 give group 7, then group
    /// 3 with two items, then group 0. Callers read the groups in the dictionary's enumeration
    /// order.
    /// </summary>
    void sortedDic_byOptionValue(List<arca.ItemInfo> list, out Dictionary<uint, List<arca.ItemInfo>> outputDic)
    {
        Dictionary<uint, List<arca.ItemInfo>> dic = new Dictionary<uint, List<arca.ItemInfo>>();

        foreach (arca.ItemInfo itemInfo in list)
        {
            if(itemInfo.option_valueSpecified)
            {
                if(!dic.ContainsKey(itemInfo.option_value))
                {
                    List<arca.ItemInfo> itemList = new List<arca.ItemInfo>();
                    itemList.Add(itemInfo);
                    dic.Add(itemInfo.option_value, itemList);
                }
                else
                {
                    dic[itemInfo.option_value].Add(itemInfo);
                }
            }
            else
            {
                if(!dic.ContainsKey(0))
                {
                    List<arca.ItemInfo> itemList = new List<arca.ItemInfo>();
                    itemList.Add(itemInfo);
                    dic.Add(0, itemList);
                }
                else
                {
                    dic[0].Add(itemInfo);
                }
            }
        }

        List<uint> list_p = new List<uint>();

        foreach (KeyValuePair<uint, List<arca.ItemInfo>> item in dic)
        {
            if (!list_p.Contains(item.Key))
            {
                list_p.Add(item.Key);
            }
        }

        list_p.Sort(delegate (uint x, uint y)
        {
            return y.CompareTo(x);
        });


        outputDic = new Dictionary<uint, List<arca.ItemInfo>>();

		List<arca.ItemInfo> tempList3 = new List<arca.ItemInfo>();
        for (int i = 0; i < list_p.Count; i++)
        {
            dic.TryGetValue(list_p[i], out tempList3);
            outputDic.Add(list_p[i], tempList3);
        }
    }



    /// <summary>
    /// Orders items by enchant level, highest first, with an unset level counted as 0. Within a
    /// level, sortList_byNameId orders them by name id and then by item_exp, both descending.
    /// Example: levels 2, 5, unset and 5 come out as 5, 5, 2, 0.
    /// </summary>
    void sortList_byEnchantLevel(List<arca.ItemInfo> list, out List<arca.ItemInfo> outputList)
    {
        Dictionary<uint, List<arca.ItemInfo>> dic = new Dictionary<uint, List<arca.ItemInfo>>();

        foreach (arca.ItemInfo itemInfo in list)
        {
            if (itemInfo.enchantment_levelSpecified)
            {
                if (dic.ContainsKey(itemInfo.enchantment_level))
                {
                    dic[itemInfo.enchantment_level].Add(itemInfo);
                }
                else
                {
                    List<arca.ItemInfo> itemList = new List<arca.ItemInfo>();
                    itemList.Add(itemInfo);
                    dic.Add(itemInfo.enchantment_level, itemList);
                }
            }
            else
            {
                if (dic.ContainsKey(0))
                {
                    dic[0].Add(itemInfo);
                }
                else
                {
                    List<arca.ItemInfo> itemList = new List<arca.ItemInfo>();
                    itemList.Add(itemInfo);
                    dic.Add(0, itemList);
                }
            }
        }

        List<uint> list_p = new List<uint>();

        foreach (KeyValuePair<uint, List<arca.ItemInfo>> item in dic)
        {
            if(!list_p.Contains(item.Key))
            {
                list_p.Add(item.Key);
            }
        }

        list_p.Sort(delegate (uint x, uint y)
        {
            return y.CompareTo(x);
        });

        outputList = new List<arca.ItemInfo>();

        for (int i = 0; i < list_p.Count; i++)
        {
            List<arca.ItemInfo> tempList3 = new List<arca.ItemInfo>();
            dic.TryGetValue(list_p[i], out tempList3);

            List<arca.ItemInfo> smallestOutList;
            sortList_byNameId(tempList3, out smallestOutList);

            for (int loop = 0; loop < smallestOutList.Count; loop++)
            {
                outputList.Add(smallestOutList[loop]);
            }
        }
    }

    /// <summary>
    /// Groups one level's items by name id and emits the groups from the highest name id down, each
    /// ordered by sortList_byExp.
    /// </summary>
    void sortList_byNameId(List<arca.ItemInfo> list, out List<arca.ItemInfo> outputList)
    {
        Dictionary<uint, List<arca.ItemInfo>> dic = new Dictionary<uint, List<arca.ItemInfo>>();

        foreach (arca.ItemInfo itemInfo in list)
        {
            if (dic.ContainsKey(itemInfo.name_id))
            {
                dic[itemInfo.name_id].Add(itemInfo);
            }
            else
            {
                List<arca.ItemInfo> itemList = new List<arca.ItemInfo>();
                itemList.Add(itemInfo);
                dic.Add(itemInfo.name_id, itemList);
            }
        }

        List<uint> list_p = new List<uint>();

        foreach (KeyValuePair<uint, List<arca.ItemInfo>> item in dic)
        {
            if (!list_p.Contains(item.Key))
            {
                list_p.Add(item.Key);
            }
        }

        list_p.Sort(delegate (uint x, uint y)
        {
            return y.CompareTo(x);
        });

        outputList = new List<arca.ItemInfo>();
        for (int i = 0; i < list_p.Count; i++)
        {
			List<arca.ItemInfo> tempList3 = new List<arca.ItemInfo>();
            dic.TryGetValue(list_p[i], out tempList3);
            
            List<arca.ItemInfo> smallestOutList;
            sortList_byExp(tempList3, out smallestOutList);

            for (int loop = 0; loop < smallestOutList.Count; loop++)
            {
                outputList.Add(smallestOutList[loop]);
            }
        }
    }

    /// <summary>
    /// Sorts the given list in place, highest item_exp first, so the caller's group list is
    /// reordered too, then copies it. List.Sort is not stable, so items with equal exp may come out
    /// in any order.
    /// </summary>
    void sortList_byExp(List<arca.ItemInfo> list, out List<arca.ItemInfo> outputList)
    {
        outputList = new List<arca.ItemInfo>();

        list.Sort(delegate (arca.ItemInfo x, arca.ItemInfo y) { return y.item_exp.CompareTo(x.item_exp); });

        for (int i = 0; i < list.Count; i++)
        {
            outputList.Add(list[i]);
        }
    }
}
