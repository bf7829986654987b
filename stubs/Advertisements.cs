// Stand-in for the engine's ad service (UnityEngine.Advertisements): no ad is fetched or shown; a
// show is logged and answered on the next frame, Finished unless a test set another result.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		/// <summary>Set by a test's own call: the result of the next show.</summary>
		public static ShowResult? nextResult;

		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId) { isInitialized = true; }

		public static bool IsReady() { return isInitialized; }

		public static bool IsReady(string placementId) { return isInitialized; }

		public static void Show(ShowOptions options) { Show("video", options); }

		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = nextResult ?? ShowResult.Finished;
			nextResult = null;
			Debug.Log("Ad shown: " + placementId + ", " + result);
			Engine.queued.Add(() => options.resultCallback(result));
		}

		internal static void reset() { isInitialized = false; nextResult = null; }
	}
}
