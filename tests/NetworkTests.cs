/*
 * Starts a local game server, points the client's address setting at it, then ticks the client
 * frame by frame until the game configuration has arrived. It then checks the stored values
 * against what the server sent. Engine and setting are process-wide, so both are reset or restored
 * around the test.
 */
using System;
using System.Threading;
using StandInServer;
using UnityEngine;
using Xunit;

// The game and the stand-in engine are process-wide singletons: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class NetworkTests
{
	[Fact]
	public void HandshakeThenGameConfigFromServer()
	{
		EngineHost.Reset();
		GameServer server = new GameServer();
		int nPort = server.Start();
		// Saved for the finally block; null if unset, and setting null removes the variable again.
		string strSetting = Environment.GetEnvironmentVariable(LMNetworkManager.SERVER_ADDR_SETTING);
		Environment.SetEnvironmentVariable(LMNetworkManager.SERVER_ADDR_SETTING, "127.0.0.1:" + nPort);
		try
		{
			// As PAPersistent.InitializeNetwork and PANetwork_Login.connectToServer do.
			LMNetworkManager.instance.SetNetworkReceiver(new PANetwork());
			PANetwork.Instance.ConnectToServer("127.0.0.1", nPort);

			// PAPersistent.LateUpdate ticks PANetwork once a frame.
			for (int i = 0; i < 500 && !PANetwork.Instance.HaveConfig(); i++)
			{
				// One engine frame, then the client tick; 500 passes with 10 ms sleeps allow about
				// five seconds.
				EngineHost.Frame();
				PANetwork.Instance.OnMyTick();
				Thread.Sleep(10);
			}

			Assert.True(LMNetworkManager.instance.isConnected);
			Assert.True(PANetwork.Instance.HaveConfig());
			arca.ARCACLIENT_GAME_CONFIG_ACK_PACKET sent = server.State.GameConfig;
			Assert.Equal(sent.hunting_config.hunting_point_per_second, PANetwork.Instance.GetHuntingConfig().hunting_point_per_second);
			Assert.Equal(sent.hunting_config.mana_point_per_second, PANetwork.Instance.GetHuntingConfig().mana_point_per_second);
			Assert.Equal(sent.enchantment_config.durability_penalty, PANetwork.Instance.GetEnchantConfig().durability_penalty);
			Assert.Equal(sent.max_inventory_size, PANetwork.Instance.GetConfigAckPacket().max_inventory_size);
		}
		finally
		{
			// Runs even after a failed assertion, so the next test starts without a connection or
			// server.
			LMNetworkManager.instance.Disconnect();
			server.Stop();
			Environment.SetEnvironmentVariable(LMNetworkManager.SERVER_ADDR_SETTING, strSetting);
		}
	}
}
