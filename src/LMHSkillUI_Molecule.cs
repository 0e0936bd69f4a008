/*
 * Presents one skill entry in a skill list: a skill cell, a name, a description, learn costs, and
 * learn, submit and enchant buttons, each shown or hidden according to a state. Initialize fills
 * the texts and costs from the skill group and applies the starting state through changeState. It
 * then dims or brightens the colors according to whether the skill is learned. The public SetState
 * methods are thin entry points into changeState, the one place where button, cost and
 * selecting-mark visibility is decided. ChangeDepth lifts the entry's widgets by 1000 depth so
 * they draw above others. On lowering, it reapplies a state chosen by the kind of screen passed
 * in.
 */
using UnityEngine;

public class LMHSkillUI_Molecule : MonoBehaviour
{
    public enum eMoleculeState
    {
        Normal,
        Selected,
        SubmitNormal,
        SubmitSelected,
        EnchantNormal,
        EnchantSelected,
    }

    public LMHSkillUI_Cell  m_SkillCell;
    public PAUILabel        m_Label_SkillName;
    public PAUILabel        m_Label_SkillDescription;

    public PAUILabel        m_Label_RequiredCrystal;
    public PAUILabel        m_Label_RequiredBook;

    public LMUIButtonImage  m_Button_Learn;
    public LMUIButtonImage  m_Button_Submit;
    public LMUIButtonImage  m_Button_Enchant;
    public UISprite         m_SelectingMark;
    public GameObject       m_GO_Normal;
    public GameObject       m_GO_Pressed;
    public GameObject       m_GO_Equipped;
    /// <summary>
    /// Background sprites. Initialize and ChangeDepth index entries 0 to 3, so at least four must
    /// be assigned.
    /// </summary>
    public UISprite[]       m_Sprite_Bg;

    public void Initialize(RALTENORGameData_Skill.cSkillGroup skillGroup, eMoleculeState molState)
    {
        if (m_GO_Equipped != null)
        {
            m_GO_Equipped.SetActive(false);
        }

        // The cell is initialized first so that its level and next-skill id are current when
        // changeState reads them below. Unlike the cell, this method then dereferences skillGroup,
        // so the group must not be null.
        m_SkillCell.Initialize(skillGroup);

        // Name and description are looked up in the skill text table under keys built from the
        // group id; group 12, for example, gives "SkillName_12" and "SkillDesc_12". The
        // description is then passed with the skill id to GetTextsBySkillId, which produces the
        // shown text.
        m_Label_SkillName.text = PADataManager.Instance.GetText(PADataManager.PADataType.SkillText, string.Format("SkillName_{0}", skillGroup.m_uiGroupID));

        string strSkillDescription = PADataManager.Instance.GetText(PADataManager.PADataType.SkillText, string.Format("SkillDesc_{0}", skillGroup.m_uiGroupID));

        m_Label_SkillDescription.text = PADataManager.Instance.GetTextsBySkillId(skillGroup.m_arcaSkillInfo.skill_id, strSkillDescription);

        // Costs are the crystal and training book counts from the group's skill info.
        m_Label_RequiredCrystal.text = skillGroup.m_arcaSkillInfo.crystal.ToString();
        m_Label_RequiredBook.text = skillGroup.m_arcaSkillInfo.training_book.ToString();

        changeState(molState);


        // Only a level of exactly 0 counts as unlearned here, while the cell and changeState treat
        // any level at or below 0 that way. Unlearned entries get a translucent dark name and grey
        // backgrounds; learned ones get an opaque light name and white backgrounds.
        if (skillGroup.m_nCurrentLevel == 0)
        {
            m_SkillCell.NotYetLearned();
            m_Label_SkillName.color = new Color32(0, 0, 0, 135);
            m_Label_SkillDescription.color = new Color32(2, 1, 0, 128);
            m_Sprite_Bg[0].color = new Color32(77, 77, 77, 255);
            m_Sprite_Bg[1].color = new Color32(77, 77, 77, 255);
            m_Sprite_Bg[2].color = new Color32(142, 142, 142, 255);
            m_Sprite_Bg[3].color = new Color32(142, 142, 142, 255);
        }
        else
        {
            m_SkillCell.AlreadyLearned();
            m_Label_SkillName.color = new Color32(250, 226, 198, 255);
            m_Label_SkillDescription.color = new Color32(45, 16, 0, 255);
            m_Sprite_Bg[0].color = new Color32(255, 255, 255, 255);
            m_Sprite_Bg[1].color = new Color32(255, 255, 255, 255);
            m_Sprite_Bg[2].color = new Color32(255, 255, 255, 255);
            m_Sprite_Bg[3].color = new Color32(255, 255, 255, 255);
        }
    }

    public void SetVisible_Equipped(bool bVisible)
    {
        if (m_GO_Equipped != null)
        {
            m_GO_Equipped.SetActive(bVisible);
        }
    }

    public void SetState_Submit_Normal()
    {
        changeState(eMoleculeState.SubmitNormal);
    }

    public void SetState_Submit_Selected()
    {
        changeState(eMoleculeState.SubmitSelected);
    }

