// Stand-in game server: the life of a logged-in connection — keep-alive answers, one connection per
// account (a newer login tells the older connection with AUTH_ERROR_NOTI) and kicks by the operator.
using System;
using System.Collections.Generic;
using System.IO;
using arca;

namespace StandInServer
{
	public partial class GameServerState
	{
		// user_id -> the connection that logged in with it last.
		private Dictionary<string, GameServerConnection> m_dictLoggedOn = new Dictionary<string, GameServerConnection>();

		// Tells the account's connection that it is kicked (the client quits); false when nobody is logged on with it.
		public bool Kick(string strUserId)
		{
			lock (this)
			{
				GameServerConnection connection;
				if (!m_dictLoggedOn.TryGetValue(strUserId, out connection))
					return false;
				m_dictLoggedOn.Remove(strUserId);
				connection.PushAuthError(ARCACLIENT_AUTH_ERROR_NOTI_PACKET.eResult.RP_ERROR_PLAYER_KICKED);
				return true;
			}
		}

		// The state is locked by the caller.
		public void LoggedOn(string strUserId, GameServerConnection connection)
		{
			GameServerConnection previous;
			if (m_dictLoggedOn.TryGetValue(strUserId, out previous) && previous != connection)
				previous.PushAuthError(ARCACLIENT_AUTH_ERROR_NOTI_PACKET.eResult.RP_ERROR_DUPLICATED_LOGON);
			m_dictLoggedOn[strUserId] = connection;
		}
	}

	public partial class GameServerConnection
	{
		// The client reads nothing from it.
		private ARCACLIENT_ALIVE_ACK_PACKET Alive()
		{
			return new ARCACLIENT_ALIVE_ACK_PACKET();
		}

		// Called (state locked) after a login on this connection has succeeded.
		private void LoggedOn()
		{
			m_State.LoggedOn(m_Account.AccountInfo.user_id, this);
		}

		// Sent from another connection's thread, with the state locked.
		internal void PushAuthError(ARCACLIENT_AUTH_ERROR_NOTI_PACKET.eResult result)
		{
			ARCACLIENT_AUTH_ERROR_NOTI_PACKET noti = new ARCACLIENT_AUTH_ERROR_NOTI_PACKET();
			noti.result = result;
			try
			{
				SendFrame(Encrypt(LMPacket.Factory(PAProtocols.ARCACLIENT_AUTH_ERROR_NOTI, noti)));
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException)
			{
				// That client has gone already.
			}
		}
	}
}
