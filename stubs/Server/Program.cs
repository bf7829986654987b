// Starts the game server stand-in: dotnet run --project stubs/Server -- --port N --data FILE
using System;
using System.IO;
using System.Threading;

namespace Server
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = 8080;
			string data = Path.Combine(AppContext.BaseDirectory, "data.json");
			for (int i = 0; i + 1 < args.Length; i += 2) {
				if (args[i] == "--port")
					port = int.Parse(args[i + 1]);
				else if (args[i] == "--data")
					data = args[i + 1];
			}
			GameServer server = new GameServer(File.ReadAllText(data));
			server.start(port);
			Console.WriteLine("game server stand-in on http://127.0.0.1:" + server.port + "/ with " + data);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
