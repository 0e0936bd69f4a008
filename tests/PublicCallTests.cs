using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using arca;
using StandInServer;
using UnityEngine;
using Xunit;

// Public calls of the client that no screen makes, each made on the running game: the shop, using an
// item on another, completing an achievement, the token login, the sign-in gateway's token exchange and
// the notice ticker.
public class PublicCallTests
{
	static GameRun LoggedIn(string strId, string strPassword)
	{
		GameRun run = new GameRun();
		Assert.Equal(LMHSceneGame.eGameMode.Login, run.Start());
		run.LogIn(strId, strPassword);
		Assert.True(run.RunTo(LMHSceneGame.eGameMode.Tutorial), run.Player.Screen());
		return run;
	}

	// Makes the call and runs the game until its answer has come.
	static void Call(GameRun run, Action<Action> call)
	{
		bool bAnswered = false;
		call(() => bAnswered = true);
		Assert.True(run.Player.RunUntil(() => bAnswered, 30f));
	}

	static GameAccount Account(GameRun run, string strUserId)
	{
		return run.Server.State.Accounts.First(a => a.AccountInfo.user_id == strUserId);
	}

	[Fact]
	public void ShopListsBuysAndRepairsForCrystals()
	{
		using (GameRun run = LoggedIn("hunter1", "pass1234"))
		{
			PANetwork_Shop shop = PANetwork.Instance.GetShopNetwork();
			GameAccount hunter1 = Account(run, "u1001");
			Call(run, done => shop.DoRequestShopGoodsList(() => done()));
			Assert.Equal(new ulong[] { 1500, 40 }, shop.ListShopItems.Select(g => g.goods_item.buying_price));

			// A scroll joins the stack of scrolls; a weapon comes as a new item.
			Call(run, done => shop.DoRequestBuyItem(1, ack => done()));
			Call(run, done => shop.DoRequestBuyItem(0, ack => done()));
			// Weapon 3 is worn to 90 of 100: 10 points at 2 crystals.
			Call(run, done => shop.DoRequestRepairItem(3, ack => done()));
			lock (run.Server.State)
			{
				Assert.Equal(5000uL - 40 - 1500 - 20, hunter1.Crystals);
				Assert.Equal(6uL, hunter1.Inventory.supply_list.First(i => i.item_id == 4).amount);
				Assert.Equal(2u, hunter1.Inventory.equipment_list.Last().name_id);
				Assert.Equal(100, hunter1.Inventory.equipment_list.First(i => i.item_id == 3).durability);
				hunter1.Crystals = 1000;
			}

			// Not enough crystals: nothing bought.
			Call(run, done => shop.DoRequestBuyItem(0, ack => done()));
			lock (run.Server.State)
			{
				Assert.Equal(1000uL, hunter1.Crystals);
				Assert.Equal(6, hunter1.Inventory.equipment_list.Count);
			}
		}
	}

	[Fact]
	public void ItemUsedOnAWeaponGivesItsEnchantExp()
	{
		using (GameRun run = LoggedIn("hunter1", "pass1234"))
		{
			// Scroll 4 (100 exp) on weapon 2 (level 1: the first enchant level takes 100 exp).
			Call(run, done => PANetwork.Instance.GetInventoryNetwork().DoRequestItemUse(4, 2, ack => done()));
			lock (run.Server.State)
			{
				GameAccount hunter1 = Account(run, "u1001");
				ItemInfo weapon = hunter1.Inventory.equipment_list.First(i => i.item_id == 2);
				Assert.Equal(100uL, weapon.item_exp);
				Assert.Equal(1u, weapon.enchantment_level);
				Assert.Equal(4uL, hunter1.Inventory.supply_list.First(i => i.item_id == 4).amount);
			}
		}
	}

	[Fact]
	public void AchievementCompletesOncePerReachedLevel()
	{
		using (GameRun run = LoggedIn("hunter2", "secret99"))
		{
			// 120 of 100 monsters: level 2 now asks for 200, and the reward is paid once.
			for (int i = 0; i < 2; i++)
				Call(run, done => PANetwork.Instance.GetAchievementNetwork().DoRequestAchievementComplete(1, ack => done()));
			lock (run.Server.State)
			{
				GameAccount hunter2 = Account(run, "u1002");
				Assert.Equal(2u, hunter2.Achievements[0].criteria_level);
				Assert.Equal(200uL, hunter2.Achievements[0].requirement_quantity);
				Assert.Equal(900uL, hunter2.Crystals);
			}
		}
	}

