/*
 * Drives a skill book screen that lists the account's active and passive skill groups as clickable
 * cells, lets the player learn or upgrade a skill through a popup, and assigns skills into
 * three-cell skill sets. UI clicks arrive in OnButtonClick by object name and go to handlers that
 * share the selected skill, the selected set and a two-state mode. In Normal mode a skill can be
 * selected or enchanted; Submit switches to ReadyToSubmit, where the next set cell clicked
 * receives the selected skill group. Account data is read fresh from PAGameDataManager on each
 * refresh, and skill slot changes are saved when the screen is left through the back button.
 */
using System.Collections.Generic;

using UnityEngine;


public class LMHGameUI_SkillBook : LMHGameUI
{
    public LMUIButtonScale m_LMUIButtonScale_BackButton;

    public LMUIButtonImage m_LMUIButtonImage_PopupCancel;

    public GameObject m_GO_Tip;
    public LMUIButtonMessage m_LMUIButtonMessage_CloseTip;

    public PAUILabel m_Label_CrystalCount;
    public PAUILabel m_Label_TrainingBookCount;

    public LMHSkillUI_PopUp m_SkillEnchantPopUp;
    public GameObject m_BlackBG_PopUp;

    public UIPanel m_Panel_SkillCellList;
    /// <summary>
    /// Skill cells collected from m_Panel_SkillCellList's children in hierarchy order; setDatas
    /// treats entries 0 to 14 as active skills and 15 to 19 as passive ones, so at least 20 must
    /// exist.
    /// </summary>
    List<LMHSkillUI_Molecule> m_skillMolList = null;

    public GameObject m_BlackBG_Submit;

    /// <summary>
    /// Skill id of the current selection; enchantSkill uses it to find the skill group to learn or
    /// upgrade.
    /// </summary>
    uint m_selected_skillId = 0;
    /// <summary>
    /// Group id of the selected skill, with 0 meaning nothing is selected; it survives data
    /// refreshes and is written into a set cell on submit.
    /// </summary>
    uint m_selected_skillGroupId = 0;

    /// <summary>
    /// Which skill set is shown and edited; reset to 0 whenever the screen starts.
    /// </summary>
    int m_selected_SetIndex = 0;
    int m_selected_SetCellIndex = 0;


    /// <summary>
    /// Currency sent with each learn request, switched by UseCurrency_Crystal and UseCurrency_Book.
    /// </summary>
    arca.ARCACLIENT_LEARN_SKILL_REQ_PACKET.eCurrencyType m_currencyType = arca.ARCACLIENT_LEARN_SKILL_REQ_PACKET.eCurrencyType.CRYSTAL;
    public arca.ARCACLIENT_LEARN_SKILL_REQ_PACKET.eCurrencyType CurrencyType
    {
        get { return m_currencyType; }
    }


    /// <summary>
    /// Normal lets cells be selected and enchanted; ReadyToSubmit waits for a set cell click to
    /// place the selected skill.
    /// </summary>
    public enum eSkillBookProcessState
    {
        Normal,
        ReadyToSubmit
    }
    eSkillBookProcessState m_curSkillBookProcessState = eSkillBookProcessState.Normal;


    public LMHSkillUI_Set m_SkillSet;


    /// <summary>
    /// Position of the selected cell in m_skillMolList, or -1 for none; changeDepth_SkillMol does
    /// nothing while it is -1.
    /// </summary>
    int m_selected_skillMolIndex = -1;


    /// <summary>
    /// Selection and set index are reset before initialize because setDatas, which initialize
    /// calls, reads them to mark the selected and equipped cells.
    /// </summary>
    public override void StartLMHGameUI()
    {
        m_GO_Tip.SetActive(false);

        PASoundManager.Instance.StartDucking();


        m_selected_skillMolIndex = -1;

        m_selected_skillId = 0;
        m_selected_skillGroupId = 0;

        m_selected_SetIndex = 0;


        m_BlackBG_Submit.SetActive(false);
        m_BlackBG_PopUp.SetActive(false);


        m_SkillEnchantPopUp.gameObject.SetActive(false);


        initialize();

        setSkillSets(m_selected_SetIndex);


        // Sets the mode again after setSkillSets, so set cell marks and overlays start in their
        // Normal form.
        changeSkillBookProcessState(eSkillBookProcessState.Normal);


        LMHSceneGame.Instance.OnCompleteBattleChangeGameMode();
    }

