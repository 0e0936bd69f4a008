/*
 * Initializes a mobile SDK once, on Android only. ProcessInit asks the server for an app
 * signature. The ack is stored, the network indicator is hidden, and OnMyAppSignatureDelegate then
 * initializes the SDK with the signature and client version, sends a one-time install log, and
 * sets the store and address map. Finally it marks the module initialized and calls the waiting
 * callback. On any other platform the callback fires at once, and once initialized, later calls
 * skip the request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlTypes;
using ProtoBuf;

using System.Runtime;
using System.Runtime.CompilerServices;



public class PANetwork_2_InitMobSdk : PANetworkSub {
	public delegate void OnAppSignatureDelegate(arca.ARCACLIENT_APP_SIGNATURE_ACK_PACKET ackPacket);

	protected arca.ARCACLIENT_APP_SIGNATURE_REQ_PACKET m_SendPacket_ARCACLIENT_APP_SIGNATURE_REQ_PACKET = null;
	protected arca.ARCACLIENT_APP_SIGNATURE_ACK_PACKET m_RecvPacket_ARCACLIENT_APP_SIGNATURE_ACK_PACKET = null;

	protected OnAppSignatureDelegate m_OnAppSignatureDelegate = null;

	/// <summary>
	/// Set only after a fully successful signature ack. PANetwork_2_MobSdk checks it through
	/// IsInitialized before calling into the SDK.
	/// </summary>
	protected bool m_bInitialized = false;
	protected const string m_strAppID = "YOUR_APP_ID";
	protected const string m_strAppName = "YOUR_APP_NAME";


	public PANetwork_2_InitMobSdk() {
		m_OnAppSignatureDelegate = null;
		m_bInitialized = false;
	}

	override public void ProcessPackets(LMPacket packet) {
		switch( (PAProtocols) packet.Command ) {
			case PAProtocols.ARCACLIENT_APP_SIGNATURE_ACK:
				RecvAppSignatureAck( packet );
			break;
		}
	}

	override public void Disconnected() {}

	void RecvAppSignatureAck(LMPacket packet) {
		Debug.Log("RecvAppSignatureAck");
		PAGlobalUI.Instance.HideNetworkIndicator();

		m_RecvPacket_ARCACLIENT_APP_SIGNATURE_ACK_PACKET = packet.Data as arca.ARCACLIENT_APP_SIGNATURE_ACK_PACKET;

		if( m_OnAppSignatureDelegate != null ) 
            m_OnAppSignatureDelegate( m_RecvPacket_ARCACLIENT_APP_SIGNATURE_ACK_PACKET ); 
	}	


	public delegate void OnProcessInitDelegate();
	OnProcessInitDelegate m_OnProcessInitDelegate = null;

	public void ProcessInit(OnProcessInitDelegate onProcessInitDelegate) {
		Debug.Log("SDK MOB ProcessInit()");

		// Off Android nothing is requested and m_bInitialized stays false.
		if (Application.platform != RuntimePlatform.Android) {
			if( onProcessInitDelegate != null )
				onProcessInitDelegate();
			return;
		}


		m_OnProcessInitDelegate = onProcessInitDelegate;

		if( m_bInitialized == false ){
			DoRequestAppSignature( OnMyAppSignatureDelegate );
		} else {
			processInit_Finished();
		}
	}

	void processInit_Finished() {
		if( m_OnProcessInitDelegate != null ) {
			// The field is cleared before the call so the callback runs only once. It also lets
			// the callback start another ProcessInit without its new callback being wiped.
			OnProcessInitDelegate __OnProcessInitDelegate = m_OnProcessInitDelegate;
			m_OnProcessInitDelegate = null;
			__OnProcessInitDelegate();
		}
	}
		
	
	public void DoRequestAppSignature(OnAppSignatureDelegate onAppSignatureDelegate) {
		m_OnAppSignatureDelegate = onAppSignatureDelegate;
		
		m_SendPacket_ARCACLIENT_APP_SIGNATURE_REQ_PACKET = new arca.ARCACLIENT_APP_SIGNATURE_REQ_PACKET();
		m_SendPacket_ARCACLIENT_APP_SIGNATURE_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();

		Debug.Log( "DoRequestAppSignature" );
		LMNetworkManager.instance.SendPacket( LMPacket.Factory( (int) PAProtocols.ARCACLIENT_APP_SIGNATURE_REQ, m_SendPacket_ARCACLIENT_APP_SIGNATURE_REQ_PACKET) );
	}	

	void OnMyAppSignatureDelegate(arca.ARCACLIENT_APP_SIGNATURE_ACK_PACKET ackPacket) {
	    // Reads the stored field, which RecvAppSignatureAck set to this same packet just before
	    // the call. On failure the init callback is never called and m_bInitialized stays false,
	    // so a later ProcessInit asks again.
	    if( m_RecvPacket_ARCACLIENT_APP_SIGNATURE_ACK_PACKET.result != arca.ARCACLIENT_APP_SIGNATURE_ACK_PACKET.eResult.OK ) {
			Debug.LogError("ARCACLIENT_APP_SIGNATURE_ACK_PACKET.result = " + m_RecvPacket_ARCACLIENT_APP_SIGNATURE_ACK_PACKET.result);
			return;
		}

		if (Application.platform != RuntimePlatform.Android) {
			return;
		}

		Debug.Log("ARCACLIENT_APP_SIGNATURE_ACK_PACKET.app_signature received");

		NcMopSdk.instance.initialize(m_strAppID, m_RecvPacket_ARCACLIENT_APP_SIGNATURE_ACK_PACKET.app_signature, PAPersistent.Instance.ClientVersion);
		NcMopSdk.instance.setEnableLog(true);



		// 설치로그는 최초 1회만 설정한다. 
		if ( PALocalSettings.instance.MOBSDK_FinishedSendInstallLog == false ) {
			NcLogger.instance.sendInstallLog();
			// The flag is recorded right after the send, so later initializations skip the install
			// log.
			PALocalSettings.instance.SetMOBSDK_FinishedSendInstallLog();

			Debug.Log("NcLogger.instance.sendInstallLog();");
		}

		NcLogger.instance.setStore("google");
		
		Debug.Log("NcLogger.instance.setStore();");

		Dictionary<string,string> address = MakeAddress();
		// An empty map returns here without setting m_bInitialized, which leaves the init callback
		// uncalled.
		if (address.Count <= 0) {
			Debug.Log("NcLogger.instance.adrress is empty");
			return;
		}
		
		NcMopSdk.instance.setAddress(address);
		Debug.Log("NcLogger.instance.setAddress();");
		
		m_bInitialized = true;

		processInit_Finished();
	}
	
	Dictionary<string,string> MakeAddress () {
		// Builds a fixed three-entry map from endpoint role names to base addresses for
		// setAddress.
		Dictionary<string,string> address = new Dictionary<string,string>();
		address.Add("login_web_url", "https://mlogin.plaync.com");
		address.Add("api_url", "https://api.ncsoft.com");
		address.Add("account_web_url", "http://go.plaync.com");
			
		return address;
	}

	public bool IsInitialized() {
		return m_bInitialized;
	}

}
