/*
 * Draws one skill slot from a skill group: an icon, a level badge, a selecting mark and a remove
 * button. Unlearned skills are dimmed, and the drawing depth is raised while the slot is lifted
 * above other widgets. The group passed to Initialize is the slot's only data. The id and level
 * properties read from it and return 0 when the slot is empty, and ClearAfterRemove drops the
 * group without changing the visuals.
 */
using UnityEngine;

public class LMHSkillUI_Cell : MonoBehaviour
{
    public UISprite         m_Skill_Frame;
    public UISprite         m_Skill_Icon;
    public PAUILabel        m_Label_SkillLevel;
    public UISprite         m_SelectingMark;
    public LMUIButtonScale  m_Button_Remover;

    RALTENORGameData_Skill.cSkillGroup   m_skillGroup    = null;

    public uint                         SkillID         { get { if (m_skillGroup == null) { return 0; } return m_skillGroup.m_arcaSkillInfo.skill_id; } }
    public uint                         SkillGroupID    { get { if (m_skillGroup == null) { return 0; } return m_skillGroup.m_uiGroupID; } }
    public int                          CurSkillLevel   { get { if (m_skillGroup == null) { return 0; } return m_skillGroup.m_nCurrentLevel; } }
    public uint                         NextSkillID     { get { if (m_skillGroup == null) { return 0; } return m_skillGroup.m_arcaSkillInfo.next_skill_id; } }
    public RALTENORGameData_Skill.cSkillGroup    SkillGroup      { get { return m_skillGroup; } }

    public void Initialize(RALTENORGameData_Skill.cSkillGroup skillGroup)
    {
        m_skillGroup = skillGroup;

        // The remove button is hidden on every initialization, including for an empty slot.
        SetVisible_Removers(false);

        // An empty slot only hides its icon; the level label and the mark keep their previous
        // state.
        if (skillGroup == null)
        {
            SetActive(false);

            return;
        }
        
        if (m_Skill_Icon != null)
        {
            m_Skill_Icon.gameObject.SetActive(true);

            // The group id is padded to two digits, so group 7 uses "skill_ico_07" and group 123
            // uses "skill_ico_123".
            string spriteName = string.Format("skill_ico_{0:00}", skillGroup.m_uiGroupID);

            m_Skill_Icon.spriteName = spriteName;
        }
        
        if (m_Label_SkillLevel != null)
        {
            // A level of 0 or below means unlearned, so no level number is shown.
            if (skillGroup.m_nCurrentLevel <= 0)
            {
                m_Label_SkillLevel.gameObject.SetActive(false);
            }
            else
            {
                m_Label_SkillLevel.gameObject.SetActive(true);

                m_Label_SkillLevel.text = skillGroup.m_nCurrentLevel.ToString();
            }
        }

        if (m_SelectingMark != null)
        {
            m_SelectingMark.gameObject.SetActive(false);
        }
    }

    public void SetActive(bool bActive)
    {
        if (bActive)
        {
            if (m_Skill_Icon != null)
            {
                m_Skill_Icon.gameObject.SetActive(true);
            }
        }
        else
        {
            if (m_Skill_Icon != null)
            {
                m_Skill_Icon.gameObject.SetActive(false);
            }
        }
    }

    public void SetVisibleSelectingMark(bool bVisible)
    {
        if (m_SelectingMark == null)
        {
            return;
        }

        if (bVisible == false)
        {
            m_SelectingMark.gameObject.SetActive(false);
        }
        else
        {
            // Every tweener on the mark is rewound and replayed before the mark appears, so its
            // animation starts from the beginning each time it is shown.
            UITweener[] tweenerReset = m_SelectingMark.GetComponents<UITweener>();

            if (tweenerReset == null)
            {
                return;
            }

            for (int i = 0; i < tweenerReset.Length; i++)
            {
                tweenerReset[i].ResetToBeginning();
                tweenerReset[i].PlayForward();
            }

            m_SelectingMark.gameObject.SetActive(true);
        }
    }

    public void ChangeDepth(bool bUp)
    {
        if (bUp)
        {
            // Raising adds 1000 to each depth and keeps widget, frame and icon in the order 3, 4,
            // 5, so the icon stays on top of its frame. The cell's own GameObject must carry a
            // UIWidget.
            gameObject.GetComponent<UIWidget>().depth = 1003;
            m_Skill_Frame.depth = 1004;
            m_Skill_Icon.depth = 1005;
        }
        else
        {
            gameObject.GetComponent<UIWidget>().depth = 3;
            m_Skill_Frame.depth = 4;
            m_Skill_Icon.depth = 5;
        }
    }

    public void SetVisible_Removers(bool bVisible)
    {
        if (m_Button_Remover != null)
        {
            m_Button_Remover.gameObject.SetActive(bVisible);
        }
    }

    public void Toggle_Remover()
    {
        if (m_Button_Remover == null)
        {
            return;
        }

        if (m_Button_Remover.gameObject.activeSelf)
        {
            m_Button_Remover.gameObject.SetActive(false);
        }
        else
        {
            m_Button_Remover.gameObject.SetActive(true);
        }
    }

    public void ClearAfterRemove()
    {
        m_skillGroup = null;
    }

    public void NotYetLearned()
    {
        // Unlearned skills are dimmed to 20% alpha; AlreadyLearned restores full opacity.
        m_Skill_Frame.alpha = 0.2f;
        m_Skill_Icon.alpha = 0.2f;
    }

    public void AlreadyLearned()
    {
        m_Skill_Frame.alpha = 1.0f;
        m_Skill_Icon.alpha = 1.0f;
    }
}
