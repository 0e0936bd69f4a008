/*
 * Drives a skill book screen with two tabs (equip and enchant), each showing the account's active
 * or passive skills. eSkillBookMode is the state machine. OnButtonClick sends each click, matched
 * by the sender's object name, to a mode change or an action, and changeSkillBookMode redraws
 * tabs, the list and the skill-set panel for the new mode. One pool of cloned skill molecules,
 * sized by initDatas, is shared by the active and passive lists. A selected skill group can be
 * placed into one of three slots of the chosen skill set. Enchanting sends a learn request and
 * rebuilds the data when the reply arrives.
 */
using System.Collections.Generic;
using UnityEngine;

//------------------------------------------------------------------------------------------------
public class LMHGameUI_NewSkillBook : LMHGameUI 
{
    //Enums-------------------------------------------------------------------
    public enum eSkillBookMode
    {
        /// <summary>
        /// The *_Ready modes browse a list. Submit_Active is the step after pressing submit, where
        /// the next set-cell click places the selected skill group. Only Submit_Active returns to a
        /// Ready mode on back instead of leaving the screen.
        /// </summary>
        Submit_Active_Ready,
        Submit_Active,
        Submit_Passive_Ready,
        Enchant_Active_Ready,
        Enchant_Passive_Ready
    }

    //Variables-------------------------------------------------------------------
    private eSkillBookMode m_currentState;


    //UiComponent Variables------------------------------------------------------------------- 
    [Header("Header")]
    public LMUIButtonScale      m_LMUIButtonScale_BackButton;
    /// <summary>
    /// Shows the account's crystal count, formatted with thousands separators by setDatas.
    /// </summary>
    public PAUILabel            m_Label_CrystalCount;
    /// <summary>
    /// Shows the training-book count from the account inventory, formatted the same way as the
    /// crystal label.
    /// </summary>
    public PAUILabel            m_Label_TrainingBookCount;
    
    [Header("Tab")]
    public LMUIButtonImage      m_Button_TabSubmit;
    public LMUIButtonImage      m_Button_TabEnchant;
    public LMUIButtonImage      m_Button_TabActive;
    public LMUIButtonImage      m_Button_TabPassive;
    
    [Header("SkillMolList")]
    public UIPanel              m_Panel_SkillCellList;
    public LMHSkillUI_Molecule  m_skillMolecule;
    /// <summary>
    /// Clones of m_skillMolecule named "skill_mol_N", reused by both the active and passive tab.
    /// The list only grows in initDatas and is emptied by clear.
    /// </summary>
    private List<LMHSkillUI_Molecule> m_skillMolList;
    /// <summary>
    /// Active and passive groups split out of the account's skill groups by initDatas. Slot i of
    /// these lists is drawn into m_skillMolList[i].
    /// </summary>
    private List<RALTENORGameData_Skill.cSkillGroup> m_activeList;
    private List<RALTENORGameData_Skill.cSkillGroup> m_passiveList;

    [Header("Black")]
    public GameObject m_BlackBG_Submit;

    /// <summary>
    /// Panel for the three slots of the current skill set. Its parent object is shown in the submit
    /// modes and hidden in the enchant modes.
    /// </summary>
    [Header("SkillSet")]
    public LMHSkillUI_Set       m_SkillSet;


    /// <summary>
    /// Enchant confirmation popup. m_BlackBG_PopUp's active state also serves as the open flag read
    /// by isOpenedPopUp.
    /// </summary>
    [Header("PopUp")]
    public LMHSkillUI_NewPopUp   m_SkillEnchantPopUp;
    public GameObject            m_BlackBG_PopUp;
    
    /// <summary>
    /// Skill id of the selected molecule. It is refreshed from the list in setData_* and read by
    /// enchantSkill to find the group to enchant.
    /// </summary>
    private uint m_selected_skillId;
    /// <summary>
    /// Group id of the selected skill, where 0 means nothing is selected. clickSkillMolecule
    /// compares against it to toggle the selection, and clickSetCell writes it into a slot.
    /// </summary>
    private uint m_selected_skillGroupId;
    


    /// <summary>
    /// Index of the skill set being shown and edited. initialize resets it to 0, and changeSkillSet
    /// changes it from a "Button_Set_N" click.
    /// </summary>
    private int m_selected_SetIndex;
    /// <summary>
    /// Only written by clickSetCell while in Submit_Active, just before the slot write that uses
    /// it.
    /// </summary>
    private int m_selected_SetCellIndex;
    /// <summary>
    /// Position in m_skillMolList of the clicked molecule, taken from its "skill_mol_N" name. -1
    /// means no selection, and changeDepth_SkillMol does nothing then.
    /// </summary>
    private int m_selected_skillMolIndex = -1;
    /// <summary>
    /// Currency sent with each learn request. It starts as crystal and is switched by
    /// UseCurrency_Crystal and UseCurrency_Book.
    /// </summary>
    private arca.ARCACLIENT_LEARN_SKILL_REQ_PACKET.eCurrencyType m_currencyType 
                                            = arca.ARCACLIENT_LEARN_SKILL_REQ_PACKET.eCurrencyType.ARCA_CURRENCY_TYPE_CRYSTAL;

