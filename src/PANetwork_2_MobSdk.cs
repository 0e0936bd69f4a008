/*
 * Logs the user into a mobile SDK with a server-issued token and keeps the SDK's session start and
 * end logs in step with login, logout and app pause. ProcessLogin (Android only) ends any earlier
 * token login, then sends the current account's session to obtain an authn token. On the ack it
 * passes that token to NcAuth.tokenLogin, and OnNcAuth_TokenLogin later marks the login completed
 * and starts the session log. Logout and pause handling also require PANetwork_2_InitMobSdk to
 * report the SDK initialized.
 */
using UnityEngine;
using System.Data.SqlTypes;
using ProtoBuf;

using System.Runtime;
using System.Runtime.CompilerServices;



public class PANetwork_2_MobSdk : PANetworkSub {
	public delegate void OnAuthnTokenDelegate(arca.ARCACLIENT_AUTHN_TOKEN_ACK_PACKET ackPacket);

	protected arca.ARCACLIENT_AUTHN_TOKEN_REQ_PACKET m_SendPacket_ARCACLIENT_AUTHN_TOKEN_REQ_PACKET = null;
	protected arca.ARCACLIENT_AUTHN_TOKEN_ACK_PACKET m_RecvPacket_ARCACLIENT_AUTHN_TOKEN_ACK_PACKET = null;

	protected OnAuthnTokenDelegate m_OnAuthnTokenDelegate = null;

	/// <summary>
	/// Set by the SDK's token-login callback and cleared by ProcessLogout. processLogin and OnPause
	/// read it.
	/// </summary>
	protected bool m_bTokenLoginCompleted = false;

	public PANetwork_2_MobSdk() {
		m_OnAuthnTokenDelegate = null;
		m_bTokenLoginCompleted = false;
	}

    public bool IsTokenLoginCompleted()
	{
		return m_bTokenLoginCompleted;
	}

	override public void ProcessPackets(LMPacket packet) {
		switch( (PAProtocols) packet.Command ) {
			case PAProtocols.ARCACLIENT_AUTHN_TOKEN_ACK:
				RecvAuthnTokenAck( packet );
			break;
		}
	}

	override public void Disconnected() {}


    // ////////////////////  ProcessLogin
	public delegate void OnProcessLoginDelegate();
	OnProcessLoginDelegate m_OnProcessLoginDelegate = null;

	public void ProcessLogin(OnProcessLoginDelegate onProcessLoginDelegate) {
		// Off Android the callback fires at once and no token is requested.
		if (Application.platform != RuntimePlatform.Android) {
			if( onProcessLoginDelegate != null )
				onProcessLoginDelegate();
			return;
		}
		
		m_OnProcessLoginDelegate = onProcessLoginDelegate;
		
		processLogin();
	}
	


	public void DoRequestAuthnToken(string strSession, OnAuthnTokenDelegate onAuthnTokenDelegate) {
		m_OnAuthnTokenDelegate = onAuthnTokenDelegate;
		
		m_SendPacket_ARCACLIENT_AUTHN_TOKEN_REQ_PACKET = new arca.ARCACLIENT_AUTHN_TOKEN_REQ_PACKET();
		m_SendPacket_ARCACLIENT_AUTHN_TOKEN_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		
		m_SendPacket_ARCACLIENT_AUTHN_TOKEN_REQ_PACKET.session = strSession;

		PANetwork.Instance.SendPacket( LMPacket.Factory( (int) PAProtocols.ARCACLIENT_AUTHN_TOKEN_REQ, m_SendPacket_ARCACLIENT_AUTHN_TOKEN_REQ_PACKET) );
	}	

	void RecvAuthnTokenAck(LMPacket packet) {
		PAGlobalUI.Instance.HideNetworkIndicator();

		m_RecvPacket_ARCACLIENT_AUTHN_TOKEN_ACK_PACKET = packet.Data as arca.ARCACLIENT_AUTHN_TOKEN_ACK_PACKET;

		if( m_OnAuthnTokenDelegate != null )
			m_OnAuthnTokenDelegate( m_RecvPacket_ARCACLIENT_AUTHN_TOKEN_ACK_PACKET );
	}	



    void processLogin()
	{
		// A repeated login first logs out, which sends the end log and clears the flag, so start
		// and end logs stay paired.
		if( m_bTokenLoginCompleted )
		{
            Debug.Log("NcLogger processLogin - ProcessLogout!");

			ProcessLogout();
		}

		DoRequestAuthnToken(PAGameDataManager.instance.GetCurrentAccount().Session, OnMyAuthnTokenDelegate);
	}

