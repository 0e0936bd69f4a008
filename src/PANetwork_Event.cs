/*
 * Fetches the server's event list and turns it into local schedules. DoRequestList stores one
 * callback and sends a list request that carries only a transaction id. When the list ack comes
 * back, ProcessPackets routes it to RecvList, which hides the network indicator, keeps the ack and
 * passes it to that callback. OnRecvList matches the callback signature and converts an ack into
 * schedules for the event scheduler, while makeDummyPacket builds a list ack locally with one
 * timed event carrying two effects.
 */
using System;
using System.Collections.Generic;
public class PANetwork_Event : PANetworkSub
{
	public delegate void OnListDelegate( arca.ARCACLIENT_EVENT_LIST_ACK_PACKET packet );
	
	#region Network packet
	
	arca.ARCACLIENT_EVENT_LIST_REQ_PACKET m_SendPacket_ARCACLIENT_EVENT_LIST_REQ_PACKET = null;
	arca.ARCACLIENT_EVENT_LIST_ACK_PACKET m_RecvPacket_ARCACLIENT_EVENT_LIST_ACK_PACKET = null;
	
	#endregion

	private OnListDelegate m_OnListDelegate = null;

	public PANetwork_Event() : base()
	{
	}
	
	public override void ProcessPackets(LMPacket packet)
	{
		PAProtocols packetType = (PAProtocols)packet.Command;
		switch(packetType)
		{
			case PAProtocols.ARCACLIENT_EVENT_LIST_ACK:	RecvList(packet);	break;
		}
	}
	
	public override void Disconnected()
	{
	}
	
	/// <summary>
	/// A newer call replaces the stored callback, so an earlier caller's ack goes to the newer
	/// callback.
	/// </summary>
	public void DoRequestList(OnListDelegate OnListDelegate)
	{
		m_OnListDelegate = OnListDelegate;
		
		m_SendPacket_ARCACLIENT_EVENT_LIST_REQ_PACKET = new arca.ARCACLIENT_EVENT_LIST_REQ_PACKET();
		m_SendPacket_ARCACLIENT_EVENT_LIST_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();

		PANetwork.Instance.SendPacket(LMPacket.Factory(PAProtocols.ARCACLIENT_EVENT_LIST_REQ, m_SendPacket_ARCACLIENT_EVENT_LIST_REQ_PACKET));
	}
	
	private void RecvList(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();
		
		m_RecvPacket_ARCACLIENT_EVENT_LIST_ACK_PACKET = packet.Data as arca.ARCACLIENT_EVENT_LIST_ACK_PACKET;

		if(m_OnListDelegate != null)
			m_OnListDelegate( m_RecvPacket_ARCACLIENT_EVENT_LIST_ACK_PACKET );
	}
	
	/// <summary>
	/// MakeData first converts the ack into Schedule entries, and MakeSchedule then consumes that
	/// list, so the scheduler sees only what MakeData produced.
	/// </summary>
	public void OnRecvList( arca.ARCACLIENT_EVENT_LIST_ACK_PACKET packet )
	{
		List<RALTENORGameData_Event.Schedule> temp = RALTENORGameData_Event.GetInstance().MakeData( packet );
		RALTENOREventScheduler.GetInstance().MakeSchedule( temp );
	}

	private arca.ARCACLIENT_EVENT_LIST_ACK_PACKET makeDummyPacket()
	{
		arca.ARCACLIENT_EVENT_LIST_ACK_PACKET packet = new arca.ARCACLIENT_EVENT_LIST_ACK_PACKET();

		arca.Event event_one = new arca.Event();
		// The start is the seconds from GET_UNIX_BASE_TIME to ten seconds after the current server
		// time, truncated by the ulong cast. If server time is 1000.7 s past that base, the start
		// is 1010 and the end is 1060, a 50-second window.
		TimeSpan duration = PAGameDataManager.instance.CurrentServerTime.AddSeconds(10) - PAGameDataManager.instance.GET_UNIX_BASE_TIME;
		event_one.utc_start_unix_time = (ulong)duration.TotalSeconds;
		event_one.utc_end_unix_time = event_one.utc_start_unix_time+50;
		{
			arca.EventEffect tempEffect = new arca.EventEffect();
			tempEffect.msg_raw_dataSpecified = true;
			List<arca.RaffleTicketEvent.ExtendData> list = new List<arca.RaffleTicketEvent.ExtendData>();
			ulong _ratio = 2;
			// Builds four grades: grades 1 to 4, original amounts 10, 20, 30, 40, and at ratio 2
			// event amounts of 20, 40, 60, 80.
			for( uint i=0 ; i<4 ; ++i )
			{
				arca.RaffleTicketEvent.ExtendData data = new arca.RaffleTicketEvent.ExtendData();
				data.grade = i + 1;
				data.original_amount = data.grade * 10u;
				data.event_amount = data.original_amount * _ratio;
				list.Add( data );
			}


            RALTENORGameData_Event.RaffleTicketData temp = new RALTENORGameData_Event.RaffleTicketData(arca.EventEffect.eEventEffectType.RAFFLE_TICKET, (uint)_ratio, list);

            tempEffect.msg_raw_data = RALTENORGameData_Event.GetInstance().DataToStream(temp);

			// An effect is added only when DataToStream produced data, and its type is taken from
			// the same object that was serialized, so the two match.
			if( tempEffect.msg_raw_data != null )
			{
				tempEffect.type = temp.EffectType;
				event_one.event_effects.Add( tempEffect );
			}
		}

		{
			arca.EventEffect tempEffect = new arca.EventEffect();
			tempEffect.msg_raw_dataSpecified = true;
			List<arca.BossStageEvent.ExtendData> list = new List<arca.BossStageEvent.ExtendData>();
			{
				arca.BossStageEvent.ExtendData data = new arca.BossStageEvent.ExtendData();
				data.boss_stage_id = 10;
				data.event_mana = 10;
				data.original_mana = 20;
				list.Add( data );
			}
			

            RALTENORGameData_Event.BossStageData temp = new RALTENORGameData_Event.BossStageData(arca.EventEffect.eEventEffectType.BOSS_STAGE, arca.BossStageEvent.eStageMode.STAGE_MANA, 100000, list);
            tempEffect.msg_raw_data = RALTENORGameData_Event.GetInstance().DataToStream(temp);

			if( tempEffect.msg_raw_data != null )
			{
				tempEffect.type = temp.EffectType;
				event_one.event_effects.Add( tempEffect );
			}
		}

        packet.events.Add(event_one);

		return packet;
	}
}
