using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

/// <summary>
/// Settings shared by the menu scripts, the player's state kept in PlayerPrefs (flags stored as the
/// strings True and False), and the game server's product and credit calls.
/// </summary>
public static class Constants {

	public enum PTID {
		PT_TOURNAMENT,
		PT_UNLIMITED_TOURNAMENT,
		PT_UNLIMITED_PRACTICE,
		PT_NO_ADS,
		PT_USER_SHARED_FACEBOOK,
		PT_USER_LEFT_REVIEW
	}

	// The game server's base URL, ending in "/"; the start and the tests point it at this machine.
	public static string hostName = "http://localhost:8080/";

	public const string True = "True";
	public const string False = "False";

	public const string SCENE_GAME = "Game";
	public const string SCENE_SPLASH = "Splash";

	// The response header that carries a refreshed session token; the token is stored under it too.
	public const string TOKEN_KEY = "TOKEN";

	public const string Player_reg_id = "Player_reg_id";
	public const string Player_name = "Player_name";
	public const string Player_email = "Player_email";
	public const string Player_Country = "Player_Country";
	public const string Player_City = "Player_City";
	public const string Player_credits = "Player_credits";

	public const string FirstTime = "FirstTime";
	public const string FirstTimeLogIn = "FirstTimeLogIn";
	public const string PlayerLogin = "PlayerLogin";
	public const string FB_SHARE_COUNT_KEY = "FB_SHARE_COUNT_KEY";
	public const string HAS_SEEN_INTERNET_POP_UP_KEY = "HAS_SEEN_INTERNET_POP_UP_KEY";
	public const string FG_BonusGameAvailable_Key = "FG_BonusGameAvailable_Key";
	public const string FC_CurrentBonusTime_Key = "FC_CurrentBonusTime_Key";
	public const string PL_Key_CurrentRound_Tournament = "PL_Key_CurrentRound_Tournament";
	public const string PL_Key_CurrentRound_FreePlay = "PL_Key_CurrentRound_FreePlay";
	public const string PL_Key_CurrentGameMode = "PL_Key_CurrentGameMode";
	public const string CGM_Tournament = "CGM_Tournament";
	public const string CGM_FREE_PLAY = "CGM_FREE_PLAY";

	private const string Sound_Key = "Sound_Key";
	private const string Tutorial_Key = "Tutorial_Key";
	private const string MenuCounter_Key = "MenuCounter_Key";
	private const string ReviewCounter_Key = "ReviewCounter_Key";
	private const string HasReviewed_Key = "HasReviewed_Key";
	// The moment practice unlocks, in Unix milliseconds.
	private const string FG_UnlockTime_Key = "FG_UnlockTime_Key";

	public const float AnimationSpeed = 5f;
	public const int ad_interval_menu = 3;
	public const int ad_onhold_menu = 5;
	public const int review_interval = 5;
	public const int FC_BonusTime = 3600;
	public const int FC_IntervalTime = 1;
	public const int FG_IntervalTime = 1;
	// Seconds that practice stays locked after it is reset.
	public const int BONUS_TIME_DEFAULT_VALUE = 1800;

	public const string FB_SHARE_URL = "https://play.google.com/store/apps/details?id=org.example.towersolitaire";
	public const string FB_SHARE_TITLE = "Tower Solitaire";
	public const string FB_SHARE_DESC = "Its Tower Solitaire game try it.";

	// Null until UpdateCurrentProducts has loaded the player's products.
	public static List<PTID> CurrentProducts = null;
	public static bool scoreRegistered = false;

