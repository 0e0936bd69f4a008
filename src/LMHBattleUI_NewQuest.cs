/*
 * Builds a pool of quest cells cloned from a template and stacked vertically, then fills them from
 * a quest list and lets the player claim a finished quest. Initialize grows the pool and binds
 * quests but leaves the cells hidden. ShowUI and HideUI then toggle only the cells that hold a
 * quest. A click on the button named Button_Complete walks up to its cell, checks inventory room
 * for item rewards and sends a finish request. The reply updates account data, passes each reward
 * to the result panel and rebinds changed quests in place.
 */
using UnityEngine;
using System.Collections.Generic;
using arca;

public class LMHBattleUI_NewQuest : MonoBehaviour {

	/// <summary>
	/// Template cell that clones are made from; it is hidden again at the end of Initialize.
	/// </summary>
	public LMHQuestUI_Cell m_QuestCell;
    public LMHQuestUI_Result m_Panel_QuestResult;

    [HideInInspector]
    public List<LMHQuestUI_Cell> m_QuestCells = new List<LMHQuestUI_Cell>();

    void Start()
    {
        // The result panel starts hidden until a finished-quest reply fills it.
        CloseResult();
    }

    public void Initialize(List<Quest> questList)
    {
        // Instantiate copies the active state, so the template is switched on first to give active
        // clones; each bound clone is switched off again below.
        m_QuestCell.gameObject.SetActive(true);

        LMHQuestUI_Cell cell = null;

        if (m_QuestCells.Count < questList.Count)
        {
            // Only the shortfall is created: with 2 pooled cells and 5 quests, clones for indices
            // 2, 3 and 4 are added.
            for (int i = m_QuestCells.Count; i < questList.Count; ++i)
            {
                cell = Instantiate(m_QuestCell) as LMHQuestUI_Cell;
                cell.transform.parent = m_QuestCell.transform.parent;
                // Each row sits 128 units lower: with the template at y = 40, the clone at index 2
                // lands at y = 40 - 256 = -216.
                cell.transform.localPosition = new Vector3(m_QuestCell.transform.localPosition.x, m_QuestCell.transform.localPosition.y - i * 128.0f, m_QuestCell.transform.localPosition.z);
                cell.transform.localRotation = Quaternion.identity;
                cell.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                cell.name = string.Format("Quest_{0}", i);

                m_QuestCells.Add(cell);
            }
        }

        // Every pooled cell is cleared first, so cells beyond the new list hold no quest and are
        // skipped by Show, Hide and quest updates.
        for (int i = 0; i < m_QuestCells.Count; ++i)
        {
            m_QuestCells[i].Clear();
        }

        for (int i = 0; i < questList.Count; ++i)
        {
            m_QuestCells[i].Initialize(questList[i]);
            // Bound cells stay hidden until ShowUI activates them.
            m_QuestCells[i].gameObject.SetActive(false);
        }

        m_QuestCell.gameObject.SetActive(false);
    }

    public void ShowUI()
    {
        gameObject.SetActive(true);

        for (int i = 0; i < m_QuestCells.Count; ++i)
        {
            m_QuestCells[i].Show(LMHQuestUI_Cell.CellInfoType.Quest);
        }
    }

    public void HideUI()
    {
        for (int i = 0; i < m_QuestCells.Count; ++i)
        {
            m_QuestCells[i].Hide(LMHQuestUI_Cell.CellInfoType.Quest);
        }

        gameObject.SetActive(false);
    }

    void initQuestCell()
    {
        if (m_QuestCells != null)
        {
            m_QuestCells.Clear();
        }
    }

    void OnButtonClick(GameObject sender)
    {
        // Only the button with exactly this name claims a quest; clicks from other senders are
        // ignored.
        if (string.Compare(sender.name, "Button_Complete") == 0)
        {
            completeQuest(sender);
        }
    }

