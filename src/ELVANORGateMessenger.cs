/*
 * Obtains an authentication token from a REST gateway through two chained POST requests, each
 * authorized by a JWT signed with a stored RSA key. QueryAuthnToken first checks that a key is
 * set. It then posts the third-party token to get a session, and posts that session to get the
 * final authn token. Each step returns an empty string on failure, and the step that failed is
 * recorded in ErrorCode. GetInstance lazily creates one persistent GameObject hosting the
 * component, and SetRsaKey must run before any query.
 */
using System;
using System.Net;
using System.Text;
using System.Collections.Generic;

using UnityEngine;
using LitJson;

public class ELVANORGateMessenger : MonoBehaviour
{
	private static	ELVANORGateMessenger	m_instance						= null;
	private static	GameObject			m_container						= null;
	/// <summary>
	/// Private key bytes. They are decoded as UTF-8 text before signing, so they must hold
	/// text-encoded key material.
	/// </summary>
	private			byte[]				m_rsaKey						= null;


	/// <summary>
	/// Outcome of the last QueryAuthnToken call. It is reset to ERROR_NONE only when both requests
	/// succeed, so a stale failure code stays until the next full success.
	/// </summary>
	private			ERROR_CODE			m_errorCode						= ERROR_CODE.ERROR_NONE;
	
	
	///////////////////////////////////////////////////////////////
	// NetPublisher Rest URLs
	private static string SESSIONS_TOKEN_URL						= "http://np-gateway.example:6607/np/v1/sessions/sessions;token";
	private static string AUTHN_TOKEN_URL							= "http://np-gateway.example:6607/np/v1/sessions/authn_token";

	private static string APP_ID									= "YOUR_APP_ID";
	private static string SERVER_APP_ID								= "YOUR_SERVER_APP_ID";
	private static string PROVIDER_CODE								= "tencent";
	///////////////////////////////////////////////////////////////

	//////////////////////////////
	// DLC
	public interface IRequest {}

	/// <summary>
	/// Payload carried in the claim set of the first JWT: the provider code, the Base64 form of the
	/// third-party token, and a persistent flag.
	/// </summary>
	public class TokenRequest : IRequest {
		public TokenRequest(string _auth_provider_code, string _authn_token, string _persistent) {
			auth_provider_code = _auth_provider_code;
			authn_token = _authn_token;
			persistent = _persistent;
		}
        public string auth_provider_code { get; set; }
        public string authn_token { get; set; }
        public string persistent { get; set; }
	}

    public class AuthnTokenRequest : IRequest 
	{
        public AuthnTokenRequest(string appID) {app_id = appID; }
        public string app_id { get; set; }
    }

    /// <summary>
    /// Common claims for both JWTs. iss is the app id and iat is the whole seconds since the Unix
    /// epoch, kept as a string. The nested request is chosen per call.
    /// </summary>
    public class ClaimSet {
        public ClaimSet(string _iss, string _iat, string _typ, IRequest req) {
            iss = _iss; iat = _iat; typ = _typ; request = req;
        }
        public string iss { get; set; }
        public string iat { get; set; }
        public string typ { get; set; }
        public IRequest request { get; set; }
    }

    /// <summary>
    /// Claim set for the second JWT. It adds access_token, which carries the session returned by
    /// the first request.
    /// </summary>
    public class AuthnTokenClaimset : ClaimSet {
        public AuthnTokenClaimset(string _iss, string _iat, string _typ, string _access_token,  IRequest req):base(_iss, _iat, _typ, req)
        {   
            access_token = _access_token; 
        }
        public string access_token { get; set; }
    }

	//////////////////////////////
	// CONSTRUCTOR/DESTRUCTOR
	public ELVANORGateMessenger() { }

	//////////////////////////////
	// PUBLIC METHOD
	public static ELVANORGateMessenger GetInstance()
	{
		// The first call builds the GameObject and attaches the component; every later call
		// returns that same component.
		if( m_instance == null )
		{
			m_container		= new GameObject();
			m_container.name = "ELVANORGateMessenger";
			m_instance		= m_container.AddComponent( typeof( ELVANORGateMessenger ) ) as ELVANORGateMessenger;
			
			// Keeps the container across scene loads, so the stored key and the last error code
			// survive scene changes.
			DontDestroyOnLoad( m_container );
		}
		
		return m_instance;   
	}	

	public string QueryAuthnToken(string thirdPartyToken)
	{
		// Checked before any network traffic, because both JWTs are signed with this key.
		if(RsaKey == null) {
			m_errorCode = ERROR_CODE.ERROR_RSA_PRIVATE_KEY_IS_EMPTY; return string.Empty; }

		string strSession = PostSessionsToken(thirdPartyToken);
		// An empty session means the response lacked a "session" field or was empty.
		if(strSession.Length <= 0)
		{
			m_errorCode = ERROR_CODE.ERROR_POST_SESSIONS_TOKEN; return string.Empty;
		}

		string strAuthnToken = PostSessionsAuthnToken(strSession);
		if(strAuthnToken.Length <= 0)
		{
			m_errorCode = ERROR_CODE.ERROR_POST_SESSIONS_AUTHN_TOKEN; return string.Empty;
		}

		m_errorCode = ERROR_CODE.ERROR_NONE;
		return strAuthnToken;
	}