    //Properties
    //--------------------------------------------------------
    public eSkillBookMode CurrentState 
    { 
        get { return m_currentState; } 
    }
    
    /// <summary>
    /// Exposes the currency that the next enchantSkill call will send.
    /// </summary>
    public arca.ARCACLIENT_LEARN_SKILL_REQ_PACKET.eCurrencyType CurrencyType
    {
        get { return m_currencyType; }
    }



    //Override functions-------------------------------------------------------------------
    public override void StartLMHGameUI()
    {
        // Ducking started here is ended in StopLMHGameUI, so the two calls pair up across the
        // screen's lifetime.
        PASoundManager.Instance.StartDucking();
        
        initialize();

        // Reports to the scene that the mode change is done, after the screen's data and layout
        // are already built.
        LMHSceneGame.Instance.OnCompleteBattleChangeGameMode();
    }

    public override void StopLMHGameUI()
    {
        // Ends the ducking begun in StartLMHGameUI before the molecule clones are destroyed.
        PASoundManager.Instance.FinishDucking();
        
        clear();
    }

    // private functions
    //--------------------------------------------------------
    void clear()
    {
        // The null checks cover a screen stopped before initDatas ever created the lists.
        if (m_skillMolList != null)
        {
            for (int i = 0; i < m_skillMolList.Count; ++i)
            {
                // Destroying the clones means the next initialize rebuilds the pool from the
                // template at full size.
                DestroyImmediate( m_skillMolList[i].gameObject );

            }

            m_skillMolList.Clear();
        }


        if (m_passiveList != null)
        {
            m_passiveList.Clear();
        }

        if (m_activeList != null)
        {
            m_activeList.Clear();
        }
    }



    void initialize()
    {


        // Selection is wiped before the lists are filled, so setData_* marks no molecule as
        // Selected on entry.
        m_selected_skillMolIndex = -1;
        m_selected_skillId = 0;
        m_selected_skillGroupId = 0;

        m_selected_SetIndex = 0;

        
        initDatas();
        
        setDatas();

        // Fills the skill-set panel for set 0 before the mode change. changeSkillBookMode only
        // marks equipped molecules and does not refill the panel.
        setSkillSets(m_selected_SetIndex);

      
        // Every entry into the screen starts on the equip tab with the active list.
        changeSkillBookMode(eSkillBookMode.Submit_Active_Ready);
    }

    /// <summary>
    /// Rebuilds the lists and labels after a learn reply. The current mode is kept and selection
    /// fields are not reset, so setData_* can mark the same group as Selected again.
    /// </summary>
    void refreshAfterEnchant()
    {
        
        initDatas();

        setDatas();


        // Re-entering the same mode re-runs setData_* so the molecules show the refreshed groups.
        changeSkillBookMode(m_currentState);
    }


    //InputControl
    //--------------------------------------------------------
    public override bool OnBackButtonPressed()
    {
        // Routes the hardware back key through the same button, so it reaches OnButtonClick as
        // "Button_Back".
        m_LMUIButtonScale_BackButton.OnClick();
        return true;
    }

