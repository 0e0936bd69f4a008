/*
 * Drives a boss stage run with the server: listing stages, entering normally or as a ghost, adding
 * up rewards during play, and finishing with a win or a loss. Each DoRequest method stores its
 * callback and sends a packet with a fresh transaction id through PANetwork. ProcessPackets routes
 * each ack to a Recv method, which hides the network indicator, stores the packet and invokes the
 * callback. An enter ack resets the reward accumulator and records the stage instance. The
 * AddReward methods then add to the accumulator, and the finish request sends it with the instance
 * id taken from the stored enter ack. Calls must therefore run in order: enter request, enter ack,
 * rewards, then finish.
 */
using System;
using arca;
using UnityEngine;

public class PANetwork_2_BossStage : PANetworkSub
{
    public delegate void OnBossStageListDelegate(ARCACLIENT_BOSS_STAGE_LIST_ACK_PACKET ackPacket);

    public delegate void OnEnterBossStageDelegate(ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET ackPacket);

    public delegate void OnFinishBossStageDelegate(ARCACLIENT_FINISH_BOSS_STAGE_ACK_PACKET ackPacket);

    public delegate void OnGhostEnterBossStageDelegate(ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET ackPacket);

    public delegate void OnGhostFinishBossStageDelegate(ARCACLIENT_GHOST_FINISH_BOSS_STAGE_ACK_PACKET ackPacket);

    private ARCACLIENT_BOSS_STAGE_LIST_REQ_PACKET m_SendPacket_ARCACLIENT_BOSS_STAGE_LIST_REQ_PACKET;

    private ARCACLIENT_BOSS_STAGE_LIST_ACK_PACKET m_RecvPacket_ARCACLIENT_BOSS_STAGE_LIST_ACK_PACKET;

    private ARCACLIENT_ENTER_BOSS_STAGE_REQ_PACKET m_SendPacket_ARCACLIENT_ENTER_BOSS_STAGE_REQ_PACKET;

    private ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET m_RecvPacket_ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET;

    private ARCACLIENT_FINISH_BOSS_STAGE_REQ_PACKET m_SendPacket_ARCACLIENT_FINISH_BOSS_STAGE_REQ_PACKET;

    private ARCACLIENT_FINISH_BOSS_STAGE_ACK_PACKET m_RecvPacket_ARCACLIENT_FINISH_BOSS_STAGE_ACK_PACKET;

    private ARCACLIENT_GHOST_ENTER_BOSS_STAGE_REQ_PACKET m_SendPacket_ARCACLIENT_GHOST_ENTER_BOSS_STAGE_REQ_PACKET;

    private ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET m_RecvPacket_ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET;

    private ARCACLIENT_GHOST_FINISH_BOSS_STAGE_REQ_PACKET m_SendPacket_ARCACLIENT_GHOST_FINISH_BOSS_STAGE_REQ_PACKET;

    private ARCACLIENT_GHOST_FINISH_BOSS_STAGE_ACK_PACKET m_RecvPacket_ARCACLIENT_GHOST_FINISH_BOSS_STAGE_ACK_PACKET;

    /// <summary>
    /// Each slot holds only the latest callback of its kind. A new request replaces it, and
    /// invoking it never clears it.
    /// </summary>
    private OnBossStageListDelegate m_OnBossStageListDelegate;

    private OnEnterBossStageDelegate m_OnEnterBossStageDelegate;

    private OnFinishBossStageDelegate m_OnFinishBossStageDelegate;

    private OnGhostEnterBossStageDelegate m_OnGhostEnterBossStageDelegate;

    private OnGhostFinishBossStageDelegate m_OnGhostFinishBossStageDelegate;

    /// <summary>
    /// Holds the stage instance from the last enter or ghost enter ack. It is null from the moment
    /// any enter or finish request is sent until the next enter ack arrives.
    /// </summary>
    private InstanceBossStage m_ReceivedInstanceBossStage;

    /// <summary>
    /// Reward totals for the current run, reused across runs. The enter acks reset them to zero and
    /// empty the item list, and the finish requests send them.
    /// </summary>
    private RequestBossStageReward m_RequestBossStageReward = new RequestBossStageReward();

    public PANetwork_2_BossStage()
    {
        m_OnBossStageListDelegate = null;
        m_OnEnterBossStageDelegate = null;
        m_OnFinishBossStageDelegate = null;
        m_OnGhostEnterBossStageDelegate = null;
        m_OnGhostFinishBossStageDelegate = null;
        m_ReceivedInstanceBossStage = null;
    }

