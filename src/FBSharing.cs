/*
 * Shares a store link on Facebook. Awake initializes the SDK and Start builds the link URI.
 * CallFBShare checks connectivity, then shares at once if already logged in, or first asks for
 * read permissions and lets HandleResult share after a successful login. OnHideUnity pauses game
 * time while the SDK hides the game, and each result is logged, with a toast on success.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using Completed;

public class FBSharing : MonoBehaviour
{
	public string imageicon = "http://203.0.113.10/spacetowers/image/12_256x256.png";
	public string tit = "Space Towers";
	public string decp = "Its Tower Solitaire game try it.";
	bool hasGot;
	System.Uri linkUri;

	void Awake ()
	{
		FB.Init (OnInitComplete, OnHideUnity);
	}

	void Start ()
	{
		
		linkUri = new System.Uri ("https://play.google.com/store/apps/details?id=org.spacetowers");
	}

	public void OnInitComplete ()
	{
		Debug.Log ("FB Init done.");
		string logMessage = string.Format (
			                    "OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'",
			                    FB.IsLoggedIn,
			                    FB.IsInitialized);
		Debug.Log (logMessage);
	}

	public void OnHideUnity (bool isGameShown)
	{
		if (!isGameShown) {
			// A time scale of zero freezes time-driven updates until the game is shown again.
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}

	public void CallFBShare ()
	{

		SoundManager.instance.PlaySingle (SoundManager.instance.buttonClick);

		if (Constants.isInternetConnected ()) {

			if (FB.IsLoggedIn) {
				CallFbSharing ();
			} else {

				List<string> perms = new List<string> ();
				perms.Add ("public_profile");
				perms.Add ("email");
				perms.Add ("user_friends");

				FB.LogInWithReadPermissions (perms, HandleResult);
			}
		} else {
			ToastScript.showToast1 ("Network Connection Is Required");
		}

	}

	protected void HandleResult (IResult result)
	{
		if (result == null) {
			Debug.Log ("Null Response");
			return;
		}

		// Errors are checked before cancellation, and only a non-empty raw result counts as a
		// successful login that goes on to share.
		if (!string.IsNullOrEmpty (result.Error)) {
			Debug.Log ("Error - Check log for details" + result.Error);
		} else if (result.Cancelled) {
			Debug.Log ("Cancelled: " + result.RawResult);
		} else if (!string.IsNullOrEmpty (result.RawResult)) {
			Debug.Log ("Success: " + result.RawResult);
			ToastScript.showToast1 ("Login Sucessfully");
			CallFbSharing ();
		} else {
		}

	}

	public void CallFbSharing ()
	{
		// The image URI is rebuilt from imageicon on each call, so a change to that field applies
		// to the next share.
		FB.ShareLink (
			linkUri,
			tit,
			decp,
			new System.Uri (imageicon),
			FeedCallback
		);
	}

	protected void FeedCallback (IShareResult result)
	{
		if (result == null) {
			Debug.Log ("Sharing Null Response");
			return;
		}

		// Checks run in the same order as HandleResult: error first, then cancellation, then a
		// non-empty raw result as success.
		if (!string.IsNullOrEmpty (result.Error)) {
			Debug.Log ("Sharing Error - Check log for details" + result.Error);
		} else if (result.Cancelled) {
			Debug.Log ("Sharing Cancelled: " + result.RawResult);
		} else if (!string.IsNullOrEmpty (result.RawResult)) {
			Debug.Log ("Sharing Success: " + result.RawResult);
			ToastScript.showToast1 ("Shared Sucessfully");
			Debug.Log ("Shared Successfully: " + result.RawResult);

		} else {
			Debug.Log ("Sharing Empty Response: " + result.RawResult);
		}
	}

}
