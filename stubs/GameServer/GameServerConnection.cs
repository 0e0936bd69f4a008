// Stand-in game server: one client connection. It reads the client's frames, answers the RSA
// public-key request, takes the AES key, then decrypts each request, answers it by command from the
// state and sends the answers encrypted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using arca;

namespace StandInServer
{
	public partial class GameServerConnection
	{
		// The client takes only one frame per socket read, so frames to it are spaced out.
		private const int FRAME_GAP_MS = 20;

		private TcpClient m_Client;
		private NetworkStream m_Stream;
		private RSA m_Rsa;
		private GameServerState m_State;
		private PASerializer m_Serializer = new PASerializer();

		private bool m_bRsaKeySent = false;
		// Created once per connection; one TransformFinalBlock per frame, as the client does.
		private ICryptoTransform m_AesEncryptor = null;
		private ICryptoTransform m_AesDecryptor = null;
		private long m_lLastSendTick = 0;

		public GameServerConnection(TcpClient client, RSA rsa, GameServerState state)
		{
			m_Client = client;
			m_Client.NoDelay = true;
			m_Stream = client.GetStream();
			m_Rsa = rsa;
			m_State = state;
		}

		public void Start()
		{
			Thread thread = new Thread(Run);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Close()
		{
			m_Client.Close();
		}

		private void Run()
		{
			try
			{
				while (true)
				{
					byte[] frame = ReadFrame();
					if (m_AesDecryptor != null)
						Request(frame);
					else if (m_bRsaKeySent == false)
						RsaPublicKey(frame);
					else
						SynAes(frame);
				}
			}
			catch (Exception e)
			{
				// IOException and ObjectDisposedException: closed by the client or by Stop.
				if (!(e is IOException || e is ObjectDisposedException))
					Console.Error.WriteLine("GameServer: " + e);
			}
			Close();
		}

		// u16 length (counting itself) | body
		private byte[] ReadFrame()
		{
			byte[] header = new byte[2];
			m_Stream.ReadExactly(header, 0, 2);
			int nLength = BitConverter.ToUInt16(header, 0);
			if (nLength < 2)
				throw new IOException("bad frame length " + nLength);

			byte[] frame = new byte[nLength];
			header.CopyTo(frame, 0);
			m_Stream.ReadExactly(frame, 2, nLength - 2);
			return frame;
		}

		// In clear: u16 length | u16 command 1001 | message
		private void RsaPublicKey(byte[] frame)
		{
			if (BitConverter.ToUInt16(frame, 2) != (ushort)PAProtocols.ARCACLIENT_RSA_PUBLIC_KEY_REQ)
				throw new IOException("expected RSA_PUBLIC_KEY_REQ");

			RSAParameters parameters = m_Rsa.ExportParameters(false);
			ARCACLIENT_RSA_PUBLIC_KEY_ACK_PACKET ack = new ARCACLIENT_RSA_PUBLIC_KEY_ACK_PACKET();
			ack.rsa_modules = parameters.Modulus;
			ack.rsa_exponent = parameters.Exponent;
			SendPlain(PAProtocols.ARCACLIENT_RSA_PUBLIC_KEY_ACK, ack);
			m_bRsaKeySent = true;
		}

		// u16 length | RSA-OAEP-SHA1( u16 command 1003 | message ); the answer goes in clear.
		private void SynAes(byte[] frame)
		{
			byte[] plain = m_Rsa.Decrypt(frame.AsSpan(2).ToArray(), RSAEncryptionPadding.OaepSHA1);
			if (BitConverter.ToUInt16(plain, 0) != (ushort)PAProtocols.ARCACLIENT_SYN_AES_REQ)
				throw new IOException("expected SYN_AES_REQ");

			ARCACLIENT_SYN_AES_REQ_PACKET req = Read<ARCACLIENT_SYN_AES_REQ_PACKET>(new MemoryStream(plain, 2, plain.Length - 2));
			Aes aes = Aes.Create();
			aes.Padding = PaddingMode.None;
			aes.Key = req.aes_key;
			aes.IV = req.iv;

			ARCACLIENT_SYN_AES_ACK_PACKET ack = new ARCACLIENT_SYN_AES_ACK_PACKET();
			ack.result = ARCACLIENT_SYN_AES_ACK_PACKET.eResultCode.OK;
			SendPlain(PAProtocols.ARCACLIENT_SYN_AES_ACK, ack);

			m_AesEncryptor = aes.CreateEncryptor();
			m_AesDecryptor = aes.CreateDecryptor();
		}

		// u16 length | AES( u16 inner length | u16 command | message | zero padding to 16 )
		private void Request(byte[] frame)
		{
			byte[] plain = m_AesDecryptor.TransformFinalBlock(frame, 2, frame.Length - 2);
			int nInnerLength = BitConverter.ToUInt16(plain, 0);
			ushort command = BitConverter.ToUInt16(plain, 2);
			MemoryStream body = new MemoryStream(plain, 4, nInnerLength - 4);

			// Answers are encoded under the lock, as they may share objects with the state.
			List<byte[]> listFrameBody = new List<byte[]>();
			lock (m_State)
			{
				foreach (LMPacket answer in Answer(command, body))
					listFrameBody.Add(Encrypt(answer));
			}

			foreach (byte[] frameBody in listFrameBody)
				SendFrame(frameBody);
		}

		// The answers to one request, computed from it and the state (locked by the caller).
		private List<LMPacket> Answer(ushort command, Stream body)
		{
			List<LMPacket> listAnswer = new List<LMPacket>();
			switch ((PAProtocols)command)
			{
				case PAProtocols.ARCACLIENT_GAME_CONFIG_REQ:
					listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_GAME_CONFIG_ACK, m_State.GameConfig));
					break;

				case PAProtocols.ARCACLIENT_NOTICE_REQ:
					foreach (ARCACLIENT_NOTICE_ACK_PACKET ack in m_State.NoticeAcks())
						listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_NOTICE_ACK, ack));
					break;

