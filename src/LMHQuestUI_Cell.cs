/*
 * Displays one quest or achievement row: title, reward label, icon, count with progress bar, and
 * completion overlays. A quest cell keeps the Quest reference, dims its labels when the quest is
 * COMPLETED and computes IsProgressComplete from the counts. An achievement cell sets only its
 * title, reward text and icon. Clear drops both payloads, and Show and Hide act only when the
 * payload for the requested CellInfoType is present.
 */
using UnityEngine;
using arca;

public class LMHQuestUI_Cell : MonoBehaviour
{
    /// <summary>
    /// Selects which payload Show and Hide check before changing the cell's active state.
    /// </summary>
    public enum CellInfoType
    {
        Quest,
        Achievement
    }

    public UISprite m_Sprite_FrameBg;
    public PAUILabel m_Label_QuestDescription;
    public PAUILabel m_Label_Reward;
    public UISprite m_Sprite_Icon;
    public PAUILabel m_Label_Counting;
    public UIProgressBar m_Gauge_Counting;
    public GameObject m_GO_ProgressComplete;
    public GameObject m_GO_RewardComplete;

    /// <summary>
    /// Set by the quest Initialize and read by the label, icon and progress helpers; null after
    /// Clear.
    /// </summary>
    Quest m_questInfo;
    public Quest QuestInfo 
    {
        get
        {
            return m_questInfo;
        }
    }

    Achievement m_achievementInfo;
    public Achievement AchievementInfo
    {
        get
        {
            return m_achievementInfo;
        }
    }

    /// <summary>
    /// Becomes true only in setProgressStat_Quest, for an in-progress quest whose count has reached
    /// its target.
    /// </summary>
    bool m_bIsProgressComplete = false;
    public bool IsProgressComplete
    {
        get
        {
            return m_bIsProgressComplete;
        }
    }

    #region PUBLIC_FUNC
    public void Initialize(Quest quest)
    {
        // Stored before the helpers run, because they read its status to pick label colors.
        m_questInfo = quest;
        m_bIsProgressComplete = false;

        setText_TitleDescription(PADataManager.PADataType.QuestText, m_questInfo.quest_type.ToString());
        m_Label_Reward.gameObject.SetActive(true);
        // reward_amount is cast to int before the positive check in the helper.
        setText_RewardDescription(PADataManager.PADataType.QuestText, m_questInfo.reward_type.ToString(), (int)m_questInfo.reward_amount);

        setIcon_Quest(m_questInfo.quest_type);
        setProgressStat_Quest();
    }

    public void Initialize(Achievement ahievement)
    {
        m_achievementInfo = ahievement;

		Debug.Log("-----------------------------------------------------------------------");
		Debug.Log("achievement_id : " + m_achievementInfo.achievement_id);
		Debug.Log("achievement_type : " + m_achievementInfo.achievement_type);
		Debug.Log("asset_id : " + m_achievementInfo.asset_id);
		Debug.Log("quantity : " + m_achievementInfo.quantity);
		Debug.Log("requirement_quantity : " + m_achievementInfo.requirement_quantity);
		Debug.Log("criteria_level : " + m_achievementInfo.criteria_level);
		Debug.Log("max_criteria_level : " + m_achievementInfo.max_criteria_level);
		Debug.Log("display_type : " + m_achievementInfo.display_type);
		Debug.Log("-----------------------------------------------------------------------");

        // For achievements, only the title, reward text and icon are set; counts, gauge and
        // overlays keep their previous state.
        setText_TitleDescription(PADataManager.PADataType.AchievementText, m_achievementInfo.achievement_type.ToString());
        setText_RewardDescription();

        setIcon_Achievement(m_achievementInfo.achievement_type);
    }

    public void Clear()
    {
        // With both payloads null, Show and Hide ignore the cell and IsProgressComplete reads
        // false.
        m_questInfo = null;
        m_achievementInfo = null;
        m_bIsProgressComplete = false;
    }

    public void Show(CellInfoType infoType)
    {
        switch (infoType)
        {
            case CellInfoType.Quest:

                // Without the matching payload, the call returns without touching the active
                // state.
                if (m_questInfo != null)
                {
                    this.gameObject.SetActive(true);
                }
                break;

            case CellInfoType.Achievement:

                if (m_achievementInfo != null)
                {
                    this.gameObject.SetActive(true);
                }
                break;
        }
        
    }

    public void Hide(CellInfoType infoType)
    {
        switch (infoType)
        {
            case CellInfoType.Quest:
                if (m_questInfo != null)
                {
                    this.gameObject.SetActive(false);
                }
                break;

            case CellInfoType.Achievement:
                if (m_achievementInfo != null)
                {
                    this.gameObject.SetActive(false);
                }
                break;
        }
    }
    #endregion

