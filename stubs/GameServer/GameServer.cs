// Stand-in game server: listens on loopback and serves each client connection on its own thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;

namespace StandInServer
{
	public class GameServer
	{
		// Shared by all connections; lock it while reading or changing it.
		public GameServerState State { get; private set; }

		private TcpListener m_Listener;
		private RSA m_Rsa;
		private List<GameServerConnection> m_listConnection = new List<GameServerConnection>();

		// State comes from seed.json beside the assembly.
		public GameServer()
		{
			State = GameServerState.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
		}

		// Listens on 127.0.0.1:port (0 picks a free port) and returns the bound port.
		public int Start(int nPort = 0)
		{
			m_Rsa = RSA.Create(2048);
			m_Listener = new TcpListener(IPAddress.Loopback, nPort);
			m_Listener.Start();

			Thread thread = new Thread(AcceptLoop);
			thread.IsBackground = true;
			thread.Start();

			return ((IPEndPoint)m_Listener.LocalEndpoint).Port;
		}

		public void Stop()
		{
			m_Listener.Stop();
			CloseConnections();
		}

		// The maintenance page on with that message, or off with null. While it is on, every connection
		// is closed at once, the open ones too.
		public void Maintenance(string strMessage)
		{
			lock (State)
				State.Web.Maintenance = strMessage == null ? null : new Dictionary<string, object> { { "flag", 1 }, { "message", strMessage } };
			if (strMessage != null)
				CloseConnections();
		}

		private void CloseConnections()
		{
			lock (m_listConnection)
			{
				foreach (GameServerConnection connection in m_listConnection)
					connection.Close();
				m_listConnection.Clear();
			}
		}

		private void AcceptLoop()
		{
			try
			{
				while (true)
				{
					TcpClient client = m_Listener.AcceptTcpClient();
					// Read without the lock, which a caller may hold for long.
					if (State.Web.Maintenance != null)
					{
						client.Close();
						continue;
					}
					GameServerConnection connection = new GameServerConnection(client, m_Rsa, State);
					lock (m_listConnection)
						m_listConnection.Add(connection);
					connection.Start();
				}
			}
			catch (SocketException)
			{
				// Stopped.
			}
		}
	}
}
