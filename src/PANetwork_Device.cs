/// <summary>
/// Registers and unregisters this device's push-notification token with the server for a given
/// account. Each DoRequest method stores its caller's callback and fills a request packet with a
/// fresh client transaction id, the account's user id and session, a provider name chosen by
/// platform and a device token, then sends it through PANetwork.Instance. When the matching ack
/// arrives, ProcessPackets routes it by command to a Recv method. That method hides the network
/// indicator, keeps the ack, logs it and hands it to the stored callback.
/// </summary>
public class PANetwork_Device : PANetworkSub
{
	public delegate void OnRegisterDeviceDelegate(arca.ARCACLIENT_REGISTER_DEVICE_ACK_PACKET ackPacket);
	public delegate void OnUnregisterDeviceDelegate(arca.ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET ackPacket);

	#region Network packet

	/// <summary>
	/// The last request built and the last ack received are kept in fields, and each new request or
	/// ack replaces the previous one of its kind.
	/// </summary>
	arca.ARCACLIENT_REGISTER_DEVICE_REQ_PACKET m_SendPacket_ARCACLIENT_REGISTER_DEVICE_REQ_PACKET = null;
	arca.ARCACLIENT_REGISTER_DEVICE_ACK_PACKET m_RecvPacket_ARCACLIENT_REGISTER_DEVICE_ACK_PACKET = null;

	arca.ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET m_SendPacket_ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET = null;
	arca.ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET m_RecvPacket_ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET = null;

	#endregion

	/// <summary>
	/// There is one callback slot per request kind. A second DoRequestRegisterDevice before the
	/// first ack replaces the slot, so both acks then reach the newer callback and the earlier
	/// caller is never told. Slots are not cleared after firing, so a later ack of the same command
	/// reaches the last callback again.
	/// </summary>
	private OnRegisterDeviceDelegate m_OnRegisterDeviceDelegate = null;
	private OnUnregisterDeviceDelegate m_OnUnregisterDeviceDelegate = null;

	public PANetwork_Device() : base()
	{
		m_OnRegisterDeviceDelegate = null;
		m_OnUnregisterDeviceDelegate = null;
	}

	public override void ProcessPackets(LMPacket packet)
	{
		// Command is cast to PAProtocols; any command other than the two device acks falls through
		// the switch and is ignored here.
		PAProtocols packetType = (PAProtocols)packet.Command;
		switch(packetType)
		{
			case PAProtocols.ARCACLIENT_REGISTER_DEVICE_ACK:	RecvRegisterDeviceAck(packet);		break;
			case PAProtocols.ARCACLIENT_UNREGISTER_DEVICE_ACK:	RecvUnregisterDeviceAck(packet);	break;
		}
	}

	/// <summary>
	/// Does nothing on disconnect, so stored callbacks and packets stay set until the next request
	/// or ack replaces them.
	/// </summary>
	public override void Disconnected()
	{
	}

	/// <summary>
	/// The account supplies the user id and session. The token sent is always the current
	/// PAGCM.Instance.DeviceToken, unlike unregister, which prefers the token stored on the
	/// account.
	/// </summary>
	public void DoRequestRegisterDevice(PAGameData_Account account, OnRegisterDeviceDelegate onRegisterDeviceDelegate)
	{
		m_OnRegisterDeviceDelegate = onRegisterDeviceDelegate;

		m_SendPacket_ARCACLIENT_REGISTER_DEVICE_REQ_PACKET = new arca.ARCACLIENT_REGISTER_DEVICE_REQ_PACKET();
		m_SendPacket_ARCACLIENT_REGISTER_DEVICE_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		m_SendPacket_ARCACLIENT_REGISTER_DEVICE_REQ_PACKET.user_id = account.UserId;
		m_SendPacket_ARCACLIENT_REGISTER_DEVICE_REQ_PACKET.session = account.Session;

		// The iPhone player sends "APNS"; every other platform, including the editor, sends "GCM".
		if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			m_SendPacket_ARCACLIENT_REGISTER_DEVICE_REQ_PACKET.provider = "APNS";
		}
		else
		{
			m_SendPacket_ARCACLIENT_REGISTER_DEVICE_REQ_PACKET.provider = "GCM";
		}

		m_SendPacket_ARCACLIENT_REGISTER_DEVICE_REQ_PACKET.device_token = PAGCM.Instance.DeviceToken;

		// start - added for test purpose.
		UnityEngine.Debug.Log("ARCACLIENT_REGISTER_DEVICE_REQ_PACKET.user_id = " + m_SendPacket_ARCACLIENT_REGISTER_DEVICE_REQ_PACKET.user_id);
		UnityEngine.Debug.Log("ARCACLIENT_REGISTER_DEVICE_REQ_PACKET.provider = " + m_SendPacket_ARCACLIENT_REGISTER_DEVICE_REQ_PACKET.provider);
		UnityEngine.Debug.Log("ARCACLIENT_REGISTER_DEVICE_REQ_PACKET.device_token = " + m_SendPacket_ARCACLIENT_REGISTER_DEVICE_REQ_PACKET.device_token);
		// end - added for test purpose.

