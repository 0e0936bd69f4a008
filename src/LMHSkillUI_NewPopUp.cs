/*
 * Fills in and shows a popup for learning or enchanting one skill group, and keeps the Enchant
 * button's state in step with the payment the player has chosen. OpenPopUpWindow reads the skill
 * group's level, names, description and costs, stores the costs, and enables or dims the button
 * for the owner's current currency type. While the popup is open, OnChangePayment reacts to the
 * crystal or training-book toggles: it switches the owner's currency, then re-checks the cost. The
 * cost checks compare the stored costs with the live account balance. ClosePopUpWindow hides the
 * popup, and toggle events are then ignored until the next open.
 */
using arca;
using UnityEngine;

public class LMHSkillUI_NewPopUp : MonoBehaviour
{
    public LMHGameUI_NewSkillBook m_Owner;

    public PAUILabel m_Label_Title;
    public LMHSkillUI_Cell m_SkillCell;
    public PAUILabel m_Label_Name;
    public PAUILabel m_Label_Description;
    public PAUILabel m_Label_RequiredCrystal;
    public PAUILabel m_Label_RequiredBook;

    public LMUIButtonImage m_Button_Enchant;
    public LMUIButtonImage m_Button_Cancel;
    public UIToggle m_Toggle_Crystal;
    public UIToggle m_Toggle_Book;

    // 재료 정보
    private ulong m_requiredCrystal = 0;
    /// <summary>
    /// Costs copied from the skill info each time the popup opens, so canUseCrystal and canUseBook
    /// can run again on a toggle change without the skill group.
    /// </summary>
    private ulong m_requiredBook = 0;

    /// <summary>
    /// Set only between OpenPopUpWindow and ClosePopUpWindow; OnChangePayment ignores toggle events
    /// while it is false.
    /// </summary>
    private bool m_nInitialized = false;