    #region PRIVATE_FUNC
    void setText_TitleDescription(PADataManager.PADataType dataType, string str)
    {
        // Title text comes from the table given by dataType; a color is applied only when a quest
        // is bound.
        m_Label_QuestDescription.text = PADataManager.Instance.GetText(dataType, str);

        if (m_questInfo != null)
        {
            switch (m_questInfo.status)
            {
                case Quest.eQuestStatus.COMPLETED:
                    // Completed quests keep the same cream color at alpha 120 of 255, about 47%
                    // opacity; all other statuses use full opacity.
                    m_Label_QuestDescription.color = new Color32(253, 243, 213, 120);
                    break;

                default:
                    m_Label_QuestDescription.color = new Color32(253, 243, 213, 255);
                    break;
            }
        }
    }

    void setText_RewardDescription(PADataManager.PADataType dataType, string str, int amount)
    {
        // The reward text is always looked up in the QuestText table.
        string reward = PADataManager.Instance.GetText(PADataManager.PADataType.QuestText, str);

        // A positive amount follows the text after a space, so amount 3 gives the text then 3;
        // zero or less shows the text alone.
        if (amount > 0)
        {
            m_Label_Reward.text = string.Format("{0} {1}", reward, amount);
        }
        else
        {
            m_Label_Reward.text = string.Format("{0}", reward);
        }

        if (m_questInfo != null)
        {
            switch (m_questInfo.status)
            {
                case Quest.eQuestStatus.COMPLETED:
                    m_Label_Reward.color = new Color32(253, 243, 213, 120);
                    break;

                default:
                    m_Label_Reward.color = new Color32(253, 243, 213, 255);
                    break;
            }
        }
    }

    void setText_RewardDescription()
    {
        string strReward = string.Empty;
        // The reward text joins the ACHIEVEMENT_REWARD string, with no separator, to a tam or
        // crystal string chosen by achievement type. Unlisted types leave the label empty.
        switch (m_achievementInfo.achievement_type)
        {
            case Achievement.eAchievementType.ACCOUNT_EXP:

                strReward = string.Format("{0}{1}",
                    PADataManager.Instance.GetText(PADataManager.PADataType.AchievementText, "ACHIEVEMENT_REWARD"),
                    PADataManager.Instance.GetText(PADataManager.PADataType.AchievementText, "ACHIEVEMENT_REWARD_TYPE_ARCA_TAM_POINT"));
				break;

            case Achievement.eAchievementType.KILL_A_MONSTER:
                strReward = string.Format("{0}{1}",
                    PADataManager.Instance.GetText(PADataManager.PADataType.AchievementText, "ACHIEVEMENT_REWARD"),
                    PADataManager.Instance.GetText(PADataManager.PADataType.AchievementText, "ACHIEVEMENT_REWARD_TYPE_ARCA_TAM_POINT"));
                break;

            case Achievement.eAchievementType.KILL_A_MONSTER_WITH_INFO:
                strReward = string.Format("{0}{1}",
                    PADataManager.Instance.GetText(PADataManager.PADataType.AchievementText, "ACHIEVEMENT_REWARD"),
                    PADataManager.Instance.GetText(PADataManager.PADataType.AchievementText, "ACHIEVEMENT_REWARD_TYPE_ARCA_CRYSTAL"));
                break;

            case Achievement.eAchievementType.COMPLETE_A_QUEST:
                strReward = string.Format("{0}{1}",
                    PADataManager.Instance.GetText(PADataManager.PADataType.AchievementText, "ACHIEVEMENT_REWARD"),
                    PADataManager.Instance.GetText(PADataManager.PADataType.AchievementText, "ACHIEVEMENT_REWARD_TYPE_ARCA_CRYSTAL"));
                break;

            case Achievement.eAchievementType.PLAY_WITH_PA_SUBDOMAIN:
                strReward = string.Format("{0}{1}",
                    PADataManager.Instance.GetText(PADataManager.PADataType.AchievementText, "ACHIEVEMENT_REWARD"),
                    PADataManager.Instance.GetText(PADataManager.PADataType.AchievementText, "ACHIEVEMENT_REWARD_TYPE_ARCA_TAM_POINT"));
                break;
        }

        m_Label_Reward.text = strReward;
    }