    /// <summary>
    /// Single click handler for the screen: the sender's object name picks the action. The back
    /// check stands on its own, and the remaining checks form one else-if chain, so a name triggers
    /// at most one of them.
    /// </summary>
    void OnButtonClick( GameObject sender)
    {
        

        //backbutton
        if ( string.Compare(sender.name, "Button_Back") == 0 )
        {
            // From any Ready mode, back leaves the screen for normal battle mode. From
            // Submit_Active it only cancels slot picking.
            switch(m_currentState)
            {
                case eSkillBookMode.Submit_Active_Ready:
                case eSkillBookMode.Submit_Passive_Ready:
                case eSkillBookMode.Enchant_Active_Ready:
                case eSkillBookMode.Enchant_Passive_Ready:
                    LMHSceneGame.Instance.ChangeGameMode( LMHSceneGame.eGameMode.Battle_Normal );
                    break;
                case eSkillBookMode.Submit_Active:
                    changeSkillBookMode(eSkillBookMode.Submit_Active_Ready);
                    break;
            }
            
        }
        


        //tab : submit
        if ( string.Compare(sender.name, "Button_Tab_Submit") == 0 )
        {
            // A tab press in any other mode, including Submit_Active, does nothing. Switching tabs
            // keeps the active or passive side.
            switch(m_currentState)
            {
                case eSkillBookMode.Enchant_Active_Ready:
                    changeSkillBookMode(eSkillBookMode.Submit_Active_Ready);
                    break;
                case eSkillBookMode.Enchant_Passive_Ready:
                    changeSkillBookMode(eSkillBookMode.Submit_Passive_Ready);
                    break;

            }
        }
        //tab : enchant
        else if ( string.Compare(sender.name, "Button_Tab_Enchant") == 0 )
        {
            // Switches submit to enchant and keeps the active or passive side. Submit_Active is
            // ignored, so slot picking must be finished or backed out first.
            switch(m_currentState)
            {
                case eSkillBookMode.Submit_Active_Ready:
                    changeSkillBookMode(eSkillBookMode.Enchant_Active_Ready);
                    break;
                case eSkillBookMode.Submit_Passive_Ready:
                    changeSkillBookMode(eSkillBookMode.Enchant_Passive_Ready);
                    break;

            }
        }



        //acitve
        else if ( string.Compare(sender.name, "Button_Active") == 0 )
        {
            // The active/passive switches only work from a Ready mode on the other side.
            // Submit_Active ignores them.
            switch(m_currentState)
            {
                case eSkillBookMode.Submit_Passive_Ready:
                    changeSkillBookMode(eSkillBookMode.Submit_Active_Ready);
                    break;
                case eSkillBookMode.Enchant_Passive_Ready:
                    changeSkillBookMode(eSkillBookMode.Enchant_Active_Ready);
                    break;

            }
        }
        //passive
        else if ( string.Compare(sender.name, "Button_Passive") == 0 )
        {
            switch(m_currentState)
            {
                case eSkillBookMode.Submit_Active_Ready:
                    changeSkillBookMode(eSkillBookMode.Submit_Passive_Ready);
                    break;
                case eSkillBookMode.Enchant_Active_Ready:
                    changeSkillBookMode(eSkillBookMode.Enchant_Passive_Ready);
                    break;
            }
        }
        


        //skill mol
        else if (sender.name.StartsWith("skill_mol_") )
        {
            // The molecule's own object name carries its list index, so the clone naming in
            // initDatas must stay "skill_mol_N".
            clickSkillMolecule(sender);
        }


        //submit
        else if ( string.Compare(sender.name, "button_submit") == 0)
        {
            // Submit just enters slot-picking mode. It does not check whether a skill is selected.
            clickSubmit(sender);
        }
        //set num
        else if (sender.name.StartsWith("Button_Set_"))
        {
            
            // "Button_Set_" is 11 characters, so Substring(11) leaves the set number:
            // "Button_Set_2" gives 2. A name with no number after the prefix makes int.Parse
            // throw.
            int set_index    = int.Parse(sender.name.Substring(11));
            
            if ( set_index >= 0)
            {
                changeSkillSet(set_index);
            }
        }
        //set cell
        else if ( sender.name.StartsWith("set_cell_") )
        {
            // "set_cell_" is 9 characters: "set_cell_1" gives slot 1. clickSetCell acts on it only
            // in the two submit modes.
            int setcell_index = int.Parse(sender.name.Substring(9));
            if ( setcell_index >= 0)
            {
                clickSetCell(setcell_index);
            }
        }
        //remover
        else if ( string.Compare(sender.name, "button_remover") == 0)
        {
            clickSetCellRemover(sender);
        }
        //learn
        else if ( string.Compare(sender.name, "button_learn") == 0)
        {
            // The learn button opens the same popup as enchant, with no mode check.
            clickEnchant(sender);
        }
        //enchant
        else if ( string.Compare(sender.name, "button_enchant") == 0)
        {
            // Enchant is ignored in every submit mode, so it only opens the popup from the enchant
            // tabs.
            if ( m_currentState == eSkillBookMode.Submit_Active ||
                 m_currentState == eSkillBookMode.Submit_Active_Ready || 
                 m_currentState == eSkillBookMode.Submit_Passive_Ready)
            {
                return;
            }

            clickEnchant(sender);
        }

        
        else if ( string.Compare(sender.name, "Button_PopUp_Enchant") == 0)
        {
            // The request goes out before the popup closes. The result arrives later through
            // onSkillEnchantCompleted.
            enchantSkill();
            closePopUp();
        }
        else if ( string.Compare(sender.name, "Button_PopUp_Cancel") == 0)
        {
            closePopUp();
        }
    }


    //click submit button
    void clickSubmit(GameObject go)
    {        
        changeSkillBookMode(eSkillBookMode.Submit_Active);
    }

    //click enchant button
    void clickEnchant(GameObject go)
    {
        // The clicked button is a child of the molecule, so the molecule component is looked up on
        // the parent. Other parents end the call quietly.
        LMHSkillUI_Molecule skillMol = go.transform.parent.GetComponent<LMHSkillUI_Molecule>();
        if ( skillMol == null )
        {
            return;
        }

        // The popup gets the account's current group for the molecule's skill id, not the
        // molecule's cached data. An unknown id opens nothing.
        var skillGroup = PAGameDataManager.instance.GetCurrentAccount().GetSkillGroupBySkillId(skillMol.m_SkillCell.SkillID);
        if ( skillGroup == null )
        {
            return;
        }

        openPopUp(skillGroup);
    }



