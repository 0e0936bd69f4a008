/*
 * Fills one raffle ticket row from a ticket record. It keeps the record's round and ticket id for
 * readers and switches the row's markers and labels by ticket status.
 */
using UnityEngine;

public class LMHRaffleUI_Cell : MonoBehaviour
{
    public GameObject   m_GO_Current;
    public GameObject   m_GO_Ready;
    public GameObject   m_GO_Received;

    public GameObject   m_GO_Win;
    public GameObject   m_GO_Lose;

    public PAUILabel    m_Label_Id;
    public PAUILabel    m_Label_Time;
    public PAUILabel    m_Label_Tam;

    uint    m_round;
    ulong   m_ticketId;

    /// <summary>
    /// Round and ticket id from the last Initialize call; both are zero before the first call.
    /// </summary>
    public uint     Round       { get { return m_round; } }
    public ulong    TicketId    { get { return m_ticketId; } }

    public void Initialize(arca.RaffleTicket ticket)
    {
        gameObject.SetActive(true);

        m_round     = ticket.round;
        m_ticketId  = ticket.raffle_ticket_id;

        // Each status shows one of the current, ready or received markers. Its text comes from the
        // common text table and is formatted with the round as {0} and the ticket id as {1}. A
        // status outside these three only activates the row and stores the ids.
        switch (ticket.status)
        {
        case arca.RaffleTicket.eRaffleTicketStatus.ISSUED:
            m_GO_Current.SetActive(true);
            m_Label_Time.gameObject.SetActive(false);

            m_GO_Ready.SetActive(false);
            m_GO_Received.SetActive(false);
            m_Label_Id.text = string.Format(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Raffle_Ticket_Issued"), m_round, m_ticketId);
            break;

        case arca.RaffleTicket.eRaffleTicketStatus.DRAW_COMPLETE:
            m_GO_Current.SetActive(false);
            m_Label_Time.gameObject.SetActive(true);

            m_GO_Ready.SetActive(true);
            m_GO_Received.SetActive(false);
            m_Label_Time.text = string.Format(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Raffle_Ticket_DrawComplete"), m_round, m_ticketId);
            break;

        case arca.RaffleTicket.eRaffleTicketStatus.RECEIVED:
            m_GO_Current.SetActive(false);
            m_Label_Time.gameObject.SetActive(true);

            m_GO_Ready.SetActive(false);
            m_GO_Received.SetActive(true);
            m_Label_Time.text = string.Format(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Raffle_Ticket_Received"), m_round, m_ticketId);

            // Any nonzero prize counts as a win. "{0:n0}" groups digits, so 1234567 shows as
            // "1,234,567" under an English culture.
            if (ticket.prize_tam_point > 0UL)
            {
                m_GO_Win.SetActive(true);
                m_GO_Lose.SetActive(false);

                m_Label_Tam.text = string.Format("{0:n0}", ticket.prize_tam_point);
            }
            else
            {
                m_GO_Win.SetActive(false);
                m_GO_Lose.SetActive(true);

                m_Label_Tam.text = "0";
            }
            break;
        }
    }

    public void SetEnable(bool bEnable)
    {
        gameObject.SetActive(bEnable);
    }
}