	private string PostSessionsToken(string thirdPartyToken)
	{
		Dictionary<string, string> headers = new Dictionary<string, string>();
		// The header value has the form "JWT <signed token>", built by MakeTokenAuthorization.
		headers["Authorization"] = MakeTokenAuthorization(thirdPartyToken);
		// Asks for an uncompressed body, so the response string can be parsed as JSON directly.
		headers["Accept-Encoding"] = "identity";

		HttpWebRequest request = Http.Request("POST", new Uri(SESSIONS_TOKEN_URL), headers);
		string strData = Http.GetResponse(request);

		JsonData jsonData = JsonMapper.ToObject(strData);
		if(jsonData == null || !jsonData.ContainsKey("session"))
		{
			Debug.Log("[ELVANOR] PostSessionsToken - data is null");
			return string.Empty;
		}

		// The cast assumes the "session" value is a JSON string.
		return (string) jsonData["session"];
	}

	private string MakeTokenAuthorization(string thirdPartyToken)
	{
		byte[]		npAuthToken			= MakeNPAuthToken(thirdPartyToken);
		if(npAuthToken == null)
		{
			Debug.Log("[ELVANOR] authn token bytes is null"); return string.Empty;
		}
		string		strNpAuthToken		= System.Convert.ToBase64String(npAuthToken);
		// The persistent flag is always sent as the string "1".
		TokenRequest req				= new TokenRequest(PROVIDER_CODE, strNpAuthToken, "1");
		ClaimSet claimSet				= new ClaimSet(APP_ID, GetUTCSeconds(), "session", req);
		
		StringBuilder strAuthorizationCode = new StringBuilder("JWT ");
		// The key bytes are turned back into text and passed to JsonWebToken.Encode as the signing
		// key.
		strAuthorizationCode.Append(JsonWebToken.Encode(claimSet, System.Text.Encoding.UTF8.GetString(RsaKey)));

		return  strAuthorizationCode.ToString();
	}

	private string GetUTCSeconds()
	{
		// Unix time: 90.7 seconds after the epoch becomes 90, because the cast to long drops the
		// fraction.
		TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		long second = (long)t.TotalSeconds;
		return second.ToString();
	}

	private byte[] MakeNPAuthToken(string thirdPartyToken)
	{
		// Produces the UTF-8 bytes of the token in a fresh array. For "ab" that is {0x61, 0x62},
		// which MakeTokenAuthorization then Base64-encodes to "YWI=".
		byte[] tokenBytes		= Encoding.UTF8.GetBytes(thirdPartyToken);
		byte[] npAuthToken		= new byte[tokenBytes.Length];
		BlockCopyFullSrc(npAuthToken, 0, tokenBytes);

		return npAuthToken;
	}

	/// <summary>
	/// Copies all of src into dest starting at destPos and returns the byte count. dest must have
	/// src.Length free bytes from destPos, or Buffer.BlockCopy throws.
	/// </summary>
	private int BlockCopyFullSrc(byte[] dest, int destPos, byte[] src)
	{
		Buffer.BlockCopy(src, 0, dest, destPos, src.Length);
		return src.Length;
	}

	private byte[] ConvertIPAddress(string strIP)
	{
		IPAddress ipAddress = IPAddress.Parse(strIP);
		return ipAddress.GetAddressBytes();
	}

	private string PostSessionsAuthnToken(string session)
	{
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers["Authorization"] = MakeAuthnTokenAuthorization(session);
		headers["Accept-Encoding"] = "identity";

		HttpWebRequest request = Http.Request("POST", new Uri(AUTHN_TOKEN_URL), headers);
		string strData = Http.GetResponse(request);

		JsonData jsonData = JsonMapper.ToObject(strData);
		if(jsonData == null || !jsonData.ContainsKey("authn_token"))
		{
			Debug.Log("[ELVANOR] PostSessionsAuthnToken data is null!");
			return string.Empty;
		}

		return (string) jsonData["authn_token"];
	}

	private string MakeAuthnTokenAuthorization(string session)
	{
		AuthnTokenRequest req				= new AuthnTokenRequest(SERVER_APP_ID);
		// The session goes into access_token, while the nested request names the server app id;
		// iss is still the client app id.
		AuthnTokenClaimset claimSet			= new AuthnTokenClaimset(APP_ID, GetUTCSeconds(), "session", session, req);

		StringBuilder strAuthorizationCode = new StringBuilder("JWT ");
		strAuthorizationCode.Append(JsonWebToken.Encode(claimSet, System.Text.Encoding.UTF8.GetString(RsaKey)));

		return  strAuthorizationCode.ToString();
	}

	public void SetRsaKey(byte[] rsaKey)
	{
		// The first key set wins and later calls are ignored. The RsaKey setter, however, replaces
		// the key unconditionally.
		if(m_rsaKey != null)
			return;
		
		// Stores a copy, so later changes to the caller's array do not change the stored key. A
		// null argument throws here.
		m_rsaKey = new byte[rsaKey.Length];
		Buffer.BlockCopy(rsaKey, 0, m_rsaKey, 0, m_rsaKey.Length);
	} 
	
	public byte[] RsaKey {
		get {return m_rsaKey;}
		set {m_rsaKey = value;}
	}
	public ERROR_CODE ErrorCode {
		get {return m_errorCode;}
	}

	//////////////////////////////
	// ENUM
	public enum ERROR_CODE
	{
		ERROR_NONE							= 0,
		ERROR_RSA_PRIVATE_KEY_IS_EMPTY		= 1, 
		ERROR_POST_SESSIONS_TOKEN			= 2,
		ERROR_POST_SESSIONS_AUTHN_TOKEN		= 3,
	};
}
