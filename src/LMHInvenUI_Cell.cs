/*
 * Keeps one inventory grid cell in step with a single server item record, using NGUI sprites,
 * labels and progress bars. Initialize is the entry point: it stores the record and index, then
 * sets the icon, badges, name, option text, experience gauge and lock state from the item's
 * fields, the item data table and the boss-mode equipped weapon id. Visibility and tint are
 * changed afterwards through the SetEnable_* and SetSelectableVisual calls. The SetExpectedExp
 * methods add a preview gauge for enchant materials. All the gauges share one curve, computed in
 * getPickExps.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using arca;
using PADataType = PADataManager.PADataType;

public class LMHInvenUI_Cell : MonoBehaviour
{
    public UISprite     m_ItemIcon;
    public PAUILabel    m_Label_ItemCount;
    public PAUILabel    m_Label_EnchantLevel;
    public UISprite     m_Sprite_FrameCover;
    public UISprite     m_Sprite_Magic;
    public UISprite     m_Sprite_Property;
    public UISprite     m_Sprite_Selected;
    /// <summary>
    /// Shown only when this cell's item id equals the equipped weapon id held by the boss-mode
    /// ready UI; Initialize compares the two on every bind.
    /// </summary>
    public UISprite     m_Sprite_Equiped;			// 보스에서 활성화 되는 장착 아이템 아이콘.
    public PAUILabel    m_Label_ItemName;
    public PAUILabel    m_Label_ItemOption;

    /// <summary>
    /// Current experience within the current enchant step, as a 0..1 fraction from SetItemExpGauge.
    /// Initialize shows it only when the item has both an enchantment level and an item exp.
    /// </summary>
    public UIProgressBar    m_ProgressBar;
    public PAUILabel    m_Label_Exp;
    /// <summary>
    /// Preview gauge for experience plus pending material experience. Every Initialize hides it,
    /// and only SetExpectedExp or SetExpectedExp2 shows it again.
    /// </summary>
    public UIProgressBar    m_PrevProgressBar;

    /// <summary>
    /// Add/remove button object for material selection. Initialize hides it; SetEnable_MaterailMenu
    /// and SetEnable_Remover show it, and SetEnable_Remover also needs a UISprite component on it.
    /// </summary>
    public GameObject   m_GO_AddRemove_0;
    public UISprite     m_Sprite_LockIcon;					// 잠금 아이콘. 고정으로 표시된다.
    public UISprite     m_Sprite_LockButton;				// 잠금 버튼. 클릭 가능.

    public PAUILabel    m_Label_Test;                       // 테스트용 라벨


    //
    // 셀 정보를 채운다. Idx, InventoryType, _ItemId
    //
    arca.ItemInfo _itemInfo;
    ulong                   _itemId;
    arca.ItemInfo.eInventoryType _itemType;
    /// <summary>
    /// A value of -1 means the cell is not bound to an item. Initialize sets it, and
    /// SetEnable(false) puts it back to -1.
    /// </summary>
    int                     _realIndex = -1;

    public int RealIndex { get { return _realIndex; } }
    public arca.ItemInfo ItemInfo { get { return _itemInfo; } }
    public ulong ItemId { get { return _itemId; } }
    public arca.ItemInfo.eInventoryType ItemType { get { return _itemType; } }

    //
    //. 셀 초기화 공용 루틴.
    //
    public void Initialize(int realIdx, arca.ItemInfo itemInfo)
    {
        // Shared setup for every cell. Every widget reference may be null, so each step checks its
        // own widget first. itemInfo must not be null, because its fields are read at once with no
        // check. Most display branches test the protobuf-style *Specified flags before reading a
        // field, so an unset field gives a hidden widget rather than a default value.
        _realIndex      = realIdx;

        _itemInfo       = itemInfo;
        _itemId         = itemInfo.item_id;
        {
            if( m_Label_Test != null )
            {
                m_Label_Test.gameObject.SetActive(true);
                // The test label shows the real index as plain text, e.g. index 7 shows "7".
                m_Label_Test.text   = string.Format("{0}", _realIndex);
            }
        }
        // An unset inventory type is stored as EquipItem for the ItemType property. The badge
        // section further down still treats an unset type as its own case and hides every badge.
        if( itemInfo.inventory_typeSpecified == true )
        {
            _itemType   = itemInfo.inventory_type;
        }
        else
        {
            _itemType   = arca.ItemInfo.eInventoryType.EquipItem;
        }

        //. 장착 아이템 정보.
        if( m_Sprite_Equiped != null )
        {
            // Reads LMHSubSceneGameUI.Instance.m_BossModeReady, so that UI object must exist
            // whenever any cell with an equipped-badge sprite is bound.
            if( _itemId == LMHSubSceneGameUI.Instance.m_BossModeReady.EquipedWeaponId )
            {
                m_Sprite_Equiped.gameObject.SetActive(true);
            }
            else
            {
                m_Sprite_Equiped.gameObject.SetActive(false);
            }
        }

        // 잠금 표시
        if( m_Sprite_LockIcon != null )
        {
            // The fixed lock icon is always hidden for the equipped weapon, even if the item is
            // locked. Otherwise it shows only when is_lock is both specified and true.
            if( _itemId == LMHSubSceneGameUI.Instance.m_BossModeReady.EquipedWeaponId )
            {
                m_Sprite_LockIcon.gameObject.SetActive(false);
            }
            else
            {
                if( itemInfo.is_lockSpecified == true )
                {
                    if( itemInfo.is_lock == true )
                    {
                        m_Sprite_LockIcon.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_Sprite_LockIcon.gameObject.SetActive(false);
                    }
                }
                else
                {
                    m_Sprite_LockIcon.gameObject.SetActive(false);
                }
            }
        }

        if( m_ItemIcon != null )
        {
            m_ItemIcon.gameObject.SetActive(true);
            // The icon sprite name is the item's name_id padded to five digits, e.g. name_id 42
            // gives "Item_00042".
            m_ItemIcon.spriteName   = string.Format("Item_{0:00000}",itemInfo.name_id);
        }

        //. 인벤토리 Type If
        if( itemInfo.inventory_typeSpecified == true )
        {
            // Only EquipItem and MaterialItem are handled. Any other specified type falls through
            // both branches, so the count, enchant, magic and property widgets keep whatever state
            // an earlier bind left on this cell.
            if( itemInfo.inventory_type == ItemInfo.eInventoryType.EquipItem )
            {
                if( m_Label_ItemCount != null )
                {
                    m_Label_ItemCount.gameObject.SetActive(false);
                }
                if( m_Label_EnchantLevel != null )
                {
                    // This branch tests enchant_item_expSpecified rather than
                    // enchantment_levelSpecified. Level 0 hides the label; level 3 shows "+3"
                    // through setEnchantLevel.
                    if( itemInfo.enchant_item_expSpecified == true )
                    {
                        if( itemInfo.enchantment_level == 0 )
                        {
                            m_Label_EnchantLevel.gameObject.SetActive(false); 
                        }
                        else
                        {
                            m_Label_EnchantLevel.gameObject.SetActive(true); 
                            setEnchantLevel (itemInfo.enchantment_level);
                        }
                    }
                    else
                    {
                        m_Label_EnchantLevel.gameObject.SetActive(false);
                    }
                }
                if( m_Sprite_Magic != null )
                {
                    if( itemInfo.option_codeSpecified == true )
                    {
                        // The magic badge marks skill-book items and is hidden for every other
                        // option code, or when no option code is set.
                        if( itemInfo.option_code == ItemInfo.eItemOptionCode.OPTION_SKILL_BOOK )
                        {
                            m_Sprite_Magic.gameObject.SetActive(true);
                        }
                        else
                        {
                            m_Sprite_Magic.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        m_Sprite_Magic.gameObject.SetActive(false);
                    }
                }
                if( m_Sprite_Property != null )
                {
                    // The property badge is hidden first and only turned back on for the three
                    // conditions below. Any other condition, a missing table row or a null
                    // condition leaves it hidden.
                    m_Sprite_Property.gameObject.SetActive(false);

                    var itemData    = RALTENORDataTableManager.Instance.ItemTable.GetItemData( itemInfo.name_id);
                    if( itemData != null )
                    {
                        var cond    = itemData.GetCondition();
                        if( cond != null )
                        {
                            switch( cond.m_CONDITION )
                            {
                            case NorvoNix.eCondition.Absorb:
                                m_Sprite_Property.gameObject.SetActive(true);
                                m_Sprite_Property.spriteName    = "icon_c";
                                break;
                            case NorvoNix.eCondition.AttackSpeed:
                                m_Sprite_Property.gameObject.SetActive(true);
                                m_Sprite_Property.spriteName    = "icon_b";
                                break;
                            case NorvoNix.eCondition.MeleeCritical:
                                m_Sprite_Property.gameObject.SetActive(true);
                                m_Sprite_Property.spriteName    = "icon_a";
                                break;
                            }
                        }
                    }
                }
            }
            else if( itemInfo.inventory_type == ItemInfo.eInventoryType.MaterialItem )
            {
                if( m_Label_ItemCount != null )
                {
                    m_Label_ItemCount.gameObject.SetActive(true);
                    // Materials show their stack amount as plain text, e.g. amount 12 shows "12".
                    // The enchant and badge widgets are hidden for them.
                    m_Label_ItemCount.text  = string.Format("{0}",itemInfo.amount);
                }
                if( m_Label_EnchantLevel != null )
                {
                    m_Label_EnchantLevel.gameObject.SetActive(false);
                }
                if( m_Sprite_Magic != null )
                {
                    m_Sprite_Magic.gameObject.SetActive(false);
                }
                if( m_Sprite_Property != null )
                {
                    m_Sprite_Property.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if( m_Label_ItemCount != null )
            {
                m_Label_ItemCount.gameObject.SetActive(false);
            }
            if( m_Label_EnchantLevel != null )
            {
                m_Label_EnchantLevel.gameObject.SetActive(false);
            }
            if( m_Sprite_Magic != null )
            {
                m_Sprite_Magic.gameObject.SetActive(false);
            }
            if( m_Sprite_Property != null )
            {
                m_Sprite_Property.gameObject.SetActive(false);
            }
        }

        //. 이름 인덱스 설정.
        if( m_Label_ItemName != null )
        {
            m_Label_ItemName.gameObject.SetActive(true);

            // The localized base name comes from the account inventory; an equipped suffix may be
            // appended below.
            var itemName    = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetItemName(itemInfo);
            // The red equipped tag is added only in the two blacksmith modes, or in boss-mode
            // ready when its popup menu is open. In other modes the equipped weapon shows its
            // plain name.
            if(    LMHSceneGame.Instance.CurrentGameMode == LMHSceneGame.eGameMode.Blacksmith
                || LMHSceneGame.Instance.CurrentGameMode == LMHSceneGame.eGameMode.NewBlacksmith
                || (LMHSceneGame.Instance.CurrentGameMode == LMHSceneGame.eGameMode.BossModeReady && LMHSubSceneGameUI.Instance.m_BossModeReady.CurrentBossReadyMode == LMHGameUI_BossModeReady.eBossReadyMenuMode.MenuMode_PopUp )
            )
            {
                if( _itemId == LMHSubSceneGameUI.Instance.m_BossModeReady.EquipedWeaponId )
                {
                    // NGUI color markup: the hex in brackets tints the text and [-] ends the tint.
                    // The result looks like "Name (Equipped)", with the part in brackets drawn
                    // red.
                    itemName    = string.Format("{0} [ff0000]({1})[-]", itemName, PADataManager.Instance.GetText(PADataType.CommonText, "SkillBook_Equiped"));
                }
            }

            m_Label_ItemName.text   = itemName;
            if( itemInfo.option_codeSpecified == true )
            {
                if( itemInfo.option_code == ItemInfo.eItemOptionCode.OPTION_SKILL_BOOK )
                {
                    // Skill-book items get a distinct name color. Every other case, including an
                    // unset option code, resets to white, so a reused cell does not keep an old
                    // tint.
                    m_Label_ItemName.color  = new Color32(142, 51, 251, 255);
                }
                else
                {
                    m_Label_ItemName.color  = new Color32(255, 255, 255, 255);
                }
            }
            else
            {
                m_Label_ItemName.color  = new Color32(255, 255, 255, 255);
            }
        }

        if( m_Label_ItemOption != null )
        {
            // The option text is built step by step. The base weapon stats come first, then a
            // condition clause and then a skill clause are appended with " " separators. If the
            // item table has no row for name_id, the text stays empty unless the skill clause adds
            // to it.
            var itemOption  = string.Empty;

            var itemData    = RALTENORDataTableManager.Instance.ItemTable.GetItemData(itemInfo.name_id);
            if( itemData != null )
            {
                // These two name_ids skip the rest of the option text, so they never get the
                // skill-book suffix, but the exp bar, exp label, add/remove button and lock
                // button below are still refreshed for them.
                if( itemInfo.name_id == 10000 )
                {
                    // [스페셜 무기]인 경우.
                    if( itemInfo.enchant_item_expSpecified == true )
                    {
                        // The label ends up empty when enchant_item_exp is not specified, because
                        // itemOption is still string.Empty.
                        itemOption  = string.Format("[337FDC]{0}[-] +[FCD5A3]{1}[-]",
                            PADataManager.Instance.GetText(PADataType.CommonText,"ENCHANT_EXP"),
                            itemInfo.enchant_item_exp
                       );
                    }
                    m_Label_ItemOption.text = itemOption;
                    goto OptionDone;
                }
                else if( itemInfo.name_id == 10002 )
                {
                    // [다지기 촉매제]인 경우.
                    if( itemInfo.enchant_item_expSpecified == true )
                    {
                        itemOption  = string.Format("[337FDC]{0}[-] [FCD5A3]+{1}[-] [337FDC]{2}[-] [FCD5A3]+3%[-]",
                            PADataManager.Instance.GetText(PADataType.CommonText,"ENCHANT_EXP"),
                            itemInfo.enchant_item_exp,
                            PADataManager.Instance.GetText(PADataType.SkillText, "Skill")
                        );

                    }
                    m_Label_ItemOption.text = itemOption;
                    goto OptionDone;
                }
                else
                {
                    // 무기인 경우.
                    if( itemInfo.enchantment_levelSpecified == true )
                    {
                        // A positive enchantment level appends "(+level)" to the damage range,
                        // e.g. min 10, max 15, level 2 gives "Offensive:10~15(+2)". Level 0 or an
                        // unspecified level gives just "10~15".
                        if (itemInfo.enchantment_level > 0)
                        {
                            itemOption = string.Format ("[337FDC]{0}:[-][FCD5A3]{1}~{2}(+{3})[-]",
                                PADataManager.Instance.GetText (PADataType.SkillText, "Offensive"),
                                itemData.m_Dmg_min,
                                itemData.m_Dmg_max,
                                itemInfo.enchantment_level
                            );
                        }
                        else 
                        {
                            itemOption  = string.Format("[337FDC]{0}:[-][FCD5A3]{1}~{2}[-]",PADataManager.Instance.GetText(PADataType.SkillText, "Offensive")
                                ,itemData.m_Dmg_min
                                ,itemData.m_Dmg_max
                            );
                        }
                    }
                    else
                    {
                        itemOption  = string.Format("[337FDC]{0}:[-][FCD5A3]{1}~{2}[-]",PADataManager.Instance.GetText(PADataType.SkillText, "Offensive")
                            ,itemData.m_Dmg_min
                            ,itemData.m_Dmg_max
                        );
                    }
                    // Reads GetCondition() without a null check, unlike the property badge code
                    // above. The clause appended depends on the condition type and is based on the
                    // enchanted condition when a level is set.
                    switch( itemData.GetCondition().m_CONDITION )
                    {
                    case NorvoNix.eCondition.Absorb:
                        if( itemInfo.enchantment_levelSpecified == true )
                        {
                            // When a level is set, the value comes from GetCondition(level), the
                            // row for that enchant step. Otherwise the base condition is used.
                            itemOption  = string.Format("{0} [337FDC]{1}:[-][FCD5A3]{2}[-]",
                                itemOption
                                ,PADataManager.Instance.GetText(PADataType.SkillText,"Absorb")
                                ,itemData.GetCondition(itemInfo.enchantment_level).m_CONDITION_VALUE
                            );
                        }
                        else
                        {
                            itemOption  = string.Format("{0} [337FDC]{1}:[-][FCD5A3]{2}[-]",
                                itemOption
                                ,PADataManager.Instance.GetText(PADataType.SkillText,"Absorb")
                                ,itemData.GetCondition().m_CONDITION_VALUE
                            );
                        }
                        break;
                    case NorvoNix.eCondition.AttackSpeed:
                        if( itemInfo.enchantment_levelSpecified == true )
                        {
                            itemOption  = string.Format("{0} [337FDC]{1}:[-][FCD5A3]{2}[-]",
                                itemOption
                                ,PADataManager.Instance.GetText(PADataType.SkillText,"AttackSpeed")
                                ,itemData.GetCondition(itemInfo.enchantment_level).m_CONDITION_VALUE
                            );
                        }
                        else
                        {
                            itemOption  = string.Format("{0} [337FDC]{1}:[-][FCD5A3]{2}[-]",
                                itemOption
                                ,PADataManager.Instance.GetText(PADataType.SkillText,"AttackSpeed")
                                ,itemData.GetCondition().m_CONDITION_VALUE
                            );
                        }
                        break;
                    case NorvoNix.eCondition.MeleeCritical:
                        if( itemInfo.enchantment_levelSpecified == true )
                        {
                            // MeleeCritical shows m_CONDITION_PROB, whereas Absorb and AttackSpeed
                            // show m_CONDITION_VALUE.
                            itemOption  = string.Format("{0} [337FDC]{1}:[-][FCD5A3]{2}[-]",
                                itemOption
                                ,PADataManager.Instance.GetText(PADataType.SkillText,"MeleeCritical")
                                ,itemData.GetCondition(itemInfo.enchantment_level).m_CONDITION_PROB
                            );
                        }
                        else
                        {
                            itemOption  = string.Format("{0} [337FDC]{1}:[-][FCD5A3]{2}[-]",
                                itemOption
                                ,PADataManager.Instance.GetText(PADataType.SkillText,"MeleeCritical")
                                ,itemData.GetCondition().m_CONDITION_PROB
                            );
                        }
                        break;
                    }
                }
            }

            // 끝. + 옵션 추가는 마찬가지...
            if( itemInfo.option_codeSpecified == true )
            {
                if( itemInfo.option_code == ItemInfo.eItemOptionCode.OPTION_SKILL_BOOK )
                {
                    if ( itemInfo.option_valueSpecified == true )
                    {
                        // For skill books, option_value holds the skill id used to look up the
                        // skill table. If the id has no skill row, no skill clause is appended.
                        var skillId = itemInfo.option_value;
                        var skillData    = RALTENORDataTableManager.Instance.SkillTable.GetSkillData(skillId);
                        if( skillData != null )
                        {
                            var skill   = PADataManager.Instance.GetText(PADataType.SkillText,"Skill");
                            // The localized skill name is keyed by the skill's group id, e.g.
                            // group 15 looks up "SkillName_15". The level shown comes from the
                            // skill row itself.
                            var skillName =  PADataManager.Instance.GetText(PADataType.SkillText,string.Format("SkillName_{0}", skillData.m_GROUP_ID));
                                
                            itemOption  = string.Format("{0} [337FDC]{1}:[-][FCD5A3]{2} Lv{3}[-]",
                                itemOption
                                ,skill
                                ,skillName
                                ,skillData.m_LEVEL
                            );
                        }
                    }
                }
            }

            // The option label is written here only for the general path. The two special name_ids
            // write it themselves before jumping to OptionDone.
            m_Label_ItemOption.text = itemOption;
        }

        OptionDone:
        //. 이전 경험치 Progress 설정.
        if( m_PrevProgressBar != null )
        {
            // The preview gauge is reset on every bind, so material previews from an earlier item
            // never stay on a reused cell.
            m_PrevProgressBar.gameObject.SetActive(false);
        }

        //. 경험치 Progress 설정.
        if( m_ProgressBar != null )
        {
            if( itemInfo.enchantment_levelSpecified == true &&
               itemInfo.item_expSpecified == true )
            {
                m_ProgressBar.gameObject.SetActive(true);
                // The gauge uses item_level and enchantment_level to choose the step bounds and
                // item_exp as the total accumulated experience.
                SetItemExpGauge( itemInfo.item_level, itemInfo.enchantment_level, itemInfo.item_exp);
            }
            else
            {
                m_ProgressBar.gameObject.SetActive(false);
            }
        }

        // When item_exp is not specified, SetExpLabel leaves the label text as it was.
        SetExpLabel(itemInfo);
        
        if( m_GO_AddRemove_0 != null )
        {
            // The add/remove control always starts hidden after a bind, and callers turn it on as
            // needed.
            m_GO_AddRemove_0.SetActive(false);
        }

        // 잠금 표시
        SetItemLockInfo(itemInfo);
    }

    // amount를 추가하여 셋팅한다.
    public void Initialize(int idx, arca.ItemInfo itemInfo, ulong amount)
    {
        // Runs the full bind, then overwrites only the count text. The count label's visibility is
        // still the one chosen by the base Initialize, so equipment cells keep it hidden.
        Initialize(idx, itemInfo);

        if( m_Label_ItemCount != null ) m_Label_ItemCount.text   = string.Format("{0}",amount);
    }

    //
    // 셀 정보를 지운다.
    //
    public void Clear()
    {
        if( m_ItemIcon != null ) 
        {
            // Only the icon sprite name is cleared; labels, badges and the stored item fields are
            // left as they are.
            m_ItemIcon.spriteName   = string.Empty;
        }
    }

    //
    // 셀 보이고 안보이고.
    //
    public void SetEnable(bool bEnable)
    {
        // Enabling shows only the icon and the name label. Disabling also clears every badge,
        // count and lock icon, restores normal tint and unbinds the index. After a disable, a
        // later enable does not bring those widgets back without a fresh Initialize.
        if( m_ItemIcon != null ) 
        {
            m_ItemIcon.gameObject.SetActive(bEnable);
        }

        if( bEnable == false )
        {
            // 배경색 정상으로 바꿈.
            SetSelectableVisual(true);

            // Marks the cell as unbound, so RealIndex reads -1 until the next Initialize.
            _realIndex = -1;

            if( m_Label_ItemCount != null ) m_Label_ItemCount.gameObject.SetActive(bEnable);
            if( m_GO_AddRemove_0 != null ) m_GO_AddRemove_0.gameObject.SetActive(bEnable);
            if( m_Label_EnchantLevel != null ) m_Label_EnchantLevel.gameObject.SetActive(bEnable);
            if( m_Sprite_Magic != null ) m_Sprite_Magic.gameObject.SetActive(bEnable);
            if( m_Sprite_Property != null ) m_Sprite_Property.gameObject.SetActive(bEnable);
            if( m_Sprite_Equiped != null ) m_Sprite_Equiped.gameObject.SetActive(bEnable);

            if( m_Sprite_LockIcon != null ) m_Sprite_LockIcon.gameObject.SetActive(bEnable);
        }

        if( m_Label_ItemName != null ) m_Label_ItemName.gameObject.SetActive(bEnable);
    }

    //
    // 셀 선택 가능 여부에 따른 비주얼 처리
    //
    public void SetSelectableVisual(bool bEnable)
    {
        // The magic and property badges are recolored only while they are active, so a badge
        // hidden at this moment keeps its earlier tint. The frame and icon are always recolored.
        // Passing false darkens them to show an item that cannot be selected.
        if( bEnable == true )
        {
            if( m_Sprite_Magic != null && m_Sprite_Magic.gameObject.activeSelf == true )
            {
                m_Sprite_Magic.color    = new Color32(255, 255, 255, 255);
            }
            if( m_Sprite_FrameCover != null )
            {
                m_Sprite_FrameCover.color   = new Color32(255, 255, 255, 255);
            }
            if( m_ItemIcon != null )
            {
                m_ItemIcon.color    = new Color32(255, 255, 255, 255);
            }
            if( m_Sprite_Property != null && m_Sprite_Property.gameObject.activeSelf == true )
            {
                m_Sprite_Property.color = new Color32(255, 255, 255, 255);
            }
        }
        else
        {
            if( m_Sprite_Magic != null && m_Sprite_Magic.gameObject.activeSelf == true )
            {
                m_Sprite_Magic.color    = new Color32(77, 0, 65, 255);
            }
            if( m_Sprite_FrameCover != null )
            {
                m_Sprite_FrameCover.color   = new Color32(81, 81, 81, 255);
            }
            if( m_ItemIcon != null )
            {
                m_ItemIcon.color    = new Color32(54, 54, 54, 255);
            }
            if( m_Sprite_Property != null && m_Sprite_Property.gameObject.activeSelf == true )
            {
                m_Sprite_Property.color = new Color32(81, 81, 81, 255);
            }
        }
    }

    //
    // 옵션 표시.
    //
    public void SetEnable_Options(bool bEnable)
    {
        // Shows or hides only the option label; its text is left as Initialize wrote it.
        if( m_Label_ItemOption != null ) m_Label_ItemOption.gameObject.SetActive(bEnable);
    }

    //
    //. 경험치 게이지 표시.
    //
    public void SetEnable_Exp(bool bEnable)
    {
        // Toggles the gauge and the exp label together. Initialize may have hidden the gauge
        // earlier when the exp data was missing.
        if( m_ProgressBar != null ) m_ProgressBar.gameObject.SetActive(bEnable);
        if( m_Label_Exp != null ) m_Label_Exp.gameObject.SetActive(bEnable);
    }
    //
    //. 이전 경험치 게이지 표시.
    //
    public void SetEnable_PrevExp(bool bEnable)
    {
        if( m_PrevProgressBar != null ) m_PrevProgressBar.gameObject.SetActive(bEnable);
    }
    //
    //. 이전 경험치 게이지 설정.
    //
    public void SetPrevExpGauge(uint itemLevel, uint enchantLevel, ulong curExp, ulong expectedExp )
    {
        float minValue  = 0f;
        float maxValue  = 0f;
        // Same curve as SetItemExpGauge, but the bar is filled to curExp plus expectedExp. It
        // writes m_PrevProgressBar without a null check, so callers reach it only after checking
        // that bar.
        var lev1    = System.Convert.ToSingle(itemLevel);
        var lev2    = System.Convert.ToSingle(enchantLevel);
        getPickExps( lev1, lev2, out minValue, out maxValue);

        var prevExp     = Convert.ToSingle(curExp+expectedExp);
        var currExp     = prevExp - minValue;
        var maxExp      = maxValue - minValue;
        // Example: item level 2 and enchant level 1 give the range 200..600. curExp 300 plus
        // expectedExp 200 gives (500-200)/400 = 0.75.
        var expValue    = currExp / maxExp;

        // 이전 경험치 설정.
        m_PrevProgressBar.value = expValue;
    }
    //
    //. 경험치 게이지 설정.
    //
    public void SetItemExpGauge(uint itemLevel, uint enchantLevel, ulong curExp )
    {
        float minValue  = 0f;
        float maxValue  = 0f;
        var lev1    = System.Convert.ToSingle(itemLevel);
        var lev2    = System.Convert.ToSingle(enchantLevel);
        getPickExps( lev1, lev2, out minValue, out maxValue);

        // A zero-width range leaves the bar's value untouched. This happens when item level is 0,
        // because every step then needs 0 experience.
        if( maxValue - minValue == 0f )
        {
            return;
        }

        var totalExp    = Convert.ToSingle(curExp);
        var currExp     = totalExp - minValue;
        var maxExp      = maxValue - minValue;
        // Example: item level 2 and enchant level 3 give min 1400 and max 3000. curExp 2000 then
        // gives (2000-1400)/1600 = 0.375.
        var expValue    = currExp / maxExp;

        // 경험치 설정.
        m_ProgressBar.value     = expValue;
    }

    private void getPickExps(float itemLevel, float enchantLevel, out float minValue, out float maxValue)
    {
        // Each enchant step needs itemLevel*100*2^(step-1) experience, so steps double in cost.
        // minValue is the total needed to reach the current level and maxValue the total for the
        // next one. Example: itemLevel 2 gives steps of 200, 400 and 800, so enchant level 3 has
        // min 1400. Adding 200*2^3 = 1600 gives max 3000.
        float requireExp    = 0f;

        // 현재 강화단계  이전까지의 필요 경험치 구하기
        float sumExp    = 0;
        // Enchant level 0 skips the loop, so min is 0 and max is itemLevel*100.
        for( int idx = 1; idx <= enchantLevel; idx++ )
        {
            requireExp  = (itemLevel * 100) * Mathf.Pow(2, idx - 1);
            sumExp  += requireExp;
        }

        // 이전 경험치
        minValue = sumExp;

        // 다음 필요 경험치
        requireExp  = (itemLevel * 100) * Mathf.Pow(2, enchantLevel);
        sumExp  += requireExp;

        maxValue = sumExp;
    }

    //
    // 강화 수치 표시
    //
    private void setEnchantLevel(uint enchantLevel)
    {
        if( m_Label_EnchantLevel!= null )
        {
            // Prefixes a plus sign, e.g. 5 becomes "+5".
            m_Label_EnchantLevel.text   = string.Format("+{0}", enchantLevel ); 
        }
    }

    //
    //. 아이템 수량 증가.
    //
    public void IncreaseItemCount()
    {
        if( m_Label_ItemCount != null )
        {
            // Treats the label text as an integer and adds 1. An empty label is skipped. The text
            // must parse as an int, e.g. "12" becomes "13".
            if (string.Compare(m_Label_ItemCount.text,string.Empty) != 0)
            {
                m_Label_ItemCount.text = (int.Parse(m_Label_ItemCount.text) + 1).ToString();
            }
        }
    }

    //
    //. 아이템 수량 감소.
    //
    public void DecreaseItemCount()
    {
        if( m_Label_ItemCount != null )
        {
            if (string.Compare(m_Label_ItemCount.text, string.Empty) != 0)
            {
                // The count goes down by 1 with no lower limit here, so "0" would become "-1";
                // callers decide when to stop.
                m_Label_ItemCount.text = (int.Parse(m_Label_ItemCount.text) - 1).ToString();
            }
        }
    }

    //. 현재 경험치 표시.
    public void SetExpLabel(arca.ItemInfo itemInfo)
    {
        if(    itemInfo!= null
            && itemInfo.item_expSpecified == true
            && m_Label_Exp != null )
        {
            // {0:n0} formats the total with group separators and no decimals under the current
            // culture, e.g. 12345 becomes "12,345" in an English culture.
            m_Label_Exp.text    = string.Format("[d3aeff]{0:n0}[-]",itemInfo.item_exp);
        }
    }

    //. 예상 경험치 표시.
    public void SetExpectedExp(arca.ItemInfo targetItemInfo, List<LMHInvenUI.MatItemInfo> matItemInfoList)
    {
        // Sums the pending experience of the selected materials. Each material is looked up by
        // item id in the account inventory and adds enchant_item_exp times its selected amount.
        // Example: 3 materials worth 50 each plus 1 worth 20 give 170. Materials that are not
        // found or have no exp add nothing.
        ulong addedExp  = 0;
        if (matItemInfoList != null)
        {
            foreach (LMHInvenUI.MatItemInfo itemInfo in matItemInfoList)
            {
                arca.ItemInfo matItemInfo = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId(itemInfo.matItem.item_id);

                // 재료 아이템 경험치 총합
                if (matItemInfo != null && matItemInfo.enchant_item_expSpecified == true)
                {
                    addedExp += matItemInfo.enchant_item_exp   // 재료 경험치
                        * itemInfo.matItem.item_amount;   // 재료 개수
                }
            }
        }

        // 예상 경험치 표시
        if( m_Label_Exp != null )
        {
            if( addedExp > 0 )
            {
                // With 170 pending and 1000 current, the label reads "1,000(+170)". With nothing
                // pending it shows only the current total.
                m_Label_Exp.text = string.Format("[d3aeff]{0:n0}(+{1:n0})[-]", targetItemInfo.item_exp, addedExp);
            }
            else
            {
                m_Label_Exp.text = string.Format("[d3aeff]{0:n0}[-]", targetItemInfo.item_exp);
            }
        }

        // 예상경험치 Progress바 표시
        if( m_PrevProgressBar != null )
        {
            m_PrevProgressBar.gameObject.SetActive(true);
            // Shows the preview gauge at current plus pending experience, so it can run ahead of
            // the main gauge.
            SetPrevExpGauge(targetItemInfo.item_level, targetItemInfo.enchantment_level, targetItemInfo.item_exp, addedExp);
        }
    }
    // 강화 전용.
    public void SetExpectedExp2(arca.ItemInfo targetItemInfo, List<RALTENORSmithUI_Base.MatItemInfo> matItemInfoList)
    {
        // Same summing, label and preview steps as SetExpectedExp, but it takes the material list
        // type used by the smith UI.
        ulong addedExp  = 0;
        if (matItemInfoList != null)
        {
            foreach (RALTENORSmithUI_Base.MatItemInfo itemInfo in matItemInfoList)
            {
                arca.ItemInfo matItemInfo = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId(itemInfo.matItem.item_id);

                // 재료 아이템 경험치 총합
                if (matItemInfo != null)
                {
                    if (matItemInfo.enchant_item_expSpecified == true)
                    {
                        addedExp += matItemInfo.enchant_item_exp   // 재료 경험치
                            * itemInfo.matItem.item_amount;   // 재료 개수
                    }
                }
            }
        }

        // 예상 경험치 표시
        if( m_Label_Exp != null )
        {
            if( addedExp > 0 )
            {
                m_Label_Exp.text = string.Format("[d3aeff]{0:n0}(+{1:n0})[-]", targetItemInfo.item_exp, addedExp);
            }
            else
            {
                m_Label_Exp.text = string.Format("[d3aeff]{0:n0}[-]", targetItemInfo.item_exp);
            }
        }

        // 예상경험치 Progress바 표시
        if( m_PrevProgressBar != null )
        {
            m_PrevProgressBar.gameObject.SetActive(true);
            SetPrevExpGauge(targetItemInfo.item_level, targetItemInfo.enchantment_level, targetItemInfo.item_exp, addedExp);
        }
    }

    //
    //. 재료 아이템 메뉴 표시.
    //
    public void SetEnable_MaterailMenu(bool bEnable)
    {
        if( m_GO_AddRemove_0 != null )
        {
            m_GO_AddRemove_0.SetActive(bEnable);
        }
    }

    //
    //. SetEnable_Remover
    //
    public void SetEnable_Remover(bool bEnable)
    {
        if( m_GO_AddRemove_0 != null )
        {
            if( bEnable == true )
            {
                // Enabling swaps the add/remove object's sprite to the disarm icon. Disabling
                // hides the object without restoring the earlier sprite name.
                var sprite  = m_GO_AddRemove_0.GetComponent<UISprite>();
                sprite.spriteName   = "enchant_ico_disarm";
            }

            m_GO_AddRemove_0.gameObject.SetActive(bEnable);
        }
    }

    //
    //. 잠금 메뉴 표시 - 붉은색 잠금 버튼..
    //
    public void SetEnable_LockMenu(bool bEnable)
    {
        if( m_Sprite_LockButton != null )
        {
            // Turns only the press-scale component on or off; the lock button stays visible either
            // way. It throws if the button has no LMUIButtonScale component.
            m_Sprite_LockButton.gameObject.GetComponent<LMUIButtonScale>().enabled = bEnable;
        }
    }

    //
    //. 잠금표시
    //
    public void SetItemLockInfo( arca.ItemInfo itemInfo )
    {
        if( m_Sprite_LockButton != null )
        {
            // The lock button appears whenever the lock flag is specified, including for the
            // equipped weapon, whose fixed lock icon Initialize hides. Its sprite shows the locked
            // or unlocked state.
            if( itemInfo.is_lockSpecified == true )
            {
                m_Sprite_LockButton.gameObject.SetActive(true);

                if( itemInfo.is_lock == true )
                {
                    m_Sprite_LockButton.spriteName  = "icon_lock";
                }
                else
                {
                    m_Sprite_LockButton.spriteName  = "icon_lock_off";
                }
            }
            else
            {
                m_Sprite_LockButton.gameObject.SetActive(false);
            }
        }
    }

    //
    //. 잠금 표시 활성화
    //
    public void SetActiveLock( bool bActive )
    {
        if( m_Sprite_LockButton != null )
        {
            // Shows or hides the lock button directly, overriding the visibility SetItemLockInfo
            // chose, until the next bind.
            m_Sprite_LockButton.gameObject.SetActive(bActive);
        }
    }
}
