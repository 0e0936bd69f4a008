// Stand-in game server: console entry. Usage: GameServer [port]  (port 0 or none picks a free one)
// The console takes the operator's lines: "kick USER_ID", "maintenance TEXT", "maintenance off".
using System;
using System.Threading;

namespace StandInServer
{
	public static class Program
	{
		private const string COMMANDS = "commands: kick USER_ID, maintenance TEXT, maintenance off";

		public static void Main(string[] args)
		{
			GameServer server = new GameServer();
			int nPort = server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
			Console.WriteLine("GameServer listening on 127.0.0.1:" + nPort);
			WebServer web = new WebServer(server.State);
			Console.WriteLine("Web pages on " + web.Start() + " (give it to the Player as WEB_SERVER_ADDR)");
			Console.WriteLine(COMMANDS);

			ManualResetEvent quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; quit.Set(); };
			Thread reader = new Thread(() =>
			{
				string strLine;
				while ((strLine = Console.ReadLine()) != null)
					Console.WriteLine(Command(server, strLine.Trim()));
			});
			reader.IsBackground = true;
			reader.Start();
			quit.WaitOne();
			server.Stop();
			web.Stop();
		}

		private static string Command(GameServer server, string strLine)
		{
			string[] words = strLine.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string strArgument = words.Length == 2 ? words[1].Trim() : "";
			if (strArgument.Length > 0 && words[0] == "kick")
				return server.State.Kick(strArgument) ? "kicked " + strArgument : "nobody is logged on as " + strArgument;
			if (strArgument.Length > 0 && words[0] == "maintenance")
			{
				bool bOff = strArgument == "off";
				server.Maintenance(bOff ? null : strArgument);
				return bOff ? "maintenance off" : "maintenance on: connections are closed at once";
			}
			return strLine.Length == 0 ? "" : COMMANDS;
		}
	}
}
