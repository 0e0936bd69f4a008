/*
 * Renders one quest book entry: its description, reward icon and label, progress count, and which
 * of three state overlays is visible. Initialize records the quest id and reward type that
 * LMHBattleUI_Quest uses for lookups, and recomputes IsProgressComplete each time it runs.
 */
using UnityEngine;
using arca;

public class LMHBattleUI_QuestCell : MonoBehaviour {

    public GameObject m_GO_InProgress;
    public GameObject m_GO_ProgressComplete;
    public GameObject m_GO_RewardComplete;
    public PAUILabel m_Label_QuestDescription;
    public UISprite m_Sprite_Icon;
    public UI2DSprite m_Sprite_Icon_UnitySprite;
    public PAUILabel m_Label_Reward;
    public PAUILabel m_Label_Counting;
    public LMUIButtonScale m_Button_Complete;

    uint m_questId;
    public uint QuestId 
    {
        get
        {
            return m_questId;
        }
    }

    Quest.eQuestRewardType m_rewardType;
    public Quest.eQuestRewardType RewardType
    {
        get
        {
            return m_rewardType;
        }
    }

    /// <summary>
    /// True only when the last bound quest is in progress and its count has reached the target.
    /// </summary>
    bool m_bIsProgressComplete = false;
    public bool IsProgressComplete
    {
        get
        {
            return m_bIsProgressComplete;
        }
    }

    // common part
    public void Initialize(Quest quest)
    {
        m_questId = quest.quest_id;
        m_rewardType = quest.reward_type;
        m_Label_QuestDescription.text = PADataManager.Instance.GetText(PADataManager.PADataType.QuestText, quest.quest_type.ToString());

        // reward
        m_Sprite_Icon.gameObject.SetActive(true);
        m_Sprite_Icon_UnitySprite.gameObject.SetActive(false);

        // The atlas sprite is the default, and each reward type sets a fixed icon size; experience
        // switches to the localized 2D sprite. Reward types not listed keep whatever sprite the
        // cell showed before.
        switch (m_rewardType)
        {
            case Quest.eQuestRewardType.ITEM:
                m_Sprite_Icon.spriteName = "Item_00000";
                m_Sprite_Icon.width = 70;
                m_Sprite_Icon.height = 70;
                break;
            case Quest.eQuestRewardType.CRYSTAL:
                m_Sprite_Icon.spriteName = "icon_jewel";
                m_Sprite_Icon.width = 60;
                m_Sprite_Icon.height = 60;
                break;
            case Quest.eQuestRewardType.ACCOUNT_EXP:
                m_Sprite_Icon.gameObject.SetActive(false);
                m_Sprite_Icon_UnitySprite.gameObject.SetActive(true);
                m_Sprite_Icon_UnitySprite.sprite2D = LMHAssetBundleManager.Instance.FindLocalizationSprite("icon_lv");
                m_Sprite_Icon_UnitySprite.width = 52;
                m_Sprite_Icon_UnitySprite.height = 52;
                break;
            case Quest.eQuestRewardType.RAFFLE_TICKET:
                m_Sprite_Icon.spriteName = "main_bottombtn_coupon";
                m_Sprite_Icon.width = 96;
                m_Sprite_Icon.height = 75;
                break;
            case Quest.eQuestRewardType.TAM_POINT:
                m_Sprite_Icon.spriteName = "couponlist_ico_tam";
                m_Sprite_Icon.width = 50;
                m_Sprite_Icon.height = 50;
                break;
            case Quest.eQuestRewardType.SCROLL:
                m_Sprite_Icon.spriteName = "Item_10000";
                m_Sprite_Icon.width = 70;
                m_Sprite_Icon.height = 70;
                break;
        }

        string reward = PADataManager.Instance.GetText(PADataManager.PADataType.QuestText, quest.reward_type.ToString());

        // A positive amount is appended after the reward text with a space, so amount 50 gives the
        // text followed by 50; otherwise only the text is shown.
        if (quest.reward_amount > 0)
        {
            m_Label_Reward.text = string.Format("{0} {1}", reward, quest.reward_amount);
        }
        else
        {
            m_Label_Reward.text = string.Format("{0}", reward);
        }

        // Reset before the status check so that rebinding clears an earlier true.
        m_bIsProgressComplete = false;

        if (quest.status == Quest.eQuestStatus.IN_PROGRESS)
        {
            m_Label_Counting.text = string.Format("{0} / {1}", quest.current_counts, quest.target_counts);

            // Reaching or passing the target, for example 10 / 10 or 12 / 10, switches to the
            // progress-complete overlay.
            if (quest.current_counts >= quest.target_counts)
            {
                m_GO_InProgress.SetActive(false);
                m_GO_ProgressComplete.SetActive(true);
                m_GO_RewardComplete.SetActive(false);

				m_bIsProgressComplete = true;
            }
            else
            {
                m_GO_InProgress.SetActive(true);
                m_GO_ProgressComplete.SetActive(false);
                m_GO_RewardComplete.SetActive(false);
            }

            // Full opacity is restored only for in-progress quests; other statuses leave the
            // widget alpha as it was.
            gameObject.GetComponent<UIWidget>().alpha = 1.0f;
        }
        else
        {
            // Any status other than IN_PROGRESS shows the reward-complete overlay and leaves the
            // count label unchanged.
            m_GO_InProgress.SetActive(false);
            m_GO_ProgressComplete.SetActive(false);
            m_GO_RewardComplete.SetActive(true);
        }
    }

    public void SetState_Completed()
    {
    }
}
