// Starts the game server stand-in: dotnet run --project stubs/GameServer [-- port] (8080 by default).
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
			using (var server = new Server(Path.Combine(AppContext.BaseDirectory, "users.json")))
			{
				server.Start(port);
				Console.WriteLine("game server stand-in on http://127.0.0.1:" + port + "/");
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