	public static bool isInternetConnected(){
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	public static string getToken(){
		return PlayerPrefs.GetString (TOKEN_KEY);
	}

	public static void setNewToken(string token){
		PlayerPrefs.SetString (TOKEN_KEY, token);
	}

	public static void LogOutReset(){
		PlayerPrefs.DeleteKey (TOKEN_KEY);
	}

	public static string getUserEmailID(){
		return PlayerPrefs.GetString (Player_email);
	}

	public static string getUserName(){
		return PlayerPrefs.GetString (Player_name);
	}

	public static string getUserCountry(){
		return PlayerPrefs.GetString (Player_Country);
	}

	public static string getUserCity(){
		return PlayerPrefs.GetString (Player_City);
	}

	public static void setUserName(string name){
		PlayerPrefs.SetString (Player_name, name);
	}

	public static void setCountry(string country){
		PlayerPrefs.SetString (Player_Country, country);
	}

	public static void setCity(string city){
		PlayerPrefs.SetString (Player_City, city);
	}

	public static void setSoundOption(bool on){
		PlayerPrefs.SetString (Sound_Key, on ? True : False);
	}

	// Sound stays on until the player turns it off.
	public static bool getSoundOn(){
		return PlayerPrefs.GetString (Sound_Key) != False;
	}

	public static int getTutorialIndex(){
		return PlayerPrefs.GetInt (Tutorial_Key);
	}

	public static int getMenuCounter(){
		return PlayerPrefs.GetInt (MenuCounter_Key);
	}

	public static void incrementMenuCounter(){
		PlayerPrefs.SetInt (MenuCounter_Key, getMenuCounter () + 1);
	}

	public static int getReviewCounter(){
		return PlayerPrefs.GetInt (ReviewCounter_Key);
	}

	public static void incrementReviewCounter(){
		PlayerPrefs.SetInt (ReviewCounter_Key, getReviewCounter () + 1);
	}

	public static bool hasReviewed(){
		return PlayerPrefs.GetString (HasReviewed_Key) == True;
	}

	public static void leaveReview(){
		PlayerPrefs.SetString (HasReviewed_Key, True);
	}

	// One key per mode and round, e.g. "RoundScore_FreePlay_3".
	public static string getKeyRoundScore(bool tournament, int round){
		return "RoundScore_" + (tournament ? "Tournament_" : "FreePlay_") + round;
	}

	/// <summary>
	/// Whole seconds until practice unlocks; 0 or less once that moment has passed or was never set.
	/// </summary>
	public static float getBonusGameTimeLeft(){
		return (unlockMoment () - now ()) / 1000;
	}

	public static void resetBonsTimeLeft(){
		PlayerPrefs.SetString (FG_UnlockTime_Key, (now () + BONUS_TIME_DEFAULT_VALUE * 1000L).ToString ());
	}

	public static void subtractMinutesFromWaitTime(int minutes){
		PlayerPrefs.SetString (FG_UnlockTime_Key, (unlockMoment () - minutes * 60000L).ToString ());
	}

	private static long unlockMoment(){
		long unlock;
		return long.TryParse (PlayerPrefs.GetString (FG_UnlockTime_Key), out unlock) ? unlock : now ();
	}

	private static long now(){
		return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ();
	}

	public static bool productsLoaded(){
		return CurrentProducts != null;
	}

	public static bool hasProduct(PTID product){
		return CurrentProducts != null && CurrentProducts.Contains (product);
	}

	public static bool hasUnlimitedTournament(){
		return hasProduct (PTID.PT_UNLIMITED_TOURNAMENT);
	}

	public static bool hasUnlimitedPractice(){
		return hasProduct (PTID.PT_UNLIMITED_PRACTICE);
	}

	public static bool hasAds(){
		return !hasProduct (PTID.PT_NO_ADS);
	}

	/// <summary>
	/// Loads the player's products; on an error CurrentProducts stays as it was.
	/// </summary>
	public static IEnumerator UpdateCurrentProducts(){
		Dictionary<string,string> headers = new Dictionary<string,string> ();
		headers ["Authorization"] = getToken ();
		WWW www = new WWW (hostName + "products/" + PlayerPrefs.GetInt (Player_reg_id), null, headers);
		yield return www;
		updateToken (www);
		if (www.error != null) {
			Debug.Log ("error: " + www.error);
			yield break;
		}
		JsonData jsonResponse = JsonMapper.ToObject (www.text);
		if ((string)jsonResponse ["success"] == "true") {
			JsonData list = jsonResponse ["data"] ["products"];
			List<PTID> products = new List<PTID> ();
			for (int i = 0; i < list.Count; i++) {
				products.Add ((PTID)Enum.Parse (typeof(PTID), (string)list [i]));
			}
			CurrentProducts = products;
		}
	}

	/// <summary>
	/// Asks the server for a credit transaction of the given type, stores the credits it answers,
	/// then tells the live menu: for a tournament whether it was paid, for a review that it is done.
	/// </summary>
	public static IEnumerator MakeTransactionFromAPI(PTID product){
		WWWForm form = new WWWForm ();
		form.AddField ("type", product.ToString ());
		Dictionary<string,string> headers = form.headers;
		headers ["Authorization"] = getToken ();
		WWW www = new WWW (hostName + "credit/" + PlayerPrefs.GetInt (Player_reg_id) + "/transaction", form.data, headers);
		yield return www;
		updateToken (www);

		bool success = false;
		if (www.error != null) {
			Debug.Log ("error: " + www.error);
		} else {
			JsonData jsonResponse = JsonMapper.ToObject (www.text);
			success = (string)jsonResponse ["success"] == "true";
			PlayerPrefs.SetInt (Player_credits, (int)jsonResponse ["data"] ["credits"]);
		}

		NewMenu menu = UnityEngine.Object.FindObjectOfType<NewMenu> ();
		if (product == PTID.PT_TOURNAMENT) {
			if (success) {
				menu.TournamentTransactionSuccesfull ();
			} else {
				menu.TournamentTransactionFailed ();
			}
		} else if (product == PTID.PT_USER_LEFT_REVIEW) {
			menu.ReviewReturn ();
		}
	}

	private static void updateToken(WWW www){
		if (www.responseHeaders.ContainsKey (TOKEN_KEY)) {
			setNewToken (www.responseHeaders [TOKEN_KEY]);
		}
	}

	// "." between thousands: 1234567 gives "1.234.567", 950 gives "950".
	public static string intToDot(int value){
		NumberFormatInfo format = new NumberFormatInfo ();
		format.NumberGroupSeparator = ".";
		return value.ToString ("#,0", format);
	}
}