	[Fact]
	public void TokenLoginTakesTheAuthenticationTokenWithItsAccountId()
	{
		using (GameRun run = LoggedIn("hunter1", "pass1234"))
		{
			string strSession = PAGameDataManager.instance.GetCurrentAccount().Session;
			ARCACLIENT_AUTHN_TOKEN_ACK_PACKET token = null;
			Call(run, done => PANetwork.Instance.GetModSdkNetwork().DoRequestAuthnToken(strSession, ack => { token = ack; done(); }));
			string strToken = Convert.ToBase64String(Encoding.UTF8.GetBytes(token.authn_token));
			LMHGameUI_Login login = LMHSubSceneGameUI.Instance.m_Login;

			login.OnTokenLoginClick("[{\"token\":\"" + strToken + "\",\"userID\":\"2\",\"appID\":\"1\"}]");
			Assert.True(run.RunToMessage("Wrong ID or password."), run.Player.Screen());
			run.Do("click Button_MessageBox_1");

			// Logged in, the login's chain leaves the tutorial for the hunting ground.
			login.OnTokenLoginClick("[{\"token\":\"" + strToken + "\",\"userID\":\"" + token.game_account_id + "\",\"appID\":\"1\"}]");
			Assert.True(run.RunTo(LMHSceneGame.eGameMode.Battle_Normal), run.Player.Screen());
		}
	}

	[Fact]
	public void GatewayTokenExchangeNeedsAKeyAndATokenTheGatewayTakes()
	{
		using (GameRun run = new GameRun())
		{
			run.Start();
			ELVANORGateMessenger gate = ELVANORGateMessenger.GetInstance();
			Assert.Equal("", gate.QueryAuthnToken("third-party token"));
			Assert.Equal(ELVANORGateMessenger.ERROR_CODE.ERROR_RSA_PRIVATE_KEY_IS_EMPTY, gate.ErrorCode);

			using (RSA rsa = RSA.Create(2048))
				gate.SetRsaKey(Encoding.UTF8.GetBytes(rsa.ExportRSAPrivateKeyPem()));
			// The session step, then the authn token step, on the gateway on loopback.
			Assert.StartsWith("np-authn.", gate.QueryAuthnToken("third-party token"));
			Assert.Equal(ELVANORGateMessenger.ERROR_CODE.ERROR_NONE, gate.ErrorCode);

			TextWriter stderr = Console.Error;
			StringWriter printed = new StringWriter();
			Console.SetError(printed);
			try
			{
				Assert.Equal("", gate.QueryAuthnToken(""));
			}
			finally
			{
				Console.SetError(stderr);
			}
			Assert.Equal(ELVANORGateMessenger.ERROR_CODE.ERROR_POST_SESSIONS_TOKEN, gate.ErrorCode);
			Assert.Contains("Gateway: refused /np/v1/sessions/sessions;token: no third-party token", printed.ToString());
		}
	}

	// A ticker button: the label it shows, on a collider that sends OnButtonClick to the ticker.
	static UILabel NoticeButton(PANotice notice, string strName)
	{
		GameObject button = new GameObject(strName);
		button.transform.parent = notice.m_GO_Notices.transform;
		button.AddComponent<BoxCollider>();
		button.AddComponent<LMUIButtonMessage>().m_objButtonTarget = notice.gameObject;
		return button.AddComponent<UILabel>();
	}

	// The ticker as a scene holds it: the board's titles scroll through its two labels, a touch opens the
	// article, and a failed fetch is tried again a minute later.
	[Fact]
	public void NoticeTickerShowsTheBoardAndRetriesAFailedFetch()
	{
		using (GameRun run = new GameRun())
		{
			run.Start();
			List<Dictionary<string, string>> notices = run.Server.State.Web.Notices;
			lock (run.Server.State)
				run.Server.State.Web.Notices = null;
			PANotice notice = new GameObject("Notice").AddComponent<PANotice>();
			notice.m_GO_Notices = new GameObject("Notices");
			notice.m_GO_Notices.transform.parent = notice.transform;
			notice.m_UILabel_Notice_1 = NoticeButton(notice, "Button_Notice_1");
			notice.m_UILabel_Notice_2 = NoticeButton(notice, "Button_Notice_2");
			notice.StartNotice();
			run.Player.RunUntil(() => false, 2f);
			Assert.DoesNotContain("[Button_Notice_1]", run.Player.Screen());

			// An article with an empty category is read as well.
			notices.Add(new Dictionary<string, string> { { "category", "" }, { "title", "Patch notes" }, { "url", "http://www.game-service.example/board/notice?id=10" } });
			lock (run.Server.State)
				run.Server.State.Web.Notices = notices;
			Assert.True(run.Player.RunUntil(() => run.Player.Screen().Contains("[Button_Notice_2] [ff2020][Notice][-] Server check on Monday"), 15f), run.Player.Screen());
			Assert.Contains("[Button_Notice_1] [ff2020][Event][-] Boss week & double drops", run.Player.Screen());
			TextWriter stdout = Console.Out;
			StringWriter printed = new StringWriter();
			Console.SetOut(printed);
			try { run.Do("click Button_Notice_1"); }
			finally { Console.SetOut(stdout); }
			Assert.Contains("OpenURL: http://www.game-service.example/board/notice?id=12&page=1", printed.ToString());
		}
	}
}
