/*
 * Frames outgoing packets and rebuilds incoming ones. Assemble lets the crypto network write the
 * body after a two-byte slot, then writes the frame length into that slot. Disassemble collects a
 * frame that may arrive over several reads, has the crypto network decrypt it, reads a length and
 * a command from the plain bytes, and deserializes the rest as the type mapped to that command.
 * The buffer fields carry a partial frame between calls, so an instance must see one incoming byte
 * stream in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using arca;
using ProtoBuf.Meta;

public class PAPacketAssemble : LMPacketAssemble
{
	/// <summary>
	/// Width of each header field: the length prefix and, after decryption, the command. A
	/// decrypted header is therefore four bytes.
	/// </summary>
	private const ushort HEADER_LENGTH = 2;

    /****************************************************************
    * buffer            : 분리를 위해 임시로 데이터를 보관할 변수.
    * TotalPacketSize   : 총 수신된 데이터.
    * ReceivedPacketSize: 수신된 데이터.
     ****************************************************************/
    public byte[] m_buffer;
	public int m_nTotalPacketSize;
	public int m_nReceivedPacketSize;

	/// <summary>
	/// Maps reply command ids to the types their payloads deserialize into. A command that is not
	/// listed still yields a packet, but with null Data.
	/// </summary>
	private Dictionary<ushort, Type> m_dictCommandType;

	public PAPacketAssemble()
	{
		m_dictCommandType = new Dictionary<ushort, Type>();
		m_dictCommandType.Add(2, typeof(ARCACLIENT_ALIVE_ACK_PACKET));
		m_dictCommandType.Add(4, typeof(ARCACLIENT_NOTICE_ACK_PACKET));
		m_dictCommandType.Add(6, typeof(ARCACLIENT_HUNTING_INFO_ACK_PACKET));
		m_dictCommandType.Add(10, typeof(ARCACLIENT_TAM_INFO_ACK_PACKET));
		m_dictCommandType.Add(18, typeof(ARCACLIENT_LOGIN_ACK_PACKET));
		m_dictCommandType.Add(20, typeof(ARCACLIENT_LOGIN_CHECK_ACK_PACKET));
		m_dictCommandType.Add(22, typeof(ARCACLIENT_LOGIN_REFRESH_ACK_PACKET));
		m_dictCommandType.Add(24, typeof(ARCACLIENT_CHARACTER_LIST_ACK_PACKET));
		m_dictCommandType.Add(26, typeof(ARCACLIENT_GAME_CONFIG_ACK_PACKET));
		m_dictCommandType.Add(28, typeof(ARCACLIENT_LOGOUT_ACK_PACKET));
		m_dictCommandType.Add(30, typeof(ARCACLIENT_REGISTER_DEVICE_ACK_PACKET));
		m_dictCommandType.Add(32, typeof(ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET));
		m_dictCommandType.Add(110, typeof(ARCACLIENT_ITEM_USE_TO_TARGET_ACK_PACKET));
		m_dictCommandType.Add(112, typeof(ARCACLIENT_ACCOUNT_INVENTORY_ACK_PACKET));
		m_dictCommandType.Add(114, typeof(ARCACLIENT_ITEM_LOCK_ACK_PACKET));
		m_dictCommandType.Add(116, typeof(ARCACLIENT_ITEM_FAVORITE_ACK_PACKET));
		m_dictCommandType.Add(204, typeof(ARCACLIENT_BOSS_COMBAT_START_ACK_PACKET));
		m_dictCommandType.Add(206, typeof(ARCACLIENT_BOSS_COMBAT_FINISH_ACK_PACKET));
		m_dictCommandType.Add(302, typeof(ARCACLIENT_SHOP_GOODS_LIST_ACK_PACKET));
		m_dictCommandType.Add(304, typeof(ARCACLIENT_SHOP_BUYING_ITEM_ACK_PACKET));
		m_dictCommandType.Add(306, typeof(ARCACLIENT_SHOP_SELLING_ITEM_ACK_PACKET));
		m_dictCommandType.Add(308, typeof(ARCACLIENT_SHOP_REPAIRING_ITEM_ACK_PACKET));
		m_dictCommandType.Add(402, typeof(ARCACLIENT_ACCOUNT_SKILL_LIST_ACK_PACKET));
		m_dictCommandType.Add(408, typeof(ARCACLIENT_LEARN_SKILL_ACK_PACKET));
		m_dictCommandType.Add(412, typeof(ARCACLIENT_RESET_SKILL_ACK_PACKET));
		m_dictCommandType.Add(502, typeof(ARCACLIENT_BOSS_STAGE_LIST_ACK_PACKET));
		m_dictCommandType.Add(504, typeof(ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET));
		m_dictCommandType.Add(506, typeof(ARCACLIENT_FINISH_BOSS_STAGE_ACK_PACKET));
		m_dictCommandType.Add(508, typeof(ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET));
		m_dictCommandType.Add(510, typeof(ARCACLIENT_GHOST_FINISH_BOSS_STAGE_ACK_PACKET));
		m_dictCommandType.Add(602, typeof(ARCACLIENT_QUEST_LIST_ACK_PACKET));
		m_dictCommandType.Add(604, typeof(ARCACLIENT_FINISH_QUEST_ACK_PACKET));
		m_dictCommandType.Add(702, typeof(ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET));
		m_dictCommandType.Add(802, typeof(ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET));
		m_dictCommandType.Add(804, typeof(ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET));
		m_dictCommandType.Add(902, typeof(ARCACLIENT_USER_SETTING_ACK_PACKET));
		m_dictCommandType.Add(904, typeof(ARCACLIENT_SAVE_USER_SETTING_ACK_PACKET));
		m_dictCommandType.Add(310, typeof(ARCACLIENT_SHOP_ENCHANT_ITEM_ACK_PACKET));
		m_dictCommandType.Add(1002, typeof(ARCACLIENT_RSA_PUBLIC_KEY_ACK_PACKET));
		m_dictCommandType.Add(1004, typeof(ARCACLIENT_SYN_AES_ACK_PACKET));
		m_dictCommandType.Add(1102, typeof(ARCACLIENT_ACHIEVEMENT_LIST_ACK_PACKET));
		m_dictCommandType.Add(1104, typeof(ARCACLIENT_ACHIEVEMENT_COMPLETE_ACK_PACKET));
		m_dictCommandType.Add(1201, typeof(ARCACLIENT_EVENT_LIST_REQ_PACKET));
		m_dictCommandType.Add(1202, typeof(ARCACLIENT_EVENT_LIST_ACK_PACKET));
		m_dictCommandType.Add(35, typeof(ARCACLIENT_APP_SIGNATURE_ACK_PACKET));
		m_dictCommandType.Add(37, typeof(ARCACLIENT_AUTHN_TOKEN_ACK_PACKET));
		m_dictCommandType.Add(39, typeof(ARCACLIENT_AUTH_ERROR_NOTI_PACKET));
	}

    /*********************************************************************
    * LMPACKET(패킷 조립 구조체)
    *    command                  - 커맨드 (ID)
    *    Data                     - 조립 데이터
    ***********************************************************************/ 
	public override void Assemble(Stream _stream, LMPacket _pack)
	{
        //기존 패킷 헤더 부분을 건너뜀
        _stream.Position = HEADER_LENGTH;

		PANetwork.Instance.GetCryptoNetwork().Assemble(_stream, _pack);

		// The position after writing includes the two header bytes, so the prefix holds the whole
		// frame length. For example, a 98-byte body gives 100.
		ushort frameLength = (ushort)_stream.Position;
		_stream.Position = 0L;
		// Written in the machine's byte order, which matches the BitConverter.ToUInt16 read in
		// Disassemble.
		byte[] bytes = BitConverter.GetBytes(frameLength);
		_stream.Write(bytes, 0, bytes.Length);
    }

  /*****************************************************************
  * 플로우 차트 (D->A방향)
  *     decrypt(복호화) -> retPacket(조립) 
  ****************************************************************/
  public override LMPacket Disassemble(byte[] _buffer, int nRead)
	{
		ushort nMessageLength = 0;
		
        // A non-null m_buffer means an earlier read started a frame that is not complete yet.
        if (m_buffer != null)
		{
			Debug.Log("continue to receive packets... m_nTotalPacketSize = " + m_nTotalPacketSize + "   nRead = " + nRead);

			// A negative count, a count larger than the read buffer, or data that would overflow
			// m_buffer drops the partial frame entirely rather than copying out of range.
			if (nRead < 0 || nRead > _buffer.Length || m_nReceivedPacketSize + nRead > m_buffer.Length)
			{
				Debug.LogError("m_nTotalPacketSize < m_nReceivedPacketSize... Ignoere packet.");
				m_buffer = null;
				m_nTotalPacketSize = 0;
				m_nReceivedPacketSize = 0;
				return null;
			}

			for (int nIndex = 0; nIndex < nRead; ++nIndex)
			{
				m_buffer[m_nReceivedPacketSize + nIndex] = _buffer[nIndex];
			}
			m_nReceivedPacketSize += nRead;

			// Still short, so keep waiting. For example, with 300 declared and 100 read first, a
			// read of 120 gives 220 and returns null, and a further 80 reaches 300.
			if (m_nTotalPacketSize > m_nReceivedPacketSize)
			{
				Debug.Log("did not receive all packets..  m_nTotalPacketSize = " + m_nTotalPacketSize + "    m_nReceivedPacketSize = " + m_nReceivedPacketSize);
				return null;
			}
			else if(m_nTotalPacketSize < m_nReceivedPacketSize)
			{
				// A read that runs past the declared length, such as one that also carries the
				// start of the next frame, discards everything collected.
				Debug.LogError("m_nTotalPacketSize < m_nReceivedPacketSize... Ignoere packet.");
				m_buffer = null;
				m_nTotalPacketSize = 0;
				m_nReceivedPacketSize = 0;
				return null;
			}
			else
			{
				Debug.Log("Received all packets.. m_nTotalPacketSize = " + m_nTotalPacketSize);
				nMessageLength = (ushort)m_nTotalPacketSize;

				// The collected bytes replace the read buffer and the state is reset before
				// decryption, so the next call starts a new frame.
				_buffer = m_buffer;
				m_buffer = null;
				m_nTotalPacketSize = 0;
				m_nReceivedPacketSize = 0;
			}
		}
		else
		{
			// With no frame in progress, the read is taken to start a frame, and its first two
			// bytes give that whole frame's length.
			nMessageLength = BitConverter.ToUInt16(_buffer, 0); // 메시지 길이를 bit 변환 (buffer에서 인덱스 0)

			// If the length exceeds what was read, buffering starts. Otherwise only the first
			// nMessageLength bytes are used, and extra bytes in this read are not parsed.
			if (nMessageLength > nRead)
			{
				// At least 8192 bytes are allocated even for shorter frames, and the copy is
				// clamped to what the read buffer holds.
				m_buffer = new byte[Math.Max(8192, (int)nMessageLength)];
				Array.Copy(_buffer, 0, m_buffer, 0, Math.Min(Math.Max(nRead, 0), _buffer.Length));
				m_nTotalPacketSize = nMessageLength;
				m_nReceivedPacketSize = nRead;
				Debug.Log("did not receive all packets..  m_nTotalPacketSize = " + m_nTotalPacketSize + "    m_nReceivedPacketSize = " + m_nReceivedPacketSize);
				return null;
			}
		}

        LMPacket retPacket = new LMPacket();
        // Decryption is given the frame length and returns plain bytes that begin with their own
        // length and command.
        _buffer = PANetwork.Instance.GetCryptoNetwork().Decrypt(_buffer, nMessageLength);
        if (_buffer == null || _buffer.Length < HEADER_LENGTH * 2)
        {
            Debug.LogError("Invalid packet header... Ignore packet.");
            return null;
        }
        // The plain length is read again and must cover the four header bytes and fit within the
        // decrypted buffer, because it bounds the payload copy below.
        nMessageLength = BitConverter.ToUInt16(_buffer, 0);
        if (nMessageLength < HEADER_LENGTH * 2 || nMessageLength > _buffer.Length)
        {
            Debug.LogError("Invalid packet length " + nMessageLength + "... Ignore packet.");
            return null;
        }
        retPacket.Command = BitConverter.ToUInt16(_buffer, HEADER_LENGTH);
		Debug.Log("nMessageLength : " + nMessageLength);
		Debug.Log("retPacket.Command : " + retPacket.Command);

		if ((PAProtocols)retPacket.Command == PAProtocols.ARCACLIENT_SYN_AES_ACK)
		{
			Debug.Log("1004 raw length = " + (nMessageLength - HEADER_LENGTH*2));
		}

		if (m_dictCommandType.ContainsKey(retPacket.Command))
		{
			Debug.Log("2323 : " + retPacket.Command);
			MemoryStream memoryStream = new MemoryStream();
			// The payload runs from byte 4 up to the plain length. For example, length 10 with
			// command 302 gives 6 bytes, read as a shop goods list acknowledgement.
			memoryStream.Write(_buffer, HEADER_LENGTH * 2, nMessageLength - HEADER_LENGTH * 2);

            // memoryStream 초기화(memoryStream 조립 부분)
			memoryStream.Position = 0L;
			PASerializer pASerializer = new PASerializer();
			// The payload becomes an instance of the type registered for the command, and that
			// instance is stored as retPacket.Data for the network handlers.
			retPacket.Data = pASerializer.Deserialize(memoryStream, null, m_dictCommandType[retPacket.Command]);
			memoryStream.Close();
			Debug.Log("333");
		}
		else
		{
			// Unknown commands are logged but still returned with null Data, so callers still
			// receive the command id.
			Debug.LogError("m_dictCommandType does not contain " + retPacket.Command + " command");
			retPacket.Data = null;
		}
		return retPacket;
	}
}