				case PAProtocols.ARCACLIENT_LEARN_SKILL_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_LEARN_SKILL_ACK, LearnSkill(body))); break;
				case PAProtocols.ARCACLIENT_ITEM_LOCK_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_ITEM_LOCK_ACK, ItemLock(body))); break;
				case PAProtocols.ARCACLIENT_SHOP_ENCHANT_ITEM_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_SHOP_ENCHANT_ITEM_ACK, Enchant(body))); break;
				case PAProtocols.ARCACLIENT_SHOP_SELLING_ITEM_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_SHOP_SELLING_ITEM_ACK, SellItem(body))); break;

				case PAProtocols.ARCACLIENT_LOGIN_REQ:
					listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_LOGIN_ACK, Login(Read<ARCACLIENT_LOGIN_REQ_PACKET>(body)))); break;
				case PAProtocols.ARCACLIENT_GUEST_LOGIN_REQ:
					listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_LOGIN_ACK, GuestLogin(Read<ARCACLIENT_GUEST_LOGIN_REQ_PACKET>(body)))); break;
				case PAProtocols.ARCACLIENT_LOGIN_CHECK_REQ:
					listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_LOGIN_CHECK_ACK, LoginCheck(Read<ARCACLIENT_LOGIN_CHECK_REQ_PACKET>(body)))); break;
				case PAProtocols.ARCACLIENT_LOGIN_REFRESH_REQ:
					listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_LOGIN_REFRESH_ACK, LoginRefresh(Read<ARCACLIENT_LOGIN_REFRESH_REQ_PACKET>(body)))); break;
				case PAProtocols.ARCACLIENT_LOGOUT_REQ:
					listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_LOGOUT_ACK, Logout(Read<ARCACLIENT_LOGOUT_REQ_PACKET>(body)))); break;
				case PAProtocols.ARCACLIENT_REGISTER_DEVICE_REQ:
					listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_REGISTER_DEVICE_ACK, RegisterDevice(Read<ARCACLIENT_REGISTER_DEVICE_REQ_PACKET>(body)))); break;
				case PAProtocols.ARCACLIENT_UNREGISTER_DEVICE_REQ:
					listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_UNREGISTER_DEVICE_ACK, UnregisterDevice(Read<ARCACLIENT_UNREGISTER_DEVICE_REQ_PACKET>(body)))); break;
				case PAProtocols.ARCACLIENT_CHARACTER_LIST_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_CHARACTER_LIST_ACK, CharacterListAck())); break;
				case PAProtocols.ARCACLIENT_HUNTING_INFO_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_HUNTING_INFO_ACK, HuntingInfoAck())); break;
				case PAProtocols.ARCACLIENT_TAM_INFO_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_TAM_INFO_ACK, TamInfoAck())); break;
				case PAProtocols.ARCACLIENT_ACCOUNT_INVENTORY_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_ACCOUNT_INVENTORY_ACK, AccountInventoryAck(Read<ARCACLIENT_ACCOUNT_INVENTORY_REQ_PACKET>(body)))); break;
				case PAProtocols.ARCACLIENT_ACCOUNT_SKILL_LIST_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_ACCOUNT_SKILL_LIST_ACK, AccountSkillListAck())); break;
				case PAProtocols.ARCACLIENT_USER_SETTING_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_USER_SETTING_ACK, UserSettingAck())); break;
				case PAProtocols.ARCACLIENT_SAVE_USER_SETTING_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_SAVE_USER_SETTING_ACK, SaveUserSettingAck(Read<ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET>(body)))); break;
				case PAProtocols.ARCACLIENT_QUEST_LIST_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_QUEST_LIST_ACK, QuestListAck())); break;
				case PAProtocols.ARCACLIENT_ACHIEVEMENT_LIST_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_ACHIEVEMENT_LIST_ACK, AchievementListAck())); break;
				case PAProtocols.ARCACLIENT_EVENT_LIST_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_EVENT_LIST_ACK, EventListAck())); break;
				case PAProtocols.ARCACLIENT_FINISH_QUEST_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_FINISH_QUEST_ACK, FinishQuest(body))); break;
				case PAProtocols.ARCACLIENT_BOSS_STAGE_LIST_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_BOSS_STAGE_LIST_ACK, BossStageList())); break;
				case PAProtocols.ARCACLIENT_ENTER_BOSS_STAGE_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_ENTER_BOSS_STAGE_ACK, EnterBossStage(body))); break;
				case PAProtocols.ARCACLIENT_GHOST_ENTER_BOSS_STAGE_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK, GhostEnterBossStage(body))); break;
				case PAProtocols.ARCACLIENT_FINISH_BOSS_STAGE_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_FINISH_BOSS_STAGE_ACK, FinishBossStage(body))); break;
				case PAProtocols.ARCACLIENT_GHOST_FINISH_BOSS_STAGE_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_GHOST_FINISH_BOSS_STAGE_ACK, GhostFinishBossStage(body))); break;
				case PAProtocols.ARCACLIENT_PLAY_TAM_GAME_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_PLAY_TAM_GAME_ACK, PlayTamGame(body))); break;

				case PAProtocols.ARCACLIENT_RAFFLE_TICKET_BOOK_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_RAFFLE_TICKET_BOOK_ACK, RaffleTicketBook())); break;
				case PAProtocols.ARCACLIENT_RAFFLE_TICKET_REWARD_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_RAFFLE_TICKET_REWARD_ACK, RaffleTicketReward(body))); break;
				case PAProtocols.ARCACLIENT_SHOP_GOODS_LIST_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_SHOP_GOODS_LIST_ACK, ShopGoodsList())); break;
				case PAProtocols.ARCACLIENT_SHOP_BUYING_ITEM_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_SHOP_BUYING_ITEM_ACK, BuyItem(body))); break;
				case PAProtocols.ARCACLIENT_SHOP_REPAIRING_ITEM_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_SHOP_REPAIRING_ITEM_ACK, RepairItem(body))); break;
				case PAProtocols.ARCACLIENT_ITEM_USE_TO_TARGET_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_ITEM_USE_TO_TARGET_ACK, ItemUse(body))); break;
				case PAProtocols.ARCACLIENT_ACHIEVEMENT_COMPLETE_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_ACHIEVEMENT_COMPLETE_ACK, AchievementComplete(body))); break;
				case PAProtocols.ARCACLIENT_LOGIN_TOKEN_REQ:
					listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_LOGIN_ACK, TokenLogin(Read<ARCACLIENT_LOGIN_TOKEN_REQ_PACKET>(body)))); break;
				case PAProtocols.ARCACLIENT_APP_SIGNATURE_REQ:
					listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_APP_SIGNATURE_ACK, AppSignature(Read<ARCACLIENT_APP_SIGNATURE_REQ_PACKET>(body)))); break;
				case PAProtocols.ARCACLIENT_AUTHN_TOKEN_REQ:
					if (LoggedIn(command)) listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_AUTHN_TOKEN_ACK, AuthnToken(Read<ARCACLIENT_AUTHN_TOKEN_REQ_PACKET>(body)))); break;

				case PAProtocols.ARCACLIENT_ALIVE_REQ:
					listAnswer.Add(LMPacket.Factory(PAProtocols.ARCACLIENT_ALIVE_ACK, Alive())); break;

				default:
					Console.Error.WriteLine("GameServer: no answer for command " + command);
					break;
			}
			return listAnswer;
		}

		private T Read<T>(Stream body)
		{
			return (T)m_Serializer.Deserialize(body, null, typeof(T));
		}

		private void SendPlain(PAProtocols command, object message)
		{
			MemoryStream stream = new MemoryStream();
			stream.Write(BitConverter.GetBytes((ushort)command), 0, 2);
			m_Serializer.Serialize(stream, message);
			SendFrame(stream.ToArray());
		}

		private byte[] Encrypt(LMPacket packet)
		{
			MemoryStream stream = new MemoryStream();
			stream.Position = 2;
			stream.Write(BitConverter.GetBytes(packet.Command), 0, 2);
			m_Serializer.Serialize(stream, packet.Data);
			ushort innerLength = (ushort)stream.Position;
			stream.Position = 0;
			stream.Write(BitConverter.GetBytes(innerLength), 0, 2);

			byte[] plain = new byte[(innerLength + 15) / 16 * 16];
			stream.ToArray().CopyTo(plain, 0);
			return m_AesEncryptor.TransformFinalBlock(plain, 0, plain.Length);
		}

		private void SendFrame(byte[] body)
		{
			long lWait = m_lLastSendTick + FRAME_GAP_MS - Environment.TickCount64;
			if (lWait > 0)
				Thread.Sleep((int)lWait);

			byte[] frame = new byte[2 + body.Length];
			BitConverter.GetBytes((ushort)frame.Length).CopyTo(frame, 0);
			body.CopyTo(frame, 2);
			m_Stream.Write(frame, 0, frame.Length);
			m_lLastSendTick = Environment.TickCount64;
		}
	}
}
