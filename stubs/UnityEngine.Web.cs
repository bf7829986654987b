// Stand-in for the game engine (UnityEngine): PlayerPrefs, kept in memory and loaded from or saved
// to a JSON file by the host, and WWW/WWWForm, which make real HTTP requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }

		/// <summary>Missing keys, or keys of another kind, give the engine's defaults: 0, 0f and "".</summary>
		public static int GetInt(string key) { return values.TryGetValue(key, out object v) && !(v is string) ? Convert.ToInt32(v) : 0; }
		public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && !(v is string) ? Convert.ToSingle(v) : 0f; }
		public static string GetString(string key) { return values.TryGetValue(key, out object v) ? v as string ?? "" : ""; }

		/// <summary>Loads a player's saved prefs: a JSON object from key to number or string.</summary>
		public static void Load(string path)
		{
			foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
				values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
					: p.Value.TryGetInt32(out int i) ? i : (object)p.Value.GetSingle();
		}

		public static void Save(string path)
		{
			File.WriteAllText(path, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
		}
	}

	public class WWWForm
	{
		List<string> fields = new List<string>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }

		/// <summary>A new set each time; keys are compared without case.</summary>
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}

	/// <summary>
	/// A GET, or a POST when data is given. While the device is offline it fails at once and sends
	/// nothing. A coroutine that yields it resumes once the answer is in.
	/// </summary>
	public class WWW
	{
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		Task<(string text, string error, Dictionary<string, string> headers)> answer;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			answer = Application.internetReachability == NetworkReachability.NotReachable
				? Task.FromResult(("", "Cannot connect to destination host", new Dictionary<string, string>()))
				: send(url, postData, headers ?? new Dictionary<string, string>());
		}

		public string text { get { return answer.Result.text; } }

		/// <summary>Null on a 2xx answer; else the status, such as "401 Unauthorized", or the failure.</summary>
		public string error { get { return answer.Result.error; } }

		public Dictionary<string, string> responseHeaders { get { return answer.Result.headers; } }

		internal void wait() { answer.Wait(); }

		static async Task<(string, string, Dictionary<string, string>)> send(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try {
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
					request.Content = new ByteArrayContent(postData);
				foreach (KeyValuePair<string, string> h in headers)
					if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
						request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
					else
						request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
				string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
				Dictionary<string, string> received = response.Headers.Concat(response.Content.Headers)
					.ToDictionary(h => h.Key, h => string.Join(", ", h.Value), StringComparer.OrdinalIgnoreCase);
				string error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
				return (body, error, received);
			} catch (Exception e) {
				return ("", e.Message, new Dictionary<string, string>());
			}
		}
	}
}
