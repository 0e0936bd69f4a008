// Stand-in game server: the mobile SDK's requests — the app signature the SDK is initialised with
// (APP_SIGNATURE, before login) and the authentication token that a logged-in session exchanges for
// the SDK's token login (AUTHN_TOKEN). Tokens are signed like sessions.
using arca;

namespace StandInServer
{
	public partial class GameServerState
	{
		public string AppSignature { get; set; }

		// The account of an authentication token signed here and younger than a session; else null.
		public GameAccount AuthnTokenAccount(string strToken)
		{
			string[] parts = (strToken ?? "").Split('.');
			long lIssued;
			if (parts.Length != 4 || parts[0] != "authn" || Sign(parts[0] + "." + parts[1] + "." + parts[2]) != parts[3]
				|| !long.TryParse(parts[2], out lIssued) || UnixNow() - lIssued >= SessionSeconds)
				return null;
			return FindAccount(parts[1]);
		}

		// The id the SDK knows the account by.
		public uint GameAccountId(GameAccount account)
		{
			return (uint)(Accounts.IndexOf(account) + 1);
		}
	}

	public partial class GameServerConnection
	{
		private ARCACLIENT_APP_SIGNATURE_ACK_PACKET AppSignature(ARCACLIENT_APP_SIGNATURE_REQ_PACKET req)
		{
			ARCACLIENT_APP_SIGNATURE_ACK_PACKET ack = new ARCACLIENT_APP_SIGNATURE_ACK_PACKET();
			ack.transaction_id = req.transaction_id;
			ack.result = ARCACLIENT_APP_SIGNATURE_ACK_PACKET.eResult.OK;
			ack.app_signature = m_State.AppSignature;
			return ack;
		}

		// Only for the session logged in on this connection.
		private ARCACLIENT_AUTHN_TOKEN_ACK_PACKET AuthnToken(ARCACLIENT_AUTHN_TOKEN_REQ_PACKET req)
		{
			ARCACLIENT_AUTHN_TOKEN_ACK_PACKET ack = new ARCACLIENT_AUTHN_TOKEN_ACK_PACKET();
			ack.transaction_id = req.transaction_id;
			GameAccount account;
			int nCheck = m_State.CheckSession(req.session, out account);
			if (nCheck != 0 || account != m_Account)
			{
				ack.result = nCheck != 0 ? (ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.eResult)nCheck : ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.eResult.RP_ERROR_SESSION_INVALID;
				ack.authn_token = "";
				return ack;
			}
			string strBody = "authn." + account.AccountInfo.user_id + "." + GameServerState.UnixNow();
			ack.result = ARCACLIENT_AUTHN_TOKEN_ACK_PACKET.eResult.OK;
			ack.authn_token = strBody + "." + m_State.Sign(strBody);
			ack.game_account_id = m_State.GameAccountId(account);
			return ack;
		}
	}
}