    //--------------------------------------------------------
    // others
    //--------------------------------------------------------
    void changeSkillBookMode(eSkillBookMode mode)
    {
        // The state is stored first, so code called from inside the switch already sees the new
        // mode.
        m_currentState = mode;

        switch(m_currentState)
        {
            case eSkillBookMode.Submit_Active_Ready:
                m_Button_TabSubmit.DisableButton();
                m_Button_TabEnchant.EnableButton();
                m_Button_TabActive.DisableButton();
                m_Button_TabPassive.EnableButton();
                // The NGUI clip region is center x, center y, width, height. The submit layout
                // uses a shorter region (680 high, centered at -55) than the enchant layout (880
                // high, centered at -155), which has the skill-set panel hidden.
                m_Panel_SkillCellList.baseClipRegion = new Vector4(0, -55, 730, 680);

                // Refills the molecules from the active list and sets m_selected_skillId from the
                // selected group, if it is shown.
                setData_ActiveSkill();    

                // Marks the molecules whose groups sit in the current set's slots, so the list
                // shows which active skills are equipped.
                setEquipped(m_selected_SetIndex);


                m_BlackBG_Submit.SetActive(false);
                // Any raised molecule is put back at its normal depth, and the slot-selection
                // marks are hidden.
                changeDepth_SkillMol(false);
                m_SkillSet.ShowCellSelectingMark(false);
                setVisible_SkillSet(true);


                break;

            case eSkillBookMode.Submit_Active:
                m_Button_TabSubmit.DisableButton();
                m_Button_TabEnchant.EnableButton();
                m_Button_TabActive.DisableButton();
                m_Button_TabPassive.EnableButton();
                m_Panel_SkillCellList.baseClipRegion = new Vector4(0, -55, 730, 680);                

                // Slot picking dims the screen behind m_BlackBG_Submit and raises the selected
                // molecule above it. The list is not refilled here, so it keeps the contents from
                // Submit_Active_Ready.
                m_BlackBG_Submit.SetActive(true);
                changeDepth_SkillMol(true);
                m_SkillSet.ShowCellSelectingMark(true);
                setVisible_SkillSet(true);

                break;

            case eSkillBookMode.Submit_Passive_Ready:
                m_Button_TabSubmit.DisableButton();
                m_Button_TabEnchant.EnableButton();
                m_Button_TabActive.EnableButton();
                m_Button_TabPassive.DisableButton();

                // Passive mode sets no clip region and no equipped marks. The clip region stays as
                // the previous mode left it.
                setData_PassiveSkill();

                m_BlackBG_Submit.SetActive(false);
                changeDepth_SkillMol(false);
                setVisible_SkillSet( true );

                break;

            case eSkillBookMode.Enchant_Active_Ready:
                m_Button_TabSubmit.EnableButton();
                m_Button_TabEnchant.DisableButton();
                m_Button_TabActive.DisableButton();
                m_Button_TabPassive.EnableButton();
                m_Panel_SkillCellList.baseClipRegion = new Vector4(0, -155, 730, 880);                
                

                setData_ActiveSkill();

                // Equipped marks are also refreshed on the enchant active tab, though the
                // skill-set panel itself is hidden below.
                setEquipped(m_selected_SetIndex);


                m_BlackBG_Submit.SetActive(false);   
                changeDepth_SkillMol(false); 
                setVisible_SkillSet( false );

                break;

            case eSkillBookMode.Enchant_Passive_Ready:
                m_Button_TabSubmit.EnableButton();
                m_Button_TabEnchant.DisableButton();
                m_Button_TabActive.EnableButton();
                m_Button_TabPassive.DisableButton();
                m_Panel_SkillCellList.baseClipRegion = new Vector4(0, -155, 730, 880);                

                setData_PassiveSkill();

                m_BlackBG_Submit.SetActive(false);
                changeDepth_SkillMol(false);
                setVisible_SkillSet( false );

                break;
        }
    }


