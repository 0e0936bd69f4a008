/*
 * Spawns, tracks and lays out buff icons as clones of one template icon kept hidden under this
 * object. Icons live in three lists: passive, buff and debuff. The Add methods fill them,
 * findBuffType decides which of the last two an effect belongs to, and the Reset and Remove
 * methods look icons up by condition in those lists. Every frame Update walks the lists in that
 * order and slides each icon along x toward a slot computed from its place in the row, so when an
 * icon leaves its list the ones behind it close the gap.
 */
using UnityEngine;
using System.Collections.Generic;

public class RALTENORBuffIconManager : MonoBehaviour
{
    public LMHBuffIcon m_BuffIcon;

    /// <summary>
    /// The order of these lists sets the row order on screen: passive icons first, then buffs, then
    /// debuffs.
    /// </summary>
    private List<LMHBuffIcon> m_listPassiveBuff = new List<LMHBuffIcon>();
    private List<LMHBuffIcon> m_listBuff = new List<LMHBuffIcon>();
    private List<LMHBuffIcon> m_listDebuff = new List<LMHBuffIcon>();

    /// <summary>
    /// Spacing between neighbouring slots; its x also sets the slide speed in movePosition (36 × 10
    /// = 360 units per second).
    /// </summary>
    private Vector3 m_vecPositionGap = new Vector3(36, 0, 0);

    void Awake()
    {
        // The template is kept only to clone from; clones copy its inactive state, which is why
        // each Add call activates its new icon.
        m_BuffIcon.gameObject.SetActive(false);
    }

    public void ClearIcons()
    {
        foreach(LMHBuffIcon buffIcon in m_listPassiveBuff)
        {
            GameObject.Destroy(buffIcon.gameObject);
        }
        foreach (LMHBuffIcon buffIcon in m_listBuff)
        {
            GameObject.Destroy(buffIcon.gameObject);
        }
        foreach (LMHBuffIcon buffIcon in m_listDebuff)
        {
            GameObject.Destroy(buffIcon.gameObject);
        }
        m_listPassiveBuff.Clear();
        m_listBuff.Clear();
        m_listDebuff.Clear();
    }

    public void AddPassiveBuffIcon(NorvoNix.eCondition conditionType)
    {
        // A passive condition gets an icon only if the template reports a non-empty sprite name
        // for it; otherwise nothing is created.
        if (string.IsNullOrEmpty(m_BuffIcon.GetBuffIconSpriteName(LMHBuffIcon.eBuffIconType.Passive, conditionType)) == false)
        {
            GameObject goBuffIconNew = (GameObject)GameObject.Instantiate(m_BuffIcon.gameObject);
            LMHBuffIcon buff = goBuffIconNew.GetComponent<LMHBuffIcon>();

            goBuffIconNew.transform.parent = this.transform;
            goBuffIconNew.transform.localScale = Vector3.one;
            // Local position zero marks a freshly spawned icon, which movePosition snaps straight
            // to its slot instead of sliding it.
            goBuffIconNew.transform.localPosition = Vector3.zero;

            if (buff != null)
            {
                buff.gameObject.SetActive(true);
                // The last argument grows by 0.1 for each passive icon already listed: the first
                // gets 0.5, the third 0.7; buff and debuff icons pass 0.
                buff.InitBuffIcon(LMHBuffIcon.eBuffIconType.Passive, conditionType, 0.5f + m_listPassiveBuff.Count * 0.1f);
                m_listPassiveBuff.Add(buff);
            }
        }
    }

    /// <summary>
    /// Maps a buff effect's condition to the list it belongs in; any condition not named here
    /// yields None, which every caller treats as nothing to do, and Passive is never returned.
    /// </summary>
    private LMHBuffIcon.eBuffIconType findBuffType(LMHEffect_Buff buff)
    {
        switch (buff.ConditionData.m_CONDITION)
        {
            case NorvoNix.eCondition.AttackDamage:
            case NorvoNix.eCondition.AttackSpeed:
            case NorvoNix.eCondition.CriticalBuff:
            case NorvoNix.eCondition.Defense:
            case NorvoNix.eCondition.MoveSpeed:
            case NorvoNix.eCondition.Speed:
                return LMHBuffIcon.eBuffIconType.Buff;
            case NorvoNix.eCondition.AttackDamageDown:
            case NorvoNix.eCondition.AttackSpeedDown:
            case NorvoNix.eCondition.DefenseDown:
            case NorvoNix.eCondition.MoveSpeedDown:
                return LMHBuffIcon.eBuffIconType.Debuff;
        }
        return LMHBuffIcon.eBuffIconType.None;
    }

