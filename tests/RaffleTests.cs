using System.Linq;
using StandInServer;
using Xunit;

// Lucky paper screen jobs: the ticket book, claiming a ticket's prize (the server decides it) and the tip.
// hunter1 holds tickets 1 (round 11, grade 2), 2 (round 11, no prize) and 3 (round 12, not drawn yet);
// a raffle event doubling the prizes is running.
public class RaffleTests
{
	static GameRun OpenLuckyPaper()
	{
		GameRun run = new GameRun();
		HuntingTests.EnterHunting(run, "hunter1", "pass1234");
		run.Do("click Button_Menu_LuckyPaper");
		// The screen fades in once the book and the banner are in.
		Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("Round 12 No.3"), 30f), run.Player.Screen());
		Assert.True(run.RunTo(LMHSceneGame.eGameMode.LuckyPaper), run.Player.Screen());
		return run;
	}

	static GameAccount Hunter1(GameRun run)
	{
		return run.Server.State.Accounts.First(a => a.AccountInfo.user_id == "u1001");
	}

	[Fact]
	public void TicketBookShowsNewestFirstOrNone()
	{
		using (GameRun run = OpenLuckyPaper())
		{
			string strScreen = run.Player.Screen();
			// Earlier rounds are drawn by now; the newest ticket comes first.
			Assert.True(strScreen.IndexOf("Round 12 No.3") < strScreen.IndexOf("Round 11 No.2 drawn"), strScreen);
			Assert.True(strScreen.IndexOf("Round 11 No.2 drawn") < strScreen.IndexOf("Round 11 No.1 drawn"), strScreen);

			run.Do("click Button_Back");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal));
			lock (run.Server.State)
				Hunter1(run).RaffleTickets.Clear();
			run.Do("click Button_Menu_LuckyPaper");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("You have no lucky papers."), 30f), run.Player.Screen());
		}
	}

	[Fact]
	public void DrawingTicketsPaysTheServersPrizeOnce()
	{
		using (GameRun run = OpenLuckyPaper())
		{
			// Ticket 1: grade 2 pays 20 Tam, doubled by the event.
			run.Do("click Cell_2/Button_Draw");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Label_Title] You won"), 10f), run.Player.Screen());
			Assert.Contains("[Label_Tam] 40", run.Player.Screen());
			lock (run.Server.State)
				Assert.Equal(52uL, Hunter1(run).Tam);

			// The same ticket again.
			run.Do("click Cell_2/Button_Draw");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("Prize already received. (3)"), 10f), run.Player.Screen());
			run.Do("click Black_Bg");
			Assert.Contains("Round 11 No.1 received", run.Player.Screen());

			// Ticket 2 won nothing; ticket 3's round is not drawn yet.
			run.Do("click Cell_1/Button_Draw");
			Assert.True(run.RunToMessage("No luck this time."), run.Player.Screen());
			run.Do("click Button_MessageBox_1");
			run.Do("click Cell_0/Button_Draw");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("No prize to receive. (4)"), 10f), run.Player.Screen());
			lock (run.Server.State)
				Assert.Equal(52uL, Hunter1(run).Tam);
		}
	}

	[Fact]
	public void TipShowsTheEventAndItsEndClosesTheScreen()
	{
		using (GameRun run = new GameRun())
		{
			// The raffle event ends 40 s from now (server time is wall time).
			long lEnd = GameServerState.UnixNow() + 40;
			lock (run.Server.State)
			{
				GameEvent raffle = run.Server.State.Events.First(e => e.RaffleTicket != null);
				raffle.Lasts = lEnd - run.Server.State.StartTime - raffle.StartsIn;
			}
			HuntingTests.EnterHunting(run, "hunter1", "pass1234");
			run.Do("click Button_Menu_LuckyPaper");
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("Round 12 No.3"), 30f), run.Player.Screen());
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.LuckyPaper), run.Player.Screen());

			run.Do("click Button_Tip");
			string strScreen = run.Player.Screen();
			Assert.Contains("Lucky paper event: prizes x2", strScreen);
			Assert.Contains("100 Tam (2 winners)", strScreen);

			Assert.True(GameServerState.UnixNow() < lEnd, "the screen opened after the event's end");
			Assert.True(run.Player.RunUntil(() => run.Mode == LMHSceneGame.eGameMode.Battle_Normal, 60f), run.Player.Screen());
		}
	}
}
