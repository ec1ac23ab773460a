// Stand-in for the game's login and game servers: the console program (dotnet run --project stubs/GameServer -- [--login-port N] [--game-port M] [--resources DIR] [--settings FILE]).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public const int LOGIN_PORT = 9101;
		public const int GAME_PORT = 9102;

		public static int Main(string[] args)
		{
			int loginPort = LOGIN_PORT;
			int gamePort = GAME_PORT;
			string resources = null;
			string settings = null;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--login-port")
				{
					loginPort = int.Parse(args[i + 1]);
				}
				else if (args[i] == "--game-port")
				{
					gamePort = int.Parse(args[i + 1]);
				}
				else if (args[i] == "--resources")
				{
					resources = args[i + 1];
				}
				else if (args[i] == "--settings")
				{
					settings = args[i + 1];
				}
				else
				{
					Console.Error.WriteLine("usage: GameServer [--login-port N] [--game-port M] [--resources DIR] [--settings FILE]");
					return 2;
				}
			}
			if (resources == null)
			{
				resources = Tables.FindResources(Directory.GetCurrentDirectory());
			}
			if (resources == null)
			{
				Console.Error.WriteLine("no Resources/xml folder found; the tables are empty");
			}
			Server server = new Server(resources);
			server.Log = Console.Out;
			if (settings != null)
			{
				// a JSON object whose keys name public fields of Server (LoginNotice, GameNotice, Version, Event, LastEvent, CouponItems)
				JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
				foreach (KeyValuePair<string, JsonElement> setting in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(settings)))
				{
					FieldInfo field = typeof(Server).GetField(setting.Key);
					if (field == null)
					{
						Console.Error.WriteLine("no setting " + setting.Key);
						return 2;
					}
					field.SetValue(server, setting.Value.Deserialize(field.FieldType, options));
				}
			}
			server.Start(loginPort, gamePort);
			Console.WriteLine("login server 127.0.0.1:" + server.LoginPort + ", game server 127.0.0.1:" + server.GamePort + ", tables " + resources);
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
			{
				e.Cancel = true;
				stop.Set();
			};
			stop.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
