using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using AssemblyCSharp;
using Example;
using Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh engine, the sample player's prefs and its own game server stand-in on a
/// free loopback port; the scenes are built and run as the example builds and runs them.
/// </summary>
public abstract class SceneTest : IDisposable
{
	static readonly TextWriter stdout = Console.Out;
	protected readonly StringWriter log = new StringWriter();
	protected GameServer server;

	protected SceneTest()
	{
		Engine.Reset();
		Constants.CurrentProducts = null;
		GA.current_screen = string.Empty;
		PlayerPrefs.Load(Path.Combine(AppContext.BaseDirectory, "player.json"));
		serve(data => data);
		Console.SetOut(log);
	}

	/// <summary>Starts the server on the sample data, changed by edit.</summary>
	protected void serve(Func<JsonNode, JsonNode> edit)
	{
		server?.stop();
		server = new GameServer(edit(JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")))).ToJsonString());
		server.start(0);
		Constants.hostName = "http://127.0.0.1:" + server.port + "/";
	}

	public void Dispose()
	{
		server.stop();
		Console.SetOut(stdout);
	}

	protected static void menu() { Scenes.start(Scenes.Menu); }

	protected static void steps(params string[] names)
	{
		foreach (string name in names)
			Scenes.step(name);
	}

	protected static string text(string field) { return Scenes.named[field].GetComponent<Text>().text; }

	protected static bool shown(string field) { return Scenes.named[field].activeInHierarchy; }

	protected static string scene { get { return SceneManager.GetActiveScene().name; } }

	protected static string screen { get { return GA.current_screen; } }

	/// <summary>The texts of each row shown in a grid: index, name, date and place, score.</summary>
	protected static string[][] rows(string grid)
	{
		return Scenes.named[grid].GetComponent<UIGrid>().GetChildList().Where(t => t.gameObject.activeSelf && t.Find("gi_name") != null)
			.Select(t => new[] { "gi_index", "gi_name", "gi_date", "gi_score" }.Select(n => t.Find(n).GetComponent<Text>().text).ToArray()).ToArray();
	}
}
