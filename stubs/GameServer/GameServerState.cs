// Stand-in game server: its state in memory, seeded from seed.json, and the answers computed from it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using arca;

namespace StandInServer
{
	// seed.json holds these properties in snake_case; message-shaped parts use the arca classes.
	public partial class GameServerState
	{
		// Notices per NOTICE_ACK; the last chunk carries packet_end.
		private const int NOTICES_PER_PACKET = 5;

		public ARCACLIENT_GAME_CONFIG_ACK_PACKET GameConfig { get; set; }
		public List<Notice> Notices { get; set; }

		public static GameServerState Load(string strPath)
		{
			JsonSerializerOptions options = new JsonSerializerOptions();
			options.ReadCommentHandling = JsonCommentHandling.Skip;
			options.PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower;
			options.PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate;
			options.Converters.Add(new JsonStringEnumConverter());
			return JsonSerializer.Deserialize<GameServerState>(File.ReadAllText(strPath), options);
		}

		public List<ARCACLIENT_NOTICE_ACK_PACKET> NoticeAcks()
		{
			List<ARCACLIENT_NOTICE_ACK_PACKET> listAck = new List<ARCACLIENT_NOTICE_ACK_PACKET>();
			int nSent = 0;
			do
			{
				ARCACLIENT_NOTICE_ACK_PACKET ack = new ARCACLIENT_NOTICE_ACK_PACKET();
				int nCount = Math.Min(NOTICES_PER_PACKET, Notices.Count - nSent);
				ack.notice_list.AddRange(Notices.GetRange(nSent, nCount));
				nSent += nCount;
				ack.packet_end = nSent == Notices.Count;
				listAck.Add(ack);
			}
			while (nSent < Notices.Count);
			return listAck;
		}
	}
}
