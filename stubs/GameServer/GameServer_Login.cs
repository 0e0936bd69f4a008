// Stand-in game server: accounts and logins — ID and password (with captcha after repeated wrong
// passwords), guest login, the saved-session check and refresh, logout and push-device registration.
// Sessions are signed with the seed's session_key, so a saved session outlives a server restart.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using arca;

namespace StandInServer
{
	// One entry of seed.json "accounts" (and the "guest_account" template).
	public partial class GameAccount
	{
		// Login ID with its domain, lower case, e.g. "hunter1@login.example"; none for guests.
		public string LoginName { get; set; }
		public string Password { get; set; }
		// user_id, user_name, portal_name, status ("restricted" or "dormant" refuse the login).
		public ArcaAccount AccountInfo { get; set; }
		public List<string> DeviceTokens { get; set; } = new List<string>();

		public int FailedLogins;
	}

	public partial class GameServerState
	{
		public List<GameAccount> Accounts { get; set; }
		public GameAccount GuestAccount { get; set; }
		public string SessionKey { get; set; }
		// A session older than this asks for a refresh; one older than PersistentSeconds is over.
		public long SessionSeconds { get; set; }
		public long PersistentSeconds { get; set; }
		public int FailedLoginsBeforeCaptcha { get; set; }

		// Captcha key -> answer.
		public Dictionary<string, string> Captchas = new Dictionary<string, string>();
		// Sessions ended by logout or refresh.
		private HashSet<string> m_setClosedSession = new HashSet<string>();
		private int m_nGuestCount = 0;

		public static long UnixNow()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		public GameAccount FindAccount(string strUserId)
		{
			return Accounts.Find(a => a.AccountInfo.user_id == strUserId);
		}

		// A new guest account: the template's data, copied.
		public GameAccount NewGuest(PASerializer serializer)
		{
			GameAccount guest = GuestAccount.Copy(serializer);
			guest.AccountInfo.user_id = "guest" + (++m_nGuestCount);
			Accounts.Add(guest);
			return guest;
		}

		public string NewCaptcha()
		{
			string strKey = Guid.NewGuid().ToString("N");
			Captchas[strKey] = RandomNumberGenerator.GetInt32(10000, 100000).ToString();
			// The image a person would read; the Player shows no pictures, so its text is printed here.
			Console.Error.WriteLine("GameServer: captcha " + strKey + " reads " + Captchas[strKey]);
			return strKey;
		}

