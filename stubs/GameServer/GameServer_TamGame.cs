// Stand-in game server: the Tam mini-game. A play spends the character's mana, mana_cost_per_tam_game
// for each ball, and draws each ball's hunting points from the prize table of seed.json "tam_game_prizes".
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using arca;

namespace StandInServer
{
	// A prize: the hunting points one ball brings, and its weight among the prizes.
	public class TamGamePrize
	{
		public ulong HuntingPoint { get; set; }
		public int Weight { get; set; }
	}

	public partial class GameServerState
	{
		public List<TamGamePrize> TamGamePrizes { get; set; } = new List<TamGamePrize>();

		public ulong DrawTamGamePrize()
		{
			int nTotal = 0;
			foreach (TamGamePrize prize in TamGamePrizes)
				nTotal += prize.Weight;
			int nDraw = RandomNumberGenerator.GetInt32(nTotal);
			foreach (TamGamePrize prize in TamGamePrizes)
			{
				if (nDraw < prize.Weight)
					return prize.HuntingPoint;
				nDraw -= prize.Weight;
			}
			return 0;
		}
	}

	public partial class GameServerConnection
	{
		// The answer has only the code OK: a play that the mana does not pay for (or of no balls, or by a
		// character not of this account) spends nothing and draws no balls.
		private ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET PlayTamGame(Stream body)
		{
			ARCACLIENT_PLAY_TAM_GAME_REQ_PACKET req = Read<ARCACLIENT_PLAY_TAM_GAME_REQ_PACKET>(body);
			ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET ack = new ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET();
			ack.result = ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET.eResultCode.OK;

			ARCACLIENT_HUNTING_INFO_ACK_PACKET hunting = HuntingInfoAck();
			HuntingInfo info = m_Account.HuntingInfo.Find(h => h.arca_character_id == req.arca_character_id);
			ulong ulCost = req.ball_count * m_State.GameConfig.mana_cost_per_tam_game;
			if (info != null && req.ball_count > 0 && info.mana_point >= ulCost)
			{
				info.mana_point -= (uint)ulCost;
				for (uint i = 0; i < req.ball_count; i++)
				{
					HuntingPoint ball = new HuntingPoint();
					ball.hunting_point = m_State.DrawTamGamePrize();
					info.hunting_point += ball.hunting_point;
					ack.hunting_point.Add(ball);
				}
			}
			ack.server_time = hunting.server_time;
			ack.hunting_info_list.AddRange(hunting.hunting_info_list);
			ack.tam = m_Account.Tam;
			return ack;
		}
	}
}
