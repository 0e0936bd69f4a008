// Stand-in game server: console entry. Usage: GameServer [port]  (port 0 or none picks a free one)
using System;
using System.Threading;

namespace StandInServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			GameServer server = new GameServer();
			int nPort = server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
			Console.WriteLine("GameServer listening on 127.0.0.1:" + nPort);
			WebServer web = new WebServer(server.State);
			Console.WriteLine("Web pages on " + web.Start() + " (give it to the Player as WEB_SERVER_ADDR)");

			ManualResetEvent quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; quit.Set(); };
			quit.WaitOne();
			server.Stop();
			web.Stop();
		}
	}
}
