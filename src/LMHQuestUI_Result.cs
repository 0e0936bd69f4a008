/*
 * Shows a single quest reward in a result panel. Each public ShowResult method sets the name and
 * description text from localized strings and picks between the atlas icon and the 2D sprite icon.
 * It then sizes the visible icon to its sprite and calls showResult, which activates the panel and
 * asks LMHBattle for a new emitter.
 */
using UnityEngine;

public class LMHQuestUI_Result : MonoBehaviour 
{
	public UILabel m_UILabel_ResultName;
	public UILabel m_UILabel_ResultDesc;
	public UISprite m_UISprite_Icon;
    public UI2DSprite m_UISprite_Icon_UnitySprite;
	
	
	/// <summary>
	/// Called last by every ShowResult method, after the labels and icon are set.
	/// </summary>
	void showResult()
	{
		gameObject.SetActive( true );

		LMHBattle.Instance.MakeNewEmitter2();
	}
	
	/// <summary>
	/// Experience is the only result that uses the 2D sprite, loaded by name from
	/// LMHAssetBundleManager; the atlas icon is hidden so an earlier result's icon does not show.
	/// </summary>
	public void	ShowResult_Exp( ulong ulExp )
	{
		m_UILabel_ResultName.text = PADataManager.Instance.GetText(PADataManager.PADataType.QuestText, "QUEST_REWARD_TYPE_ACCOUNT_EXP");
		// The amount is passed as argument 0 to the localized format string.
		m_UILabel_ResultDesc.text = string.Format(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Quest_Result_Exp"), ulExp);

        m_UISprite_Icon.gameObject.SetActive( false );
        m_UISprite_Icon_UnitySprite.gameObject.SetActive( true );
        m_UISprite_Icon_UnitySprite.sprite2D = LMHAssetBundleManager.Instance.FindLocalizationSprite( "icon_lv" );
        m_UISprite_Icon_UnitySprite.MakePixelPerfect();
		
		showResult();
	}
	
	public void	ShowResult_Crystal( ulong ulCrystal )
	{
		m_UILabel_ResultName.text = PADataManager.Instance.GetText(PADataManager.PADataType.QuestText, "QUEST_REWARD_TYPE_CRYSTAL");
		m_UILabel_ResultDesc.text = string.Format(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Quest_Result_Crystal"), ulCrystal);
		
        // Shows the atlas icon and hides the 2D sprite that an experience result may have left
        // active.
        m_UISprite_Icon.gameObject.SetActive( true );
        m_UISprite_Icon_UnitySprite.gameObject.SetActive( false );
        m_UISprite_Icon.spriteName = "icon_jewel";
        m_UISprite_Icon.MakePixelPerfect();
		
		showResult();
	}
	
	public void	ShowResult_Tam( ulong ulTam )
	{
		m_UILabel_ResultName.text = PADataManager.Instance.GetText(PADataManager.PADataType.QuestText, "QUEST_REWARD_TYPE_TAM_POINT");
		m_UILabel_ResultDesc.text = string.Format(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Quest_Result_Tam"), ulTam);
		
        m_UISprite_Icon.gameObject.SetActive( true );
        m_UISprite_Icon_UnitySprite.gameObject.SetActive( false );
        m_UISprite_Icon.spriteName = "couponlist_ico_tam";
        m_UISprite_Icon.MakePixelPerfect();

		showResult();
	}
	
	/// <summary>
	/// This path shows the atlas icon and hides the UnitySprite icon, so an earlier experience
	/// result does not leave its icon visible.
	/// </summary>
	public void	ShowResult_Weapon( arca.ItemInfo itemInfo )
	{
		m_UILabel_ResultName.text = PADataManager.Instance.GetText(PADataManager.PADataType.QuestText, "QUEST_REWARD_TYPE_WEAPON");
		string strItemName = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetItemName( itemInfo );
		m_UILabel_ResultDesc.text = string.Format(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Quest_Result_Weapon"), strItemName );
		
		m_UISprite_Icon.gameObject.SetActive( true );
		m_UISprite_Icon_UnitySprite.gameObject.SetActive( false );
		// Item icons use the zero-padded five-digit id, the same format LMHBattleUI_RewardCell
		// uses.
		m_UISprite_Icon.spriteName = string.Format("Item_{0:00000}", itemInfo.name_id);
		m_UISprite_Icon.MakePixelPerfect();
		
		showResult();
	}
	
	/// <summary>
	/// Takes no amount; the description is a fixed localized string, and the icon is the item
	/// sprite for id 10000.
	/// </summary>
	public void ShowResult_Scroll()
	{
		m_UILabel_ResultName.text = PADataManager.Instance.GetText(PADataManager.PADataType.QuestText, "QUEST_REWARD_TYPE_SCROLL");
		m_UILabel_ResultDesc.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Quest_Result_Scroll");
		
        m_UISprite_Icon.gameObject.SetActive( true );
        m_UISprite_Icon_UnitySprite.gameObject.SetActive( false );
        m_UISprite_Icon.spriteName = "Item_10000";
		m_UISprite_Icon.MakePixelPerfect();
		
		showResult();
	}
	
	/// <summary>
	/// As with the scroll result, the text is fixed, but the icon comes from an atlas sprite that
	/// is not an item sprite.
	/// </summary>
	public void ShowResult_Ticket()
	{
		m_UILabel_ResultName.text = PADataManager.Instance.GetText(PADataManager.PADataType.QuestText, "QUEST_REWARD_TYPE_RAFFLE_TICKET");
		m_UILabel_ResultDesc.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Quest_Result_Ticket");
		
        m_UISprite_Icon.gameObject.SetActive( true );
        m_UISprite_Icon_UnitySprite.gameObject.SetActive( false );
		m_UISprite_Icon.spriteName = "main_bottombtn_coupon";
		m_UISprite_Icon.MakePixelPerfect();
		
		showResult();
	}
}
