// Stand-in for the analytics client (SA.Analytics.Google): sends nothing; each hit is logged and
// kept in a list that tests read.
using System.Collections.Generic;
using UnityEngine;

namespace SA.Analytics.Google
{
	public enum HitType { EVENT }

	public static class Manager
	{
		public static Client Client { get; } = new Client();

		public static void StartTracking() { }
	}

	public class Client
	{
		public List<string> hits = new List<string>();
		string category, action, label;
		int value;

		public void SendScreenHit(string screen) { send("screen: " + screen); }

		public void CreateHit(HitType type)
		{
			category = action = label = "";
			value = 0;
		}

		public void SetEventCategory(string category) { this.category = category; }
		public void SetEventAction(string action) { this.action = action; }
		public void SetEventLabel(string label) { this.label = label; }
		public void SetEventValue(int value) { this.value = value; }

		public void Send() { send("event: " + category + " / " + action + " / " + label + " / " + value); }

		void send(string hit)
		{
			Debug.Log("Analytics " + hit);
			hits.Add(hit);
		}
	}
}
