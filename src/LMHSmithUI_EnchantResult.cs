/*
 * Fills the result popup after a successful enchant from the owning enchant panel. The enchanted
 * item goes into the cell, and the description starts with the item name, followed by one line for
 * account exp and one for each skill level-up in the update list. After base.Open, a missing owner
 * component or enchanted item makes Open return before the popup and its dark background are
 * shown.
 */
using UnityEngine;
using arca;
using System;
public class LMHSmithUI_EnchantResult : LMHGameUI_Popup
{
    private LMHSmithUI_Enchant m_owner;
    public LMHInvenUI_Cell m_ItemCell;
    public PAUILabel m_Label_Description;

    public override void Open(GameObject owner)
    {
        base.Open(owner);

        m_owner = owner.GetComponent<LMHSmithUI_Enchant>();

        if (m_owner == null)
        {
            return;
        }

        if (m_owner.EnchantedItemInfo == null)
        {
            return;
        }

        if (m_ItemCell != null)
        {
            m_ItemCell.Initialize(0, m_owner.EnchantedItemInfo);
        }

        string strDescription = string.Empty;
        if (m_Label_Description != null)
        {
            strDescription = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetItemName(m_owner.EnchantedItemInfo);
            // Gold and achievement updates add no line, and types with no branch are skipped as
            // well.
            if (m_owner.UpdateList != null && m_owner.UpdateList.Count > 0)
            {
                foreach (ItemUpdateInfo updateInfo in m_owner.UpdateList)
                {
                    if (updateInfo.type == ItemUpdateInfo.eItemInfoType.INFO_ACCOUNT_EXP)
                    {
                        // [ffc018]...[-] is NGUI colour markup around the gained amount.
                        strDescription = string.Format("{0}\n{1} [ffc018]+{2}[-]", strDescription, PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "ACCOUNT_EXP"), updateInfo.change_amount);
                    }
                    else if (updateInfo.type == ItemUpdateInfo.eItemInfoType.INFO_GOLD)
                    {
                        continue;
                    }
                    else if (updateInfo.type == ItemUpdateInfo.eItemInfoType.INFO_ACHIEVEMENT_INFO)
                    {
                        continue;
                    }
                    else if (updateInfo.type == ItemUpdateInfo.eItemInfoType.INFO_SKILL)
                    {
                        // For INFO_SKILL, change_amount holds a skill id. The line shows the table
                        // level minus one and then the table level, so level 3 gives "lv2 -> lv3".
                        // A table level of 0 floors the earlier level at 0, and since 0 is not
                        // below 0, no line is added.
                        UInt32 nSkillID = Convert.ToUInt32(updateInfo.change_amount);
                        int nCurLevel = RALTENORDataTableManager.Instance.SkillTable.GetSkillData(nSkillID).m_LEVEL;
                        int nBeforLevel = nCurLevel - 1;
                        if (nBeforLevel < 0)
                        {
                            nBeforLevel = 0;
                        }
                        if (nBeforLevel < nCurLevel)
                        {
                            strDescription = string.Format("{0}\n{1} (lv{2} -> lv[ffc018]{3}[-])", strDescription, PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Inven_SkillLevelUp"), nBeforLevel, nCurLevel);
                        }
                    }
                }
            }

            m_Label_Description.gameObject.SetActive(true);
            m_Label_Description.text = strDescription;
        }



        if (m_GO_BlackBg != null)
        {
            m_GO_BlackBg.SetActive(true);
        }

        gameObject.SetActive(true);

    }

    /// <summary>
    /// Hides the popup and then its dark background, after the base Close.
    /// </summary>
    public override void Close()
    {
        base.Close();

        gameObject.SetActive(false);
        
        if (m_GO_BlackBg != null)
        {
            m_GO_BlackBg.SetActive(false);
        }
    }
}
