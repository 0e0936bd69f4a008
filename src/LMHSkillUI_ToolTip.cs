/*
 * Builds a skill tooltip in two steps. Initialize writes the text and fades the parent panel
 * almost to zero. The next Update picks the balloon sprite for the chosen side, moves the tooltip
 * for the right side, and restores full alpha. Because the near-zero alpha hides the panel until
 * that Update, the balloon and position are never seen in a half-updated state.
 */
using UnityEngine;

public class LMHSkillUI_ToolTip : MonoBehaviour
{
    public enum DirectionType
    {
        FromLeft,
        FromRight
    }

    /// <summary>
    /// Index 0 is the balloon shown for FromLeft and index 1 the one for FromRight; both are hidden
    /// while the text is rebuilt.
    /// </summary>
    public UISprite[] m_Sprite_Balloon;
    public PAUILabel m_Label_SkillInfo;

    /// <summary>
    /// Set once the text is ready; Update consumes it once and then clears it.
    /// </summary>
    private bool m_initialized = false;
    private DirectionType m_Type;

    /// <summary>
    /// With a null skill group the method returns after setting the panel alpha to 0.01 and
    /// clearing the flag, so the panel stays nearly invisible until the next valid call.
    /// </summary>
    public void Initialize(RALTENORGameData_Skill.cSkillGroup skillGroup, DirectionType type)
    {
        m_initialized = false;
        transform.parent.GetComponent<UIPanel>().alpha = 0.01f;

        if (skillGroup == null)
        {
            return;
        }

        base.gameObject.SetActive(true);
        m_Sprite_Balloon[0].gameObject.SetActive(false);
        m_Sprite_Balloon[1].gameObject.SetActive(false);

        // The message grows line by line: "Name Lv N", then the description, the element line and
        // the condition line, each added only if its text is not empty.
        string strMessage = string.Format("{0} Lv {1}", PADataManager.Instance.GetText(PADataManager.PADataType.SkillText, string.Format("SkillName_{0}", skillGroup.m_uiGroupID)), skillGroup.m_nCurrentLevel);

        string strTemp = string.Empty;
        strTemp = PADataManager.Instance.GetTextsBySkillId(skillGroup.m_arcaSkillInfo.skill_id, PADataManager.Instance.GetText(PADataManager.PADataType.SkillText, string.Format("SkillProp_{0}", skillGroup.m_uiGroupID)));
        if (string.Compare(strTemp, string.Empty) != 0)
        {
            strMessage = string.Format("{0}\n{1}", strMessage, strTemp);
        }

        strTemp = PADataManager.Instance.GetText(PADataManager.PADataType.SkillText, "Property");
        // Each listed element appends its name after the "Property" text. none clears the line,
        // and a value not listed keeps the bare "Property" text.
        switch (skillGroup.m_SkillData.m_ELEMENTAL)
        {
            case NorvoNix.eElemental.fire:
                {
                    strTemp = string.Format("{0} : {1}", strTemp, PADataManager.Instance.GetText(PADataManager.PADataType.SkillText, "Elemental_Fire"));
                }
                break;

            case NorvoNix.eElemental.earth:
                {
                    strTemp = string.Format("{0} : {1}", strTemp, PADataManager.Instance.GetText(PADataManager.PADataType.SkillText, "Elemental_Earth"));
                }
                break;

            case NorvoNix.eElemental.water:
                {
                    strTemp = string.Format("{0} : {1}", strTemp, PADataManager.Instance.GetText(PADataManager.PADataType.SkillText, "Elemental_Water"));
                }
                break;

            case NorvoNix.eElemental.wind:
                {
                    strTemp = string.Format("{0} : {1}", strTemp, PADataManager.Instance.GetText(PADataManager.PADataType.SkillText, "Elemental_Wind"));
                }
                break;

            case NorvoNix.eElemental.none:
                {
                    strTemp = string.Empty;
                }
                break;
        }

        if (string.Compare(strTemp, string.Empty) != 0)
        {
            strMessage = string.Format("{0}\n{1}", strMessage, strTemp);
        }
        // Condition text for the group, filled with the values of skill_id before being checked
        // for emptiness.
        strTemp = PADataManager.Instance.GetText(PADataManager.PADataType.SkillText, string.Format("SkillCond_{0}", skillGroup.m_uiGroupID));
        strTemp = PADataManager.Instance.GetTextsBySkillId(skillGroup.m_arcaSkillInfo.skill_id, strTemp);
        if (string.Compare(strTemp, string.Empty) != 0)
        {
            strMessage = string.Format("{0}\n{1}", strMessage, PADataManager.Instance.GetText(PADataManager.PADataType.SkillText, "Condition") + " : " + strTemp);
        }        

        m_Label_SkillInfo.text = strMessage;

        // Stored for the deferred layout in Update; Initialize itself never changes the position.
        m_Type = type;
        m_initialized = true;
    }

    void Update()
    {
        if (m_initialized == false)
        {
            return;
        }

        // Clearing the flag first makes the layout run once per Initialize call.
        if (m_initialized)
        {
            m_initialized = false;
            switch (m_Type)
            {
                case DirectionType.FromLeft:
                    {
                        UpdateToolTip_FromLeft();
                    }
                    break;

                case DirectionType.FromRight:
                    {
                        UpdateToolTip_FromRight();
                    }
                    break;
            }

            // Shows the panel again only after the balloon side and position are set.
            transform.parent.GetComponent<UIPanel>().alpha = 1f;
        }
    }

    public void UpdateToolTip_FromLeft()
    {
        m_Sprite_Balloon[0].gameObject.SetActive(true);
        m_Sprite_Balloon[1].gameObject.SetActive(false);
    }

    public void UpdateToolTip_FromRight()
    {
        m_Sprite_Balloon[0].gameObject.SetActive(false);
        m_Sprite_Balloon[1].gameObject.SetActive(true);

        // Keeps y and z and sets x to 200 minus the label width, so a 320-wide label puts x at
        // -120 and wider text shifts the tooltip further left.
        base.gameObject.transform.localPosition = new Vector3(0 + (200 - m_Label_SkillInfo.width), base.transform.localPosition.y, base.transform.localPosition.z);
    }
}
