// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in and sharing service: it sends nothing,
// logs what it would show and answers success unless a test set a cancel or an error for the next call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult { }

	public interface IShareResult : IResult
	{
		string PostId { get; }
	}

	class Result : ILoginResult, IShareResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
		public string PostId { get { return ""; } }
	}

	public static class FB
	{
		/// <summary>Set by a test's own call: the next login or share is cancelled, or fails with this error.</summary>
		public static bool cancelNext;
		public static string errorNext;
		static HideUnityDelegate onHideUnity;

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get; private set; }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
		{
			IsInitialized = true;
			FB.onHideUnity = onHideUnity;
			onInitComplete?.Invoke();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Result result = answer("Facebook login: " + string.Join(", ", permissions));
			IsLoggedIn = IsLoggedIn || result.Error == null && !result.Cancelled;
			callback(result);
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
		{
			callback(answer("Facebook share: " + contentURL + " | " + contentTitle + " | " + contentDescription + " | " + photoURL));
		}

		/// <summary>The SDK's dialog hides the game while it shows.</summary>
		static Result answer(string shown)
		{
			onHideUnity?.Invoke(false);
			Debug.Log(shown);
			Result result = new Result { Error = errorNext, Cancelled = cancelNext, RawResult = cancelNext ? "{\"cancelled\":true}" : "{}" };
			cancelNext = false;
			errorNext = null;
			onHideUnity?.Invoke(true);
			return result;
		}

		internal static void reset() { IsInitialized = IsLoggedIn = cancelNext = false; errorNext = null; onHideUnity = null; }
	}
}
