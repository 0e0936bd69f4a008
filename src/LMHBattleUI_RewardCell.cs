/*
 * Fills one reward row with an icon, a title label and a name label. The two manual methods take
 * ready text and show either the atlas sprite or a localized 2D sprite, hiding the other.
 * Initialize derives the icon and text from an item's name_id and hides the row for ids it does
 * not handle.
 */
using UnityEngine;

public class LMHBattleUI_RewardCell : MonoBehaviour 
{
	public UISprite m_Sprite_ItemIcon;

    public UI2DSprite m_Sprite_ItemIcon_UnitySprite;

	public PAUILabel m_Label_ItemTitle;
	public PAUILabel m_Label_ItemName;

	public void InitializeManual( string strIconSpriteName, string strTitle, string strName )
	{
		gameObject.SetActive( true );

        m_Sprite_ItemIcon_UnitySprite.gameObject.SetActive( false );

        m_Sprite_ItemIcon.gameObject.SetActive( true );

		m_Sprite_ItemIcon.spriteName = strIconSpriteName;

		m_Label_ItemTitle.text = strTitle;
		m_Label_ItemName.text = strName;
	}

    /// <summary>
    /// Uses the 2D sprite that LMHAssetBundleManager finds by name instead of the atlas sprite, and
    /// hides the atlas icon.
    /// </summary>
    public void InitializeManual_UnitySprite( string strIconSpriteName, string strTitle, string strName )
    {
        gameObject.SetActive( true );
        
        m_Sprite_ItemIcon_UnitySprite.gameObject.SetActive( true );
        m_Sprite_ItemIcon_UnitySprite.sprite2D = LMHAssetBundleManager.Instance.FindLocalizationSprite( strIconSpriteName );
        
        m_Sprite_ItemIcon.gameObject.SetActive( false );
        
        m_Label_ItemTitle.text = strTitle;
        m_Label_ItemName.text = strName;
    }
	
	/// <summary>
	/// Ids 10000 and 10002 show as scrolls, 20000 as a skill book, and ids below 10000 as weapons
	/// named from the current account's inventory. Any other id hides the row. For the three
	/// counted ids, the amount is passed into the localized format string.
	/// </summary>
	public void Initialize( arca.ItemInfo itemInfo )
	{
        // These icon toggles run before the id check, so even a hidden row leaves the atlas icon
        // active.
        m_Sprite_ItemIcon_UnitySprite.gameObject.SetActive( false );

        m_Sprite_ItemIcon.gameObject.SetActive( true );
        
		if( 10000 == itemInfo.name_id )
		{
			gameObject.SetActive( true );
			
			// The zero-padded format always gives five digits; for example, name_id 42 becomes
			// Item_00042.
			m_Sprite_ItemIcon.spriteName = string.Format("Item_{0:00000}", itemInfo.name_id);
			
			m_Label_ItemTitle.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "SCROLL");

			m_Label_ItemName.text = string.Format( PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Battle_Reward_Scroll"), itemInfo.amount);
		}
		else if( 10002 == itemInfo.name_id )
		{
			gameObject.SetActive( true );
			
			m_Sprite_ItemIcon.spriteName = string.Format("Item_{0:00000}", itemInfo.name_id);
			
			m_Label_ItemTitle.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "SCROLL");
			
			m_Label_ItemName.text = string.Format( PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Battle_Reward_BlessedScroll"), itemInfo.amount);
		}
		else if( 20000 == itemInfo.name_id )
		{
			gameObject.SetActive( true );
			
			m_Sprite_ItemIcon.spriteName = string.Format("Item_{0:00000}", itemInfo.name_id);
			
			m_Label_ItemTitle.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "BOOK");
			
			m_Label_ItemName.text = string.Format( PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Battle_Reward_SkillBook"), itemInfo.amount);
		}
		else if( itemInfo.name_id < 10000 )
		{
			gameObject.SetActive( true );
			
			m_Sprite_ItemIcon.spriteName = string.Format("Item_{0:00000}", itemInfo.name_id);

			m_Label_ItemTitle.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "WEAPON");
			
			m_Label_ItemName.text = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetItemName( itemInfo );
		}
		else
		{
			gameObject.SetActive( false );
		}
	}
}