    public void SetState_Enchant_Normal()
    {
        changeState(eMoleculeState.EnchantNormal);
    }

    public void SetState_Enchant_Selected()
    {
        changeState(eMoleculeState.EnchantSelected);
    }

    public void SetStateNormal()
    {
        changeState(eMoleculeState.Normal);
    }

    public void SetStatePressed()
    {
        changeState(eMoleculeState.Selected);
    }

    private void changeState(eMoleculeState state)
    {
        switch (state)
        {
        // Unselected look: every action button, the selecting mark and both cost labels are
        // hidden.
        case eMoleculeState.Normal:
            m_GO_Normal.SetActive(true);
            m_GO_Pressed.SetActive(false);

            m_Button_Learn.gameObject.SetActive(false);
            
            if (m_Button_Submit != null)
            {
                m_Button_Submit.gameObject.SetActive(false);
            }

            m_Button_Enchant.gameObject.SetActive(false);
            
            setVisible_SelectingMark(false);

            m_Label_RequiredCrystal.gameObject.SetActive(false);
            m_Label_RequiredBook.gameObject.SetActive(false);
            break;

        case eMoleculeState.Selected:
            m_GO_Normal.SetActive(false);
            m_GO_Pressed.SetActive(true);

            // An unlearned skill offers learning along with its costs. The parents of the cost
            // labels are reactivated as well, because other branches hide the parents rather than
            // the labels.
            if (m_SkillCell.CurSkillLevel <= 0)
            {
                m_Button_Learn.gameObject.SetActive(true);

                if (m_Button_Submit != null)
                {
                    m_Button_Submit.gameObject.SetActive(false);
                }

                m_Button_Enchant.gameObject.SetActive(false);

                m_Label_RequiredCrystal.transform.parent.gameObject.SetActive(true);
                m_Label_RequiredBook.transform.parent.gameObject.SetActive(true);

                m_Label_RequiredCrystal.gameObject.SetActive(true);
                m_Label_RequiredBook.gameObject.SetActive(true);
            }
            else
            {
                m_Button_Learn.gameObject.SetActive(false);
                
                if (m_Button_Submit != null)
                {
                    m_Button_Submit.gameObject.SetActive(true);
                }

                // A next skill id of 0 means there is no further level. Enchant and the costs are
                // hidden, and the normal look is turned back on alongside the pressed one.
                if (m_SkillCell.NextSkillID == 0)
                {
                    m_Button_Enchant.gameObject.SetActive(false);

                    m_Label_RequiredCrystal.transform.parent.gameObject.SetActive(false);
                    m_Label_RequiredBook.transform.parent.gameObject.SetActive(false);
                    m_GO_Normal.gameObject.SetActive(true);
                }
                else
                {
                    m_Button_Enchant.gameObject.SetActive(true);

                    m_Label_RequiredCrystal.transform.parent.gameObject.SetActive(true);
                    m_Label_RequiredBook.transform.parent.gameObject.SetActive(true);

                    m_Label_RequiredCrystal.gameObject.SetActive(true);
                    m_Label_RequiredBook.gameObject.SetActive(true);
                }
            }

            setVisible_SelectingMark(true);
            break;




        // Gives the same result as Normal.
        case eMoleculeState.SubmitNormal:
            m_GO_Normal.SetActive(true);
            m_GO_Pressed.SetActive(false);

            m_Button_Learn.gameObject.SetActive(false);

            if (m_Button_Submit != null)
            {
                m_Button_Submit.gameObject.SetActive(false);
            }

            m_Button_Enchant.gameObject.SetActive(false);

            setVisible_SelectingMark(false);

            m_Label_RequiredCrystal.gameObject.SetActive(false);
            m_Label_RequiredBook.gameObject.SetActive(false);
            break;

        case eMoleculeState.SubmitSelected:
            // The entry keeps its unselected look when chosen in this state. A learned skill gets
            // the submit button and the selecting mark, while an unlearned one has submit hidden
            // and the mark left as it was. In both cases the costs are hidden through their
            // parents.
            m_GO_Normal.SetActive(true);
            m_GO_Pressed.SetActive(false);

            if (m_SkillCell.CurSkillLevel <= 0)
            {
                if (m_Button_Submit != null)
                {
                    m_Button_Submit.gameObject.SetActive(false);
                }
            }
            else
            {
                if (m_Button_Submit != null)
                {
                    m_Button_Submit.gameObject.SetActive(true);
                }

                setVisible_SelectingMark(true);
            }

            m_Button_Learn.gameObject.SetActive(false);
            m_Button_Enchant.gameObject.SetActive(false);

            m_Label_RequiredCrystal.transform.parent.gameObject.SetActive(false);
            m_Label_RequiredBook.transform.parent.gameObject.SetActive(false);
            break;



        // These two states use m_Button_Submit without the null check found in the other states,
        // so the button must be assigned for them.
        case eMoleculeState.EnchantNormal:
            m_GO_Normal.SetActive(true);
            m_GO_Pressed.SetActive(false);
            m_Button_Submit.gameObject.SetActive(false);
            m_Button_Learn.gameObject.SetActive(false);
            m_Button_Enchant.gameObject.SetActive(false);

            m_Label_RequiredCrystal.gameObject.SetActive(false);
            m_Label_RequiredBook.gameObject.SetActive(false);

            setVisible_SelectingMark(false);
            break;

        case eMoleculeState.EnchantSelected:
            m_GO_Normal.SetActive(false);
            m_GO_Pressed.SetActive(true);
            m_Button_Submit.gameObject.SetActive(false);

            // Makes the same choice as Selected, except that submit stays hidden and the cost
            // labels are shown without touching their parents.
            if (m_SkillCell.CurSkillLevel <= 0)
            {
                m_Button_Learn.gameObject.SetActive(true);
                m_Button_Enchant.gameObject.SetActive(false);

                m_Label_RequiredCrystal.gameObject.SetActive(true);
                m_Label_RequiredBook.gameObject.SetActive(true);
            }
            else
            {
                m_Button_Learn.gameObject.SetActive(false);

                if (m_SkillCell.NextSkillID == 0)
                {
                    m_Button_Enchant.gameObject.SetActive(false);

                    m_Label_RequiredCrystal.transform.parent.gameObject.SetActive(false);
                    m_Label_RequiredBook.transform.parent.gameObject.SetActive(false);
                    m_GO_Normal.gameObject.SetActive(true);
                }
                else
                {
                    m_Button_Enchant.gameObject.SetActive(true);

                    m_Label_RequiredCrystal.gameObject.SetActive(true);
                    m_Label_RequiredBook.gameObject.SetActive(true);
                }
            }

            setVisible_SelectingMark(true);
            break;
        }
    }

