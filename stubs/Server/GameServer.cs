// Stand-in for the game's server: an HTTP server on 127.0.0.1 with the calls the menu makes. Its
// state is in memory, seeded from a data file; credits change only through transactions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace Server
{
	public class GameServer
	{
		public class User
		{
			public int id, credits;
			public string name, email, country, city, token;
			public List<string> products = new List<string>();
		}

		static readonly string[] routes = { "GET highscores/{id}", "GET credit/{id}/get", "POST credit/{id}/transaction",
			"GET products/{id}", "POST users/{id}/update", "POST token/valid", "POST contact" };

		Dictionary<int, User> users;
		JsonNode highscores;
		HttpListener listener;
		public List<string> messages = new List<string>();
		public int port { get; private set; }

		/// <summary>data: {"users":[{"id","name","email","country","city","token"}…],"highscores":{…}}</summary>
		public GameServer(string data)
		{
			JsonNode root = JsonNode.Parse(data);
			users = root["users"].AsArray().Select(u => new User {
				id = (int)u["id"], name = (string)u["name"], email = (string)u["email"],
				country = (string)u["country"], city = (string)u["city"], token = (string)u["token"]
			}).ToDictionary(u => u.id);
			highscores = root["highscores"];
		}

		public User user(int id) { lock (this) return users[id]; }

		/// <summary>Only a test's own call grants a product.</summary>
		public void grant(int id, string product) { lock (this) users[id].products.Add(product); }

		/// <summary>Listens on 127.0.0.1 (also named localhost) at the port, or at a free one for 0.</summary>
		public void start(int port)
		{
			if (port == 0) {
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			this.port = port;
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Prefixes.Add("http://localhost:" + port + "/");
			listener.Start();
			new Thread(serve) { IsBackground = true }.Start();
		}

		public void stop() { listener.Close(); }

		void serve()
		{
			while (true) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				} catch (Exception) {
					return;
				}
				try {
					lock (this)
						reply(context);
				} catch (Exception e) {
					Console.WriteLine("server: " + e.Message);
				}
			}
		}

		void reply(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string[] path = request.RawUrl.Split('?')[0].Split('/', StringSplitOptions.RemoveEmptyEntries);
			string body = new StreamReader(request.InputStream).ReadToEnd();
			Console.WriteLine("server: " + request.HttpMethod + " /" + string.Join("/", path));
			string route = request.HttpMethod + " " + string.Join("/", path.Select(p => int.TryParse(p, out _) ? "{id}" : p));
			User user = path.Length > 1 && int.TryParse(path[1], out int id) ? users.GetValueOrDefault(id) : null;
			string token = request.Headers["Authorization"];
			if (route == "POST token/valid")
				user = users.Values.FirstOrDefault(u => u.token == token);
			bool authorized = user != null && user.token == token;
			var form = HttpUtility.ParseQueryString(body);
			object answer = null;

			switch (route) {
			case "POST contact":
				messages.Add(body);
				Console.WriteLine("server: contact message " + body);
				answer = new { success = "true" };
				break;
			case "POST token/valid" when authorized:
				answer = new { success = "true" };
				break;
			case "GET highscores/{id}" when user != null:
				answer = new JsonObject { ["success"] = "true", ["data"] = highscores.DeepClone() };
				break;
			case "GET credit/{id}/get" when user != null:
				answer = user.credits;
				break;
			case "POST credit/{id}/transaction" when authorized:
				answer = transaction(user, form["type"]);
				break;
			case "GET products/{id}" when authorized:
				answer = new { success = "true", data = new { products = user.products } };
				break;
			case "POST users/{id}/update" when authorized:
				user.name = form["name"];
				user.country = form["country"];
				user.city = form["city"];
				answer = new { success = "true", data = new { user = new { user.name, user.country, user.city } } };
				break;
			}

			HttpListenerResponse response = context.Response;
			if (answer == null) {
				response.StatusCode = routes.Contains(route) ? 401 : 404;
				answer = new { error = response.StatusCode == 401 ? "unauthorized" : "not found" };
			}
			if (authorized)
				response.Headers["TOKEN"] = user.token;
			byte[] bytes = Encoding.UTF8.GetBytes(answer is int ? answer.ToString() : JsonSerializer.Serialize(answer));
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}

		/// <summary>A tournament takes 2 credits when the user has them; a share or a review gives 2.</summary>
		static object transaction(User user, string type)
		{
			bool success = true;
			if (type == "PT_TOURNAMENT" && user.credits >= 2)
				user.credits -= 2;
			else if (type == "PT_USER_SHARED_FACEBOOK" || type == "PT_USER_LEFT_REVIEW")
				user.credits += 2;
			else
				success = false;
			return new { success = success ? "true" : "false", data = new { credits = user.credits } };
		}
	}
}
