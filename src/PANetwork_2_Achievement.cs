/*
 * Sends achievement list and completion requests to the server through the shared PANetwork
 * instance, and routes the matching acknowledgements back to the caller. Each DoRequest method
 * stores its callback and sends a packet tagged with a fresh client transaction id. When PANetwork
 * later hands an ack to ProcessPackets, the matching Recv method hides the network indicator,
 * stores the packet and invokes the stored callback.
 */
using System;
using arca;

public class PANetwork_2_Achievement : PANetworkSub
{
    public delegate void OnAchievementListDelegate(ARCACLIENT_ACHIEVEMENT_LIST_ACK_PACKET ackPacket);

    public delegate void OnAchievementCompleteDelegate(ARCACLIENT_ACHIEVEMENT_COMPLETE_ACK_PACKET ackPacket);

    private ARCACLIENT_ACHIEVEMENT_LIST_REQ_PACKET m_SendPacket_ARCACLIENT_ACHIEVEMENT_LIST_REQ_PACKET;

    private ARCACLIENT_ACHIEVEMENT_LIST_ACK_PACKET m_RecvPacket_ARCACLIENT_ACHIEVEMENT_LIST_ACK_PACKET;

    private ARCACLIENT_ACHIEVEMENT_COMPLETE_REQ_PACKET m_SendPacket_ARCACLIENT_ACHIEVEMENT_COMPLETE_REQ_PACKET;

    private ARCACLIENT_ACHIEVEMENT_COMPLETE_ACK_PACKET m_RecvPacket_ARCACLIENT_ACHIEVEMENT_COMPLETE_ACK_PACKET;

    /// <summary>
    /// There is one slot per request kind. A new request replaces the previous callback, so if two
    /// list requests overlap, both acks go to the latest callback. The slot is never cleared after
    /// it is invoked.
    /// </summary>
    private OnAchievementListDelegate m_OnAchievementListDelegate;

    private OnAchievementCompleteDelegate m_OnAchievementCompleteDelegate;

    public PANetwork_2_Achievement()
    {
        m_OnAchievementListDelegate = null;
        m_OnAchievementCompleteDelegate = null;
    }

    /// <summary>
    /// Commands other than the two achievement acks are ignored here.
    /// </summary>
    public override void ProcessPackets(LMPacket packet)
    {
        switch ((PAProtocols)packet.Command)
        {
            case PAProtocols.ARCACLIENT_ACHIEVEMENT_LIST_ACK:
                this.RecvAchievementListAck(packet);
                break;
            case PAProtocols.ARCACLIENT_ACHIEVEMENT_COMPLETE_ACK:
                this.RecvAchievementCompleteAck(packet);
                break;
            default:
                break;
        }
    }

    public override void Disconnected()
    {
    }

    public void DoRequestAchievementList(OnAchievementListDelegate onAchievementListDelegate)
    {
        m_OnAchievementListDelegate = onAchievementListDelegate;

        m_SendPacket_ARCACLIENT_ACHIEVEMENT_LIST_REQ_PACKET = new ARCACLIENT_ACHIEVEMENT_LIST_REQ_PACKET();
        m_SendPacket_ARCACLIENT_ACHIEVEMENT_LIST_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
        PANetwork.Instance.SendPacket(LMPacket.Factory((uint)PAProtocols.ARCACLIENT_ACHIEVEMENT_LIST_REQ, m_SendPacket_ARCACLIENT_ACHIEVEMENT_LIST_REQ_PACKET));
    }

    /// <summary>
    /// This is only reached for the list ack command, so packet.Data is expected to hold a list ack
    /// packet.
    /// </summary>
    private void RecvAchievementListAck(LMPacket packet)
    {
        PAGlobalUI.Instance.HideNetworkIndicator();

        m_RecvPacket_ARCACLIENT_ACHIEVEMENT_LIST_ACK_PACKET = packet.Data as ARCACLIENT_ACHIEVEMENT_LIST_ACK_PACKET;

        // Sorts the received list in place by ascending achievement_id before the callback sees
        // it, so ids 7, 2, 5 reach the callback as 2, 5, 7.
        m_RecvPacket_ARCACLIENT_ACHIEVEMENT_LIST_ACK_PACKET.achievements.Sort(
            (x, y) =>
            {
                return x.achievement_id.CompareTo(y.achievement_id);
            }
        );

        if (m_OnAchievementListDelegate != null)
        {
            m_OnAchievementListDelegate.Invoke(m_RecvPacket_ARCACLIENT_ACHIEVEMENT_LIST_ACK_PACKET);
        }
    }

    /// <summary>
    /// uiAchievementID goes into the request unchanged. The ack goes to whichever complete callback
    /// was stored last.
    /// </summary>
    public void DoRequestAchievementComplete(uint uiAchievementID, OnAchievementCompleteDelegate onAchievementCompleteDelegate)
    {
        m_OnAchievementCompleteDelegate = onAchievementCompleteDelegate;

        m_SendPacket_ARCACLIENT_ACHIEVEMENT_COMPLETE_REQ_PACKET = new ARCACLIENT_ACHIEVEMENT_COMPLETE_REQ_PACKET();
        m_SendPacket_ARCACLIENT_ACHIEVEMENT_COMPLETE_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
        m_SendPacket_ARCACLIENT_ACHIEVEMENT_COMPLETE_REQ_PACKET.achievement_id = uiAchievementID;
        PANetwork.Instance.SendPacket(LMPacket.Factory((uint)PAProtocols.ARCACLIENT_ACHIEVEMENT_COMPLETE_REQ, m_SendPacket_ARCACLIENT_ACHIEVEMENT_COMPLETE_REQ_PACKET));
    }

    /// <summary>
    /// The indicator is hidden even when no callback is registered.
    /// </summary>
    private void RecvAchievementCompleteAck(LMPacket packet)
    {
        PAGlobalUI.Instance.HideNetworkIndicator();

        m_RecvPacket_ARCACLIENT_ACHIEVEMENT_COMPLETE_ACK_PACKET = packet.Data as ARCACLIENT_ACHIEVEMENT_COMPLETE_ACK_PACKET;

        if (m_OnAchievementCompleteDelegate != null)
        {
            m_OnAchievementCompleteDelegate.Invoke(m_RecvPacket_ARCACLIENT_ACHIEVEMENT_COMPLETE_ACK_PACKET);
        }
    }
}