    private void setVisible_SelectingMark(bool bVisible)
    {
        if (bVisible == false)
        {
            // Before hiding, the first tweener on the mark is rewound and replayed, so it is
            // already running from its start when the mark is next shown.
            UITweener tweenerReset = m_SelectingMark.gameObject.GetComponent<UITweener>();

            if (tweenerReset != null)
            {
                tweenerReset.ResetToBeginning();
                tweenerReset.PlayForward();
            }
        }

        m_SelectingMark.gameObject.SetActive(bVisible);
    }

    public void ChangeDepth(bool bUp, LMHGameUI obj)
    {
        if (bUp)
        {
            // Raising adds 1000 to each depth, for example name 7 becomes 1007 and mark 100
            // becomes 1100, and it forces the unselected look.
            m_Label_SkillName.depth = 1007;
            m_Label_SkillDescription.depth = 1008;
            m_SelectingMark.depth = 1100;
            m_Sprite_Bg[0].depth = 1002;
            m_Sprite_Bg[1].depth = 1002;
            m_Sprite_Bg[2].depth = 1003;
            m_Sprite_Bg[3].depth = 1003;

            m_GO_Normal.SetActive(true);
            m_GO_Pressed.SetActive(false);

            if (m_GO_Equipped != null)
            {
                // The equipped badge needs at least one child. That child's sprite is drawn one
                // level above the badge: 1102 over 1101 when raised, 102 over 101 when lowered.
                if (m_GO_Equipped.activeSelf == true)
                {
                    UISprite Equipped = m_GO_Equipped.transform.GetChild(0).GetComponent<UISprite>();
                    if (Equipped != null)
                    {
                        Equipped.depth = 1102;
                    }

                    m_GO_Equipped.GetComponent<UISprite>().depth = 1101;
                }
            }
        }
        else
        {
            m_Label_SkillName.depth = 7;
            m_Label_SkillDescription.depth = 8;
            m_SelectingMark.depth = 100;
            m_Sprite_Bg[0].depth = 2;
            m_Sprite_Bg[1].depth = 2;
            m_Sprite_Bg[2].depth = 3;
            m_Sprite_Bg[3].depth = 3;

            if (m_GO_Equipped != null)
            {
                if (m_GO_Equipped.activeSelf == true)
                {
                    UISprite Equipped = m_GO_Equipped.transform.GetChild(0).GetComponent<UISprite>();
                    if (Equipped != null)
                    {
                        Equipped.depth = 102;
                    }

                    m_GO_Equipped.GetComponent<UISprite>().depth = 101;
                }
            }

            // Lowering restores the state for the screen type: Selected for the skill book and
            // SubmitNormal for the new skill book. Other screens keep the look that raising left.
            if (obj is LMHGameUI_SkillBook)
            {
                changeState(eMoleculeState.Selected);
            }
            else if (obj is LMHGameUI_NewSkillBook)
            {
                changeState(eMoleculeState.SubmitNormal);
            }
        }

        // The inner cell is raised or lowered the same way, so its frame and icon stay above the
        // entry's backgrounds: 1004 and 1005 over 1003 when raised, 4 and 5 over 3 when lowered.
        if (m_SkillCell != null)
        {
            m_SkillCell.GetComponent<LMHSkillUI_Cell>().ChangeDepth(bUp);
        }
    }
}
