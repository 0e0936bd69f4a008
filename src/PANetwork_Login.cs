/*
 * Runs the client's login handshake with the game server. Each Do* entry point stores a callback,
 * builds a request packet, sets m_LoginStatus to what must be sent, and shows a network indicator
 * whose retry action reconnects. It then opens a connection through connectToServer. When
 * ConnectSuccess is called after the connection is up, it sends the request that m_LoginStatus
 * names. ProcessPackets routes the server's replies to the Recv* handlers, which check the
 * protocol version and transaction id and pass successful results to PAGameDataManager.
 * FinishedLogin or FinishedLoginCheck then clear the pending packets, hide the indicator, set
 * IsLogedIn and fire the stored callback once.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using LitJson;

using arca;

/// <summary>
/// Holds a single login flow at a time: the packet fields, callbacks and flags below are shared by
/// every entry point, so starting a new login overwrites whatever an earlier one left pending.
/// </summary>
[ CryptoObfuscatorHelper.Obfuscation(Feature="encryptmethod", Exclude=false) ]
public class PANetwork_Login : PANetworkSub 
{
	/// <summary>
	/// Tells ConnectSuccess which request to send once the connection is up; None means nothing is
	/// waiting.
	/// </summary>
	public enum eLoginStatus
	{
		None = 0,
		LoginForOnlyGameConfig,
		Login,
		LoginCheck,
	}

	public delegate void OnLoginForOnlyGameConfigDelegate();
	public delegate void OnLoginDelegate(int resultCode, string strCapchaKey, string strErrorNo);
	public delegate void OnLoginCheckDelegate(int resultCode, string strErrorNo);

	private eLoginStatus	m_LoginStatus;

	/// <summary>
	/// XOR key used by encryptID; input byte i is combined with m_Key[i % 16], so the key repeats
	/// every 16 bytes.
	/// </summary>
	private byte[] m_Key = new byte[16] {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
 										     0x00, 0x00, 0x00, 0x00, 0x00, 0x00};													//암호화에 사용하는 Key값

	// PAProtocols.ARCACLIENT_LOGIN_REQ
	private ARCACLIENT_LOGIN_REQ_PACKET m_SendPacket_ARCACLIENT_LOGIN_REQ_PACKET;  
	private ARCACLIENT_LOGIN_ACK_PACKET m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET;  

	// PAProtocols.ARCACLIENT_LOGIN_TOKEN_REQ
	private ARCACLIENT_LOGIN_TOKEN_REQ_PACKET m_SendPacket_ARCACLIENT_LOGIN_TOKEN_REQ_PACKET;  

	private ARCACLIENT_GUEST_LOGIN_REQ_PACKET m_SendPacket_ARCACLIENT_GUEST_LOGIN_REQ_PACKET;  

	// PAProtocols.ARCACLIENT_LOGIN_CHECK_REQ
	private ARCACLIENT_LOGIN_CHECK_REQ_PACKET m_SendPacket_ARCACLIENT_LOGIN_CHECK_REQ_PACKET;  
	private ARCACLIENT_LOGIN_CHECK_ACK_PACKET m_RecvPacket_ARCACLIENT_LOGIN_CHECK_ACK_PACKET;  

	// PAProtocols.ARCACLIENT_LOGIN_REFRESH_REQ
	private ARCACLIENT_LOGIN_REFRESH_REQ_PACKET m_SendPacket_ARCACLIENT_LOGIN_REFRESH_REQ_PACKET;  
	private ARCACLIENT_LOGIN_REFRESH_ACK_PACKET m_RecvPacket_ARCACLIENT_LOGIN_REFRESH_ACK_PACKET;  

	OnLoginForOnlyGameConfigDelegate m_OnLoginForOnlyGameConfigDelegate;

	OnLoginDelegate m_OnLoginDelegate;
	OnLoginCheckDelegate m_OnLoginCheckDelegate;

	/// <summary>
	/// Set only by DoLoginCheckByCode, which shows no network indicator, so FinishedLoginCheck must
	/// not hide one.
	/// </summary>
	bool m_bLoginCheckByCode;

	/// <summary>
	/// Cleared on disconnect and set from the result code when a login or login check finishes.
	/// </summary>
	bool m_bIsLogedIn;
	/// <summary>
	/// Together with m_bIsGuestLogin, picks which request packet SendLoginReq sends and which one
	/// RecvLoginAck matches against; the guest flag is checked first.
	/// </summary>
	bool m_bIsTokenLogin;
	bool m_bIsGuestLogin;


	/// <summary>
	/// Last server type passed to connectToServer; retries pass -1 to reconnect to this same
	/// server. It starts at 0.
	/// </summary>
	int m_nCurrentServerType;
	public bool IsLogedIn	{ get { return m_bIsLogedIn; } }


	public PANetwork_Login()
	{
		m_LoginStatus = eLoginStatus.None;

		m_OnLoginForOnlyGameConfigDelegate = null;
		m_OnLoginDelegate = null;
		m_OnLoginCheckDelegate = null;

		m_bLoginCheckByCode = false;

		m_bIsLogedIn = false;
		m_bIsTokenLogin = false;
		m_bIsGuestLogin = false;
	}

	/// <summary>
	/// Reply packets with any other command are ignored here.
	/// </summary>
	public override void ProcessPackets(LMPacket packet)
	{
		switch((PAProtocols)packet.Command)
		{
        case PAProtocols.ARCACLIENT_LOGIN_ACK:				RecvLoginAck(packet); break;
        case PAProtocols.ARCACLIENT_LOGIN_CHECK_ACK:		RecvLoginCheckAck(packet); break;
        case PAProtocols.ARCACLIENT_LOGIN_REFRESH_ACK:		RecvLoginRefreshAck(packet); break;
        case PAProtocols.ARCACLIENT_AUTH_ERROR_NOTI:		RecvLoginErrorNoti(packet); break;
		}
	}

	public override void Disconnected()
	{
		m_bIsLogedIn = false;
	}

	public void ConnectSuccess()
	{
		switch(m_LoginStatus)
		{
		// Status and callback are left as they are here, unlike the Login and LoginCheck paths,
		// where the send method resets the status to None.
		case eLoginStatus.LoginForOnlyGameConfig: 	
			PAGlobalUI.Instance.HideNetworkIndicator();
			if (m_OnLoginForOnlyGameConfigDelegate != null)
				m_OnLoginForOnlyGameConfigDelegate();
			break;

		case eLoginStatus.Login: 		SendLoginReq(); break;
		
		case eLoginStatus.LoginCheck: 	SendLoginCheckReq(); break;
		}
	}


	// Server connect
	
	void connectToServer(int nServerType)
	{
		// A negative type means "reuse the last server", which is how the retry callbacks
		// reconnect to the server they last tried.
		if (nServerType < 0)
			nServerType = m_nCurrentServerType;
		m_nCurrentServerType = nServerType;
		
		string ip = PAPersistent.Instance.GetGameServerAddr(nServerType);
		int port = PAPersistent.Instance.GetGameServerPort(nServerType);
				
		// An open connection is dropped first, so every login attempt starts on a new connection
		// to the chosen server and ConnectSuccess fires for it.
		if (LMNetworkManager.instance.isConnected == true)
		{
			PANetwork.Instance.ForceDisconnect();
			PANetwork.Instance.ConnectToServer(ip, port);
		}
		else
			PANetwork.Instance.ConnectToServer(ip, port);
	}
	
	
	// (게임데이타 업데이트를 위해 기본설정만 한다.)
	public void DoLoginForOnlyGameConfig(OnLoginForOnlyGameConfigDelegate onLoginForOnlyGameConfigDelegate)
	{
		PAGlobalUI.Instance.ShowNetworkIndicator(OnLoginForOnlyGameConfigRetry);
		
		m_LoginStatus = eLoginStatus.LoginForOnlyGameConfig;
		m_OnLoginForOnlyGameConfigDelegate = onLoginForOnlyGameConfigDelegate;

		// Uses the saved account's server type when there is one, and server 0 otherwise.
		if (PAGameDataManager.instance.GetCurrentAccount() != null)
		{
			Debug.Log("DoLoginForOnlyGameConfig " + PAGameDataManager.instance.GetCurrentAccount().ServerType.ToString());
			connectToServer(PAGameDataManager.instance.GetCurrentAccount().ServerType);
		}
		else
		{
			Debug.Log("DoLoginForOnlyGameConfig 0");
			connectToServer(0);
		}
	}
	/// <summary>
	/// Retry action of the network indicator: shows it again with itself as retry and reconnects to
	/// the last server with the config-only status, reusing the callback already stored.
	/// </summary>
	void OnLoginForOnlyGameConfigRetry()
	{
		PAGlobalUI.Instance.ShowNetworkIndicator(OnLoginForOnlyGameConfigRetry);
		
		m_LoginStatus = eLoginStatus.LoginForOnlyGameConfig;

		connectToServer(-1);
	}

	
	public void DoLogin(string strID, string strPassword, OnLoginDelegate onLoginDelegate)
	{
		DoLogin_Sub(strID, strPassword, null, null, onLoginDelegate);
	}

	public void DoLoginToken(string strLoginInfo, OnLoginDelegate onLoginDelegate)
	{
		DoLoginToken_Sub(strLoginInfo, onLoginDelegate);
	}

	public void DoLoginCaptcha(string strID, string strPassword, string strCaptchaKey, string strCaptchaText, OnLoginDelegate onLoginDelegate)
	{
		DoLogin_Sub(strID, strPassword, strCaptchaKey, strCaptchaText, onLoginDelegate);
	}

	/// <summary>
	/// Turns a string into UTF-8 bytes, XORs each byte with the repeating key and returns Base64
	/// text; a 20-byte input uses key bytes 0 to 15 and then 0 to 3.
	/// </summary>
	private string encryptID(string strID)
	{
		byte[] strIDAsciiCodeBytes = System.Text.Encoding.UTF8.GetBytes(strID);
		
		for (int i = 0; i < strIDAsciiCodeBytes.Length; i++)
		{
			strIDAsciiCodeBytes[i] = (byte)(strIDAsciiCodeBytes[i] ^ m_Key[i % 16]);
		}

		string strEncryptedResult = System.Convert.ToBase64String(strIDAsciiCodeBytes);

		return strEncryptedResult;
	}
	
	
	/// <summary>
	/// Clears the token and guest flags so SendLoginReq and RecvLoginAck use the ID and password
	/// packet; the request is only built here and is sent later from ConnectSuccess.
	/// </summary>
	public void DoLogin_Sub(string strID, string strPassword, string strCaptchaKey, string strCaptchaText, OnLoginDelegate onLoginDelegate)
	{
		m_bIsTokenLogin = false;
		m_bIsGuestLogin = false;
		
		PAGlobalUI.Instance.ShowNetworkIndicator(OnLoginRetry);
		
		m_OnLoginDelegate = onLoginDelegate;
		
		// The ID is lowercased before it is both encoded and hashed, so "User" and "user" produce
		// the same login name and the same password hash.
		strID = strID.ToLower();
		// Only the first 16 UTF-16 characters of the password are used; a 20-character password is
		// cut to its first 16.
		if (strPassword.Length > 16)
			strPassword = strPassword.Substring(0, 16);
		
		
		m_SendPacket_ARCACLIENT_LOGIN_REQ_PACKET = new ARCACLIENT_LOGIN_REQ_PACKET();
		m_SendPacket_ARCACLIENT_LOGIN_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		
		m_SendPacket_ARCACLIENT_LOGIN_REQ_PACKET.login_name = encryptID(strID);
		
		m_SendPacket_ARCACLIENT_LOGIN_REQ_PACKET.is_persistent = true;
		
		// Captcha fields are filled only when both key and text are given, as DoLoginCaptcha
		// passes them; DoLogin passes nulls.
		if (strCaptchaKey != null && strCaptchaText != null)
		{
			m_SendPacket_ARCACLIENT_LOGIN_REQ_PACKET.captcha_key = strCaptchaKey;
			m_SendPacket_ARCACLIENT_LOGIN_REQ_PACKET.captcha_text = strCaptchaText;
			
			Debug.Log("CaptchaKey = " + m_SendPacket_ARCACLIENT_LOGIN_REQ_PACKET.captcha_key);
			Debug.Log("CaptchaText = " + m_SendPacket_ARCACLIENT_LOGIN_REQ_PACKET.captcha_text);
			
		}
		
		
		// Encode password
		// 1. 패스워드를 SHA256 해쉬로 변환한다.
		string strPasswordSourceString = strID + ":" + strPassword;
		// The hash covers "id:password". The 32-byte SHA-256 digest becomes 44 Base64 characters,
		// and encryptID turns those 44 bytes into 60 Base64 characters for password_hash.
		SHA256 sha256Hasher= SHA256.Create();
		byte[] sha256hash = sha256Hasher.ComputeHash(System.Text.Encoding.UTF8.GetBytes(strPasswordSourceString));
		
		string strBas64PasswordHash = System.Convert.ToBase64String(sha256hash);
		
		string strEcryptedHash = encryptID(strBas64PasswordHash);
		
		m_SendPacket_ARCACLIENT_LOGIN_REQ_PACKET.password_hash = strEcryptedHash;
		
		m_SendPacket_ARCACLIENT_LOGIN_REQ_PACKET.client_version = PAPersistent.Instance.ClientVersion;
		
		m_LoginStatus = eLoginStatus.Login;
		
		// Password logins always connect to server type 0, whatever account is current.
		connectToServer(0);
	}

	/// <summary>
	/// Builds the token request from the JSON login info and marks a token login, so SendLoginReq
	/// sends the token packet. It connects to server 0.
	/// </summary>
	public void DoLoginToken_Sub(string strLoginInfo, OnLoginDelegate onLoginDelegate)
	{
		m_bIsTokenLogin = true;
		m_bIsGuestLogin = false;

		PAGlobalUI.Instance.ShowNetworkIndicator(OnLoginRetry);
		
		m_OnLoginDelegate = onLoginDelegate;

		decodeLoginInfo(strLoginInfo);

		m_LoginStatus = eLoginStatus.Login;

		connectToServer(0);
	}

	void decodeLoginInfo(string strLoginInfo)
	{
		// Expects a JSON array of objects with token, userID and appID; with several elements,
		// only the last one's values are kept.
		JsonData jnLoginInfo = JsonMapper.ToObject(strLoginInfo);

		string strToken = string.Empty;
		string strUserID = string.Empty;
		string strAppID = string.Empty;

		for (int i = 0; i < jnLoginInfo.Count; i++) 
		{
			strToken = jnLoginInfo[i]["token"].ToString();
			strUserID = jnLoginInfo[i]["userID"].ToString();
			strAppID = jnLoginInfo[i]["appID"].ToString();
		}

		// With an empty array the strings stay empty: FromBase64String gives an empty token, and
		// Convert.ToUInt32 throws FormatException on the empty IDs.
		byte[] decodedToken = System.Convert.FromBase64String(strToken);

		m_SendPacket_ARCACLIENT_LOGIN_TOKEN_REQ_PACKET = new ARCACLIENT_LOGIN_TOKEN_REQ_PACKET();
		m_SendPacket_ARCACLIENT_LOGIN_TOKEN_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		m_SendPacket_ARCACLIENT_LOGIN_TOKEN_REQ_PACKET.login_token = decodedToken;
		m_SendPacket_ARCACLIENT_LOGIN_TOKEN_REQ_PACKET.qqid = System.Convert.ToUInt32(strUserID); 
		m_SendPacket_ARCACLIENT_LOGIN_TOKEN_REQ_PACKET.app_id = System.Convert.ToUInt32(strAppID);
		m_SendPacket_ARCACLIENT_LOGIN_TOKEN_REQ_PACKET.client_version = PAPersistent.Instance.ClientVersion;
	}
	
	/// <summary>
	/// Retry action shared by the password, token and guest logins: it reconnects to the last
	/// server with the Login status and reuses the packet already built, so its transaction id is
	/// unchanged.
	/// </summary>
	void OnLoginRetry()
	{
		PAGlobalUI.Instance.ShowNetworkIndicator(OnLoginRetry);

		m_LoginStatus = eLoginStatus.Login;

		connectToServer(-1);
	}

	/// <summary>
	/// Precedence is guest, then password, then token, the same order RecvLoginAck uses to find the
	/// packet whose transaction id it checks.
	/// </summary>
	void SendLoginReq()
	{
		if (m_bIsGuestLogin)
			LMNetworkManager.instance.SendPacket(LMPacket.Factory((int)PAProtocols.ARCACLIENT_GUEST_LOGIN_REQ, m_SendPacket_ARCACLIENT_GUEST_LOGIN_REQ_PACKET));
		else if (m_bIsTokenLogin == false)
			LMNetworkManager.instance.SendPacket(LMPacket.Factory((int)PAProtocols.ARCACLIENT_LOGIN_REQ, m_SendPacket_ARCACLIENT_LOGIN_REQ_PACKET));
		else
			LMNetworkManager.instance.SendPacket(LMPacket.Factory((int)PAProtocols.ARCACLIENT_LOGIN_TOKEN_REQ, m_SendPacket_ARCACLIENT_LOGIN_TOKEN_REQ_PACKET));

		// Resetting the status keeps a later ConnectSuccess from sending this request again.
		m_LoginStatus = eLoginStatus.None;
	}

	void RecvLoginAck(LMPacket packet)
	{
		m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET = packet.Data as ARCACLIENT_LOGIN_ACK_PACKET;
		
		// On a protocol version mismatch the handler returns without FinishedLogin, so the
		// indicator stays up and the callback is not called.
		if (m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET.arca_protocol_versionSpecified == true && PAGlobalUI.Instance.IsDifferentServerVersion(m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET.arca_protocol_version))
		{
			return;
		}
		
		// A reply whose transaction id differs from the pending request is reported as a network
		// error and dropped, again without calling the callback.
		if (m_bIsGuestLogin)
		{
			if (m_SendPacket_ARCACLIENT_GUEST_LOGIN_REQ_PACKET.transaction_id != m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET.transaction_id)
			{
				PANetwork.Instance.NetworkError("RecvLoginAck transaction_id not matched");
				return;
			}	
		}
		else if (m_bIsTokenLogin == false)
		{
			if (m_SendPacket_ARCACLIENT_LOGIN_REQ_PACKET.transaction_id != m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET.transaction_id)
			{
				PANetwork.Instance.NetworkError("RecvLoginAck transaction_id not matched");
				return;
			}
		}
		else
		{
			if (m_SendPacket_ARCACLIENT_LOGIN_TOKEN_REQ_PACKET.transaction_id != m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET.transaction_id)
			{
				PANetwork.Instance.NetworkError("RecvLoginAck transaction_id not matched");
				return;
			}
		}
		
		if (m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET.result == ARCACLIENT_LOGIN_ACK_PACKET.eResult.RP_SUCCESS)
		{
			// The server type and guest flag go along so the game data is stored for the server
			// actually used.
			PAGameDataManager.instance.RecvLoginAck(m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET, m_nCurrentServerType, m_bIsGuestLogin);
			
			PALocalSettings.instance.OnLoginDatasChanged();
		}
		else	// Error
		{
			Debug.Log("RecvLoginAck ErrorCode : " + m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET.result.ToString());

			if (m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET.error_noSpecified == true)
				Debug.Log("error_no " + m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET.error_no.ToString());
			if (m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET.error_textSpecified == true)
				Debug.Log("error_text " + m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET.error_text.ToString());
		}
		
		// Runs for success and for every error result; error_no is passed as it is, even when the
		// packet does not mark it as specified.
		FinishedLogin(m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET.result, m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET.error_no);
	}

	void FinishedLogin(ARCACLIENT_LOGIN_ACK_PACKET.eResult resultCode, string strErrorNo)
	{
		string strCaptchaKey = string.Empty;
		// The captcha key has to be read before the reply packet is cleared below; it stays empty
		// when the server sent none.
		if (m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET.captcha_keySpecified)
			strCaptchaKey = m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET.captcha_key;

		m_SendPacket_ARCACLIENT_LOGIN_REQ_PACKET = null;
		m_SendPacket_ARCACLIENT_LOGIN_TOKEN_REQ_PACKET = null;
		m_SendPacket_ARCACLIENT_GUEST_LOGIN_REQ_PACKET = null;
		m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET = null;

		PAGlobalUI.Instance.HideNetworkIndicator();

		m_bIsLogedIn = (resultCode == ARCACLIENT_LOGIN_ACK_PACKET.eResult.RP_SUCCESS);
		if (m_OnLoginDelegate != null)
		{
			// The field is cleared before the call, so a callback that starts a new login keeps
			// its own delegate instead of having it wiped after it returns.
			OnLoginDelegate dlgt = m_OnLoginDelegate;
			m_OnLoginDelegate = null;
			dlgt((int)resultCode, strCaptchaKey, strErrorNo);
		}
	}




	// (login check에 사용)
	public void DoLoginCheck(int nLoginDataIndex, OnLoginCheckDelegate onLoginCheckDelegate)
	{
		PAGlobalUI.Instance.ShowNetworkIndicator(OnLoginCheckRetry);

		m_OnLoginCheckDelegate = onLoginCheckDelegate;
		
		// An index outside 0 to count-1, such as -1 or 3 with three accounts, leaves the current
		// account as it is.
		if (nLoginDataIndex >= 0 && nLoginDataIndex < PAGameDataManager.instance.GetAccountCount())
		{
			PAGameDataManager.instance.SetCurrentAccount(nLoginDataIndex);
		}
		
		m_bLoginCheckByCode = false;
		
		DoLoginCheck_Sub();
	}
	
	/// <summary>
	/// Checks the saved session of the current account on that account's own server. With no
	/// current account it finishes at once with result -1 and makes no connection.
	/// </summary>
	void DoLoginCheck_Sub()
	{
			m_bIsTokenLogin = false;
		
			if (PAGameDataManager.instance.GetCurrentAccount() == null)
			{
				FinishedLoginCheck(-1, string.Empty);
				return;
			}
		
			m_LoginStatus = eLoginStatus.LoginCheck;

			m_SendPacket_ARCACLIENT_LOGIN_CHECK_REQ_PACKET = new ARCACLIENT_LOGIN_CHECK_REQ_PACKET();
			m_SendPacket_ARCACLIENT_LOGIN_CHECK_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
			m_SendPacket_ARCACLIENT_LOGIN_CHECK_REQ_PACKET.session = PAGameDataManager.instance.GetCurrentAccount().Session;
			m_SendPacket_ARCACLIENT_LOGIN_CHECK_REQ_PACKET.expire_at = PAGameDataManager.instance.GetCurrentAccount().ExpireAt;
			m_SendPacket_ARCACLIENT_LOGIN_CHECK_REQ_PACKET.client_version = PAPersistent.Instance.ClientVersion;

			Debug.Log("expire_at = " + m_SendPacket_ARCACLIENT_LOGIN_CHECK_REQ_PACKET.expire_at);

			connectToServer(PAGameDataManager.instance.GetCurrentAccount().ServerType);
	}

	/// <summary>
	/// Retry action for the login check: reconnects to the last server and resends the check packet
	/// that was built earlier.
	/// </summary>
	void OnLoginCheckRetry()
	{
		PAGlobalUI.Instance.ShowNetworkIndicator(OnLoginCheckRetry);

		m_LoginStatus = eLoginStatus.LoginCheck;
		
		connectToServer(-1);
	}



	// code post를 위해(callback시에 login_check로 로그인 체크를 해줘야 하므로.)
	public void DoLoginCheckByCode(OnLoginCheckDelegate onLoginCheckDelegate)
	{
		m_OnLoginCheckDelegate = onLoginCheckDelegate;

		m_bLoginCheckByCode = true;

		DoLoginCheck_Sub();
	
	}
	
	/// <summary>
	/// m_bIsTokenLogin is set to false by DoLoginCheck_Sub, so after DoLoginCheck the check packet
	/// is what is sent.
	/// </summary>
	void SendLoginCheckReq()
	{
		if (m_bIsTokenLogin == false)
			LMNetworkManager.instance.SendPacket(LMPacket.Factory((int)PAProtocols.ARCACLIENT_LOGIN_CHECK_REQ, m_SendPacket_ARCACLIENT_LOGIN_CHECK_REQ_PACKET));
		else
			LMNetworkManager.instance.SendPacket(LMPacket.Factory((int)PAProtocols.ARCACLIENT_LOGIN_TOKEN_REQ, m_SendPacket_ARCACLIENT_LOGIN_TOKEN_REQ_PACKET));

		m_LoginStatus = eLoginStatus.None;
	}
	
	void RecvLoginCheckAck(LMPacket packet)
	{
		m_RecvPacket_ARCACLIENT_LOGIN_CHECK_ACK_PACKET = packet.Data as ARCACLIENT_LOGIN_CHECK_ACK_PACKET;
		
		// As in RecvLoginAck, a version mismatch or an unmatched transaction id returns before
		// FinishedLoginCheck, leaving the callback pending.
		if (m_RecvPacket_ARCACLIENT_LOGIN_CHECK_ACK_PACKET.arca_protocol_versionSpecified == true)
		{
			if (PAGlobalUI.Instance.IsDifferentServerVersion(m_RecvPacket_ARCACLIENT_LOGIN_CHECK_ACK_PACKET.arca_protocol_version))
			{
				return;
			}
		}
		
		if (m_SendPacket_ARCACLIENT_LOGIN_CHECK_REQ_PACKET.transaction_id != m_RecvPacket_ARCACLIENT_LOGIN_CHECK_ACK_PACKET.transaction_id)
		{
			PANetwork.Instance.NetworkError("RecvLoginCheckAck transaction_id not matched");
			return;
		}
		
		if (m_RecvPacket_ARCACLIENT_LOGIN_CHECK_ACK_PACKET.result == ARCACLIENT_LOGIN_CHECK_ACK_PACKET.eResult.RP_SUCCESS)
		{
			Debug.Log("m_RecvPacket_ARCACLIENT_LOGIN_CHECK_ACK_PACKET.account_info.user_id = " + m_RecvPacket_ARCACLIENT_LOGIN_CHECK_ACK_PACKET.account_info.user_id.ToString());
			PAGameDataManager.instance.RecvLoginCheckAck(m_RecvPacket_ARCACLIENT_LOGIN_CHECK_ACK_PACKET);
		}
		else	// Error
		{
			if ((int)m_RecvPacket_ARCACLIENT_LOGIN_CHECK_ACK_PACKET.result == 3100)			// RP_ERROR_SESSION_TIMEOUT
			{
				Debug.Log("RecvLoginCheckAck RP_ERROR_SESSION_TIMEOUT..  -> SendLoginRefreshReq");
				// The refresh request goes out on the connection that is already open; its reply
				// reaches RecvLoginRefreshAck, which then finishes the check in place of this
				// handler.
				SendLoginRefreshReq();
				return;
			}
			// (브라우저로 로그인시에는 persistent 로 로그인을 하지 않으므로 이쪽으로 오지 않는다.)
			else if ((int)m_RecvPacket_ARCACLIENT_LOGIN_CHECK_ACK_PACKET.result == 3325)	// RP_SESSION_PERSISTENT_EXPIRED
			{
				Debug.Log("RecvLoginCheckAck RP_SESSION_PERSISTENT_EXPIRED..  -> SendLoginRefreshReq");
				SendLoginRefreshReq();
				return;
			}
			else if ((int)m_RecvPacket_ARCACLIENT_LOGIN_CHECK_ACK_PACKET.result == 3102)	// RP_ERROR_SESSION_NOT_FOUND
			{
				Debug.Log("RecvLoginCheckAck RP_ERROR_SESSION_NOT_FOUND..  -> SendLoginRefreshReq");
				SendLoginRefreshReq();
				return;
			}

			Debug.Log("RecvLoginCheckAck ErrorCode : " + m_RecvPacket_ARCACLIENT_LOGIN_CHECK_ACK_PACKET.result.ToString());
			
			if (m_RecvPacket_ARCACLIENT_LOGIN_CHECK_ACK_PACKET.error_noSpecified == true)
				Debug.Log("error_no " + m_RecvPacket_ARCACLIENT_LOGIN_CHECK_ACK_PACKET.error_no.ToString());
			if (m_RecvPacket_ARCACLIENT_LOGIN_CHECK_ACK_PACKET.error_textSpecified == true)
				Debug.Log("error_no " + m_RecvPacket_ARCACLIENT_LOGIN_CHECK_ACK_PACKET.error_text.ToString());
		}

		FinishedLoginCheck((int)m_RecvPacket_ARCACLIENT_LOGIN_CHECK_ACK_PACKET.result, m_RecvPacket_ARCACLIENT_LOGIN_CHECK_ACK_PACKET.error_no);
	}
	
	/// <summary>
	/// Shared end of the login check and the session refresh, also reached directly with -1 when no
	/// account is selected. IsLogedIn becomes true only for result 0.
	/// </summary>
	public void FinishedLoginCheck(int nResultCode, string strErrorNo)
	{
		m_SendPacket_ARCACLIENT_LOGIN_REQ_PACKET = null;
		m_SendPacket_ARCACLIENT_LOGIN_TOKEN_REQ_PACKET = null;
		m_RecvPacket_ARCACLIENT_LOGIN_ACK_PACKET = null;

		m_SendPacket_ARCACLIENT_LOGIN_REFRESH_REQ_PACKET = null;
		m_RecvPacket_ARCACLIENT_LOGIN_REFRESH_ACK_PACKET = null;
		
		if (!m_bLoginCheckByCode)
		{
			PAGlobalUI.Instance.HideNetworkIndicator();
		}
		m_bIsLogedIn = (nResultCode == 0);
		if (m_OnLoginCheckDelegate != null)
		{
			OnLoginCheckDelegate dlgt = m_OnLoginCheckDelegate;
			m_OnLoginCheckDelegate = null;
			// As in FinishedLogin, the delegate is cleared before it is called, so the callback
			// can start another check.
			dlgt(nResultCode, strErrorNo);
		}
	}
	
	
	/// <summary>
	/// Needs a current account: it reads that account's session, session secret and expiry to ask
	/// the server for a new session.
	/// </summary>
	void SendLoginRefreshReq()
	{
		m_SendPacket_ARCACLIENT_LOGIN_REFRESH_REQ_PACKET = new ARCACLIENT_LOGIN_REFRESH_REQ_PACKET();
		m_SendPacket_ARCACLIENT_LOGIN_REFRESH_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		m_SendPacket_ARCACLIENT_LOGIN_REFRESH_REQ_PACKET.old_session = PAGameDataManager.instance.GetCurrentAccount().Session;
		m_SendPacket_ARCACLIENT_LOGIN_REFRESH_REQ_PACKET.old_session_secret = PAGameDataManager.instance.GetCurrentAccount().SessionSecret;
		m_SendPacket_ARCACLIENT_LOGIN_REFRESH_REQ_PACKET.expire_at = PAGameDataManager.instance.GetCurrentAccount().ExpireAt;
		m_SendPacket_ARCACLIENT_LOGIN_REFRESH_REQ_PACKET.client_version = PAPersistent.Instance.ClientVersion;
		
		LMNetworkManager.instance.SendPacket(LMPacket.Factory((int)PAProtocols.ARCACLIENT_LOGIN_REFRESH_REQ, m_SendPacket_ARCACLIENT_LOGIN_REFRESH_REQ_PACKET));
	}
	
	void RecvLoginRefreshAck(LMPacket packet)
	{
		m_RecvPacket_ARCACLIENT_LOGIN_REFRESH_ACK_PACKET = packet.Data as ARCACLIENT_LOGIN_REFRESH_ACK_PACKET;
		
		if (m_RecvPacket_ARCACLIENT_LOGIN_REFRESH_ACK_PACKET.arca_protocol_versionSpecified == true)
		{
			if (PAGlobalUI.Instance.IsDifferentServerVersion(m_RecvPacket_ARCACLIENT_LOGIN_REFRESH_ACK_PACKET.arca_protocol_version))
			{
				return;
			}
		}
		
		if (m_SendPacket_ARCACLIENT_LOGIN_REFRESH_REQ_PACKET.transaction_id != m_RecvPacket_ARCACLIENT_LOGIN_REFRESH_ACK_PACKET.transaction_id)
		{
			PANetwork.Instance.NetworkError("RecvLoginRefreshAck transaction_id not matched");
			return;
		}
		
		if (m_RecvPacket_ARCACLIENT_LOGIN_REFRESH_ACK_PACKET.result == ARCACLIENT_LOGIN_REFRESH_ACK_PACKET.eResult.RP_SUCCESS)
		{
			// The refreshed session is handed to the game data and local settings are told the
			// login data changed before the check is reported.
			PAGameDataManager.instance.RecvLoginRefreshAck(m_RecvPacket_ARCACLIENT_LOGIN_REFRESH_ACK_PACKET);
			
			PALocalSettings.instance.OnLoginDatasChanged();
		}
		else	// Error
		{
			Debug.Log("RecvLoginRefreshAck ErrorCode : " + m_RecvPacket_ARCACLIENT_LOGIN_REFRESH_ACK_PACKET.result.ToString());
			
			if (m_RecvPacket_ARCACLIENT_LOGIN_REFRESH_ACK_PACKET.error_noSpecified == true)
				Debug.Log("error_no " + m_RecvPacket_ARCACLIENT_LOGIN_REFRESH_ACK_PACKET.error_no.ToString());
			if (m_RecvPacket_ARCACLIENT_LOGIN_REFRESH_ACK_PACKET.error_textSpecified == true)
				Debug.Log("error_no " + m_RecvPacket_ARCACLIENT_LOGIN_REFRESH_ACK_PACKET.error_text.ToString());
		}

		// The refresh result goes to the login-check callback, since the refresh only happens
		// inside a login check.
		FinishedLoginCheck((int)m_RecvPacket_ARCACLIENT_LOGIN_REFRESH_ACK_PACKET.result, m_RecvPacket_ARCACLIENT_LOGIN_REFRESH_ACK_PACKET.error_no);
	}

	/// <summary>
	/// Builds a guest request that carries only a transaction id and connects to server type 1;
	/// retries go to the same server because connectToServer stored it.
	/// </summary>
	public void DoGuestLogin(OnLoginDelegate onLoginDelegate)
	{
		PAGlobalUI.Instance.ShowNetworkIndicator(OnLoginRetry);
		
		m_bIsTokenLogin = false;
		m_bIsGuestLogin = true;
		
		m_OnLoginDelegate = onLoginDelegate;
		
		m_SendPacket_ARCACLIENT_GUEST_LOGIN_REQ_PACKET = new ARCACLIENT_GUEST_LOGIN_REQ_PACKET();
		m_SendPacket_ARCACLIENT_GUEST_LOGIN_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		
		m_LoginStatus = eLoginStatus.Login;
		
		connectToServer(1);
	}


	/// <summary>
	/// Handles server-pushed auth errors: a duplicated logon and a kick each show their own
	/// message, and any other result is ignored. IsLogedIn is not changed here.
	/// </summary>
	void RecvLoginErrorNoti(LMPacket packet)
	{
		ARCACLIENT_AUTH_ERROR_NOTI_PACKET noti = packet.Data as ARCACLIENT_AUTH_ERROR_NOTI_PACKET;
		if (noti.result == ARCACLIENT_AUTH_ERROR_NOTI_PACKET.eResult.RP_ERROR_DUPLICATED_LOGON)
		{
			PAGlobalUI.Instance.ShowLoginDuplicationFail();
		}
		else if (noti.result == ARCACLIENT_AUTH_ERROR_NOTI_PACKET.eResult.RP_ERROR_PLAYER_KICKED)
		{
			PAGlobalUI.Instance.ShowQuitMessageBox(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NetworkError_Duplication_Kick"));
		}
	}
}