    /// <summary>
    /// Splits the account's skill groups into active and passive lists and grows the molecule pool
    /// to fit the longer list. With no skill groups it returns before touching anything, leaving
    /// earlier lists in place (or null on a first call).
    /// </summary>
    void initDatas()
    {
        ///////////////////////////////////////////////////////
        // get skillGroup list

        var skillGroupList = PAGameDataManager.instance.GetCurrentAccount().GetSkillGroups();
        if (skillGroupList.Count <= 0)
        {
            return;
        }
        


        
        if (m_activeList != null)
        {
            m_activeList.Clear();
        }
        // A new list is assigned after the old one is cleared, so each call starts from empty
        // lists.
        m_activeList = new List<RALTENORGameData_Skill.cSkillGroup>();
        
        if (m_passiveList != null)
        {
            m_passiveList.Clear();
        }
        m_passiveList = new List<RALTENORGameData_Skill.cSkillGroup>();



        foreach(var group in skillGroupList)
        {
            // Groups whose type is neither Active nor Passive go into neither list and are never
            // shown.
            if (group.m_SkillData.m_TYPE == NorvoNix.eSkillType.Active)            
            {
                m_activeList.Add(group);
            }
            else if (group.m_SkillData.m_TYPE == NorvoNix.eSkillType.Passive)
            {
                m_passiveList.Add(group);
            }
        }

        Debug.Log("activeList.Count = " + m_activeList.Count);
        Debug.Log("passiveList.Count = " + m_passiveList.Count);





        //create skill molecule
        //////////////////////////////////////////////////////////////////
        // count of skill molecule : set by larger list's count
        int i_skillmol_count = 0;
        // One pool serves both tabs, so it must be as long as the longer list: 5 active and 3
        // passive gives 5 molecules, with 2 hidden on the passive tab.
        if (m_activeList.Count >= m_passiveList.Count)
        {
            i_skillmol_count = m_activeList.Count;         
        }
        else
        {
            i_skillmol_count = m_passiveList.Count;        
        }


        
        // create skill molecule list
        if (m_skillMolList == null)
        {
            m_skillMolList = new List<LMHSkillUI_Molecule>();
        }
        // Existing clones are reused and only the missing indices are created. Going from 3 to 5
        // builds skill_mol_3 and skill_mol_4. The pool never shrinks here.
        if (m_skillMolList.Count < i_skillmol_count)
        {           
            // The template is switched on while cloning so each Instantiate copy starts active,
            // then it is hidden again below.
            m_skillMolecule.gameObject.SetActive(true);
            {
                LMHSkillUI_Molecule skillmol;
                for(int i = m_skillMolList.Count; i < i_skillmol_count; ++i)
                {
                    // Clones share the template's parent and sit 140 units apart downward. Index 3
                    // lands 420 below the template.
                    skillmol = Instantiate(m_skillMolecule) as LMHSkillUI_Molecule;
                    
                    skillmol.transform.parent = m_skillMolecule.transform.parent;

                    skillmol.transform.localPosition = new Vector3(   m_skillMolecule.transform.localPosition.x,
                                                                      m_skillMolecule.transform.localPosition.y - ((float)140*i), 
                                                                      m_skillMolecule.transform.localPosition.z    );

                    skillmol.transform.localScale = new Vector3(1,1,1);

                    // This name is parsed back in clickSkillMolecule with Substring(10), so the
                    // prefix and index format must not change.
                    skillmol.name = string.Format("skill_mol_{0}", i);

                    m_skillMolList.Add(skillmol);
                }            
            }
            m_skillMolecule.gameObject.SetActive(false);
        }



        Debug.Log("LMHGameUI_SkillBook::initialize\t\t\t\tskill cell list.count = " + m_skillMolList.Count);
    }


    void setDatas()
    {
        // Both counts are read from the account when called, so this must run after any reply that
        // changes them (see refreshAfterEnchant).
        m_Label_CrystalCount.text        = string.Format("{0:n0}", PAGameDataManager.instance.GetCurrentAccount().AccountCrystal);
        m_Label_TrainingBookCount.text   = string.Format("{0:n0}", PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetTrainingBookCount() );
    }



    /// <summary>
    /// Shows one molecule per active group, in list order, and hides the surplus pool entries. The
    /// selected group gets the Selected state and its skill id is copied, so a level change after
    /// enchanting updates m_selected_skillId.
    /// </summary>
    void setData_ActiveSkill()
    {
        for(int i = 0; i < m_skillMolList.Count; ++i)
        {
            if ( i < m_activeList.Count  )
            {
                m_skillMolList[i].gameObject.SetActive(true);

                if ( m_activeList[i].m_uiGroupID == m_selected_skillGroupId )
                {
                    m_selected_skillId = m_activeList[i].m_arcaSkillInfo.skill_id;
                    m_skillMolList[i].Initialize(m_activeList[i], LMHSkillUI_Molecule.eMoleculeState.Selected);
                }
                else
                {
                    m_skillMolList[i].Initialize(m_activeList[i], LMHSkillUI_Molecule.eMoleculeState.Normal);
                }
            }
            else
            {
                m_skillMolList[i].gameObject.SetActive(false);
            }
        }        
    }

    /// <summary>
    /// Same as setData_ActiveSkill for the passive list, except that the scroll view is also reset
    /// to its start.
    /// </summary>
    void setData_PassiveSkill()
    {
        //set
        for(int i = 0; i < m_skillMolList.Count; ++i)
        {
            if ( i < m_passiveList.Count  )
            {
                m_skillMolList[i].gameObject.SetActive(true);
            
                if ( m_passiveList[i].m_uiGroupID == m_selected_skillGroupId )
                {
                    m_selected_skillId = m_passiveList[i].m_arcaSkillInfo.skill_id;
                    m_skillMolList[i].Initialize(m_passiveList[i], LMHSkillUI_Molecule.eMoleculeState.Selected);
                }
                else
                {
                    m_skillMolList[i].Initialize(m_passiveList[i], LMHSkillUI_Molecule.eMoleculeState.Normal);
                }
            }
            else
            {
                m_skillMolList[i].gameObject.SetActive(false);
            }
        }
    



        resetPosition_ScrollView();
    }


