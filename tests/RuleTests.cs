/*
 * Checks the rules beneath the menu's jobs. It covers how the server's spans and rows are worded
 * and when tournament and practice rounds play, pay or reset. It also covers how the timers wrap,
 * how touches become swipes, and what each popup button, ad, review, Facebook result, token header
 * and network failure leads to. Tests reshape the server's data through serve before menu(), or
 * answer requests with a listener of their own, then drive the menu with steps, frames and
 * touches.
 */
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using AssemblyCSharp;
using Example;
using Facebook.Unity;
using SA.Analytics.Google;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : SceneTest
{
	[Fact]
	public void timeLeftIsWordedFromTheServersSpans()
	{
		// A month span of 1:xx:05:00 is worded as 1 day and 5 minutes, dropping the unreadable
		// part and the zero seconds. The day span 5:00 leaves its view at loading... with no rows.
		serve(data => {
			data["highscores"]["day"]["timeLeft"] = "5:00";
			data["highscores"]["month"]["timeLeft"] = "1:xx:05:00";
			return data;
		});
		menu();
		Assert.Equal("1 day and 5 minutes left till new winner", text("txt_TimeLeft"));
		steps("weekClick");
		Assert.Equal("2 days, 3 hours and 4 minutes left till new winner", text("txt_TimeLeft"));
		steps("dailyClick");
		Assert.Equal("loading...", text("txt_TimeLeft"));
		Assert.Empty(rows("pn_Grid"));
		// The local view replaces both texts with a fixed heading and the four suits.
		steps("localClick");
		Assert.Equal("HIGHSCORE OVERVIEW", text("txt_TimeLeft"));
		Assert.Equal("♠   ♥   ♦   ♣", text("txt_LastWinner"));
	}

	[Fact]
	public void rowsPutACommaOnlyBetweenCityAndCountryAndDotTheScores()
	{
		// An empty country or city drops the comma as well, so a row carries a single place name.
		serve(data => {
			data["highscores"]["global"]["scores"][0]["country"] = "";
			data["highscores"]["global"]["scores"][1]["city"] = "";
			return data;
		});
		menu();
		Assert.Equal(new[] {
			new[] { "1.", "Bram", "30/11/2026 10:00:00 Gent", "9.900" },
			new[] { "2.", "Ann", "28/11/2026 19:00:00 Netherlands", "8.100" } }, rows("pn_GridFree"));
		// intToDot groups thousands with dots: 1234567 becomes 1.234.567, and 950 gets no dot.
		Assert.Equal("1.234.567", Constants.intToDot(1234567));
		Assert.Equal("950", Constants.intToDot(950));
	}

	/// <summary>
	/// Sets the stored tournament round, starts the menu, reads the round message, opens the
	/// tournament panel and presses play. It then reports the message, the scene and the stored
	/// round afterwards.
	/// </summary>
	string playTournament(int round)
	{
		PlayerPrefs.SetInt(Constants.PL_Key_CurrentRound_Tournament, round);
		menu();
		string message = text("txt_tournament_message");
		steps("btn_TournamentGame", "btn_PlayTournament");
		return message + ", then " + scene + " " + PlayerPrefs.GetInt(Constants.PL_Key_CurrentRound_Tournament);
	}

	[Fact]
	public void tournamentRoundsDecideBetweenPlayingPayingAndStartingOver()
	{
		// Unlike round 0, round 3 shows as round 4 and goes straight to the game with the round
		// kept. Round 11 stays in the menu and sets the round to -1. With unlimited tournaments,
		// once a menu start has seen the grant, both cases enter the game with the round reset to
		// 0.
		Assert.Equal("PLAY ROUND 4, then Game 3", playTournament(3));
		Assert.Equal("PLAY ROUND 12, then Menu -1", playTournament(11));
		server.grant(7, "PT_UNLIMITED_TOURNAMENT");
		menu();
		Assert.Equal("UNLIMITED, then Game 0", playTournament(-1));
		Assert.Equal("PLAY ROUND 12, then Game 0", playTournament(11));
	}

	[Fact]
	public void practiceResetsPastRoundTenSkippedAdsTakeNothingOffAndUnlimitedAlwaysPlays()
	{
		// Round 11 is past ten, so this menu start sets the practice round and its round scores
		// back to 0 and marks the practice game unavailable.
		PlayerPrefs.SetString(Constants.FG_BonusGameAvailable_Key, Constants.True);
		PlayerPrefs.SetInt(Constants.PL_Key_CurrentRound_FreePlay, 11);
		PlayerPrefs.SetInt(Constants.getKeyRoundScore(false, 3), 500);
		menu();
		Assert.Equal(0, PlayerPrefs.GetInt(Constants.PL_Key_CurrentRound_FreePlay));
		Assert.Equal(0, PlayerPrefs.GetInt(Constants.getKeyRoundScore(false, 3)));
		Assert.Equal(Constants.False, PlayerPrefs.GetString(Constants.FG_BonusGameAvailable_Key));
		// A skipped ad takes nothing off the 1800-second wait, and the offer stays open.
		Advertisement.nextResult = ShowResult.Skipped;
		steps("btn_BonusGame", "btn_DismissPopUp_0");
		Assert.InRange(Constants.getBonusGameTimeLeft(), 1790, 1800);
		Assert.Equal("TIRED OF WAITING?", text("pp_title"));
		server.grant(7, "PT_UNLIMITED_PRACTICE");
		menu();
		steps("btn_BonusGame");
		// With unlimited practice, the practice button opens no popup and play starts the game.
		Assert.Equal("", text("pp_title"));
		steps("btn_PlayTournament");
		Assert.Equal(Constants.SCENE_GAME, scene);
	}

	[Fact]
	public void theFreeCreditTimerWrapsAtZero()
	{
		// With one second left, the timer runs out during the menu start and starts over at 3600,
		// so the bar shows 1 - 3600 / 3600 = 0.
		PlayerPrefs.SetFloat(Constants.FC_CurrentBonusTime_Key, 1);
		menu();
		Assert.Equal(3600, PlayerPrefs.GetFloat(Constants.FC_CurrentBonusTime_Key));
		Assert.Equal("FREE CREDIT IN 00:00", text("txt_CreditsBonusText"));
		Assert.Equal(0, Scenes.named["im_CreditsBar"].GetComponent<Image>().fillAmount);
	}

	static void touch(float x, float y, float dx, float dy)
	{
		// Runs one frame whose host input adds a single touch. Engine.Frame clears Input.touches
		// at the end of every frame, so each touch lasts for that frame only.
		Engine.Frame(Scenes.frameTime, () => Input.touches.Add(new Touch { position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy) }));
	}

	[Fact]
	public void aTouchSwipesOnceAndOnlyWhenItDragsFarEnoughSideways()
	{
		menu();
		// Sideways moves of 3 and 3 units do not swipe, and neither do mostly vertical drags, even
		// one 200 units long.
		touch(640, 360, 0, 0);
		touch(637, 360, -3, 0);
		touch(634, 360, -3, 0);
		touch(634, 360, 0, 0);
		touch(634, 300, 0, -60);
		touch(600, 100, -34, -200);
		Assert.Equal(GA.menu_default, screen);
		// A leftward drag of 10 and then 200 swipes once, to the store.
		touch(634, 360, 0, 0);
		touch(624, 360, -10, 0);
		touch(424, 360, -200, 0);
		Assert.Equal(GA.menu_default_store, screen);
		// Reversing within the same unbroken run of touches does nothing. The empty frame ends the
		// run, and the next rightward drag swipes back to the default screen.
		touch(424, 360, 0, 0);
		touch(434, 360, 10, 0);
		touch(634, 360, 200, 0);
		Assert.Equal(GA.menu_default_store, screen);
		Engine.Frame(Scenes.frameTime);
		touch(640, 360, 0, 0);
		touch(650, 360, 10, 0);
		touch(850, 360, 200, 0);
		Assert.Equal(GA.menu_default, screen);
	}

	[Fact]
	public void eachPopUpsButtonsDoWhatItsStateSays()
	{
		menu();
		// Cancelling the new tournament popup starts no transaction and moves the popup above y
		// 1000.
		steps("btn_TournamentGame", "btn_PlayTournament", "btn_DismissPopUp_1");
		Assert.DoesNotContain("transaction", log.ToString());
		Assert.True(Scenes.named["MN_PopUp"].transform.position.y > 1000);
		// Going ahead without credits gives NO CREDITS, and going ahead again opens the store
		// under the tournament screen.
		steps("btn_PlayTournament", "btn_DismissPopUp_0", "btn_DismissPopUp_0");
		Assert.Equal(GA.menu_tournament_store, screen);
		// The share thank-you popup hides button 0 and sits at y 430 to 434 until button 1
		// dismisses it.
		steps("ShareButton");
		Assert.False(shown("pp_btn_0"));
		Assert.InRange(Scenes.named["MN_PopUp"].transform.position.y, 430, 434);
		steps("btn_DismissPopUp_1");
		Assert.True(Scenes.named["MN_PopUp"].transform.position.y > 1000);
	}

	[Fact]
	public void adsAndReviewsComeOnTheirMenuStartsUntilOwnedOrDone()
	{
		List<int> ads = new List<int>(), reviews = new List<int>();
		// Over fifteen starts, the remove-ads offer comes on starts 6 and 9 and the review offer
		// on 5 and 10. From start 11 the no-ads product is owned and the review is done, so
		// neither comes again. Each review is answered Not Now, which is tracked as an event.
		for (int start = 1; start <= 15; start++) {
			if (start == 11) {
				server.grant(7, "PT_NO_ADS");
				Constants.leaveReview();
			}
			menu();
			if (text("pp_title").Contains("REMOVE ADS?"))
				ads.Add(start);
			if (text("pp_title").Contains("REVIEW US")) {
				reviews.Add(start);
				steps("btn_DismissPopUp_1");
			}
		}
		Assert.Equal(new[] { 6, 9 }, ads);
		Assert.Equal(new[] { 5, 10 }, reviews);
		Assert.Contains("event: Review Pop Up / User Pressed / Not Now / 0", Manager.Client.hits);
	}

	[Fact]
	public void cancelledOrFailedFacebookCallsGiveNothing()
	{
		menu();
		// A cancelled share and a failed one give no credits, and a cancelled login leaves the
		// player logged out with no toast. A later successful share still grants the 2 first-share
		// credits.
		FB.cancelNext = true;
		steps("ShareButton");
		FB.errorNext = "no network";
		steps("ShareButton");
		Assert.Equal(0, server.user(7).credits);
		FB.cancelNext = true;
		steps("CallFBShare");
		Assert.False(FB.IsLoggedIn);
		Assert.DoesNotContain("Toast:", log.ToString());
		steps("ShareButton");
		Assert.Equal(2, server.user(7).credits);
	}

	[Fact]
	public void aTokenInAnAnswersHeaderReplacesTheStoredOne()
	{
		// The listener answers every request on the server's host with status 500 and a TOKEN
		// header. WWW keeps response headers even when error is set, so the menu still takes the
		// new token.
		server.stop();
		HttpListener fake = new HttpListener();
		fake.Prefixes.Add(Constants.hostName);
		fake.Start();
		Task.Run(() => {
			while (true) {
				HttpListenerContext context = fake.GetContext();
				context.Response.Headers["TOKEN"] = "fresh";
				context.Response.StatusCode = 500;
				context.Response.Close();
			}
		});
		menu();
		Assert.Equal("fresh", Constants.getToken());
		// A later request, the profile save, replaces the token set here in the same way.
		Constants.setNewToken("old");
		steps("btn_closeProfile");
		Assert.Equal("fresh", Constants.getToken());
		fake.Close();
	}

	[Fact]
	public void offlineTheMenuWarnsOnceAndSendsNothing()
	{
		// Offline, WWW fails at once without sending, so the log gains no server: line. The first
		// menu start warns NO CONNECTION and the second does not. Each job then fails with its own
		// message, and the profile keeps the old name.
		Application.internetReachability = NetworkReachability.NotReachable;
		menu();
		Assert.Equal("NO CONNECTION", text("pp_title"));
		menu();
		Assert.Equal("", text("pp_title"));
		steps("btn_TriggerStore");
		Assert.Equal("YOU ARE OFFLINE", text("pp_title"));
		steps("btn_DismissPopUp_1", "btn_TournamentGame", "btn_PlayTournament", "btn_DismissPopUp_0");
		Assert.StartsWith("Unable to establish a connection", text("pp_body"));
		steps("btn_DismissPopUp_1", "btn_showProfile", "type:pp_ep_username=Annie", "btn_closeProfile");
		Assert.StartsWith("Could not save changes", text("pp_body"));
		Assert.Equal("Ann", Constants.getUserName());
		steps("SendClick", "CallFBShare");
		// The contact send and the Facebook share each show the network toast, two in all.
		Assert.Equal(2, Regex.Matches(log.ToString(), "Toast: Network Connection Is Required").Count);
		Assert.DoesNotContain("server:", log.ToString());
	}

	[Fact]
	public void theStoreWaitsForProductsAndOnlyARejectedTokenLogsOutOnce()
	{
		menu();
		// With the server stopped, opening the tournament panel shows no popup.
		server.stop();
		steps("btn_TournamentGame", "btn_TourBackToMenu");
		Assert.Equal("", text("pp_title"));
		serve(data => data);
		// With no product list, the store press shows LOADING... and the screen stays the default
		// one.
		Constants.CurrentProducts = null;
		steps("btn_TriggerStore");
		Assert.Equal("LOADING...", text("pp_title"));
		Assert.Equal(GA.menu_default, screen);
		// A rejected token brings NOT AUTHORIZED, tracked once, and dismissing it returns to the
		// splash.
		Constants.setNewToken("wrong");
		steps("btn_DismissPopUp_1", "btn_TournamentGame");
		Assert.Equal("NOT AUTHORIZED", text("pp_title"));
		Assert.Single(Manager.Client.hits, "event: Not Authorized Pop Up / Showed / Menu - Tournament / 1");
		steps("btn_DismissPopUp_1");
		Assert.Equal(Constants.SCENE_SPLASH, scene);
	}
}
