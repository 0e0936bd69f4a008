/*
 * Drives a quest book whose cells are pre-placed children of a panel, plus a single reward result
 * popup. Initialize collects those cells, binds quests to them by position and hides the popup.
 * UpdateQuests later rebinds the cells whose quest id matches. ShowQuestBook and HideQuestBook
 * toggle the book background and the quest panel. Each ShowResult_ method fills the popup's name,
 * description and icon for one reward kind, then opens it through showResult.
 */
using UnityEngine;
using System.Collections.Generic;
using arca;

public class LMHBattleUI_Quest : MonoBehaviour
{
    public GameObject m_GO_BookBg;
    public UIPanel m_Panel_Quests;
    public UIPanel m_Panel_QuestResult;

    public UITweener m_Tween_Result;
    public UILabel m_UILabel_ResultName;
    public UILabel m_UILabel_ResultDesc;
    public UISprite m_UISprite_Icon;
    public UI2DSprite m_UISprite_Icon_UnitySprite;

    [HideInInspector]
    public List<LMHBattleUI_QuestCell> m_QuestCells = new List<LMHBattleUI_QuestCell>();

    public void Initialize(List<Quest> questList)
    {
        // cells clear
        if (m_QuestCells != null)
        {
            m_QuestCells.Clear();
        }

        // gathering all cells
        LMHBattleUI_QuestCell cell = null;

        // Only direct children are searched, in sibling order, and children without the cell
        // component are skipped.
        for (int i = 0; i < m_Panel_Quests.transform.childCount; ++i)
        {
            cell = m_Panel_Quests.transform.GetChild(i).GetComponent<LMHBattleUI_QuestCell>();

            if (cell != null)
            {
                m_QuestCells.Add(cell);
            }
        }

        // apply informatioin to each cell
        int index = 0;

        foreach (LMHBattleUI_QuestCell questCell in m_QuestCells)
        {
            // Cells are paired with quests by position. With 5 cells and 3 quests, cells 0 to 2
            // are shown and bound and cells 3 and 4 are hidden; quests beyond the cell count are
            // not shown.
            if (index >= questList.Count)
            {
                questCell.gameObject.SetActive(false);
            }
            else
            {
                questCell.gameObject.SetActive(true);
                questCell.Initialize(questList[index]);
            }

            ++index;
        }

        // make reward result off
        m_Panel_QuestResult.gameObject.SetActive(false);
    }

    public void RefreshQuestBook(int cellIdx)
    {
        // Indices outside the gathered cells are ignored.
        if (cellIdx < 0 || cellIdx >= m_QuestCells.Count)
        {
            return;
        }

        Debug.Log("RefreshQuestBook index = " + cellIdx);

        m_QuestCells[cellIdx].SetState_Completed();
    }

    public void UpdateQuests(List<Quest> questList)
    {
        if (questList == null || questList.Count == 0)
        {
            return;
        }

        foreach (Quest updatedQuest in questList)
        {
            // Matching uses the id each cell stored at its last Initialize; quests without a
            // matching cell are skipped.
            int index = m_QuestCells.FindIndex(obj => obj.QuestId == updatedQuest.quest_id);

            if (index >= 0)
            {
                m_QuestCells[index].Initialize(updatedQuest);
            }
        }
    }

    public bool IsQuestOn()
    {
        foreach (LMHBattleUI_QuestCell questCell in m_QuestCells)
        {
            // True as soon as any cell has reached its target count.
            if (questCell.IsProgressComplete == true)
            {
                return true;
            }
        }

        return false;
    }

    public void ShowQuestBook()
    {
        m_GO_BookBg.SetActive(true);

        // The quest panel is shown right after the background by calling OnFinishOpening directly.
        OnFinishOpening();
    }

    public void HideQuestBook()
    {
        // Hiding turns off both the background and the quest panel.
        m_GO_BookBg.SetActive(false);

        m_Panel_Quests.gameObject.SetActive(false);
    }

    public void OnFinishOpening()
    {
        m_Panel_Quests.gameObject.SetActive(true);
    }

    public bool IsShowingResult()
    {
        return m_Panel_QuestResult.gameObject.activeSelf;
    }

    public void CloseResult()
    {
        m_Panel_QuestResult.gameObject.SetActive(false);
    }

    void showResult()
    {
        m_Panel_QuestResult.gameObject.SetActive(true);

        // Every ShowResult_ method ends here, so each shown reward activates the popup and calls
        // LMHBattle.MakeNewEmitter2 once.
        LMHBattle.Instance.MakeNewEmitter2();
    }