    /// <summary>
    /// Commands other than the five boss stage acks are ignored.
    /// </summary>
    public override void ProcessPackets(LMPacket packet)
    {
        switch ((PAProtocols)packet.Command)
        {
            case PAProtocols.ARCACLIENT_BOSS_STAGE_LIST_ACK:
                this.RecvBossStageListAck(packet);
                break;
            case PAProtocols.ARCACLIENT_ENTER_BOSS_STAGE_ACK:
                this.RecvEnterBossStageAck(packet);
                break;
            case PAProtocols.ARCACLIENT_FINISH_BOSS_STAGE_ACK:
                this.RecvFinishBossStageAck(packet);
                break;
            case PAProtocols.ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK:
                this.RecvGhostEnterBossStageAck(packet);
                break;
            case PAProtocols.ARCACLIENT_GHOST_FINISH_BOSS_STAGE_ACK:
                this.RecvGhostFinishBossStageAck(packet);
                break;
            default:
                break;
        }
    }

    public override void Disconnected()
    {
    }

    /// <summary>
    /// Returns null while an enter request is pending and after a finish request has been sent.
    /// </summary>
    public InstanceBossStage GetInstanceBossStage()
    {
        return m_ReceivedInstanceBossStage;
    }

    /// <summary>
    /// Rewards add up across calls: AddReward_AccountExp(100) followed by AddReward_AccountExp(50)
    /// sends 150. Anything added before the enter ack is wiped when that ack arrives.
    /// </summary>
    public void AddReward_AccountExp(ulong ulExp)
    {
        m_RequestBossStageReward.account_exp += ulExp;
    }

    public void AddReward_HuntingPoint(ulong ulExp)
    {
        m_RequestBossStageReward.hunting_point += ulExp;
    }

    public void AddReward_Crystal(ulong ulCrystal)
    {
        m_RequestBossStageReward.crystal += ulCrystal;
    }

    /// <summary>
    /// Each item id is kept at most once, so adding 5, 7, 5 leaves a list of 5 and 7.
    /// </summary>
    public void AddReward_Item(ulong ulItemID)
    {
        if(m_RequestBossStageReward.drop_item_list.Find(obj => (obj.item_id == ulItemID)) != null)
        {
            return;
        }

        ItemID itemId = new ItemID();
        itemId.item_id = ulItemID;
        m_RequestBossStageReward.drop_item_list.Add(itemId);
    }

    /// <summary>
    /// Copies the stage's bonus crystal rather than adding to it, so repeated calls still give a
    /// single bonus. It needs m_ReceivedInstanceBossStage to have been set by an enter ack and not
    /// yet cleared by a finish request.
    /// </summary>
    public void AddReward_MissionComplete()
    {
        m_RequestBossStageReward.bonus_crystal = m_ReceivedInstanceBossStage.bonus_crystal;
    }

    /// <summary>
    /// Logs the totals that the next finish request will send.
    /// </summary>
    private void DebugLogReward()
    {
        Debug.Log("m_RequestBossStageReward.account_exp = " + m_RequestBossStageReward.account_exp.ToString());
        Debug.Log("m_RequestBossStageReward.hunting_point = " + m_RequestBossStageReward.hunting_point.ToString());
        Debug.Log("m_RequestBossStageReward.crystal = " + m_RequestBossStageReward.crystal.ToString());
        Debug.Log("m_RequestBossStageReward.bonus_crystal = " + m_RequestBossStageReward.bonus_crystal.ToString());
        int i = 0;
        foreach (ItemID item in m_RequestBossStageReward.drop_item_list)
        {
            Debug.Log("m_RequestBossStageReward.looted_items[" + i.ToString() + "]   item_id = " + item.item_id.ToString());
            ++i;
        }
    }

    /// <summary>
    /// The list ack goes to whichever list callback was stored last.
    /// </summary>
    public void DoRequestBossStageList(OnBossStageListDelegate onBossStageListDelegate)
    {
        m_OnBossStageListDelegate = onBossStageListDelegate;

        m_SendPacket_ARCACLIENT_BOSS_STAGE_LIST_REQ_PACKET = new ARCACLIENT_BOSS_STAGE_LIST_REQ_PACKET();
        m_SendPacket_ARCACLIENT_BOSS_STAGE_LIST_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
        PANetwork.Instance.SendPacket(LMPacket.Factory((uint)PAProtocols.ARCACLIENT_BOSS_STAGE_LIST_REQ, m_SendPacket_ARCACLIENT_BOSS_STAGE_LIST_REQ_PACKET));
    }

