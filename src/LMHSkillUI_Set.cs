/*
 * Drives a skill-set panel: a row of set buttons, a group of skill cells and a shared tooltip.
 * Selecting a set disables its button, enables the others and loads the cells, either all three at
 * once or one at a time. Cell events show a toast for empty slots or toggle removal, and
 * ShowInfoBalloon positions the tooltip and hands it the cell's skill group.
 */
using UnityEngine;

public class LMHSkillUI_Set : MonoBehaviour
{
    public LMUIButtonImage[] m_Button_SkillSet;
    public LMHSkillUI_Cell[] m_SkillCell;
    public LMHSkillUI_ToolTip m_ToolTip;

    /// <summary>
    /// Hides the tooltip so it doesn't keep describing a cell from the previous set. m_SkillCell
    /// needs at least three entries.
    /// </summary>
    public void SetSkillSets(int setIndex, RALTENORGameData_Skill.cSkillGroup skillGroup_0, RALTENORGameData_Skill.cSkillGroup skillGroup_1, RALTENORGameData_Skill.cSkillGroup skillGroup_2)
    {
        if (m_ToolTip != null)
        {
            m_ToolTip.gameObject.SetActive(false);
        }

        for (int i = 0; i < m_Button_SkillSet.Length; i++)
        {
            // The disabled button marks the selected set; each other button is re-enabled.
            if (i == setIndex)
            {
                m_Button_SkillSet[i].DisableButton();
            }
            else
            {
                m_Button_SkillSet[i].EnableButton();
            }
        }

        if (m_SkillCell[0] != null)
        {
            m_SkillCell[0].Initialize(skillGroup_0);
        }
        if (m_SkillCell[1] != null)
        {
            m_SkillCell[1].Initialize(skillGroup_1);
        }
        if (m_SkillCell[2] != null)
        {
            m_SkillCell[2].Initialize(skillGroup_2);
        }
    }

    /// <summary>
    /// Selects setIndex and reloads only the cell at setCellIndex, which must be inside
    /// m_SkillCell.
    /// </summary>
    public void SetSkillSet(int setIndex, int setCellIndex, RALTENORGameData_Skill.cSkillGroup skillGroup)
    {
        for (int i = 0; i < m_Button_SkillSet.Length; i++)
        {
            if (i == setIndex)
            {
                m_Button_SkillSet[i].DisableButton();
            }
            else
            {
                m_Button_SkillSet[i].EnableButton();
            }
        }

        if (m_SkillCell[setCellIndex] != null)
        {
            m_SkillCell[setCellIndex].Initialize(skillGroup);
        }
    }

    /// <summary>
    /// A SkillGroupID of 0 marks an empty slot; an empty cell array counts as full.
    /// </summary>
    public bool IsFullSkillSet()
    {
        for (int i = 0; i < m_SkillCell.Length; i++)
        {
            if (m_SkillCell[i].SkillGroupID == 0)
            {
                return false;
            }
        }
        return true;
    }

    public void ShowCellSelectingMark(bool bVisible)
    {
        for (int i = 0; i < m_SkillCell.Length; i++)
        {
            m_SkillCell[i].SetVisibleSelectingMark(bVisible);
        }
    }

    #region Event
    /// <summary>
    /// Clicking an empty slot shows a toast and does nothing else; a filled slot toggles its
    /// remover.
    /// </summary>
    public void ToggleSetCellState(int idx)
    {
        if (m_SkillCell[idx].SkillGroupID == 0)
        {
            LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.SkillText, "Toast_SelectSkillAtList"), -400, 1f, 0f);
            return;
        }
        m_SkillCell[idx].Toggle_Remover();
    }

    /// <summary>
    /// Negative indices and a missing tooltip are ignored; a cell with no skill group hides the
    /// tooltip.
    /// </summary>
    public void ShowInfoBalloon(int idx)
    {
        if(idx < 0 || m_ToolTip == null)
        {
            return;
        }

        if (m_SkillCell[idx] == null || m_SkillCell[idx].SkillGroup == null)
        {
            m_ToolTip.gameObject.SetActive(false);
            return;
        }
        
        // Cells 0 and 1 open to the left at x = -150 + idx * 170, which gives -150 and 20, at y
        // 100. Cell 2 opens to the right, and the tooltip then sets its own x. An index past 2
        // that is still in the array changes nothing.
        if (idx == 0 || idx == 1)
        {
            m_ToolTip.transform.localPosition = new Vector3(-150 + (idx * 170), 100, m_ToolTip.transform.localPosition.z);
            m_ToolTip.Initialize(m_SkillCell[idx].SkillGroup, LMHSkillUI_ToolTip.DirectionType.FromLeft);
        }
        else if(idx == 2)
        {
            m_ToolTip.Initialize(m_SkillCell[idx].SkillGroup, LMHSkillUI_ToolTip.DirectionType.FromRight);
        }        
    }
    #endregion
}