	void OnMyAuthnTokenDelegate(arca.ARCACLIENT_AUTHN_TOKEN_ACK_PACKET ackPacket) {
	    // Reads the stored field that RecvAuthnTokenAck set to this packet. On failure, the error
	    // number and text are logged only when the server set them. The login callback still runs,
	    // so callers continue without a token login.
	    if( m_RecvPacket_ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.result != arca.ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.eResult.OK ) {
			Debug.LogError("ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.result = " + m_RecvPacket_ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.result);
			
			if ( m_RecvPacket_ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.error_noSpecified )
			{
				Debug.LogError("ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.error_no = " + m_RecvPacket_ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.error_no);
			}
			
			if ( m_RecvPacket_ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.error_textSpecified )
			{
				Debug.LogError("ARCACLIENT_REGISTER_DEVICE_ACK_PACKET.error_text = " + m_RecvPacket_ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.error_text);
			}
			
			processLogin_Finished();
			
			return;
		}

		Debug.Log("m_RecvPacket_ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.authn_token received");
		
		// The handler is registered before tokenLogin so that the SDK's result reaches
		// OnNcAuth_TokenLogin.
		NcAuth.instance.delegateOnTokenLogin = OnNcAuth_TokenLogin;
		NcAuth.instance.tokenLogin(NcAuth.instance.name, m_RecvPacket_ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.authn_token);
		

		// This method does not wait for the SDK result, so the login callback may run before
		// OnNcAuth_TokenLogin has set m_bTokenLoginCompleted.
		processLogin_Finished();
	}
	
	void processLogin_Finished() {
		if( m_OnProcessLoginDelegate != null ) {
			OnProcessLoginDelegate __OnProcessLoginDelegate = m_OnProcessLoginDelegate;
			m_OnProcessLoginDelegate = null;
			__OnProcessLoginDelegate();
		}
	}

	void OnNcAuth_TokenLogin(string resultJson) {
		// Marks completion whatever resultJson contains. The user id and start log are sent only
		// when the ack carried a game account id.
		m_bTokenLoginCompleted = true;
		
        Debug.Log("OnNcAuth_TokenLogin : " + resultJson);
		
		if ( m_RecvPacket_ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.game_account_idSpecified )
		{
			NcLogger.instance.setUserId( m_RecvPacket_ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.game_account_id.ToString() );
			Debug.Log("NcLogger.instance.setUserId(" + m_RecvPacket_ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.game_account_id.ToString() + ")");
			
			NcLogger.instance.sendStartLog();
			Debug.Log("NcLogger.instance.sendStartLog() - OnNcAuth_TokenLogin");
		}
	}
	
	public void ProcessLogout() {
		if (Application.platform != RuntimePlatform.Android) {
	        return;
		}

        // Does nothing when the SDK was never initialized, and m_bTokenLoginCompleted is then left
        // as is.
        if( PANetwork.Instance.GetInitMobSdkNetwork().IsInitialized() == false ) {
            return;
        }
		
		NcAuth.instance.logout( "LMHPersistent" );
		
		Debug.Log("NcLogger - NcAuth.instance.logout");
		
		NcLogger.instance.sendEndLog();
		Debug.Log("NcLogger.instance.sendEndLog() -OnNcAuthLogOut");

		m_bTokenLoginCompleted = false;
	}

	public void OnPause(bool bPause) {
        Debug.Log("MobSdk Network OnPause... " + bPause);

        Debug.Log("m_bInitialized = " + PANetwork.Instance.GetInitMobSdkNetwork().IsInitialized());
        Debug.Log("m_bTokenLoginCompleted = " + m_bTokenLoginCompleted);

        // Acts only with an initialized SDK and a completed token login: pausing sends the end log
        // and resuming sends the start log.
        if( PANetwork.Instance.GetInitMobSdkNetwork().IsInitialized() )
        {
            if( IsTokenLoginCompleted() )
            {
                if(bPause) {
                    NcLogger.instance.sendEndLog();
                    Debug.Log("NcLogger.instance.sendEndLog() - OnPause");
                }
                else {
                    NcLogger.instance.sendStartLog();
                    Debug.Log("NcLogger.instance.sendStartLog() - OnPause");
                }
            }
        }
	}	
}