    public void ShowResult_Exp(ulong ulExp)
    {
        // Reward Info
        m_UILabel_ResultName.text = PADataManager.Instance.GetText(PADataManager.PADataType.QuestText, "QUEST_REWARD_TYPE_ACCOUNT_EXP");
        // Names come from the QuestText table. Descriptions come from CommonText format strings
        // whose first placeholder takes the amount.
        m_UILabel_ResultDesc.text = string.Format(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Quest_Result_Exp"), ulExp);

        // Sprite
        m_UISprite_Icon.gameObject.SetActive(false);
        // Experience is the only reward whose icon comes from a localized sprite, so the 2D sprite
        // widget is shown and the atlas sprite hidden; the other methods do the reverse.
        m_UISprite_Icon_UnitySprite.gameObject.SetActive(true);
        m_UISprite_Icon_UnitySprite.sprite2D = LMHAssetBundleManager.Instance.FindLocalizationSprite("icon_lv");
        // MakePixelPerfect sizes the widget to its source sprite, so no fixed size is set here.
        m_UISprite_Icon_UnitySprite.MakePixelPerfect();

        showResult();
    }

    public void ShowResult_Crystal(ulong ulCrystal)
    {
        // Reward Info
        m_UILabel_ResultName.text = PADataManager.Instance.GetText(PADataManager.PADataType.QuestText, "QUEST_REWARD_TYPE_CRYSTAL");
        m_UILabel_ResultDesc.text = string.Format(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Quest_Result_Crystal"), ulCrystal);

        // Sprite
        m_UISprite_Icon.gameObject.SetActive(true);
        m_UISprite_Icon_UnitySprite.gameObject.SetActive(false);
        m_UISprite_Icon.spriteName = "icon_jewel";
        m_UISprite_Icon.MakePixelPerfect();

        showResult();
    }

    public void ShowResult_Tam(ulong ulTam)
    {
        // Reward Info
        m_UILabel_ResultName.text = PADataManager.Instance.GetText(PADataManager.PADataType.QuestText, "QUEST_REWARD_TYPE_TAM_POINT");
        m_UILabel_ResultDesc.text = string.Format(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Quest_Result_Tam"), ulTam);

        // Sprite
        m_UISprite_Icon.gameObject.SetActive(true);
        m_UISprite_Icon_UnitySprite.gameObject.SetActive(false);
        m_UISprite_Icon.spriteName = "couponlist_ico_tam";
        m_UISprite_Icon.MakePixelPerfect();

        showResult();
    }

    public void ShowResult_Weapon(ItemInfo itemInfo)
    {
        // Reward Info
        m_UILabel_ResultName.text = PADataManager.Instance.GetText(PADataManager.PADataType.QuestText, "QUEST_REWARD_TYPE_WEAPON");
        // The displayed item name is resolved through the current account's inventory.
        string itemName = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetItemName(itemInfo);
        m_UILabel_ResultDesc.text = string.Format(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Quest_Result_Weapon"), itemName);

        m_UISprite_Icon.gameObject.SetActive(true);
        m_UISprite_Icon_UnitySprite.gameObject.SetActive(false);
        // The atlas sprite name is the item's name_id padded to five digits; for example, name_id
        // 42 gives Item_00042.
        m_UISprite_Icon.spriteName = string.Format("Item_{0:00000}", itemInfo.name_id);
        m_UISprite_Icon.MakePixelPerfect();

        showResult();
    }

    public void ShowResult_Scroll()
    {
        // Reward Info
        m_UILabel_ResultName.text = PADataManager.Instance.GetText(PADataManager.PADataType.QuestText, "QUEST_REWARD_TYPE_SCROLL");
        // Scroll and ticket descriptions take no amount, so their text is used unformatted.
        m_UILabel_ResultDesc.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Quest_Result_Scroll");

        // Sprite
        m_UISprite_Icon.gameObject.SetActive(true);
        m_UISprite_Icon_UnitySprite.gameObject.SetActive(false);
        // Scroll rewards always show this fixed item icon, whatever the item.
        m_UISprite_Icon.spriteName = "Item_10000";
        m_UISprite_Icon.MakePixelPerfect();

        showResult();
    }

    public void ShowResult_Ticket()
    {
        // Reward Info
        m_UILabel_ResultName.text = PADataManager.Instance.GetText(PADataManager.PADataType.QuestText, "QUEST_REWARD_TYPE_RAFFLE_TICKET");
        m_UILabel_ResultDesc.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Quest_Result_Ticket");

        // Sprite
        m_UISprite_Icon.gameObject.SetActive(true);
        m_UISprite_Icon_UnitySprite.gameObject.SetActive(false);
        m_UISprite_Icon.spriteName = "main_bottombtn_coupon";
        m_UISprite_Icon.MakePixelPerfect();

        showResult();
    }
}