    void setIcon_Quest(Quest.eQuestType type)
    {
        m_Sprite_Icon.gameObject.SetActive(true);

        // Each of the eight listed quest types maps to its own Q_icon_B sprite; any other type
        // hides the icon.
        switch (type)
        {
            case Quest.eQuestType.KILL_MONSTER:
                m_Sprite_Icon.spriteName = "Q_icon_B001";
                break;

            case Quest.eQuestType.KILL_MONSTERS_WITH_WEAPON:
                m_Sprite_Icon.spriteName = "Q_icon_B002";
                break;

            case Quest.eQuestType.KILL_A_HEAD:
                m_Sprite_Icon.spriteName = "Q_icon_B003";
                break;

            case Quest.eQuestType.KILL_MONSTERS_NEAR_FINISH:
                m_Sprite_Icon.spriteName = "Q_icon_B004";
                break;
                
            case Quest.eQuestType.COMPLETE_N_MISSIONS:
                m_Sprite_Icon.spriteName = "Q_icon_B005";
                break;

            case Quest.eQuestType.COMPLETE_N_NORMAL_MISSIONS:
                m_Sprite_Icon.spriteName = "Q_icon_B006";
                break;

            case Quest.eQuestType.COMPLETE_N_HARD_MISSIONS:
                m_Sprite_Icon.spriteName = "Q_icon_B007";
                break;

            case Quest.eQuestType.COMPLETE_N_EXTREME_MISSIONS:
                m_Sprite_Icon.spriteName = "Q_icon_B008";
                break;

            default:
                m_Sprite_Icon.gameObject.SetActive(false);
                break;
        }
    }

    void setIcon_Achievement(Achievement.eAchievementType type)
    {
        m_Sprite_Icon.gameObject.SetActive(true);

        // The mapping is not in enum order: COMPLETE_A_QUEST uses A005 and PLAY_WITH_PA_SUBDOMAIN
        // uses A004. Unlisted types hide the icon.
        switch (type)
        {
            case Achievement.eAchievementType.ACCOUNT_EXP:
                m_Sprite_Icon.spriteName = "Q_icon_A001";
                break;

            case Achievement.eAchievementType.KILL_A_MONSTER:
                m_Sprite_Icon.spriteName = "Q_icon_A002";
                break;

            case Achievement.eAchievementType.KILL_A_MONSTER_WITH_INFO:
                m_Sprite_Icon.spriteName = "Q_icon_A003";
                break;

            case Achievement.eAchievementType.COMPLETE_A_QUEST:
                m_Sprite_Icon.spriteName = "Q_icon_A005";
                break;

            case Achievement.eAchievementType.PLAY_WITH_PA_SUBDOMAIN:
                m_Sprite_Icon.spriteName = "Q_icon_A004";
                break;

            default:
                m_Sprite_Icon.gameObject.SetActive(false);
                break;
        }
    }

    void setProgressStat_Quest()
    {
        // The n0 format adds group separators and no decimals; for example, 1234 and 5000 give
        // 1,234 / 5,000 in a culture that uses commas.
        m_Label_Counting.text = string.Format("{0:n0} / {1:n0}", m_questInfo.current_counts, m_questInfo.target_counts);
        // Casting to float first keeps the fraction: 1234 / 5000 gives 0.2468. With a target of
        // zero, the float division yields infinity or NaN rather than throwing.
        m_Gauge_Counting.value = (float)m_questInfo.current_counts / m_questInfo.target_counts;

        // A gauge at zero or below hides its foreground by setting alpha 0; any positive value
        // shows it at full alpha.
        if (m_Gauge_Counting.value <= 0.0f)
        {
            m_Gauge_Counting.foregroundWidget.alpha = 0.0f;
        }
        else
        {
            m_Gauge_Counting.foregroundWidget.alpha = 1.0f;
        }

        // Statuses other than IN_PROGRESS and COMPLETED leave both overlays as they were.
        switch (m_questInfo.status)
        {
            case Quest.eQuestStatus.IN_PROGRESS:

                // The flag set here is what IsProgressComplete reports; Initialize cleared it
                // beforehand.
                if (m_questInfo.current_counts >= m_questInfo.target_counts)
                {
                    m_GO_ProgressComplete.SetActive(true);
                    m_bIsProgressComplete = true;
                }
                else
                {
                    m_GO_ProgressComplete.SetActive(false);
                }

                m_GO_RewardComplete.SetActive(false);

                break;

            case Quest.eQuestStatus.COMPLETED:

                m_GO_ProgressComplete.SetActive(false);
                m_GO_RewardComplete.SetActive(true);

                break;
        }

        if (m_questInfo != null)
        {
            switch (m_questInfo.status)
            {
                case Quest.eQuestStatus.COMPLETED:
                    // Completed quests dim the count label the same way as the title and reward
                    // labels.
                    m_Label_Counting.color = new Color32(253, 243, 213, 120);
                    break;

                default:
                    m_Label_Counting.color = new Color32(253, 243, 213, 255);
                    break;
            }
        }
    }

    void setProgressState_Achievement()
    {
    }
    #endregion
}