    #region Skill Molecule
    /// <summary>
    /// Toggles the selection. Clicking the already selected group clears it. Clicking another group
    /// returns the old one to normal and marks the new one. Visual states change only in
    /// Submit_Active_Ready and the enchant modes. In Submit_Passive_Ready only the ids change.
    /// </summary>
    void clickSkillMolecule(GameObject go)
    {     
        //get selecte skill group id and skill id
        uint NEW_selectedSkillGroupID = go.GetComponent<LMHSkillUI_Molecule>().m_SkillCell.SkillGroupID;           
        // Skill id and molecule index are taken before the toggle check. On deselect they are then
        // reset to 0 and -1.
        m_selected_skillId = go.GetComponent<LMHSkillUI_Molecule>().m_SkillCell.SkillID;
        // "skill_mol_" is 10 characters: "skill_mol_4" gives index 4.
        m_selected_skillMolIndex = int.Parse( go.name.Substring(10) );



        //check skill group id

        //current select skill is toggle. : off
        if ( m_selected_skillGroupId == NEW_selectedSkillGroupID )
        {
            // Only the first molecule with a matching group id is updated. The break relies on
            // each group appearing once in the list.
            foreach(var skillmol in m_skillMolList)
            {
                if ( skillmol.m_SkillCell.SkillGroupID == NEW_selectedSkillGroupID )
                {
                    if ( m_currentState == eSkillBookMode.Submit_Active_Ready )
                    {
                        skillmol.SetState_Submit_Normal();
                    }
                    else if ( m_currentState == eSkillBookMode.Enchant_Active_Ready ||
                              m_currentState == eSkillBookMode.Enchant_Passive_Ready )
                    {
                        skillmol.SetState_Enchant_Normal();
                    }
                    break;
                }
            }

            
            // Zero marks "no selection". The next click on any group then takes the select branch.
            m_selected_skillGroupId = 0;
            m_selected_skillId = 0;
            m_selected_skillMolIndex = -1;
        }
        //select new skill
        else
        {
            foreach(var skillmol in m_skillMolList)
            {
                // Returns the previously selected group's molecule to normal. When nothing was
                // selected, this looks for group id 0.
                if ( skillmol.m_SkillCell.SkillGroupID == m_selected_skillGroupId)
                {
                    if ( m_currentState == eSkillBookMode.Submit_Active_Ready )
                    {
                        skillmol.SetState_Submit_Normal();
                    }
                    else if ( m_currentState == eSkillBookMode.Enchant_Active_Ready ||
                                m_currentState == eSkillBookMode.Enchant_Passive_Ready )
                    {
                        skillmol.SetState_Enchant_Normal();
                    }
                    break;
                }    
            }

            foreach(var skillmol in m_skillMolList)
            {
                if ( skillmol.m_SkillCell.SkillGroupID == NEW_selectedSkillGroupID)
                {
                    if ( m_currentState == eSkillBookMode.Submit_Active_Ready )
                    {
                        skillmol.SetState_Submit_Selected();
                    }
                    else if ( m_currentState == eSkillBookMode.Enchant_Active_Ready ||
                              m_currentState == eSkillBookMode.Enchant_Passive_Ready )
                    {
                        skillmol.SetState_Enchant_Selected();
                    }

                    break;
                }    
            }
        

            // The new group id is stored last, so both loops above still saw the old one.
            m_selected_skillGroupId = NEW_selectedSkillGroupID;            
        }
    }


    /// <summary>
    /// Raises or lowers the selected molecule around the dimming background. It skips when there is
    /// no selection or no pool.
    /// </summary>
    void changeDepth_SkillMol(bool bUp)
    {
        if (m_skillMolList == null || m_skillMolList.Count <= 0 || m_selected_skillMolIndex < 0)
        {
            return;
        }
        // The index comes from the molecule's name, so it stays valid while the pool is not
        // rebuilt between click and call.
        m_skillMolList[m_selected_skillMolIndex].ChangeDepth(bUp, this);    
    }

    #endregion Skill Molecule







