/*
 * Builds the text of an item tooltip and places it. Initialize writes the item's name followed by
 * extra lines chosen by name_id: an experience line for ids 10000 and 10002, an attack range and
 * one condition line for ids below 10000, and a skill line for any item carrying a skill option.
 * UpdateToolTip_FromLeft and UpdateToolTip_FromRight choose which balloon sprite shows, and the
 * right variant also shifts the tooltip left by 80% of the label width.
 */
using System;
using UnityEngine;

public class LMHInvenUI_ToolTip : MonoBehaviour 
{
	public UISprite[]	m_Sprite_Balloon;
	public PAUILabel	m_Label_ItemInfo;

	//---------------------------------------
	public void Initialize( arca.ItemInfo itemInfo)
	{
		// Stays empty when the item has no item-table entry or matches no branch, so only the name
		// is shown.
		string strAddInfoMessage = string.Empty;
		
		RALTENORDataTable_Item.RALTENORItemData itemData = RALTENORDataTableManager.Instance.ItemTable.GetItemData( itemInfo.name_id);
		if( itemData != null)
		{
			// Id 10000 shows only its experience gain. Id 10002 adds a fixed +3% line labelled
			// with the Skill text. Neither shows anything extra when enchant_item_exp is not
			// specified.
			if( itemInfo.name_id == 10000) // 강화의 두루마리 이라면
			{
				if( itemInfo.enchant_item_expSpecified)
				{
					strAddInfoMessage = string.Format( "[b7b5b0]{0}[-] +[ffffff]{1}[-]", 
					                                  PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "ENCHANT_EXP"),
					                                  itemInfo.enchant_item_exp);
				}
			}
			else if( itemInfo.name_id == 10002) // 특별 강화의 두루마리 이라면
			{

				if( itemInfo.enchant_item_expSpecified)
				{
					strAddInfoMessage = string.Format( "[b7b5b0]{0}[-] [ffffff]+{1}[-]\n[b7b5b0]{2}[-] [ffffff]+3%[-]", 
					                                  PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "ENCHANT_EXP"),
					                                  itemInfo.enchant_item_exp,
					                                  PADataManager.Instance.GetText( PADataManager.PADataType.SkillText, "Skill"));
				}
			}
			else if( itemInfo.name_id < 10000) // 장비아이템 이라면
			{
				// Attack shows min~max from the item table, with (+level) appended only for a
				// positive enchantment level, as in 10~15(+2).
				if( itemInfo.enchantment_levelSpecified)
				{
					if( itemInfo.enchantment_level > 0)
					{
						strAddInfoMessage = string.Format( "[b7b5b0]{0}:[-][ffffff]{1}~{2}(+{3})[-]", 
						                                   PADataManager.Instance.GetText( PADataManager.PADataType.SkillText, "Offensive"),
						                                   itemData.m_Dmg_min, itemData.m_Dmg_max, itemInfo.enchantment_level);
					}
					else
					{
						strAddInfoMessage = string.Format( "[b7b5b0]{0}:[-][ffffff]{1}~{2}[-]", 
						                                   PADataManager.Instance.GetText( PADataManager.PADataType.SkillText, "Offensive"),
						                                   itemData.m_Dmg_min, itemData.m_Dmg_max);
					}
				}
				else
				{
					strAddInfoMessage = string.Format( "[b7b5b0]{0}:[-][ffffff]{1}~{2}[-]", 
					                                  PADataManager.Instance.GetText( PADataManager.PADataType.SkillText, "Offensive"),
					                                  itemData.m_Dmg_min, itemData.m_Dmg_max);
				}
				
				// The condition type always comes from the base entry, while the shown value comes
				// from the enchantment level's entry when a level is specified.
				NorvoNix.eCondition itemCondition = itemData.GetCondition().m_CONDITION;
				
				// Absorb and AttackSpeed show CONDITION_VALUE, MeleeCritical shows CONDITION_PROB,
				// and other conditions add no line.
				if( itemCondition == NorvoNix.eCondition.Absorb) // 흡수
				{
					if( itemInfo.enchantment_levelSpecified)
					{
						strAddInfoMessage = string.Format( "{0}\n[b7b5b0]{1}:[-]{2}", strAddInfoMessage, 
						                                   PADataManager.Instance.GetText( PADataManager.PADataType.SkillText, "Absorb"),
						                                   itemData.GetCondition( itemInfo.enchantment_level).m_CONDITION_VALUE);
					}
					else
					{
						strAddInfoMessage = string.Format( "{0}\n[b7b5b0]{1}:[-]{2}", strAddInfoMessage, 
						                                   PADataManager.Instance.GetText( PADataManager.PADataType.SkillText, "Absorb"),
						                                   itemData.GetCondition().m_CONDITION_VALUE);
					}
				}
				else if( itemCondition == NorvoNix.eCondition.AttackSpeed) // 공속
				{
					if( itemInfo.enchantment_levelSpecified)
					{
						strAddInfoMessage = string.Format( "{0}\n[b7b5b0]{1}:[-]{2}", strAddInfoMessage, 
						                                   PADataManager.Instance.GetText( PADataManager.PADataType.SkillText, "AttackSpeed"),
						                                   itemData.GetCondition( itemInfo.enchantment_level).m_CONDITION_VALUE);
					}
					else
					{
						strAddInfoMessage = string.Format( "{0}\n[b7b5b0]{1}:[-]{2}", strAddInfoMessage, 
						                                   PADataManager.Instance.GetText( PADataManager.PADataType.SkillText, "AttackSpeed"),
						                                   itemData.GetCondition().m_CONDITION_VALUE);

					}
				}
				else if( itemCondition == NorvoNix.eCondition.MeleeCritical) // 근접 치명타
				{
					if( itemInfo.enchantment_levelSpecified)
					{
						strAddInfoMessage = string.Format( "{0}\n[b7b5b0]{1}:[-]{2}", strAddInfoMessage, 
						                                   PADataManager.Instance.GetText( PADataManager.PADataType.SkillText, "MeleeCritical"),
						                                   itemData.GetCondition( itemInfo.enchantment_level).m_CONDITION_PROB);
					}
					else
					{
						strAddInfoMessage = string.Format( "{0}\n[b7b5b0]{1}:[-]{2}", strAddInfoMessage, 
						                                   PADataManager.Instance.GetText( PADataManager.PADataType.SkillText, "MeleeCritical"),
						                                   itemData.GetCondition().m_CONDITION_PROB);
					}
				}
			}

