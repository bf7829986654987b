/*
 * Wraps the SA Google Analytics manager in static helpers that send screen views and events, and
 * holds the screen and event name strings that callers pass in. Each track method starts tracking
 * through init on its first call, so callers need no separate setup step. trackScreen remembers
 * the last screen it sent in current_screen, so calling it again for the same screen sends
 * nothing. trackPurchase reuses trackEvent with a fixed category and action.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public static class GA
	{
		/// <summary>
		/// Last screen sent by trackScreen. It starts empty, so the first call with any non-empty
		/// name sends a hit. It is public, so code elsewhere that writes it changes which screen
		/// counts as a repeat.
		/// </summary>
		public static string current_screen = string.Empty;
		private static string host = "STM";

		public static string scene_splash = "Splash Scene";
		public static string splash_screen = "Splash - Splash Screen";
		public static string splash_default = "Splash - Log In Options";
		public static string splash_native_register = "Splash - Native Register";
		public static string splash_native_login = "Splash - Native Log-in";
		public static string splash_facebook_mail = "Splash - Facebook Mail Entry";
		public static string splash_forgot_password = "Splash - Forgot Password";
		public static string event_user_LoggedIn_facebook = "User_LoggedIn_Facebook";

		public static string menu_default = "Menu - Default";
		public static string menu_default_store = "Menu - Store";
		public static string menu_default_contact = "Menu - Contact & Information";
		public static string menu_tournament = "Menu - Tournament";
		public static string menu_tournament_store = "Menu - Tournament Store";
		public static string menu_freeplay = "Menu - Practice";
		public static string menu_freeplay_store = "Menu - Practice Store";

		public static string game_free_play = "Game - Practice";
		public static string game_tournament = "Game - Tournament";

		public static string round_finished = "Round Finished";
		public static string game_finished = "Game Finished";
		public static string user_chose = "User Chose";
		public static string user_chose_exit = "User Chose Exit";
		public static string exit_pop_up = "Exit Pop Up";

        public static string register = "Register";
        public static string authenticate = "Authenticate";

        public static string unauthorized_pop_up = "Not Authorized Pop Up";
        public static string action_showed = "Showed";
        public static string user_chose_OK = "User Chose OK";

		/// <summary>
		/// Set by init. The track methods check it so they only call StartTracking before their
		/// first hit.
		/// </summary>
		private static bool is_init = false;

		public static void init()
		{
			SA.Analytics.Google.Manager.StartTracking();
			is_init = true;
		}

		public static void trackScreen(string screen)
		{			
			if(!is_init)
				init();
			// Skips consecutive repeats. For example, menu_default twice sends one hit, while
			// menu_default, menu_default_store, menu_default sends three.
			if(current_screen != screen)
			{
				current_screen = screen;
				SA.Analytics.Google.Manager.Client.SendScreenHit(screen);
			}
		}

		public static void trackEvent(string category, string action, string label, int value)
		{
			if(!is_init)
				init();
			// The Set calls fill the hit created here on the shared Client, so CreateHit must come
			// first and Send last.
			SA.Analytics.Google.Manager.Client.CreateHit(SA.Analytics.Google.HitType.EVENT);
			SA.Analytics.Google.Manager.Client.SetEventCategory(category);
			SA.Analytics.Google.Manager.Client.SetEventAction(action);
			SA.Analytics.Google.Manager.Client.SetEventLabel(label);
			SA.Analytics.Google.Manager.Client.SetEventValue(value);
			SA.Analytics.Google.Manager.Client.Send();
		}

		public static void trackPurchase(string purchase, int value)
		{
			trackEvent("In-App Purchase", "Succesfull Purchase", purchase, value);
		}

		/// <summary>
		/// Builds a label such as "round: 3" for r = 3, and a negative r keeps its minus sign, as
		/// in "round: -1".
		/// </summary>
		public static string round(int r)
		{
			return "round: " + r;
		}
	}
}
