using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// The TCP connection to the game server. Connecting and reading run on a thread of the socket;
/// what that thread reports is handed on in Update, on the main thread: connection events go to
/// the receiver, and each frame read goes through its assemble into the queue that PopPacket empties.
/// </summary>
public class LMNetworkManager : MonoBehaviour
{
	public delegate void ConnectionChangedDelegate(bool bIsConnected);

	private static LMNetworkManager m_instance = null;
	public static LMNetworkManager instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject obj = new GameObject("LMNetworkManager");
				m_instance = obj.AddComponent<LMNetworkManager>();
				DontDestroyOnLoad(m_instance);
			}

			return m_instance;
		}
	}

	/// <summary>
	/// Environment setting "host:port": when given, every connection goes there instead of the
	/// address the caller names.
	/// </summary>
	public const string SERVER_ADDR_SETTING = "GAME_SERVER_ADDR";

	// Fired when isConnected changes.
	public ConnectionChangedDelegate m_ConnectionChangedDelegate = null;

	public bool isConnected { get; private set; }
	public DateTime LastPacketSentTime { get; private set; }

	private enum eSocketEvent
	{
		Connected,
		ConnectFailed,
		Received,
		Closed,
	}

	private class SocketEvent
	{
		public Socket m_Socket;
		public eSocketEvent m_Event;
		public byte[] m_Buffer;
		public int m_nRead;
	}

	private LMNetworkReceiver m_Receiver = null;
	private Socket m_Socket = null;

	// Filled by the socket threads (locked), emptied by Update.
	private Queue<SocketEvent> m_queueSocketEvent = new Queue<SocketEvent>();
	// Main thread only.
	private Queue<LMPacket> m_queuePacket = new Queue<LMPacket>();

	public void SetNetworkReceiver(LMNetworkReceiver receiver)
	{
		m_Receiver = receiver;
	}

	public void Connect(string strIP, int nPort)
	{
		Disconnect();
		m_queuePacket.Clear();

		string strSetting = Environment.GetEnvironmentVariable(SERVER_ADDR_SETTING);
		if (string.IsNullOrEmpty(strSetting) == false)
		{
			int nColon = strSetting.LastIndexOf(':');
			strIP = strSetting.Substring(0, nColon);
			nPort = int.Parse(strSetting.Substring(nColon + 1));
		}

		Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		socket.NoDelay = true;
		m_Socket = socket;

		Thread thread = new Thread(() => SocketThread(socket, strIP, nPort));
		thread.IsBackground = true;
		thread.Start();
	}

	public void Disconnect()
	{
		if (m_Socket != null)
		{
			m_Socket.Close();
			m_Socket = null;
		}

		SetConnected(false);
	}

	public void DisconnectAndNotify(int nReason)
	{
		Disconnect();
		m_Receiver.OnDisconnected();
	}

	// The socket thread reports a closed connection itself; this also catches a socket whose last
	// send or receive failed.
	public void CheckConnection()
	{
		if (isConnected && m_Socket.Connected == false)
		{
			DisconnectAndNotify(0);
		}
	}

	public void SendPacket(LMPacket packet)
	{
		if (isConnected == false)
		{
			m_Receiver.OnWasNotConnected();
			return;
		}

		// Assemble leaves the position inside the frame, so the whole stream is the frame.
		MemoryStream stream = new MemoryStream();
		m_Receiver.GetAssemble().Assemble(stream, packet);

		try
		{
			m_Socket.Send(stream.ToArray());
		}
		catch (SocketException)
		{
			DisconnectAndNotify(0);
			return;
		}

		LastPacketSentTime = DateTime.UtcNow;
	}

	public bool PacketExists()
	{
		return m_queuePacket.Count > 0;
	}

	public LMPacket PopPacket()
	{
		if (m_queuePacket.Count == 0)
			return null;

		return m_queuePacket.Dequeue();
	}

	void Update()
	{
		while (true)
		{
			SocketEvent socketEvent;
			lock (m_queueSocketEvent)
			{
				if (m_queueSocketEvent.Count == 0)
					break;
				socketEvent = m_queueSocketEvent.Dequeue();
			}

			// Reports of a socket that has been closed or replaced since are dropped.
			if (socketEvent.m_Socket != m_Socket)
				continue;

			switch (socketEvent.m_Event)
			{
				case eSocketEvent.Connected:
					SetConnected(true);
					m_Receiver.OnConnectSuccess();
					break;

				case eSocketEvent.ConnectFailed:
					Disconnect();
					m_Receiver.OnConnectFailed();
					break;

				case eSocketEvent.Received:
					LMPacket packet = m_Receiver.GetAssemble().Disassemble(socketEvent.m_Buffer, socketEvent.m_nRead);
					if (packet != null)
						m_queuePacket.Enqueue(packet);
					break;

				case eSocketEvent.Closed:
					DisconnectAndNotify(0);
					break;
			}
		}
	}

	private void SetConnected(bool bIsConnected)
	{
		if (isConnected == bIsConnected)
			return;

		isConnected = bIsConnected;
		if (m_ConnectionChangedDelegate != null)
			m_ConnectionChangedDelegate(bIsConnected);
	}

	// Socket thread: connects, then reads one whole frame per read until the socket closes.
	private void SocketThread(Socket socket, string strIP, int nPort)
	{
		try
		{
			socket.Connect(strIP, nPort);
		}
		catch (Exception)
		{
			PostEvent(socket, eSocketEvent.ConnectFailed, null, 0);
			return;
		}
		PostEvent(socket, eSocketEvent.Connected, null, 0);

		try
		{
			while (true)
			{
				// A frame starts with its length (2 bytes, counting themselves).
				byte[] header = new byte[2];
				if (ReceiveAll(socket, header, 0, 2) == false)
					break;

				int nLength = BitConverter.ToUInt16(header, 0);
				if (nLength < 2)
					break;

				// The assemble expects a buffer of at least 8192 bytes.
				byte[] buffer = new byte[Math.Max(8192, nLength)];
				header.CopyTo(buffer, 0);
				if (ReceiveAll(socket, buffer, 2, nLength - 2) == false)
					break;

				PostEvent(socket, eSocketEvent.Received, buffer, nLength);
			}
		}
		catch (Exception)
		{
			// Closed here or by the server.
		}
		PostEvent(socket, eSocketEvent.Closed, null, 0);
	}

	private static bool ReceiveAll(Socket socket, byte[] buffer, int nOffset, int nCount)
	{
		while (nCount > 0)
		{
			int nRead = socket.Receive(buffer, nOffset, nCount, SocketFlags.None);
			if (nRead <= 0)
				return false;

			nOffset += nRead;
			nCount -= nRead;
		}
		return true;
	}

	private void PostEvent(Socket socket, eSocketEvent eventType, byte[] buffer, int nRead)
	{
		SocketEvent socketEvent = new SocketEvent();
		socketEvent.m_Socket = socket;
		socketEvent.m_Event = eventType;
		socketEvent.m_Buffer = buffer;
		socketEvent.m_nRead = nRead;

		lock (m_queueSocketEvent)
		{
			m_queueSocketEvent.Enqueue(socketEvent);
		}
	}
}