    /// <summary>
    /// This is only reached for the list ack command, so packet.Data is expected to hold a list ack
    /// packet.
    /// </summary>
    private void RecvBossStageListAck(LMPacket packet)
    {
        PAGlobalUI.Instance.HideNetworkIndicator();

        m_RecvPacket_ARCACLIENT_BOSS_STAGE_LIST_ACK_PACKET = packet.Data as ARCACLIENT_BOSS_STAGE_LIST_ACK_PACKET;

        // Sorts boss_stage_list in place by ascending boss_stage_id before the callback runs, so
        // ids 4, 1, 3 arrive as 1, 3, 4.
        m_RecvPacket_ARCACLIENT_BOSS_STAGE_LIST_ACK_PACKET.boss_stage_list.Sort(
            (x, y) =>
            {
                return x.boss_stage_id.CompareTo(y.boss_stage_id);
            }
        );

        if (m_OnBossStageListDelegate != null)
        {
            m_OnBossStageListDelegate.Invoke(m_RecvPacket_ARCACLIENT_BOSS_STAGE_LIST_ACK_PACKET);
        }
    }

    /// <summary>
    /// Sends the character, stage, weapon and three skill ids exactly as given.
    /// </summary>
    public void DoRequestEnterBossStage(
        ulong uiCharId,
        uint uiBossStageId,
        ulong ulWeaponID,
        uint uiSkillID1,
        uint uiSkillID2,
        uint uiSkillID3,
        OnEnterBossStageDelegate onEnterBossStageDelegate)
    {
        m_OnEnterBossStageDelegate = onEnterBossStageDelegate;
        // Cleared now so that GetInstanceBossStage returns null while the enter is pending, rather
        // than the previous run's stage.
        m_ReceivedInstanceBossStage = null;
        m_SendPacket_ARCACLIENT_ENTER_BOSS_STAGE_REQ_PACKET = new ARCACLIENT_ENTER_BOSS_STAGE_REQ_PACKET();
        m_SendPacket_ARCACLIENT_ENTER_BOSS_STAGE_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
        m_SendPacket_ARCACLIENT_ENTER_BOSS_STAGE_REQ_PACKET.arca_character_id = uiCharId;
        m_SendPacket_ARCACLIENT_ENTER_BOSS_STAGE_REQ_PACKET.boss_stage_id = uiBossStageId;
        m_SendPacket_ARCACLIENT_ENTER_BOSS_STAGE_REQ_PACKET.equip_weapon = ulWeaponID;
        m_SendPacket_ARCACLIENT_ENTER_BOSS_STAGE_REQ_PACKET.skill_id_1 = uiSkillID1;
        m_SendPacket_ARCACLIENT_ENTER_BOSS_STAGE_REQ_PACKET.skill_id_2 = uiSkillID2;
        m_SendPacket_ARCACLIENT_ENTER_BOSS_STAGE_REQ_PACKET.skill_id_3 = uiSkillID3;

        Debug.Log(string.Format("send ARCACLIENT_ENTER_BOSS_STAGE_REQ_PACKET.\narca_character_id = {0}\nboss_stage_id = {1}\nequip_weapon = {2}\nskill_id_1 = {3}\nskill_id_2 = {4}\nskill_id_3 = {5}", 
            uiCharId,
            uiBossStageId,
            ulWeaponID,
            uiSkillID1,
            uiSkillID2,
            uiSkillID3));

        PANetwork.Instance.SendPacket(LMPacket.Factory((uint)PAProtocols.ARCACLIENT_ENTER_BOSS_STAGE_REQ, m_SendPacket_ARCACLIENT_ENTER_BOSS_STAGE_REQ_PACKET));
    }

    /// <summary>
    /// This is only reached for the enter ack command, so packet.Data is expected to hold an enter
    /// ack.
    /// </summary>
    private void RecvEnterBossStageAck(LMPacket packet)
    {
        PAGlobalUI.Instance.HideNetworkIndicator();

        m_RecvPacket_ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET = packet.Data as ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET;

        // Starts a fresh reward tally for this run, dropping totals and items left over from an
        // earlier run.
        m_RequestBossStageReward.account_exp = 0;
        m_RequestBossStageReward.hunting_point = 0;
        m_RequestBossStageReward.crystal = 0;
        m_RequestBossStageReward.bonus_crystal = 0;
        m_RequestBossStageReward.drop_item_list.Clear();

        // Stored before the callback so the callback can already read it through
        // GetInstanceBossStage.
        m_ReceivedInstanceBossStage = m_RecvPacket_ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET.stage;

        if (m_OnEnterBossStageDelegate != null)
        {
            m_OnEnterBossStageDelegate.Invoke(m_RecvPacket_ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET);
        }
    }