    /// <summary>
    /// The owner must be a LMHGameUI_NewSkillBook, because the `as` cast otherwise leaves m_Owner
    /// null and the later CurrencyType read fails.
    /// </summary>
    public void OpenPopUpWindow(LMHGameUI owner, RALTENORGameData_Skill.cSkillGroup skillGroup)
    {
        // A second call while the popup is visible is ignored, so the skill group already shown is
        // not replaced.
        if (this.gameObject.activeSelf)
        {
            return;
        }
        this.m_Owner = (owner as LMHGameUI_NewSkillBook);
        if (skillGroup.m_nCurrentLevel == 0)
        {
            this.m_Label_Title.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "SkillBook_Popup_Title_Learn");
        }
        else
        {
            this.m_Label_Title.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "SkillBook_Popup_Title_Enc");
        }
        // Relabels every PAUILabel directly under the Enchant button so its caption matches the
        // title: Learn at level 0, Enchant above it.
        for (int i = 0; i < this.m_Button_Enchant.gameObject.transform.childCount; i++)
        {
            Transform child = this.m_Button_Enchant.gameObject.transform.GetChild(i);
            PAUILabel component = child.GetComponent<PAUILabel>();
            if (component != null)
            {
                if (skillGroup.m_nCurrentLevel == 0)
                {
                    component.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "SkillBook_Learn");
                }
                else
                {
                    component.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "SkillBook_Enchant");
                }
            }
        }
        this.m_SkillCell.Initialize(skillGroup);
        string text = PADataManager.Instance.GetText(PADataManager.PADataType.SkillText, string.Format("SkillName_{0}", skillGroup.m_uiGroupID));
        // For a skill at level 3 this shows "Name Lv 3 → 4", with the 4 inside an NGUI color tag.
        this.m_Label_Name.text = string.Format("{0} Lv {1} → [ffc018]{2}[-]", text, skillGroup.m_nCurrentLevel, skillGroup.m_nCurrentLevel + 1);
        text = PADataManager.Instance.GetText(PADataManager.PADataType.SkillText, string.Format("SkillProp_{0}", skillGroup.m_uiGroupID));
        // Above level 0 the description is filled from next_skill_id, so it describes the level
        // being reached; at level 0 it uses skill_id.
        if (skillGroup.m_nCurrentLevel > 0)
        {
            this.m_Label_Description.text = PADataManager.Instance.GetTextsBySkillId(skillGroup.m_arcaSkillInfo.next_skill_id, text);
        }
        else
        {
            this.m_Label_Description.text = PADataManager.Instance.GetTextsBySkillId(skillGroup.m_arcaSkillInfo.skill_id, text);
        }

        m_requiredCrystal = skillGroup.m_arcaSkillInfo.crystal;
        m_requiredBook = skillGroup.m_arcaSkillInfo.training_book;
        this.m_Label_RequiredCrystal.text = skillGroup.m_arcaSkillInfo.crystal.ToString();
        this.m_Label_RequiredBook.text = skillGroup.m_arcaSkillInfo.training_book.ToString();

        // The button is bright (alpha 1) and enabled only when the balance covers the cost in the
        // owner's current currency. A currency type other than CRYSTAL or BOOK leaves it dimmed to
        // 0.3 and disabled.
        if (this.m_Owner.CurrencyType == ARCACLIENT_LEARN_SKILL_REQ_PACKET.eCurrencyType.CRYSTAL)
        {
            if (this.canUseCrystal())
            {
                this.m_Button_Enchant.gameObject.GetComponent<UIWidget>().alpha = 1f;
                this.m_Button_Enchant.enabled = true;
            }
            else
            {
                this.m_Button_Enchant.gameObject.GetComponent<UIWidget>().alpha = 0.3f;
                this.m_Button_Enchant.enabled = false;
            }
        }
        else if (this.m_Owner.CurrencyType == ARCACLIENT_LEARN_SKILL_REQ_PACKET.eCurrencyType.BOOK)
        {
            if (this.canUseBook())
            {
                this.m_Button_Enchant.gameObject.GetComponent<UIWidget>().alpha = 1f;
                this.m_Button_Enchant.enabled = true;
            }
            else
            {
                this.m_Button_Enchant.gameObject.GetComponent<UIWidget>().alpha = 0.3f;
                this.m_Button_Enchant.enabled = false;
            }
        }
        else
        {
            this.m_Button_Enchant.gameObject.GetComponent<UIWidget>().alpha = 0.3f;
            this.m_Button_Enchant.enabled = false;
        }

        m_nInitialized = true;
        this.gameObject.SetActive(true);
    }

    public void ClosePopUpWindow()
    {
        this.gameObject.SetActive(false);
        m_nInitialized = false;
    }

    /// <summary>
    /// NGUI toggle callback: UIToggle.current is the toggle that fired, and its GameObject name
    /// picks the payment; any other name is ignored.
    /// </summary>
    public void OnChangePayment()
    {
        if (m_nInitialized == false) 
            return;

        // Only the toggle being switched on is handled, so the partner toggle turning off in the
        // same group triggers nothing.
        if (UIToggle.current.value == true)
        {
            string name = UIToggle.current.name;
            switch (name)
            {
                case "Toggle_Crystal":
                    {
                        // The owner's currency changes before the check, so the owner's choice and
                        // the button state agree even when the player can't pay.
                        m_Owner.UseCurrency_Crystal();
                        if (this.canUseCrystal())
                        {
                            this.m_Button_Enchant.gameObject.GetComponent<UIWidget>().alpha = 1f;
                            this.m_Button_Enchant.enabled = true;
                        }
                        else
                        {
                            this.m_Button_Enchant.gameObject.GetComponent<UIWidget>().alpha = 0.3f;
                            this.m_Button_Enchant.enabled = false;
                        }
                        break;
                    }
                case "Toggle_TrainingBook":
                    {
                        m_Owner.UseCurrency_Book();
                        if (this.canUseBook())
                        {
                            this.m_Button_Enchant.gameObject.GetComponent<UIWidget>().alpha = 1f;
                            this.m_Button_Enchant.enabled = true;
                        }
                        else
                        {
                            this.m_Button_Enchant.gameObject.GetComponent<UIWidget>().alpha = 0.3f;
                            this.m_Button_Enchant.enabled = false;
                        }
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Reads the live account each call. A balance of 300 against a cost of 500 gives false, and a
    /// cost of 0 passes for any non-negative balance.
    /// </summary>
    private bool canUseCrystal()
    {
        if (PAGameDataManager.instance.GetCurrentAccount().AccountCrystal >= this.m_requiredCrystal)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Same test against the training-book count in the inventory; a change in the count while the
    /// popup is open shows only at the next open or toggle change.
    /// </summary>
    private bool canUseBook()
    {
        if (PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetTrainingBookCount() >= m_requiredBook)
        {
            return true;
        }
        return false;
    }


}