    /// <summary>
    /// Restores audio and the selected cell's depth, then drops the cell list; the mode itself is
    /// only reset on the next start.
    /// </summary>
    public override void StopLMHGameUI()
    {
        PASoundManager.Instance.FinishDucking();


        // Must run before clear(): once m_skillMolList is empty, changeDepth_SkillMol returns
        // without lowering the cell.
        if (m_curSkillBookProcessState == eSkillBookProcessState.ReadyToSubmit)
        {
            m_SkillSet.ShowCellSelectingMark(false);

            changeDepth_SkillMol(false);
        }


        clear();
    }
    


    /// <summary>
    /// Rebuilds the cell list, skipping children without LMHSkillUI_Molecule, then fills it with
    /// account data.
    /// </summary>
    void initialize()
    {
        if (m_skillMolList != null)
            m_skillMolList.Clear();

        m_skillMolList = new List<LMHSkillUI_Molecule>();

        for (int k = 0; k < m_Panel_SkillCellList.transform.childCount; k++)
        {
            LMHSkillUI_Molecule skillMol = m_Panel_SkillCellList.transform.GetChild(k).GetComponent<LMHSkillUI_Molecule>();

            if (skillMol == null)
                continue;

            m_skillMolList.Add(skillMol);
        }

        Debug.Log("LMHGameUI_SkillBook::initialize\t\t\t\tskill cell list.count = " + m_skillMolList.Count);


        setDatas();


        changeSkillBookProcessState(eSkillBookProcessState.Normal);
    }

    void clear()
    {
        if(m_skillMolList != null)
            m_skillMolList.Clear();
    }



    void refreshAfterEnchant()
    {
        setDatas();
    }


    /// <summary>
    /// Priority is the tip, then an open popup (Normal mode only), then the back button; it always
    /// reports the press as handled.
    /// </summary>
    public override bool OnBackButtonPressed()
    {
        if (m_GO_Tip.activeSelf == true)
        {
            m_LMUIButtonMessage_CloseTip.OnClick();
        }
        else
        {
            if (m_curSkillBookProcessState == eSkillBookProcessState.Normal)
            {
                if (isOpenedPopUp() == true)
                {
                    m_LMUIButtonImage_PopupCancel.OnClick();

                    return true;
                }
            }

            m_LMUIButtonScale_BackButton.OnClick();
        }

        return true;
    }