    /// <summary>
    /// Must follow an enter ack, because the character id and instance id come from the stored
    /// enter ack packet. The accumulated rewards go out with this request.
    /// </summary>
    public void DoRequestFinishBossStage(
        bool bIsWin,
        OnFinishBossStageDelegate onFinishBossStageDelegate)
    {
        m_OnFinishBossStageDelegate = onFinishBossStageDelegate;
        // The stage instance is cleared as soon as the finish is sent, so
        // AddReward_MissionComplete needs a new enter ack before it can be used again.
        m_ReceivedInstanceBossStage = null;

        Debug.Log("DoRequestFinishBossStage IsWin = " + bIsWin.ToString());
        DebugLogReward();

        m_SendPacket_ARCACLIENT_FINISH_BOSS_STAGE_REQ_PACKET = new ARCACLIENT_FINISH_BOSS_STAGE_REQ_PACKET();
        m_SendPacket_ARCACLIENT_FINISH_BOSS_STAGE_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
        m_SendPacket_ARCACLIENT_FINISH_BOSS_STAGE_REQ_PACKET.arca_character_id = m_RecvPacket_ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET.arca_character_id;
        m_SendPacket_ARCACLIENT_FINISH_BOSS_STAGE_REQ_PACKET.instance_boss_stage_id = m_RecvPacket_ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET.stage.instance_boss_stage_id;
        // Sends the totals gathered by the AddReward calls since the last enter ack. If none were
        // made, all totals are zero and the item list is empty.
        m_SendPacket_ARCACLIENT_FINISH_BOSS_STAGE_REQ_PACKET.request_reward = m_RequestBossStageReward;
        // true maps to WIN and false to LOSE.
        m_SendPacket_ARCACLIENT_FINISH_BOSS_STAGE_REQ_PACKET.play_result = bIsWin ? eBossStagePlayResult.WIN : eBossStagePlayResult.LOSE;

        PANetwork.Instance.SendPacket(LMPacket.Factory((uint)PAProtocols.ARCACLIENT_FINISH_BOSS_STAGE_REQ, m_SendPacket_ARCACLIENT_FINISH_BOSS_STAGE_REQ_PACKET));
    }

    /// <summary>
    /// This does not touch the reward accumulator; the totals stay as they are until the next enter
    /// ack resets them.
    /// </summary>
    private void RecvFinishBossStageAck(LMPacket packet)
    {
        PAGlobalUI.Instance.HideNetworkIndicator();

        m_RecvPacket_ARCACLIENT_FINISH_BOSS_STAGE_ACK_PACKET = packet.Data as ARCACLIENT_FINISH_BOSS_STAGE_ACK_PACKET;

        if (m_OnFinishBossStageDelegate != null)
        {
            m_OnFinishBossStageDelegate.Invoke(m_RecvPacket_ARCACLIENT_FINISH_BOSS_STAGE_ACK_PACKET);
        }
    }

    /// <summary>
    /// Works like DoRequestEnterBossStage but sends no character id. Its ack is stored separately
    /// from the normal enter ack.
    /// </summary>
    public void DoRequestGhostEnterBossStage(
        uint uiBossStageId,
        ulong ulWeaponID,
        uint uiSkillID1,
        uint uiSkillID2,
        uint uiSkillID3,
        OnGhostEnterBossStageDelegate onGhostEnterBossStageDelegate)
    {
        m_OnGhostEnterBossStageDelegate = onGhostEnterBossStageDelegate;
        // Cleared for the same reason as in the normal enter request.
        m_ReceivedInstanceBossStage = null;
        m_SendPacket_ARCACLIENT_GHOST_ENTER_BOSS_STAGE_REQ_PACKET = new ARCACLIENT_GHOST_ENTER_BOSS_STAGE_REQ_PACKET();
        m_SendPacket_ARCACLIENT_GHOST_ENTER_BOSS_STAGE_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
        m_SendPacket_ARCACLIENT_GHOST_ENTER_BOSS_STAGE_REQ_PACKET.boss_stage_id = uiBossStageId;
        m_SendPacket_ARCACLIENT_GHOST_ENTER_BOSS_STAGE_REQ_PACKET.equip_weapon = ulWeaponID;
        m_SendPacket_ARCACLIENT_GHOST_ENTER_BOSS_STAGE_REQ_PACKET.skill_id_1 = uiSkillID1;
        m_SendPacket_ARCACLIENT_GHOST_ENTER_BOSS_STAGE_REQ_PACKET.skill_id_2 = uiSkillID2;
        m_SendPacket_ARCACLIENT_GHOST_ENTER_BOSS_STAGE_REQ_PACKET.skill_id_3 = uiSkillID3;

        Debug.Log(string.Format("send ARCACLIENT_GHOST_ENTER_BOSS_STAGE_REQ_PACKET.\nboss_stage_id = {1}\nequip_weapon = {2}\nskill_id_1 = {3}\nskill_id_2 = {4}\nskill_id_3 = {5}",
            0,
            uiBossStageId,
            ulWeaponID,
            uiSkillID1,
            uiSkillID2,
            uiSkillID3));

        PANetwork.Instance.SendPacket(LMPacket.Factory((uint)PAProtocols.ARCACLIENT_GHOST_ENTER_BOSS_STAGE_REQ, m_SendPacket_ARCACLIENT_GHOST_ENTER_BOSS_STAGE_REQ_PACKET));
    }