			    // 특수 아이템 전용 Description - 스킬 이름 및 스킬 레벨을 출력한다.
			if( itemInfo.option_codeSpecified)
			{
				// Checked for any item found in the table, scrolls included, so an ARGUMENT_SKILL
				// option appends its line after any branch text.
				if( itemInfo.option_code == arca.ItemInfo.eItemOptionCode.ARGUMENT_SKILL) 
				{
					if( itemInfo.option_valueSpecified)
					{
						// option_value holds a skill id. The skill's name key is SkillName_ plus
						// its group id, so group 12 reads SkillName_12, and an id missing from the
						// skill table adds nothing.
						UInt32 uSkillID = itemInfo.option_value;
						RALTENORDataTable_Skill.RALTENORSkillData tmpSkillData = RALTENORDataTableManager.Instance.SkillTable.GetSkillData( uSkillID);
							
						if( tmpSkillData != null){
							string strSkillText = PADataManager.Instance.GetText( PADataManager.PADataType.SkillText, "Skill") ;
							string strSkillName = PADataManager.Instance.GetText( PADataManager.PADataType.SkillText, string.Format("SkillName_{0}", tmpSkillData.m_GROUP_ID));

							strAddInfoMessage = string.Format( "{0}\n[b7b5b0]{1}:[-][ffffff]{2} Lv{3}[-]",
						                                  strAddInfoMessage,
						                                  strSkillText, // skill
							                              strSkillName, tmpSkillData.m_LEVEL);								
						}
					}
				}
			}
		}

		// The name line is written even when there is no item-table entry.
		m_Label_ItemInfo.text = string.Format( "{0}\n{1}", PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetItemName( itemInfo),  
		                                      strAddInfoMessage);
	}

	/// <summary>
	/// Shows balloon 0 and hides balloon 1 without moving the tooltip.
	/// </summary>
	public void UpdateToolTip_FromLeft()
	{
		m_Sprite_Balloon[0].gameObject.SetActive(true);
		m_Sprite_Balloon[1].gameObject.SetActive(false);
	}

	public void UpdateToolTip_FromRight()
	{
		m_Sprite_Balloon[0].gameObject.SetActive(false);
		m_Sprite_Balloon[1].gameObject.SetActive(true);

		// Shifts relative to the current position, so every call moves it again: a label width of
		// 200 moves it 160 units left.
		transform.localPosition = new Vector3( transform.localPosition.x - m_Label_ItemInfo.width*0.8f, transform.localPosition.y, transform.localPosition.z);
	}
}
