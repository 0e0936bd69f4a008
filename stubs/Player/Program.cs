// Stand-in Unity player (host): the console program. Starts the game with the stand-in game server
// (unless --server is given), reads commands from standard input between frames and prints the screen.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

static class Program
{
	static int Main(string[] args)
	{
		string data = null, server = null, release = null;
		bool android = false;
		float timeScale = 1f;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--android": android = true; break;
				case "--data": data = args[++i]; break;
				case "--release": release = args[++i]; break;
				case "--server": server = args[++i]; break;
				case "--timescale": timeScale = float.Parse(args[++i], CultureInfo.InvariantCulture); break;
				default:
					Console.Error.WriteLine("usage: Player [--android] [--data DIR] [--release VERSION] [--server HOST:PORT] [--timescale N]");
					return 2;
			}
		}

		// Lines typed are queued by a reader thread and run between frames; null marks the end of input.
		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.Add(null);
		});
		reader.IsBackground = true;

		using (Player player = new Player(data, android, server, timeScale, release))
		{
			Console.WriteLine("Player started (data: " + player.DataPath + ", patch: " + UCUpdater.Updater.PatchSourceFolder + "). Commands: click NAME, type NAME TEXT, slide NAME VALUE, back, wait SECONDS, pause, resume, screen, quit");
			reader.Start();
			Stopwatch clock = Stopwatch.StartNew();
			while (!player.QuitRequested)
			{
				string line;
				while (!player.QuitRequested && lines.TryTake(out line))
				{
					if (line == null) { player.Command("quit"); break; }
					Console.WriteLine(player.Command(line));
				}
				if (player.QuitRequested) break;
				long start = clock.ElapsedMilliseconds;
				player.Frame();
				int rest = (int)(1000 / Player.FramesPerSecond - (clock.ElapsedMilliseconds - start));
				if (rest > 0) Thread.Sleep(rest);
			}
		}
		return 0;
	}
}