		PANetwork.Instance.SendPacket(LMPacket.Factory(PAProtocols.ARCACLIENT_REGISTER_DEVICE_REQ, m_SendPacket_ARCACLIENT_REGISTER_DEVICE_REQ_PACKET));
	}

	private void RecvRegisterDeviceAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();
		
		m_RecvPacket_ARCACLIENT_REGISTER_DEVICE_ACK_PACKET = packet.Data as arca.ARCACLIENT_REGISTER_DEVICE_ACK_PACKET;

		// start - added for test purpose.
		UnityEngine.Debug.Log("ARCACLIENT_REGISTER_DEVICE_ACK_PACKET.result = " + m_RecvPacket_ARCACLIENT_REGISTER_DEVICE_ACK_PACKET.result.ToString());
		// error_no and error_text are logged only when their Specified flags are set, so an ack
		// without error fields logs just the result.
		if(m_RecvPacket_ARCACLIENT_REGISTER_DEVICE_ACK_PACKET.error_noSpecified)
			UnityEngine.Debug.Log("ARCACLIENT_REGISTER_DEVICE_ACK_PACKET.error_no = " + m_RecvPacket_ARCACLIENT_REGISTER_DEVICE_ACK_PACKET.error_no);
		if(m_RecvPacket_ARCACLIENT_REGISTER_DEVICE_ACK_PACKET.error_textSpecified)
			UnityEngine.Debug.Log("ARCACLIENT_REGISTER_DEVICE_ACK_PACKET.error_text = " + m_RecvPacket_ARCACLIENT_REGISTER_DEVICE_ACK_PACKET.error_text);
		// end - added for test purpose.

		if(m_OnRegisterDeviceDelegate != null)
			m_OnRegisterDeviceDelegate(m_RecvPacket_ARCACLIENT_REGISTER_DEVICE_ACK_PACKET);
	}

	/// <summary>
	/// Unregister differs from register only in how it picks the device token it sends.
	/// </summary>
	public void DoRequestUnregisterDevice(PAGameData_Account account, OnUnregisterDeviceDelegate onUnregisterDeviceDelegate)
	{
		m_OnUnregisterDeviceDelegate = onUnregisterDeviceDelegate;

		m_SendPacket_ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET = new arca.ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET();
		m_SendPacket_ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		m_SendPacket_ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET.user_id = account.UserId;
		m_SendPacket_ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET.session = account.Session;

		if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			m_SendPacket_ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET.provider = "APNS";
		}
		else
		{
			m_SendPacket_ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET.provider = "GCM";
		}

		// A non-null, non-empty account.GcmRegisteredDeviceToken wins. For example, a stored "abc"
		// is sent even if PAGCM now reports another token, while null or "" falls back to
		// PAGCM.Instance.DeviceToken.
		if(account.GcmRegisteredDeviceToken != null && account.GcmRegisteredDeviceToken.Length > 0)
		{
			m_SendPacket_ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET.device_token = account.GcmRegisteredDeviceToken;
		}
		else
		{
			m_SendPacket_ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET.device_token = PAGCM.Instance.DeviceToken;
		}

		// start - added for test purpose.
		UnityEngine.Debug.Log("ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET.user_id = " + m_SendPacket_ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET.user_id);
		UnityEngine.Debug.Log("ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET.provider = " + m_SendPacket_ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET.provider);
		UnityEngine.Debug.Log("ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET.device_token = " + m_SendPacket_ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET.device_token);
		// end - added for test purpose.

		PANetwork.Instance.SendPacket(LMPacket.Factory(PAProtocols.ARCACLIENT_UNREGISTER_DEVICE_REQ, m_SendPacket_ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET));
	}

	/// <summary>
	/// Follows the same steps as RecvRegisterDeviceAck, but feeds the unregister callback.
	/// </summary>
	private void RecvUnregisterDeviceAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();

		m_RecvPacket_ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET = packet.Data as arca.ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET;

		// start - added for test purpose.
		UnityEngine.Debug.Log("ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET.result = " + m_RecvPacket_ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET.result.ToString());
		if(m_RecvPacket_ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET.error_noSpecified)
			UnityEngine.Debug.Log("ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET.error_no = " + m_RecvPacket_ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET.error_no);
		if(m_RecvPacket_ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET.error_textSpecified)
			UnityEngine.Debug.Log("ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET.error_text = " + m_RecvPacket_ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET.error_text);
		// end - added for test purpose.

		if(m_OnUnregisterDeviceDelegate != null)
			m_OnUnregisterDeviceDelegate(m_RecvPacket_ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET);
	}
}