    void completeQuest(GameObject sender)
    {
       

        Debug.Log("parent name = " + sender.transform.parent.parent.name);
        // The button is expected two levels below its cell; if that grandparent has no
        // LMHQuestUI_Cell, the click does nothing.
        LMHQuestUI_Cell cell = sender.transform.parent.parent.GetComponent<LMHQuestUI_Cell>();

        if (cell == null)
        {
            return;
        }
        // For item rewards, no request is sent while the equipped item count already reaches the
        // configured inventory limit. Other reward types skip this check.
        if (cell.QuestInfo.reward_type == Quest.eQuestRewardType.ITEM)
        {
            int iMaxNumberOfItems = System.Convert.ToInt32(PANetwork.Instance.GetConfigAckPacket().max_inventory_size);

            if (PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetEquipItemCount() >= iMaxNumberOfItems)
            {
                PAGlobalUI.Instance.m_Messagebox.AddLogMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "InventoryFull"));
                return;
            }
        }
       // onFinishQuestComplete runs when the server answers this request.
       PANetwork.Instance.GetQuestNetwork().DoRequestFinishQuest(cell.QuestInfo.quest_id, new PANetwork_2_Quest.OnFinishQuestDelegate(onFinishQuestComplete));
    }

    void onFinishQuestComplete(ARCACLIENT_FINISH_QUEST_ACK_PACKET ackPacket)
    {    
		// Check result
        if (ackPacket.result == ARCACLIENT_FINISH_QUEST_ACK_PACKET.eResultCode.OK)
        {
            LMHBattle.Instance.ResetAccountGrade(ackPacket.account_grade);

            Debug.Log("ARCACLIENT_FINISH_QUEST_ACK_PACKET.result = " + ackPacket.result.ToString());
            // Rewards apply only when the reply carries a reward block. Each present reward is
            // passed to the result panel in turn: item, ticket, crystal, tam, then experience.
            if (ackPacket.reward != null)
            {
                // Additional Tam
                if (ackPacket.reward.tam_point > 0)
                {
                    // Tam is credited to the battle before any result is shown.
                    LMHBattle.Instance.AddAdditionalAccountTam(ackPacket.reward.tam_point);
                }

                Debug.Log("reward.crystal = " + ackPacket.reward.crystal.ToString());
                Debug.Log("reward.tam_point = " + ackPacket.reward.tam_point.ToString());
                Debug.Log("reward.account_exp = " + ackPacket.reward.account_exp.ToString()); 
                // Item
                if (ackPacket.reward.item != null)
                {
                    Debug.Log("reward.item.name_id = " + ackPacket.reward.item.name_id.ToString());
                    // Items of the ITEM inventory type are added as new entries; every other type
                    // goes through the supply path that raises an existing amount.
                    if (ackPacket.reward.item.inventory_type == ItemInfo.eInventoryType.ITEM)
                    {
                        PAGameDataManager.instance.GetCurrentAccount().AccountInventory.AddItem(ackPacket.reward.item);

                        m_Panel_QuestResult.ShowResult_Weapon(ackPacket.reward.item);
                    }
                    else
                    {
                        PAGameDataManager.instance.GetCurrentAccount().AccountInventory.ChangeSupplyItemData_AddAmount(ackPacket.reward.item);

                        m_Panel_QuestResult.ShowResult_Scroll();
                    }
                }

                // Ticket
                if (ackPacket.reward.raffle_ticket != null)
                {
                    m_Panel_QuestResult.ShowResult_Ticket();
                  Debug.Log("reward.raffle_ticket.raffle_ticket_id = " + ackPacket.reward.raffle_ticket.raffle_ticket_id.ToString());
                }

                // Crystal
                if (ackPacket.reward.crystal > 0)
                {
                    m_Panel_QuestResult.ShowResult_Crystal(ackPacket.reward.crystal);
                }

                // Tam
                if (ackPacket.reward.tam_point > 0)
                {
                    m_Panel_QuestResult.ShowResult_Tam(ackPacket.reward.tam_point);
                }

                // Account Exp
                if (ackPacket.reward.account_exp > 0)
                {
                    m_Panel_QuestResult.ShowResult_Exp(ackPacket.reward.account_exp);
                }
            }


            // update crystal
            if (ackPacket.crystalsSpecified)
            {
                Debug.Log("ackPacket.crystals = " + ackPacket.crystals.ToString());

                // The account crystal total is overwritten with the server's value only when the
                // reply marks it as present.
                PAGameDataManager.instance.GetCurrentAccount().SetAccountCrystal(ackPacket.crystals);
            }
            // update quests
            updateQuests(ackPacket.updated_quests);

			// Quest cells are rebound from updated_quests before the normal battle UI resets its
			// quest sprite.
			LMHBattle.Instance.m_BattleUI_Normal.ResetQuestSprite();
        }
        else
        {
            // Any result other than OK puts the result code's name in the message log and changes
            // no account data.
            PAGlobalUI.Instance.m_Messagebox.AddLogMessage(ackPacket.result.ToString());
        }
    }

    public bool IsShowingResult()
    {
        // activeSelf reads the panel's own flag, so this is true even while a parent object is
        // hidden.
        return m_Panel_QuestResult.gameObject.activeSelf;
    }

    public void CloseResult()
    {
        m_Panel_QuestResult.gameObject.SetActive(false);
    }

    void updateQuests(List<Quest> questList)
    {
        if (questList == null || questList.Count == 0)
        {
            return;
        }

        foreach (Quest updatedQuest in questList)
        {
            // Only cells holding a quest can match, and the first cell with the same id is
            // rebound. Quests not bound to any cell are ignored.
            int index = m_QuestCells.FindIndex(obj => obj.QuestInfo != null && obj.QuestInfo.quest_id == updatedQuest.quest_id);

            if (index >= 0)
            {
                m_QuestCells[index].Initialize(updatedQuest);
            }
        }
    }

    public bool IsQuestOn()
    {
        foreach (LMHQuestUI_Cell questCell in m_QuestCells)
        {
            // Cleared cells and cells below their target report false, so an empty pool returns
            // false.
            if (questCell.IsProgressComplete == true)
            {
                return true;
            }
        }

        return false;
    }
}
