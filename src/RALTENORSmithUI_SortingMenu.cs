/*
 * Runs the blacksmith's inventory sort picker. It has a label naming the current sort order, a
 * drop-down window with a dimming background, and four buttons that each re-sort the shared
 * inventory. Choosing an order updates the label, sorts through m_Inventory and calls
 * FinishSortingMode on the blacksmith controller; the main sorting button instead calls
 * SetSortingMode(false).
 */
using UnityEngine;

public class RALTENORSmithUI_SortingMenu : MonoBehaviour
{
	public GameObject m_MenuWindow;
	public LMUIButtonMessage m_ButtonMessage_Sorting;
	public PAUILabel m_Label_Sorting;
        public LMUIButtonMessage m_BlackBg;

	public void OpenUI()
	{
		// The drop-down collapses before the early return, so reopening an already active panel
		// still closes it; the label refreshes only when the panel is activated.
		m_MenuWindow.SetActive( false );

		if( this.gameObject.activeSelf == true )
			return;

		this.gameObject.SetActive( true );

		setLabel_Sorting( LMHSubSceneGameUI.Instance.m_Inventory.m_CurrentSortingType );
	}

	public void CloseUI()
	{
		// Collapses the drop-down even when the panel is already hidden.
		m_MenuWindow.SetActive( false );
		if( this.gameObject.activeSelf == false )
			return;

	    this.gameObject.SetActive( false );
	}

	public void OpenMenu()
	{
                m_BlackBg.gameObject.SetActive(true);
               m_MenuWindow.SetActive( true );
	}

	public void CloseMenu()
	{
                  m_BlackBg.gameObject.SetActive(false); 
                  m_MenuWindow.SetActive( false );
	}

	//---------------------Click logic.------------------------------
	private void OnButtonClick( GameObject sender )
	{
		// Names btn_sorting_0 to btn_sorting_3 map to Acquired, Enchant, Property and Magic in
		// that order; each updates the label before sorting.
		if( string.Compare( sender.name, "btn_sorting" ) == 0 )
		{
			LMHSubSceneGameUI.Instance.m_NewBlacksmith.SetSortingMode( false );
		}
		else if( string.Compare( sender.name, "btn_sorting_0" ) == 0 )
		{
			setLabel_Sorting( LMHGameUI_Inventory.SortingType.Acquired );
			LMHSubSceneGameUI.Instance.m_Inventory.SortInventory(LMHGameUI_Inventory.SortingType.Acquired);

			LMHSubSceneGameUI.Instance.m_NewBlacksmith.FinishSortingMode();
		}
		else if( string.Compare( sender.name, "btn_sorting_1" ) == 0 )
		{
			setLabel_Sorting( LMHGameUI_Inventory.SortingType.Enchant );
			LMHSubSceneGameUI.Instance.m_Inventory.SortInventory(LMHGameUI_Inventory.SortingType.Enchant);

			LMHSubSceneGameUI.Instance.m_NewBlacksmith.FinishSortingMode();
		}
		else if( string.Compare( sender.name, "btn_sorting_2" ) == 0 )
		{
			setLabel_Sorting( LMHGameUI_Inventory.SortingType.Property );
			LMHSubSceneGameUI.Instance.m_Inventory.SortInventory(LMHGameUI_Inventory.SortingType.Property);

			LMHSubSceneGameUI.Instance.m_NewBlacksmith.FinishSortingMode();
		}
		else if( string.Compare( sender.name, "btn_sorting_3" ) == 0 )
		{
			setLabel_Sorting( LMHGameUI_Inventory.SortingType.Magic );

			LMHSubSceneGameUI.Instance.m_Inventory.SortInventory(LMHGameUI_Inventory.SortingType.Magic);

			LMHSubSceneGameUI.Instance.m_NewBlacksmith.FinishSortingMode();
		}
	}

	private void setLabel_Sorting( LMHGameUI_Inventory.SortingType type )
	{
		// A type without a case leaves the label text unchanged; each listed case reads its text
		// from the common text table.
		switch( type )
		{
			case LMHGameUI_Inventory.SortingType.Acquired:
			{
				m_Label_Sorting.text = PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Inven_Sort_AcquiredOrder" );
			}
			break;

			case LMHGameUI_Inventory.SortingType.Enchant:
			{
				m_Label_Sorting.text = PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Inven_Sort_EnchantOrder" );
			}
			break;

			case LMHGameUI_Inventory.SortingType.Property:
			{
				m_Label_Sorting.text = PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Inven_Sort_PropertyOrder" );
			}
			break;

			case LMHGameUI_Inventory.SortingType.Magic:
			{
				m_Label_Sorting.text = PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Inven_Sort_MagicOrder" );
			}
			break;
		}
	}
}
