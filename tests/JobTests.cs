/*
 * Runs the menu's jobs end to end through the engine's scene and frame loop. Each test sets stored
 * prefs or the server's data, then starts a scene with menu() or Scenes.start. It drives the scene
 * with steps and frames, then checks widget text, panel positions, stored prefs, the server's
 * records, tracked hits and the log. A step string either names a button or takes a swipe:, key:
 * or type:field=value form. The server's user 7 is the player the menu shows, and in the popups
 * button 0 goes ahead while button 1 cancels or dismisses.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using AssemblyCSharp;
using Example;
using Facebook.Unity;
using SA.Analytics.Google;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job that the menu does.</summary>
public class JobTests : SceneTest
{
	[Fact]
	public void splashSlidesUpFourSecondsAfterStart()
	{
		// The logo's slideUp flag is still false after 2.8 seconds of frames and true after 3.1,
		// so the switch falls inside that window; the Facebook button slides up with it.
		Scenes.start(Constants.SCENE_SPLASH);
		Scenes.frames(2.8f);
		Assert.False(Scenes.named["img_logo"].GetComponent<Animator>().GetBool("slideUp"));
		Scenes.frames(0.3f);
		Assert.True(Scenes.named["img_logo"].GetComponent<Animator>().GetBool("slideUp"));
		Assert.True(Scenes.named["btn_facebook"].GetComponent<Animator>().GetBool("slideUp"));
	}

	[Fact]
	public void menuStartShowsThePlayerFromTheServerAndStartsTheTimers()
	{
		// The local credit pref is 5 but the label reads 0, so the menu shows the server's count
		// rather than the stored one.
		PlayerPrefs.SetInt(Constants.Player_credits, 5);
		server.grant(7, "PT_NO_ADS");
		menu();
		Scenes.frames(1);
		Assert.Equal("0", text("txt_Credits"));
		Assert.Equal("Ann", text("tx_Username"));
		Assert.True(shown("MN_Tutorial"));
		Assert.Equal(new[] { Constants.PTID.PT_NO_ADS }, Constants.CurrentProducts);
		Assert.StartsWith("UNLOCKS IN ", text("pb_FreeModeText"));
		// A fresh practice wait starts at 1800 seconds; the one second of frames explains the
		// lower bound of 1790.
		Assert.InRange(Constants.getBonusGameTimeLeft(), 1790, 1800);
		// The free credit timer runs from 3600 seconds; two seconds gone leave 3598, shown as
		// 59:58.
		Assert.Equal("FREE CREDIT IN 59:58", text("txt_CreditsBonusText"));
		Assert.Equal(Scenes.Menu, scene);
		// A single menu start takes both counters from 0 to 1; the ad and review tests count their
		// starts on this step.
		Assert.Equal(1, Constants.getMenuCounter());
		Assert.Equal(1, Constants.getReviewCounter());
	}

	[Fact]
	public void swipesKeysAndButtonsMoveThePanelsAndTrackTheScreen()
	{
		menu();
		// Each move is checked twice: by the last tracked screen and by the target panel's x
		// position.
		steps("swipe:left");
		Assert.Equal(GA.menu_default_store, screen);
		Assert.Equal("", text("pp_title"));
		Assert.InRange(Scenes.named["MN_Store"].transform.position.x, 955, 965);
		steps("key:D", "swipe:right");
		Assert.Equal(GA.menu_tournament, screen);
		Assert.InRange(Scenes.named["MN_Tournament"].transform.position.x, 380, 390);
		steps("btn_TourBackToMenu", "btn_TriggerHighscore");
		Assert.Equal(GA.menu_default_contact, screen);
		Assert.InRange(Scenes.named["MN_Highscore"].transform.position.x, 315, 325);
		// After the practice button and a dismissed popup, the store is tracked as the free play
		// store rather than the default one.
		steps("key:A", "btn_BonusGame", "btn_DismissPopUp_1", "btn_TriggerStore");
		Assert.Equal(GA.menu_freeplay_store, screen);
	}

	[Fact]
	public void aTournamentCostsTwoCreditsOnTheServer()
	{
		menu();
		// The player starts with no credits, so going ahead with the new tournament shows NO
		// CREDITS. The share then grants 2, and the second try spends both: 2 - 2 = 0 on the
		// server.
		steps("btn_TournamentGame", "btn_PlayTournament");
		Assert.Equal("NEW TOURNAMENT", text("pp_title"));
		steps("btn_DismissPopUp_0");
		Assert.Equal("NO CREDITS", text("pp_title"));
		steps("btn_DismissPopUp_1", "ShareButton", "btn_DismissPopUp_1", "btn_PlayTournament", "btn_DismissPopUp_0");
		Assert.Equal(Constants.SCENE_GAME, scene);
		Assert.Equal(Constants.CGM_Tournament, PlayerPrefs.GetString(Constants.PL_Key_CurrentGameMode));
		Assert.Equal(0, PlayerPrefs.GetInt(Constants.PL_Key_CurrentRound_Tournament));
		Assert.Equal(0, server.user(7).credits);
	}

	[Fact]
	public void finishedAdsTakeTenMinutesOffTheWaitUntilPracticeStarts()
	{
		menu();
		steps("btn_BonusGame");
		Assert.Equal("TIRED OF WAITING?", text("pp_title"));
		steps("btn_DismissPopUp_0");
		Assert.Equal("WAIT TIME REDUCED", text("pp_title"));
		// A finished ad takes 600 seconds off the 1800-second wait, leaving about 1200.
		Assert.InRange(Constants.getBonusGameTimeLeft(), 1190, 1200);
		steps("btn_DismissPopUp_0", "btn_DismissPopUp_0");
		Assert.Equal("AVAILABLE", text("pb_FreeModePlayText"));
		// With practice available, the same play button starts the game in free play mode rather
		// than a tournament.
		steps("btn_PlayTournament");
		Assert.Equal(Constants.SCENE_GAME, scene);
		Assert.Equal(Constants.CGM_FREE_PLAY, PlayerPrefs.GetString(Constants.PL_Key_CurrentGameMode));
	}

	[Fact]
	public void theFreeCreditTimerCountsDownAcrossRestarts()
	{
		menu();
		Scenes.frames(1);
		Assert.Equal("FREE CREDIT IN 59:58", text("txt_CreditsBonusText"));
		// The bar fills as the timer runs down: 1 - 3598 / 3600 ≈ 0.00056, compared to five
		// decimals.
		Assert.Equal(1 - 3598f / 3600, Scenes.named["im_CreditsBar"].GetComponent<Image>().fillAmount, 5);
		float left = PlayerPrefs.GetFloat(Constants.FC_CurrentBonusTime_Key);
		// A second menu start resumes from the saved remaining time instead of restarting at 3600,
		// so the value drops by one to two seconds.
		menu();
		Assert.InRange(PlayerPrefs.GetFloat(Constants.FC_CurrentBonusTime_Key), left - 2, left - 1);
	}

	[Fact]
	public void closingTheProfileSavesItThroughTheServer()
	{
		menu();
		steps("btn_showProfile");
		// The profile fields come filled from the stored player; closing the profile sends the
		// edits to the server and updates the label and the stored city.
		Assert.Equal("Ann", Scenes.named["pp_ep_username"].GetComponent<InputField>().text);
		Assert.Equal("Utrecht", Scenes.named["pp_ep_city"].GetComponent<InputField>().text);
		steps("type:pp_ep_username=Annie", "type:pp_ep_city=Delft", "btn_closeProfile");
		Assert.Equal("Annie", server.user(7).name);
		Assert.Equal("Delft", server.user(7).city);
		Assert.Equal("Annie", text("tx_Username"));
		Assert.Equal("Delft", Constants.getUserCity());
	}

	[Fact]
	public void logOutClearsTheSessionAndShowsTheSplash()
	{
		menu();
		// Button 1 cancels the logout: the popup moves above y 1000 and the token stays.
		steps("btn_LogOut", "btn_DismissPopUp_1");
		Assert.True(Scenes.named["MN_PopUp"].transform.position.y > 1000);
		Assert.Equal("token-ann-7", Constants.getToken());
		// Button 0 confirms the logout: the splash returns and the session keys and product list
		// are cleared. The login flag is set to False rather than removed.
		steps("btn_LogOut", "btn_DismissPopUp_0");
		Assert.Equal(Constants.SCENE_SPLASH, scene);
		Assert.False(PlayerPrefs.HasKey(Constants.TOKEN_KEY));
		Assert.False(PlayerPrefs.HasKey(Constants.Player_reg_id));
		Assert.False(PlayerPrefs.HasKey(Constants.Player_name));
		Assert.Equal(Constants.False, PlayerPrefs.GetString(Constants.PlayerLogin));
		Assert.Null(Constants.CurrentProducts);
	}

	[Fact]
	public void onlyTheFirstShareGivesTwoCredits()
	{
		menu();
		// The first share grants 2 credits on the server; a second share leaves the count at 2,
		// and the label follows the server.
		steps("ShareButton");
		Assert.Equal("Thank you for sharing!", text("pp_title"));
		Assert.Equal(2, server.user(7).credits);
		steps("btn_DismissPopUp_1", "ShareButton");
		Assert.Equal(2, server.user(7).credits);
		Assert.Equal("2", text("txt_Credits"));
	}

	[Fact]
	public void reviewNowGivesTwoCreditsAndOpensTheStorePage()
	{
		// Four review increments plus the one made by menu() bring the review counter to 5, the
		// start on which the review popup appears.
		for (int i = 0; i < 4; i++)
			Constants.incrementReviewCounter();
		Constants.incrementMenuCounter();
		menu();
		Assert.Contains("REVIEW US", text("pp_title"));
		steps("btn_DismissPopUp_0");
		Assert.Equal(2, server.user(7).credits);
		Assert.True(Constants.hasReviewed());
		// Going ahead grants 2 credits, marks the review as done and opens the store page; the log
		// records the URL that was opened.
		Assert.Contains("OpenURL: market://details?id=", log.ToString());
	}

	[Fact]
	public void theSixthMenuStartPlaysAnAdThenOffersToRemoveAds()
	{
		// Five increments plus this start make the sixth menu start: an ad plays and is tracked,
		// then the remove-ads offer follows, and button 0 opens the store.
		for (int i = 0; i < 5; i++)
			Constants.incrementMenuCounter();
		menu();
		Assert.Contains("event: Advertisement / Presented / Menu / 1", Manager.Client.hits);
		Assert.Contains("REMOVE ADS?", text("pp_title"));
		steps("btn_DismissPopUp_0");
		Assert.Equal(GA.menu_default_store, screen);
	}

	[Fact]
	public void highscoresShowTheServersRankings()
	{
		menu();
		// Scores are grouped with dots, and in this grid they carry two trailing spaces.
		Assert.Equal(new[] {
			new[] { "1.", "Ann", "03/12/2026 14:20:00 Utrecht, Netherlands", "1.234.567  " },
			new[] { "2.", "Bram", "05/12/2026 08:10:00 Gent, Belgium", "98.000  " } }, rows("pn_Grid"));
		Assert.Equal(100, Scenes.named["pn_Grid"].transform.sizeDelta.y);
		Assert.Equal("17 days and 5 minutes left till new winner", text("txt_TimeLeft"));
		Assert.Equal("best player of last month: Bram", text("txt_LastWinner"));
		// The week view adds a third row with no place, so its place column holds only the time
		// and a trailing space.
		steps("weekClick");
		Assert.Equal(3, rows("pn_Grid").Length);
		Assert.Equal("10/12/2026 12:00:00 ", rows("pn_Grid")[2][2]);
		Assert.Equal("best player of last week: Ann", text("txt_LastWinner"));
		steps("allTimeClick");
		// The all-time view has no rows and shows the no-scores text instead.
		Assert.Empty(rows("pn_Grid"));
		Assert.True(shown("txt_NoScores"));
		steps("setToFreePlayMenu");
		Assert.Equal("PRACTICE", text("txt_MenuTitle"));
		Assert.Equal(2, rows("pn_GridFree").Length);
		Assert.Equal(150, Scenes.named["pn_GridFree"].transform.sizeDelta.y);
		steps("setToTournamentMenu");
		Assert.Equal("TOURNAMENT", text("txt_MenuTitle"));
		Assert.Equal(2, rows("pn_Grid").Length);
		// Sixty seconds of frames bring one refresh, two requests in all. With the server stopped,
		// the next minute logs none. Once it serves again, one more arrives, three in all.
		Scenes.frames(60);
		Assert.Equal(2, Regex.Matches(log.ToString(), "GET /highscores/7").Count);
		server.stop();
		Scenes.frames(60);
		serve(data => data);
		Scenes.frames(60);
		Assert.Equal(3, Regex.Matches(log.ToString(), "GET /highscores/7").Count);
	}

	[Fact]
	public void storeLabelsShowPricesAndOwnedProductsAsActive()
	{
		menu();
		// Each product label shows its price. Once the products are granted and a fresh menu start
		// has seen them, the labels read ACTIVE.
		Assert.Equal("BUY FOR € 0.99", text("lb_4"));
		Assert.Equal("BUY FOR € 9.99", text("lb_70"));
		Assert.Equal("BUY FOR € 2.99", text("lb_un_practice"));
		Assert.Equal("BUY FOR € 64.99", text("lb_un_tournament"));
		Assert.Equal("BUY FOR € 1.99", text("lb_ads"));
		foreach (string product in new[] { "PT_UNLIMITED_PRACTICE", "PT_UNLIMITED_TOURNAMENT", "PT_NO_ADS" })
			server.grant(7, product);
		menu();
		Assert.Equal("ACTIVE", text("lb_un_practice"));
		Assert.Equal("ACTIVE", text("lb_un_tournament"));
		Assert.Equal("ACTIVE", text("lb_ads"));
	}

	[Fact]
	public void theSoundOptionIsStoredAndSilencesClicks()
	{
		menu();
		// The highscore press after each toggle is a click whose sound is logged only while sound
		// is on.
		steps("btn_SoundOff", "btn_TriggerHighscore");
		Assert.False(Constants.getSoundOn());
		Assert.True(shown("im_sound_off"));
		Assert.False(shown("im_sound_on"));
		Assert.DoesNotContain("Sound: buttonClick", log.ToString());
		steps("btn_SoundOn", "btn_TriggerHighscore");
		Assert.True(shown("im_sound_on"));
		Assert.Contains("Sound: buttonClick", log.ToString());
	}

	[Fact]
	public void aContactMessageReachesTheServer()
	{
		menu();
		steps("showdialog");
		Assert.True(shown("contact dialog"));
		Assert.True(shown("contact backdrop"));
		// The message reaches the server once, as a JSON object with email and message fields; the
		// toast text is checked exactly as the code spells it.
		steps("type:EmailInput=ann@example.org", "type:MessageInput=Hello", "SendClick");
		Assert.Equal("{\"email\":\"ann@example.org\",\"message\":\"Hello\"}", Assert.Single(server.messages));
		Assert.Equal("Sucessfully Send.", text("txt_toast"));
		steps("exitdialog");
		Assert.False(shown("contact dialog"));
	}

	[Fact]
	public void theShareButtonLogsInOnceAndSharesWhileTheGameWaits()
	{
		menu();
		// Two share presses log in only once but share each time.
		steps("CallFBShare", "CallFBShare");
		Assert.True(FB.IsLoggedIn);
		Assert.Single(Regex.Matches(log.ToString(), "Toast: Login Sucessfully"));
		Assert.Equal(2, Regex.Matches(log.ToString(), "Toast: Shared Sucessfully").Count);
		FBSharing sharing = UnityEngine.Object.FindObjectOfType<FBSharing>();
		// OnHideUnity(false) keeps the toast shown through three seconds of frames;
		// OnHideUnity(true) hides it within two.
		sharing.OnHideUnity(false);
		Scenes.frames(3);
		Assert.True(shown("txt_toast"));
		sharing.OnHideUnity(true);
		Scenes.frames(2);
		Assert.False(shown("txt_toast"));
	}

	[Fact]
	public void screensAreTrackedOncePerChangeAndEventsWithTheirFields()
	{
		menu();
		// The second highscore press adds no screen hit, since the screen did not change. The
		// cancelled logout is an event with label Cancel and value 0, and trackPurchase records
		// its product and amount.
		steps("btn_TriggerHighscore", "btn_TriggerHighscore", "btn_TourBackToMenu", "btn_LogOut", "btn_DismissPopUp_1");
		GA.trackPurchase("coins_10", 10);
		Assert.Equal(new[] { "screen: Menu - Default", "screen: Menu - Contact & Information", "screen: Menu - Default",
			"event: Log Out Pop Up / User Pressed / Cancel / 0", "event: In-App Purchase / Succesfull Purchase / coins_10 / 10" }, Manager.Client.hits);
	}

	[Fact]
	public void aDeckHoldsEachCardOnceShuffled()
	{
		Deck deck = new Deck();
		// Sorted, the deck holds 0 to 51 once each; unsorted, it differs from that order, so it
		// starts shuffled. ShuffleDeck keeps the same 52 cards.
		Assert.Equal(Enumerable.Range(0, 52), deck.cards.OrderBy(c => c));
		Assert.NotEqual(Enumerable.Range(0, 52), deck.cards);
		deck.ShuffleDeck();
		Assert.Equal(Enumerable.Range(0, 52), deck.cards.OrderBy(c => c));
	}

	[Fact]
	public void playersAreRegisteredOnlyWithAPositiveId()
	{
		// A user built without an id, or with id 0, is not registered, while id 7 is; RankedUser
		// prints name, city, country and score.
		Assert.False(new User("ann@example.org", "Ann", "pw", "key", "Netherlands", "Utrecht").isRegistered());
		Assert.False(new User(0, "ann@example.org", "Ann", "pw", "key", "Netherlands", "Utrecht").isRegistered());
		Assert.True(new User(7, "ann@example.org", "Ann", "pw", 4, "key", "Netherlands", "Utrecht").isRegistered());
		Assert.Equal("Ranked User: Ann (Utrecht, Netherlands) - 8100", new RankedUser("Ann", "Netherlands", "Utrecht", 8100, DateTime.Now).ToString());
	}
}