    /// <summary>
    /// Dispatches on the clicked object's name; prefixed names carry an index parsed from the rest
    /// of the name, and a non-numeric suffix makes int.Parse throw.
    /// </summary>
    void OnButtonClick(GameObject sender)
    {
        if (sender.name.CompareTo("Button_Back") == 0)
        {
            // In ReadyToSubmit, Back only cancels placement, so the screen is left only from
            // Normal mode.
            if (m_curSkillBookProcessState == eSkillBookProcessState.ReadyToSubmit)
            {
                changeSkillBookProcessState(eSkillBookProcessState.Normal);

                return;
            }


            // Slot changes are saved before the game mode changes away from this screen.
            PAGameDataManager.instance.GetCurrentAccount().SaveChangedSkillSlot();

            LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Battle_Normal);
        }
        else
        {
            if (sender.name.StartsWith("skill_mol_"))
            {
                clickSkillMolecule(sender);
            }
            else if (sender.name.CompareTo("button_learn") == 0)
            {
                // Unlike button_enchant below, the learn button opens the popup in either mode.
                clickEnchant(sender);
            }
            else if (sender.name.CompareTo("button_enchant") == 0)
            {
                if (m_curSkillBookProcessState == eSkillBookProcessState.ReadyToSubmit)
                {
                    return;
                }

                clickEnchant(sender);
            }
            else if (sender.name.CompareTo("button_submit") == 0)
            {
                clickSubmit(sender);
            }
            else if (sender.name.StartsWith("Button_Set_"))
            {
                // "Button_Set_" has 11 characters, so "Button_Set_2" yields set index 2.
                int setIndex = int.Parse(sender.name.Substring(11));

                if (setIndex >= 0)
                {
                    changeSkillSet(setIndex);
                }
            }
            else if (sender.name.StartsWith("set_cell_"))
            {
                // "set_cell_" has 9 characters, so "set_cell_1" yields cell index 1.
                int setCellIndex = int.Parse(sender.name.Substring(9));

                if (setCellIndex >= 0)
                {
                    clickSetCell(setCellIndex);
                }
            }
            else if (sender.name.CompareTo("Button_PopUp_Enchant") == 0)
            {
                // The popup closes right after the request is sent; the result is handled in
                // onSkillEnchantCompleted.
                enchantSkill();

                closePopUp();
            }
            else if (sender.name.CompareTo("Button_PopUp_Cancel") == 0)
            {
                closePopUp();
            }
            else if (sender.name.CompareTo("button_remover") == 0)
            {
                clickSetCellRemover(sender);
            }
            
            else if (sender.name == "Button_Tip")
            {
                m_GO_Tip.SetActive(true);
            }
            else if (sender.name == "Button_CloseTip")
            {
                m_GO_Tip.SetActive(false);
            }
        }
    }



    public void UseCurrency_Crystal()
    {
        m_currencyType = arca.ARCACLIENT_LEARN_SKILL_REQ_PACKET.eCurrencyType.CRYSTAL;
    }

    public void UseCurrency_Book()
    {
        m_currencyType = arca.ARCACLIENT_LEARN_SKILL_REQ_PACKET.eCurrencyType.TRAINING_BOOK;
    }



    /// <summary>
    /// Refreshes the currency labels, then fills the 20 skill cells and marks those equipped in the
    /// current set. "{0:n0}" adds group separators, so 12345 shows as "12,345" under an English
    /// culture.
    /// </summary>
    void setDatas()
    {
        m_Label_CrystalCount.text = string.Format("{0:n0}", PAGameDataManager.instance.GetCurrentAccount().AccountCrystal);
        m_Label_TrainingBookCount.text = string.Format("{0:n0}", PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetTrainingBookCount());


        List<RALTENORGameData_Skill.cSkillGroup> skillGroupDataList = PAGameDataManager.instance.GetCurrentAccount().GetSkillGroups();

        // With no skill groups the cells keep whatever they last showed and equipped marks are not
        // refreshed.
        if (skillGroupDataList.Count <= 0)
        {
            return;
        }


        List<RALTENORGameData_Skill.cSkillGroup> activeSkillGroupDataList = new List<RALTENORGameData_Skill.cSkillGroup>();

        List<RALTENORGameData_Skill.cSkillGroup> passiveSkillGroupDataList = new List<RALTENORGameData_Skill.cSkillGroup>();
        
        foreach (RALTENORGameData_Skill.cSkillGroup skillGroupData in skillGroupDataList)
        {
            if (skillGroupData.m_SkillData.m_TYPE == NorvoNix.eSkillType.Active)
            {
                activeSkillGroupDataList.Add(skillGroupData);
            }
            else if (skillGroupData.m_SkillData.m_TYPE == NorvoNix.eSkillType.Passive)
            {
                passiveSkillGroupDataList.Add(skillGroupData);
            }
        }


        // Active groups fill cells 0 to 14 in account order; cells without a group are hidden, and
        // active groups past the fifteenth get no cell.
        for (int k = 0; k < 15; k++)
        {
            if (k < activeSkillGroupDataList.Count)
            {
                // Keeps the selection across refreshes and reloads m_selected_skillId from current
                // data, so a later enchantSkill looks up the group's present skill id.
                if (activeSkillGroupDataList[k].m_uiGroupID == m_selected_skillGroupId)
                {
                    m_selected_skillId = activeSkillGroupDataList[k].m_arcaSkillInfo.skill_id;


                    m_skillMolList[k].Initialize(activeSkillGroupDataList[k], LMHSkillUI_Molecule.eMoleculeState.Selected);
                }
                else
                {
                    m_skillMolList[k].Initialize(activeSkillGroupDataList[k], LMHSkillUI_Molecule.eMoleculeState.Normal);
                }
            }
            else
            {
                m_skillMolList[k].gameObject.SetActive(false);
            }
        }

        // Passive groups fill cells 15 to 19; list entry k - 15 goes to cell k, so the first
        // passive group lands in cell 15.
        for (int k = 15; k < 20; k++)
        {
            if (k < passiveSkillGroupDataList.Count + 15)
            {
                if (passiveSkillGroupDataList[k - 15].m_uiGroupID == m_selected_skillGroupId)
                {
                    m_selected_skillId = passiveSkillGroupDataList[k - 15].m_arcaSkillInfo.skill_id;


                    m_skillMolList[k].Initialize(passiveSkillGroupDataList[k - 15], LMHSkillUI_Molecule.eMoleculeState.Selected);


                    Debug.Log("THIS IS PASSIVE SKILL\t\t\t next_skill_id = " + passiveSkillGroupDataList[k - 15].m_arcaSkillInfo.next_skill_id);
                }
                else
                {
                    m_skillMolList[k].Initialize(passiveSkillGroupDataList[k - 15], LMHSkillUI_Molecule.eMoleculeState.Normal);
                }
            }
            else
            {
                m_skillMolList[k].gameObject.SetActive(false);
            }
        }


        setEquipped(m_selected_SetIndex);


        passiveSkillGroupDataList.Clear();

        activeSkillGroupDataList.Clear();
    }



    /// <summary>
    /// Toggles selection: clicking the selected group clears it, clicking another moves the pressed
    /// state to it. In ReadyToSubmit the click only cancels placement and changes nothing else.
    /// </summary>
    void clickSkillMolecule(GameObject go)
    {
        if (m_curSkillBookProcessState == eSkillBookProcessState.ReadyToSubmit)
        {
            changeSkillBookProcessState(eSkillBookProcessState.Normal);

            return;
        }


        uint skillGroupId = go.GetComponent<LMHSkillUI_Molecule>().m_SkillCell.SkillGroupID;

        m_selected_skillId = go.GetComponent<LMHSkillUI_Molecule>().m_SkillCell.SkillID;


        // "skill_mol_" has 10 characters, so "skill_mol_7" gives index 7; the number must match
        // the cell's position in m_skillMolList for changeDepth_SkillMol to raise the right cell.
        m_selected_skillMolIndex = int.Parse(go.name.Substring(10));

        
        // Deselect branch; the skill id and cell index set above are reset to their "none" values.
        if (m_selected_skillGroupId == skillGroupId)
        {
            foreach (LMHSkillUI_Molecule m in m_skillMolList)
            {
                if (m.m_SkillCell.SkillGroupID == skillGroupId)
                {
                    m.SetStateNormal();
                    break;
                }
            }

            m_selected_skillGroupId = 0;
            m_selected_skillId = 0;
            
            m_selected_skillMolIndex = -1;
        }
        else
        {
            // Only the first cell with the old group id is reset; with no previous selection this
            // looks for group 0.
            foreach (LMHSkillUI_Molecule m in m_skillMolList)
            {
                if (m.m_SkillCell.SkillGroupID == m_selected_skillGroupId)
                {
                    m.SetStateNormal();
                    break;
                }
            }

            foreach (LMHSkillUI_Molecule m in m_skillMolList)
            {
                if (m.m_SkillCell.SkillGroupID == skillGroupId)
                {
                    m.SetStatePressed();
                    break;
                }
            }
        
            m_selected_skillGroupId = skillGroupId;
        }
    }



    /// <summary>
    /// The button sits under a skill cell, so the cell is found through its parent; without one, or
    /// without matching account data, no popup opens.
    /// </summary>
    void clickEnchant(GameObject go)
    {
        LMHSkillUI_Molecule skillMol = go.transform.parent.GetComponent<LMHSkillUI_Molecule>();
        
        if (skillMol == null)
        {
            return;
        }


        RALTENORGameData_Skill.cSkillGroup skillGroup = PAGameDataManager.instance.GetCurrentAccount().GetSkillGroupBySkillId(skillMol.m_SkillCell.SkillID);

        if (skillGroup == null)
        {
            return;
        }


        openPopUp(skillGroup);
    }


    /// <summary>
    /// Finds the account skill whose id equals m_selected_skillId, the id set by clickSkillMolecule
    /// or setDatas, not the group handed to the popup, and sends a learn request with the chosen
    /// currency.
    /// </summary>
    void enchantSkill()
    {
        Debug.Log("enchant Skill");


        List<RALTENORGameData_Skill.cSkillGroup> skillGroupDataList = PAGameDataManager.instance.GetCurrentAccount().GetSkillGroups();
        
        if (skillGroupDataList.Count <= 0)
        {
            Debug.Log("skillGroupDataList.Count <= 0");

            return;
        }


        int ndx = skillGroupDataList.FindIndex(delegate(RALTENORGameData_Skill.cSkillGroup obj)
        {
            return (obj.m_arcaSkillInfo.skill_id == m_selected_skillId); 
        });


        if (ndx < 0)
        {
            Debug.Log("ndx < 0");

            return;
        }


        uint reqSkillID;


        // A learned skill requests its next_skill_id, an upgrade; an unlearned one requests its
        // own id to learn it.
        if (skillGroupDataList[ndx].m_arcaSkillInfo.is_learned == true)
        {
            reqSkillID = skillGroupDataList[ndx].m_arcaSkillInfo.next_skill_id;
        }
        else
        {
            reqSkillID = skillGroupDataList[ndx].m_arcaSkillInfo.skill_id;
        }

        Debug.Log("ENCHANT SKILL\t\t\t Skill ID : " + reqSkillID.ToString());



        PAGameDataManager.instance.GetCurrentAccount().LearnSkill(reqSkillID, m_currencyType, onSkillEnchantCompleted);
    }



    /// <summary>
    /// On success, applies the spent training books and the new crystal count sent back, then
    /// redraws the cells and labels; on failure it logs a localized message.
    /// </summary>
    void onSkillEnchantCompleted(arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET ackPacket)
    {
        Debug.Log("ON SKILL ENCHANT COMPLETED\t\t" + ackPacket.result.ToString());


        if (ackPacket.result == arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode.SUCCESS)
        {
            if (ackPacket.used_item != null)
            {
                Debug.Log("used item : name_id = " + ackPacket.used_item.name_id + ", amount = " + ackPacket.used_item.amount);

                if (ackPacket.used_item.name_id == 20000) //TrainingBook의 nameID는 20000
                {
                    PAGameDataManager.instance.GetCurrentAccount().AccountInventory.ChangeSupplyItemData(ackPacket.used_item);
                }
            }


            // Crystals are written only when the packet says the field was sent, so a training
            // book purchase leaves the crystal count as it was.
            if (ackPacket.crystalsSpecified == true)
            {
                Debug.Log("crystals = " + ackPacket.crystals);

                PAGameDataManager.instance.GetCurrentAccount().SetAccountCrystal(ackPacket.crystals);
            }


            refreshAfterEnchant();
        }
        else
        {
            // A result not matched below keeps the empty text, so the message is only a space and
            // the number in parentheses.
            string msg = string.Empty;
            
            switch (ackPacket.result)
            {
                case arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode.FAIL:
                    {
                        msg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "LearnFail");
                    } break;
                
                case arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode.INVALID_SKILLID:
                    {
                        msg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "InvalidSkillId");
                    } break;
                
                case arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode.NOT_ENOUGH_MONEY:
                    {
                        msg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NotEnoughMoney");
                    } break;
                
                case arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode.NOT_ENOUGH_ACCOUNT_GRADE:
                    {
                        msg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NotEnoughAccountGrade");
                    } break;

                case arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode.ALREADY_LEARNED:
                    {
                        msg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "AlreadyLearned");
                    } break;

                case arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode.NEED_PREV_SKILL:
                    {
                        msg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NeedPrevSkill");
                    } break;
            }

            // Appends the numeric result code, e.g. "text (3)" for a result whose value is 3.
            msg = string.Format("{0} ({1})", msg, (int)ackPacket.result);

            PAGlobalUI.Instance.m_Messagebox.AddLogMessage(msg);
        }
    }



    void clickSubmit(GameObject go)
    {
        changeSkillBookProcessState(eSkillBookProcessState.ReadyToSubmit);
    }



    /// <summary>
    /// Stores the mode first, then shows or hides the set cell marks, the dimming background and
    /// the raised selected cell to match it.
    /// </summary>
    void changeSkillBookProcessState(eSkillBookProcessState state)
    {
        m_curSkillBookProcessState = state;


        switch (state)
        {
            case eSkillBookProcessState.Normal:
                {
                    m_SkillSet.ShowCellSelectingMark(false);


                    m_BlackBG_Submit.SetActive(false);


                    changeDepth_SkillMol(false);
                } break;
            
            case eSkillBookProcessState.ReadyToSubmit:
                {
                    m_SkillSet.ShowCellSelectingMark(true);


                    m_BlackBG_Submit.SetActive(true);


                    changeDepth_SkillMol(true);
                } break;
        }
    }

    /// <summary>
    /// Moves the selected cell above or below the dimming background; with no selection or an empty
    /// list it does nothing.
    /// </summary>
    void changeDepth_SkillMol(bool bUp)
    {
        if(m_skillMolList == null || m_skillMolList.Count <= 0 || m_selected_skillMolIndex < 0)
        {
            return;
        }

        m_skillMolList[m_selected_skillMolIndex].ChangeDepth(bUp, this);
    }



    /// <summary>
    /// Reads the three slots of the given set, leaving null where a slot is empty, and hands them
    /// to the set view.
    /// </summary>
    void setSkillSets(int setIndex)
    {
        RALTENORGameData_Skill.cSkillGroup skillGroup_cell0 = null;
        RALTENORGameData_Skill.cSkillGroup skillGroup_cell1 = null;
        RALTENORGameData_Skill.cSkillGroup skillGroup_cell2 = null;


        if (PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 0) != null)
        {
            skillGroup_cell0 = PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 0);
        }

        if (PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 1) != null)
        {
            skillGroup_cell1 = PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 1);
        }

        if (PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 2) != null)
        {
            skillGroup_cell2 = PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 2);
        }


        m_SkillSet.SetSkillSets(setIndex, skillGroup_cell0, skillGroup_cell1, skillGroup_cell2);
    }



    /// <summary>
    /// Reselecting the shown set does nothing; otherwise the set view and equipped marks are
    /// redrawn for the new index.
    /// </summary>
    void changeSkillSet(int idx)
    {
        if (idx == m_selected_SetIndex)
            return;


        m_selected_SetIndex = idx;


        setSkillSets(m_selected_SetIndex);


        setEquipped(m_selected_SetIndex);
    }



    void refreshSkillSet()
    {
        setSkillSets(m_selected_SetIndex);


        setEquipped(m_selected_SetIndex);
    }



    /// <summary>
    /// In Normal mode the click only toggles the cell's own state; in ReadyToSubmit it places the
    /// selected skill group into this cell and returns to Normal.
    /// </summary>
    void clickSetCell(int idx)
    {
        if (m_curSkillBookProcessState == eSkillBookProcessState.Normal)
        {
            m_SkillSet.ToggleSetCellState(idx);
        }
        else if (m_curSkillBookProcessState == eSkillBookProcessState.ReadyToSubmit)
        {
            // Kept in a field, which only this method reads.
            m_selected_SetCellIndex = idx;


            // check whether the skill is already chosen. if so cancel previous setting
            for (byte k = 0; k < 3; k++)
            {
                // Each slot is fetched twice, once for the null check and once for its group id.
                if (PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(m_selected_SetIndex, k) != null)
                {
                    uint skillGroupId = PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(m_selected_SetIndex, k).m_uiGroupID;
                    
                    if (skillGroupId == m_selected_skillGroupId)
                    {
                        skillGroupId = 0;

                        Debug.Log("CANCEL PREVIOUS SETTING\t\t\tprevCellIndex = " + k);

                        // Empties only the first cell already holding the group, so one group
                        // appears once per set; moving a skill from cell 0 to cell 2 clears cell 0
                        // and fills cell 2.
                        PAGameDataManager.instance.GetCurrentAccount().ChangeSkillSlot(m_selected_SetIndex, k, skillGroupId);

                        break;
                    }
                }
            }


            // With no skill selected the group id is 0, so the chosen cell is written with 0.
            PAGameDataManager.instance.GetCurrentAccount().ChangeSkillSlot(m_selected_SetIndex, m_selected_SetCellIndex, m_selected_skillGroupId);


            changeSkillBookProcessState(eSkillBookProcessState.Normal);


            refreshSkillSet();
        }
    }



    /// <summary>
    /// The popup counts as open while its dimming background is active.
    /// </summary>
    bool isOpenedPopUp()
    {
        return m_BlackBG_PopUp.activeSelf;
    }


    /// <summary>
    /// Background and popup window are shown and hidden together by openPopUp and closePopUp.
    /// </summary>
    void openPopUp(RALTENORGameData_Skill.cSkillGroup skillGroup)
    {
        m_BlackBG_PopUp.SetActive(true);


        m_SkillEnchantPopUp.OpenPopUpWindow(this, skillGroup);
    }


    void closePopUp()
    {
        m_BlackBG_PopUp.SetActive(false);


        m_SkillEnchantPopUp.ClosePopUpWindow();
    }


    /// <summary>
    /// The remover sits under a set cell named "set_cell_N", so its parent's name gives the cell
    /// index, e.g. "set_cell_0" yields 0.
    /// </summary>
    void clickSetCellRemover(GameObject obj)
    {
        int setCell_idx = int.Parse(obj.transform.parent.name.Substring(9));


        PAGameDataManager.instance.GetCurrentAccount().ChangeSkillSlot(m_selected_SetIndex, setCell_idx, 0);

        // The cell's remover is toggled and its display cleared before the set and equipped marks
        // are redrawn from the changed data.
        obj.transform.parent.GetComponent<LMHSkillUI_Cell>().Toggle_Remover();

        obj.transform.parent.GetComponent<LMHSkillUI_Cell>().ClearAfterRemove();


        setSkillSets(m_selected_SetIndex);

        
        setEquipped(m_selected_SetIndex);
    }



    /// <summary>
    /// Clears every equipped mark, then sets it on the first cell matching each of the set's up to
    /// three slots; empty slots mark nothing.
    /// </summary>
    void setEquipped(int setIndex)
    {
        RALTENORGameData_Skill.cSkillGroup skillGroup_cell0 = null;
        RALTENORGameData_Skill.cSkillGroup skillGroup_cell1 = null;
        RALTENORGameData_Skill.cSkillGroup skillGroup_cell2 = null;


        if (PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 0) != null)
        {
            skillGroup_cell0 = PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 0);
        }

        if (PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 1) != null)
        {
            skillGroup_cell1 = PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 1);
        }

        if (PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 2) != null)
        {
            skillGroup_cell2 = PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 2);
        }



        // Clearing first drops marks for skills that were unequipped or belong to the previously
        // shown set.
        foreach (LMHSkillUI_Molecule m in m_skillMolList)
        {
            m.SetVisible_Equipped(false);
        }


        if (skillGroup_cell0 != null)
        {
            foreach (LMHSkillUI_Molecule m in m_skillMolList)
            {
                if (m.m_SkillCell.SkillGroupID == skillGroup_cell0.m_uiGroupID)
                {
                    m.SetVisible_Equipped(true);
                    break;
                }
            }
        }

        if (skillGroup_cell1 != null)
        {
            foreach (LMHSkillUI_Molecule m in m_skillMolList)
            {
                if (m.m_SkillCell.SkillGroupID == skillGroup_cell1.m_uiGroupID)
                {
                    m.SetVisible_Equipped(true);
                    break;
                }
            }
        }

        if (skillGroup_cell2 != null)
        {
            foreach (LMHSkillUI_Molecule m in m_skillMolList)
            {
                if (m.m_SkillCell.SkillGroupID == skillGroup_cell2.m_uiGroupID)
                {
                    m.SetVisible_Equipped(true);
                    break;
                }
            }
        }
    }
}
