// dotnet run --project example -- [--host URL] [--prefs FILE] [--offline] splash|menu [STEP...]
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string prefs = null;
			int i = 0;
			// Options are read only until the first argument that does not start with "--"; --host
			// and --prefs take the argument after them, and unknown options are skipped.
			for (; i < args.Length && args[i].StartsWith("--"); i++) {
				if (args[i] == "--host")
					Constants.hostName = args[++i];
				else if (args[i] == "--prefs")
					prefs = args[++i];
				else if (args[i] == "--offline")
					Application.internetReachability = NetworkReachability.NotReachable;
			}
			// Exit code 2 when no scene name follows the options, or when it is neither splash nor
			// menu.
			if (i == args.Length || args[i] != "splash" && args[i] != "menu") {
				Console.WriteLine("usage: [--host URL] [--prefs FILE] [--offline] splash|menu [STEP...]");
				return 2;
			}
			if (prefs != null && File.Exists(prefs))
				PlayerPrefs.Load(prefs);
			Scenes.start(args[i] == "splash" ? Constants.SCENE_SPLASH : Scenes.Menu);
			Console.Write(Scenes.changes());
			foreach (string step in args.Skip(i + 1)) {
				Console.WriteLine("> " + step);
				Scenes.step(step);
				Console.Write(Scenes.changes());
			}
			// Saved whenever --prefs was given, even if no file existed to load at the start.
			if (prefs != null)
				PlayerPrefs.Save(prefs);
			return 0;
		}
	}
}