    public void AddBuffIcon(LMHEffect_Buff buff)
    {
        LMHBuffIcon.eBuffIconType buffType = findBuffType(buff);
        // Icons are not checked for duplicates, so the same condition added twice gives two icons,
        // and ResetBuffIcon and RemoveBuffIcon then reach only the first of them.
        if(buffType == LMHBuffIcon.eBuffIconType.None || buffType == LMHBuffIcon.eBuffIconType.Passive)
        {
            return;
        }

        GameObject goBuffIconNew = (GameObject)GameObject.Instantiate(m_BuffIcon.gameObject);
        LMHBuffIcon buffIcon = goBuffIconNew.GetComponent<LMHBuffIcon>();

        goBuffIconNew.transform.parent = this.transform;
        goBuffIconNew.transform.localScale = Vector3.one;
        goBuffIconNew.transform.localPosition = Vector3.zero;

        if (buffIcon != null)
        {
            buffIcon.gameObject.SetActive(true);
            buffIcon.InitBuffIcon(buffType, buff.ConditionData.m_CONDITION, 0);

            if (buffType == LMHBuffIcon.eBuffIconType.Buff)
            {
                m_listBuff.Add(buffIcon);
            }
            else
            {
                m_listDebuff.Add(buffIcon);
            }
        }
    }
    public void ResetBuffIcon(LMHEffect_Buff buff)
    {
        LMHBuffIcon.eBuffIconType buffType = findBuffType(buff);
        if (buffType == LMHBuffIcon.eBuffIconType.None || buffType == LMHBuffIcon.eBuffIconType.Passive)
        {
            return;
        }

        LMHBuffIcon buffIcon = null;
        if (buffType == LMHBuffIcon.eBuffIconType.Buff)
        {
            buffIcon = m_listBuff.Find(delegate(LMHBuffIcon obj)
            {
                return obj.ConditionType == buff.ConditionData.m_CONDITION;
            });
        }
        else
        {
            buffIcon = m_listDebuff.Find(delegate(LMHBuffIcon obj)
            {
                return obj.ConditionType == buff.ConditionData.m_CONDITION;
            });
        }

        if (buffIcon != null)
        {
            buffIcon.ResetBuffIcon();
        }
    }
    public void RemoveBuffIcon(LMHEffect_Buff buff)
    {
        LMHBuffIcon.eBuffIconType buffType = findBuffType(buff);
        if (buffType == LMHBuffIcon.eBuffIconType.None || buffType == LMHBuffIcon.eBuffIconType.Passive)
        {
            return;
        }

        LMHBuffIcon buffIcon = null;
        if (buffType == LMHBuffIcon.eBuffIconType.Buff)
        {
            buffIcon = m_listBuff.Find(delegate(LMHBuffIcon obj)
            {
                return obj.ConditionType == buff.ConditionData.m_CONDITION;
            });

            // Disappearing does not take the icon out of m_listBuff or m_listDebuff; only
            // OnBuffIconRemoved does, so the icon keeps its slot until then.
            if (buffIcon != null) buffIcon.DisappearBuffIcon();
        }
        else
        {
            buffIcon = m_listDebuff.Find(delegate(LMHBuffIcon obj)
            {
                return obj.ConditionType == buff.ConditionData.m_CONDITION;
            });

            if (buffIcon != null) buffIcon.DisappearBuffIcon();
        }
    }

    public void RemoveAllBuffAndDebuffIcons()
    {
        foreach (LMHBuffIcon buffIcon in m_listBuff)
        {
            buffIcon.DisappearBuffIcon();
        }
        foreach (LMHBuffIcon buffIcon in m_listDebuff)
        {
            buffIcon.DisappearBuffIcon();
        }
    }

    /// <summary>
    /// Drops a buff or debuff icon from its list; other icon types, passive ones included, are left
    /// in place, so passive icons leave only through ClearIcons.
    /// </summary>
    public void OnBuffIconRemoved(LMHBuffIcon buffIcon)
    {
        if (buffIcon.BuffIconType == LMHBuffIcon.eBuffIconType.Buff)
        {
            m_listBuff.Remove(buffIcon);
        }
        else if (buffIcon.BuffIconType == LMHBuffIcon.eBuffIconType.Debuff)
        {
            m_listDebuff.Remove(buffIcon);
        }
    }

    void Update()
    {
        float fDeltaTime = Time.deltaTime;
        Vector3 vecTargetPos = Vector3.zero;

        // Slot targets start at zero and step left by 36 per icon, passive first: with two passive
        // icons and one buff the slots are x = 0, −36 and −72, and a first debuff would take −108.
        foreach (LMHBuffIcon buffIcon in m_listPassiveBuff)
        {
            movePosition(buffIcon, vecTargetPos, fDeltaTime);
            vecTargetPos -= m_vecPositionGap;
        }
        foreach (LMHBuffIcon buffIcon in m_listBuff)
        {
            movePosition(buffIcon, vecTargetPos, fDeltaTime);
            vecTargetPos -= m_vecPositionGap;
        }
        foreach (LMHBuffIcon buffIcon in m_listDebuff)
        {
            movePosition(buffIcon, vecTargetPos, fDeltaTime);
            vecTargetPos -= m_vecPositionGap;
        }
    }

    private void movePosition(LMHBuffIcon buffIcon, Vector3 vecTargetPos, float fDeltaTime)
    {
        Vector3 vecCurrentPos = buffIcon.transform.localPosition;
        if (vecCurrentPos == Vector3.zero)
        {
            buffIcon.transform.localPosition = vecTargetPos;
            return;
        }
        if (vecCurrentPos == vecTargetPos)
        {
            return;
        }

        // Only x is animated; each frame moves 360 × deltaTime and clamps to the target when it
        // would pass it, e.g. at 60 frames per second an icon moves 6 units per frame, so closing
        // one 36-unit gap takes six frames.
        if (vecCurrentPos.x > vecTargetPos.x)
        {
            vecCurrentPos.x -= m_vecPositionGap.x * 10 * fDeltaTime;
            if (vecCurrentPos.x <= vecTargetPos.x)
            {
                vecCurrentPos = vecTargetPos;
            }
        }
        else
        {
            vecCurrentPos.x += m_vecPositionGap.x * 10 * fDeltaTime;
            if (vecCurrentPos.x >= vecTargetPos.x)
            {
                vecCurrentPos = vecTargetPos;
            }
        }

        buffIcon.transform.localPosition = vecCurrentPos;
    }
}