		// session = user_id.issued.signature
		public string Sign(string strText)
		{
			using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(SessionKey)))
				return Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(strText))).Substring(0, 32).ToLower();
		}

		public ArcaAccount OpenSession(GameAccount account, PASerializer serializer)
		{
			long lNow = UnixNow();
			ArcaAccount info = (ArcaAccount)serializer.DeepClone(account.AccountInfo);
			string strBody = info.user_id + "." + lNow;
			info.session = strBody + "." + Sign(strBody);
			info.session_secret = Sign("secret." + info.session);
			info.expire_at = (lNow + PersistentSeconds).ToString();
			return info;
		}

		// 0 when the session is open, else the LOGIN_CHECK code (3102 not found, 3325 persistent time
		// over, 3100 session time over); account is set whenever the session is genuine and not closed.
		public int CheckSession(string strSession, out GameAccount account)
		{
			account = null;
			string[] parts = (strSession ?? "").Split('.');
			long lIssued;
			if (parts.Length != 3 || Sign(parts[0] + "." + parts[1]) != parts[2] || !long.TryParse(parts[1], out lIssued)
				|| m_setClosedSession.Contains(strSession))
				return (int)ARCACLIENT_LOGIN_CHECK_ACK_PACKET.eResult.RP_ERROR_SESSION_NOT_FOUND;
			account = FindAccount(parts[0]);
			if (account == null)
				return (int)ARCACLIENT_LOGIN_CHECK_ACK_PACKET.eResult.RP_ERROR_SESSION_NOT_FOUND;
			long lAge = UnixNow() - lIssued;
			if (lAge >= PersistentSeconds)
				return (int)ARCACLIENT_LOGIN_CHECK_ACK_PACKET.eResult.RP_SESSION_PERSISTENT_EXPIRED;
			if (lAge >= SessionSeconds)
				return (int)ARCACLIENT_LOGIN_CHECK_ACK_PACKET.eResult.RP_ERROR_SESSION_TIMEOUT;
			return 0;
		}

		public void CloseSession(string strSession)
		{
			m_setClosedSession.Add(strSession);
		}
	}

	public partial class GameServerConnection
	{
		// Same as the client's key in PANetwork_Login (m_Key).
		private static readonly byte[] LOGIN_KEY = new byte[16];
		private const uint PROTOCOL_VERSION = 5;

		// The account logged in on this connection (null before a login).
		private GameAccount m_Account = null;

		// Account requests need a login on this connection; without one they go unanswered.
		private bool LoggedIn(ushort command)
		{
			if (m_Account == null)
				Console.Error.WriteLine("GameServer: command " + command + " before a login");
			return m_Account != null;
		}

		private static byte[] XorKey(byte[] bytes)
		{
			for (int i = 0; i < bytes.Length; i++)
				bytes[i] = (byte)(bytes[i] ^ LOGIN_KEY[i % 16]);
			return bytes;
		}

		// The client's password_hash for an ID and password.
		public static string PasswordHash(string strId, string strPassword)
		{
			if (strPassword.Length > 16)
				strPassword = strPassword.Substring(0, 16);
			byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(strId + ":" + strPassword));
			return Convert.ToBase64String(XorKey(Encoding.UTF8.GetBytes(Convert.ToBase64String(hash))));
		}

		private ARCACLIENT_LOGIN_ACK_PACKET Login(ARCACLIENT_LOGIN_REQ_PACKET req)
		{
			ARCACLIENT_LOGIN_ACK_PACKET ack = new ARCACLIENT_LOGIN_ACK_PACKET();
			ack.transaction_id = req.transaction_id;
			ack.arca_protocol_version = PROTOCOL_VERSION;

			string strId = Encoding.UTF8.GetString(XorKey(Convert.FromBase64String(req.login_name)));
			GameAccount account = m_State.Accounts.Find(a => a.LoginName == strId);
			if (account == null)
			{
				ack.result = ARCACLIENT_LOGIN_ACK_PACKET.eResult.ID_NOT_EXIST;
				return ack;
			}

			// After too many wrong passwords a captcha answer must come with the login.
			if (account.FailedLogins >= m_State.FailedLoginsBeforeCaptcha)
			{
				string strAnswer;
				if (string.IsNullOrEmpty(req.captcha_key) || !m_State.Captchas.TryGetValue(req.captcha_key, out strAnswer))
				{
					ack.result = ARCACLIENT_LOGIN_ACK_PACKET.eResult.CAPTCHA_REQUIRED;
					ack.captcha_key = m_State.NewCaptcha();
					return ack;
				}
				if (req.captcha_text != strAnswer)
				{
					ack.result = ARCACLIENT_LOGIN_ACK_PACKET.eResult.CAPTCHA_INVALID;
					return ack;
				}
				m_State.Captchas.Remove(req.captcha_key);
			}

			if (req.password_hash != PasswordHash(strId, account.Password))
			{
				account.FailedLogins++;
				if (account.FailedLogins >= m_State.FailedLoginsBeforeCaptcha)
				{
					ack.result = ARCACLIENT_LOGIN_ACK_PACKET.eResult.CAPTCHA_REQUIRED;
					ack.captcha_key = m_State.NewCaptcha();
				}
				else
					ack.result = ARCACLIENT_LOGIN_ACK_PACKET.eResult.PWD_INCORRECT;
				return ack;
			}
			account.FailedLogins = 0;

			if (account.AccountInfo.status == "restricted" || account.AccountInfo.status == "dormant")
			{
				ack.result = ARCACLIENT_LOGIN_ACK_PACKET.eResult.RESTRICTED_ACCOUNT;
				if (account.AccountInfo.status == "dormant")
					ack.error_no = "3766";
				return ack;
			}

			ack.result = ARCACLIENT_LOGIN_ACK_PACKET.eResult.SUCCESS;
			ack.account_info = m_State.OpenSession(account, m_Serializer);
			m_Account = account;
			LoggedOn();
			return ack;
		}

		private ARCACLIENT_LOGIN_ACK_PACKET GuestLogin(ARCACLIENT_GUEST_LOGIN_REQ_PACKET req)
		{
			ARCACLIENT_LOGIN_ACK_PACKET ack = new ARCACLIENT_LOGIN_ACK_PACKET();
			ack.transaction_id = req.transaction_id;
			ack.arca_protocol_version = PROTOCOL_VERSION;
			ack.result = ARCACLIENT_LOGIN_ACK_PACKET.eResult.SUCCESS;
			m_Account = m_State.NewGuest(m_Serializer);
			ack.account_info = m_State.OpenSession(m_Account, m_Serializer);
			return ack;
		}

		private ARCACLIENT_LOGIN_CHECK_ACK_PACKET LoginCheck(ARCACLIENT_LOGIN_CHECK_REQ_PACKET req)
		{
			ARCACLIENT_LOGIN_CHECK_ACK_PACKET ack = new ARCACLIENT_LOGIN_CHECK_ACK_PACKET();
			ack.transaction_id = req.transaction_id;
			ack.arca_protocol_version = PROTOCOL_VERSION;
			GameAccount account;
			ack.result = (ARCACLIENT_LOGIN_CHECK_ACK_PACKET.eResult)m_State.CheckSession(req.session, out account);
			if (ack.result == ARCACLIENT_LOGIN_CHECK_ACK_PACKET.eResult.RP_SUCCESS)
			{
				ack.account_info = (ArcaAccount)m_Serializer.DeepClone(account.AccountInfo);
				m_Account = account;
				LoggedOn();
			}
			return ack;
		}

		// A timed-out session is exchanged for a new one when its secret matches.
		private ARCACLIENT_LOGIN_REFRESH_ACK_PACKET LoginRefresh(ARCACLIENT_LOGIN_REFRESH_REQ_PACKET req)
		{
			ARCACLIENT_LOGIN_REFRESH_ACK_PACKET ack = new ARCACLIENT_LOGIN_REFRESH_ACK_PACKET();
			ack.transaction_id = req.transaction_id;
			ack.arca_protocol_version = PROTOCOL_VERSION;
			GameAccount account;
			int nCheck = m_State.CheckSession(req.old_session, out account);
			if ((nCheck == 0 || nCheck == (int)ARCACLIENT_LOGIN_CHECK_ACK_PACKET.eResult.RP_ERROR_SESSION_TIMEOUT)
				&& req.old_session_secret == m_State.Sign("secret." + req.old_session))
			{
				m_State.CloseSession(req.old_session);
				ack.result = ARCACLIENT_LOGIN_REFRESH_ACK_PACKET.eResult.RP_SUCCESS;
				ack.account_info = m_State.OpenSession(account, m_Serializer);
				m_Account = account;
				LoggedOn();
			}
			else
				ack.result = ARCACLIENT_LOGIN_REFRESH_ACK_PACKET.eResult.RP_ERROR_SESSION_INVALID;
			return ack;
		}

		// Ends the given session (any of the device's accounts, not only the one logged in here).
		private ARCACLIENT_LOGOUT_ACK_PACKET Logout(ARCACLIENT_LOGOUT_REQ_PACKET req)
		{
			ARCACLIENT_LOGOUT_ACK_PACKET ack = new ARCACLIENT_LOGOUT_ACK_PACKET();
			ack.transaction_id = req.transaction_id;
			GameAccount account;
			m_State.CheckSession(req.session, out account);
			if (account == null)
			{
				ack.result = ARCACLIENT_LOGOUT_ACK_PACKET.eResult.RP_ERROR;
				return ack;
			}
			m_State.CloseSession(req.session);
			ack.result = ARCACLIENT_LOGOUT_ACK_PACKET.eResult.RP_OK;
			return ack;
		}

		// The reply has only a success code, so a request with a foreign session changes nothing and
		// says so in error_no.
		private ARCACLIENT_REGISTER_DEVICE_ACK_PACKET RegisterDevice(ARCACLIENT_REGISTER_DEVICE_REQ_PACKET req)
		{
			ARCACLIENT_REGISTER_DEVICE_ACK_PACKET ack = new ARCACLIENT_REGISTER_DEVICE_ACK_PACKET();
			GameAccount account;
			m_State.CheckSession(req.session, out account);
			if (account == null || account.AccountInfo.user_id != req.user_id)
				ack.error_no = ((int)ARCACLIENT_LOGIN_CHECK_ACK_PACKET.eResult.RP_ERROR_SESSION_INVALID).ToString();
			else if (!account.DeviceTokens.Contains(req.device_token))
				account.DeviceTokens.Add(req.device_token);
			return ack;
		}

		private ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET UnregisterDevice(ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET req)
		{
			ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET ack = new ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET();
			GameAccount account;
			m_State.CheckSession(req.session, out account);
			if (account == null || account.AccountInfo.user_id != req.user_id)
				ack.error_no = ((int)ARCACLIENT_LOGIN_CHECK_ACK_PACKET.eResult.RP_ERROR_SESSION_INVALID).ToString();
			else
				account.DeviceTokens.Remove(req.device_token);
			return ack;
		}
	}
}