    /// <summary>
    /// Resets the rewards and records the stage the same way as the normal enter ack, so the
    /// AddReward methods behave identically in a ghost run.
    /// </summary>
    private void RecvGhostEnterBossStageAck(LMPacket packet)
    {
        PAGlobalUI.Instance.HideNetworkIndicator();

        m_RecvPacket_ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET = packet.Data as ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET;

        m_RequestBossStageReward.account_exp = 0;
        m_RequestBossStageReward.hunting_point = 0;
        m_RequestBossStageReward.crystal = 0;
        m_RequestBossStageReward.bonus_crystal = 0;
        m_RequestBossStageReward.drop_item_list.Clear();

        m_ReceivedInstanceBossStage = m_RecvPacket_ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.stage;

        if (m_OnGhostEnterBossStageDelegate != null)
        {
            m_OnGhostEnterBossStageDelegate.Invoke(m_RecvPacket_ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET);
        }
    }

    /// <summary>
    /// Must follow a ghost enter ack, whose stored stage supplies the instance id. Unlike the
    /// normal finish, no character id is sent.
    /// </summary>
    public void DoRequestGhostFinishBossStage(
        bool bIsWin,
        OnGhostFinishBossStageDelegate onGhostFinishBossStageDelegate)
    {
        m_OnGhostFinishBossStageDelegate = onGhostFinishBossStageDelegate;
        m_ReceivedInstanceBossStage = null;

        Debug.Log("DoRequestGhostFinishBossStage IsWin = " + bIsWin.ToString());
        DebugLogReward();

        m_SendPacket_ARCACLIENT_GHOST_FINISH_BOSS_STAGE_REQ_PACKET = new ARCACLIENT_GHOST_FINISH_BOSS_STAGE_REQ_PACKET();
        m_SendPacket_ARCACLIENT_GHOST_FINISH_BOSS_STAGE_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
        m_SendPacket_ARCACLIENT_GHOST_FINISH_BOSS_STAGE_REQ_PACKET.instance_boss_stage_id = m_RecvPacket_ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.stage.instance_boss_stage_id;
        m_SendPacket_ARCACLIENT_GHOST_FINISH_BOSS_STAGE_REQ_PACKET.request_reward = m_RequestBossStageReward;
        m_SendPacket_ARCACLIENT_GHOST_FINISH_BOSS_STAGE_REQ_PACKET.play_result = bIsWin ? eBossStagePlayResult.WIN : eBossStagePlayResult.LOSE;

        PANetwork.Instance.SendPacket(LMPacket.Factory((uint)PAProtocols.ARCACLIENT_GHOST_FINISH_BOSS_STAGE_REQ, m_SendPacket_ARCACLIENT_GHOST_FINISH_BOSS_STAGE_REQ_PACKET));
    }

    /// <summary>
    /// The indicator is hidden even when no callback is registered.
    /// </summary>
    private void RecvGhostFinishBossStageAck(LMPacket packet)
    {
        PAGlobalUI.Instance.HideNetworkIndicator();

        m_RecvPacket_ARCACLIENT_GHOST_FINISH_BOSS_STAGE_ACK_PACKET = packet.Data as ARCACLIENT_GHOST_FINISH_BOSS_STAGE_ACK_PACKET;

        if (m_OnGhostFinishBossStageDelegate != null)
        {
            m_OnGhostFinishBossStageDelegate.Invoke(m_RecvPacket_ARCACLIENT_GHOST_FINISH_BOSS_STAGE_ACK_PACKET);
        }
    }
}