    //Skill Set
    //--------------------------------------------------------
    void setSkillSets(int setIndex)
    {        
        

        // Reads the three slots of the given set, where empty slots stay null, and passes them to
        // the skill-set panel.
        RALTENORGameData_Skill.cSkillGroup skillgroup_a  = null;
        RALTENORGameData_Skill.cSkillGroup skillgroup_b  = null;
        RALTENORGameData_Skill.cSkillGroup skillgroup_c  = null;


        if ( PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 0) != null )
        {
            skillgroup_a  = PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 0);
        }
        if ( PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 1) != null )
        {
            skillgroup_b  = PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 1);
        }
        if ( PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 2) != null )
        {
            skillgroup_c  = PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 2);
        }



        m_SkillSet.SetSkillSets(setIndex, skillgroup_a, skillgroup_b, skillgroup_c);
    }


    /// <summary>
    /// Clears the equipped mark on every molecule, then sets it on the first molecule matching each
    /// filled slot. A set with all slots empty leaves no marks.
    /// </summary>
    void setEquipped(int setIndex)
    {
        RALTENORGameData_Skill.cSkillGroup skillgroup_a  = null;
        RALTENORGameData_Skill.cSkillGroup skillgroup_b  = null;
        RALTENORGameData_Skill.cSkillGroup skillgroup_c  = null;

        if ( PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 0) != null )
        {
            skillgroup_a  = PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 0);
        }
        if ( PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 1) != null )
        {
            skillgroup_b  = PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 1);
        }
        if ( PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 2) != null )
        {
            skillgroup_c  = PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 2);
        }


        // Clearing first is needed because the same molecules are reused across sets and tabs.
        foreach(var skillmol in m_skillMolList)
        {
            skillmol.SetVisible_Equipped(false);
        }


        if ( skillgroup_a != null )
        {
            foreach(var skillmol in m_skillMolList)
            {
                if ( skillmol.m_SkillCell.SkillGroupID == skillgroup_a.m_uiGroupID )
                {
                    skillmol.SetVisible_Equipped(true);
                    break;
                }
            }
        }
        if ( skillgroup_b != null )
        {
            foreach(var skillmol in m_skillMolList)
            {
                if ( skillmol.m_SkillCell.SkillGroupID == skillgroup_b.m_uiGroupID )
                {
                    skillmol.SetVisible_Equipped(true);
                    break;
                }
            }
        }
        if ( skillgroup_c != null )
        {
            foreach(var skillmol in m_skillMolList)
            {
                if ( skillmol.m_SkillCell.SkillGroupID == skillgroup_c.m_uiGroupID )
                {
                    skillmol.SetVisible_Equipped(true);
                    break;
                }
            }
        }


    }


    void setVisible_SkillSet(bool bVisible)
    {
        // Toggles the parent object, so the whole skill-set area, not just the panel component,
        // appears or disappears.
        m_SkillSet.transform.parent.gameObject.SetActive(bVisible);
    }

    void changeSkillSet(int idx)
    {
        // Selecting the set already shown does nothing.
        if (idx == m_selected_SetIndex)
        {
            return;            
        }

        m_selected_SetIndex = idx;

        setSkillSets(m_selected_SetIndex);
        // The panel and the equipped marks both depend on the set index, so they are refreshed
        // together.
        setEquipped(m_selected_SetIndex);
    }

    void refreshSkillSet()
    {
        setSkillSets(m_selected_SetIndex);
        setEquipped(m_selected_SetIndex);
    }



    /// <summary>
    /// In Submit_Active_Ready a cell click only toggles that cell's state on the panel. In
    /// Submit_Active it places the selected group into the clicked slot of the current set, then
    /// leaves slot picking. Other modes ignore it.
    /// </summary>
    void clickSetCell(int idx)
    {
        if (m_currentState == eSkillBookMode.Submit_Active_Ready)
        {
            m_SkillSet.ToggleSetCellState(idx);
        }
        else if (m_currentState == eSkillBookMode.Submit_Active)
        {           
            m_selected_SetCellIndex = idx;

            // Three slots per set, matching slots 0 to 2 read in setSkillSets. If the selected
            // group is already in a slot, that slot is emptied first, so the group moves instead
            // of appearing twice. Group 7 in slot 0 placed on cell 2 leaves slot 0 at 0 and slot 2
            // at 7.
            for(int i = 0; i < 3; ++i)
            {
                if ( PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(m_selected_SetIndex, i) != null )
                {
                    uint skillGroupId = PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(m_selected_SetIndex, i).m_uiGroupID;
                             
                    if ( skillGroupId == m_selected_skillGroupId )
                    {
                        skillGroupId = 0;

                        Debug.Log("CANCEL PREVIOUS SETTING\t\t\tprevCellIndex = " + i);
                        PAGameDataManager.instance.GetCurrentAccount().ChangeSkillSlot(m_selected_SetIndex, i, skillGroupId);
                        break;
                    }
                }
            }

            
            // Written even when nothing is selected, in which case group id 0 goes into the slot.
            PAGameDataManager.instance.GetCurrentAccount().ChangeSkillSlot(m_selected_SetIndex, m_selected_SetCellIndex, m_selected_skillGroupId);
            
            // Leaving slot picking refills the active list and equipped marks. refreshSkillSet
            // then redraws the panel from the updated slots.
            changeSkillBookMode(eSkillBookMode.Submit_Active_Ready);

            refreshSkillSet();
        }
    }


    void resetPosition_ScrollView()
    {
        // The scroll view is optional on the panel. Without one nothing moves.
        UIScrollView scroll = this.m_Panel_SkillCellList.gameObject.GetComponent<UIScrollView>();
        if ( scroll != null )
        {
            scroll.ResetPosition();
        }
    }


    /// <summary>
    /// The remover button is a child of a cell whose name holds the slot index after nine
    /// characters, as in the "set_cell_N" names parsed in OnButtonClick. That slot is set to group
    /// 0, and then the panel and marks are redrawn.
    /// </summary>
    void clickSetCellRemover(GameObject obj)
    {
        int index = int.Parse(obj.transform.parent.name.Substring(9));

        PAGameDataManager.instance.GetCurrentAccount().ChangeSkillSlot(m_selected_SetIndex, index, 0);
        // The cell's own remover toggle and contents are reset before the panel is rebuilt from
        // account data.
        obj.transform.parent.GetComponent<LMHSkillUI_Cell>().Toggle_Remover();
        obj.transform.parent.GetComponent<LMHSkillUI_Cell>().ClearAfterRemove();

        setSkillSets(m_selected_SetIndex);
        setEquipped(m_selected_SetIndex);
    }





    //PopUp
    //--------------------------------------------------------
    bool isOpenedPopUp()
    {
        // The popup's dimming background doubles as the open flag, so openPopUp and closePopUp
        // must keep it in step with the window.
        return m_BlackBG_PopUp.activeSelf;
    }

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
    /// Chooses crystals as the currency for the next learn request.
    /// </summary>
    public void UseCurrency_Crystal()
    {
        m_currencyType = arca.ARCACLIENT_LEARN_SKILL_REQ_PACKET.eCurrencyType.ARCA_CURRENCY_TYPE_CRYSTAL;
    }

    /// <summary>
    /// Chooses training books as the currency for the next learn request.
    /// </summary>
    public void UseCurrency_Book()
    {
        m_currencyType = arca.ARCACLIENT_LEARN_SKILL_REQ_PACKET.eCurrencyType.ARCA_CURRENCY_TYPE_TRAINING;
    }

    /// <summary>
    /// Sends a learn request for the group holding m_selected_skillId. It returns quietly when
    /// there are no groups or no match, for example when nothing is selected.
    /// </summary>
    void enchantSkill()
    {        
        Debug.Log("enchant Skill");

        // selected skill group data
        var skillGroupDataList = PAGameDataManager.instance.GetCurrentAccount().GetSkillGroups();
        if (skillGroupDataList.Count <= 0)
        {
            Debug.Log("skillGroupDataList.Count <= 0");

            return;
        }

        int ndx = skillGroupDataList.FindIndex(delegate(RALTENORGameData_Skill.cSkillGroup obj)
                                                {
                                                    return obj.m_arcaSkillInfo.skill_id == m_selected_skillId;
                                                });

        if (ndx < 0)
        {
            Debug.Log("ndx < 0");

            return;
        }

        //is the skill learned?
        uint toBeEnchantSkillId;
        // A learned skill is raised by requesting its next_skill_id. An unlearned one is requested
        // by its own skill_id. Learned skill 101 with next 102 sends 102.
        if (skillGroupDataList[ndx].m_arcaSkillInfo.is_learned == true)
        {
            toBeEnchantSkillId = skillGroupDataList[ndx].m_arcaSkillInfo.next_skill_id;           
        }
        else
        {
            toBeEnchantSkillId = skillGroupDataList[ndx].m_arcaSkillInfo.skill_id;          
        }


        Debug.Log("ENCHANT SKILL\t\t\t Skill ID : " + toBeEnchantSkillId);


        // The reply is handled asynchronously in onSkillEnchantCompleted. This method changes no
        // local data itself.
        PAGameDataManager.instance.GetCurrentAccount().LearnSkill(toBeEnchantSkillId, m_currencyType, onSkillEnchantCompleted);


         
    }


    /// <summary>
    /// On success it updates local account data from the reply, then rebuilds the screen. On
    /// failure it shows a localized message with the numeric result code.
    /// </summary>
    void onSkillEnchantCompleted(arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET ackPacket)
    {
        Debug.Log("ON SKILL ENCHANT COMPLETED\t\t" + ackPacket.result.ToString());

        if ( ackPacket.result == arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode.ARCA_RC_OK )
        {
            #region 
            if (ackPacket.used_item != null)
            {
                Debug.Log("used item : name_id = " + ackPacket.used_item.name_id + ", amount = " + ackPacket.used_item.amount);

                // Only a used item with this id is written back to the inventory. Other used items
                // are only logged.
                if (ackPacket.used_item.name_id == 20000u)
                {
                    PAGameDataManager.instance.GetCurrentAccount().AccountInventory.ChangeSupplyItemData(ackPacket.used_item);
                }
            }
            #endregion

            #region 
            // Crystals are set only when the reply marks the field as present, so a missing value
            // does not overwrite the stored count.
            if (ackPacket.crystalsSpecified)
            {
                Debug.Log("crystals = " + ackPacket.crystals);              

                PAGameDataManager.instance.GetCurrentAccount().SetAccountCrystal(ackPacket.crystals);
            }
            #endregion
            
            
            //refresh
            refreshAfterEnchant();
        }
        else
        {
            string res = string.Empty;
            // Result codes with no case here keep the empty text, and the message shows only the
            // code.
            switch(ackPacket.result)
            {
                    case arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode.ARCA_RC_FAIL:
                        res = PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "LearnFail");
                        break;
                    
                    case arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode.ARCA_RC_INVALID_SKILL_ID:
                        res = PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "InvalidSkillId");
                        break;
                    
                    case arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode.ARCA_RC_NOT_ENOUGH_MONEY:
                        res = PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "NotEnoughMoney");
                        break;
                    
                    case arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode.ARCA_RC_NOT_ENOUGH_ACCOUNT_GRADE:
                        res = PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "NotEnoughAccountGrade");
                        break;
                    
                    case arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode.ARCA_RC_ALRADY_LEARNED:
                        res = PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "AlreadyLearned");
                        break;
                    
                    case arca.ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode.ARCA_RC_NEED_PREV_SKILL:
                        res = PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "NeedPrevSkill");
                        break;
            }
            
            // The result code goes in parentheses after the text, so failures without their own
            // case still show a number.
            res = string.Format("{0} ({1})", res, (int)ackPacket.result);
            PAGlobalUI.Instance.m_Messagebox.AddLogMessage(res);
        }
    }
}
