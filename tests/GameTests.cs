using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh and gives it the commands a player would type.</summary>
public class GameTests
{
	/// <summary>
	/// The commands run in order against the same running game, and what each returns is appended,
	/// so a closing show puts the screen dump at the end of the string the assertions search.
	/// </summary>
	static string go(params string[] commands)
	{
		StringBuilder output = new StringBuilder();
		foreach (string c in commands)
			output.Append(Example.command(c));
		return output.ToString();
	}

	/// <summary>What the commands write to the log.</summary>
	static string logged(params string[] commands)
	{
		// Whatever the game writes to Console.Out while the commands run goes into a StringWriter,
		// such as the "ad requested" lines counted later. The previous writer is then put back, so
		// later output prints as before.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		go(commands);
		Console.SetOut(console);
		return log.ToString();
	}

	/// <summary>A score on the leaderboard server, sent as a player elsewhere would.</summary>
	static void seed(int level, int count)
	{
		// Posts count scores named p1 up to p{count}, each worth its own index, so p{count} is the
		// best. For example, seed(1, 12) gives a board from "p12 12" down to "p1 1", which the
		// leaderboard tests page through ten at a time. A non-null error fails the test at once.
		for (int n = 1; n <= count; n++)
			Assert.Null(new WWW(GameSettings.i.server + "add?level=" + level + "&name=p" + n + "&score=" + n).error);
	}

	static Menu menu()
	{
		// GameObject.Find returns only objects that are active in the hierarchy, so this works
		// only while the Menu object is on in the current scene.
		return GameObject.Find("Menu").GetComponent<Menu>();
	}

	/// <summary>Starts the game, picks the track through the menu and taps to start; the race begins at GO, 4 s later.</summary>
	static void countdown(int track)
	{
		// The track number becomes part of the handler name, so countdown(2) taps
		// onClickSelectTrack2. The 1 s wait covers the scene load that follows onClickLoadLevel
		// before the tap to start.
		Example.start(false);
		go("tap onClickMainPlay", "tap onClickSelectTrack" + track, "tap onClickLoadLevel", "wait 1", "tap onClickTap2Start");
	}

	static int score(string shown)
	{
		// Takes the first run of digits after "score ", so "player RACE score 37" gives 37.
		// int.Parse throws on an empty match, which makes a screen with no score line fail the
		// test.
		return int.Parse(Regex.Match(shown, @"score (\d+)").Groups[1].Value);
	}

	/// <summary>
	/// After GO the score must be positive and still higher one second later, which shows the race
	/// is adding points as time runs.
	/// </summary>
	[Fact]
	public void startsAndARaceGetsUnderWay()
	{
		Example.start(false);
		Assert.Contains("transMain", go("show"));
		Assert.Contains("transTaptoStart", go("tap onClickMainPlay", "tap onClickSelectTrack1", "tap onClickLoadLevel", "wait 1", "show"));
		string race = go("tap onClickTap2Start", "wait 6", "show");
		Assert.StartsWith("scene 1", race);
		Assert.Contains("player RACE", race);
		Assert.True(score(race) > 0 && score(go("wait 1", "show")) > score(race));
	}

	/// <summary>
	/// The first run keeps the default options and expects the no-gyro instructions. The second
	/// turns the gyroscope on, which selects the gyro instructions, then turns instructions off.
	/// After that, choosing a track reaches scene 1 without any tap on onClickLoadLevel.
	/// </summary>
	[Fact]
	public void menu2PlayShowsTheTrackChoiceAndInstructionsThenLoadsTheTrack()
	{
		Example.start(false);
		Assert.Contains("transSelectTrack", go("tap onClickMainPlay", "show"));
		Assert.Contains("transInstructionsNOGyro", go("tap onClickSelectTrack2", "show"));
		Assert.Contains("transLoading", go("tap onClickLoadLevel", "show"));
		Assert.Equal(1, PlayerPrefs.GetInt("timesPlayed"));
		Assert.StartsWith("scene 2", go("wait 0.1", "show"));

		Example.start(false);
		go("tap onClickMainOptions", "tap UIGyroscope", "back", "tap onClickMainPlay");
		Assert.Contains("transInstructionsGyro", go("tap onClickSelectTrack1", "show"));
		go("back", "back", "tap onClickMainOptions", "tap UIInstructions", "back", "tap onClickMainPlay", "tap onClickSelectTrack1");
		Assert.StartsWith("scene 1", go("wait 0.1", "show"));
	}

	/// <summary>
	/// Track 1 gets 12 server scores and a local 50, and track 2 gets one server score. Online
	/// shows "retrieving..." until the answer arrives. Next shows ranks 11 and 12, two Prev taps
	/// stop at page 1, and Page1 jumps there. Track 2 shows its single score and an empty local
	/// list. The last step reopens the screen and expects one Next to land on rank 11.
	/// </summary>
	[Fact]
	public void menu2LeaderboardsShowTheLocalListAndTheServersPagesPerTrack()
	{
		Example.start(false);
		seed(1, 12);
		seed(2, 1);
		GameSettings.i.addScoreLocal(50);
		string shown = go("tap onClickMainLeaderboards", "show");
		Assert.Contains("textLeaderboardCurrentLevel: (1)", shown);
		Assert.Contains("transLeaderboardsLOCAL\n    textLeaderboardLOCAL: 1. 50", shown);
		Assert.Contains("textLeaderboardONLINE: retrieving...", go("tap onClickLeaderboardONLINE", "wait 0.1", "show"));
		Assert.Contains("textLeaderboardONLINE: 1. p12 12 | 2. p11 11", go("wait 1", "show"));
		Assert.Contains(": 11. p2 2 | 12. p1 1", go("tap onClickLeaderboardNext", "wait 0.5", "show"));
		Assert.Contains(": 1. p12 12", go("tap onClickLeaderboardPrev", "tap onClickLeaderboardPrev", "wait 0.5", "show"));
		Assert.Contains(": 1. p12 12", go("tap onClickLeaderboardNext", "tap onClickLeaderboardPage1", "wait 0.5", "show"));
		shown = go("tap onClickLeaderboardTrack2", "wait 0.5", "show");
		Assert.Contains("(2)", shown);
		Assert.Contains("textLeaderboardONLINE: 1. p1 1 | \n", shown);
		Assert.Contains("transLeaderboardsLOCAL\n    textLeaderboardLOCAL: \n", go("tap onClickLeaderboardLOCAL", "show"));
		Assert.Contains("textLeaderboardLOCAL: 1. 50", go("tap onClickLeaderboardTrack1", "show"));
		Assert.Contains(": 11. p2 2", go("tap onClickLeaderboardNext", "back", "tap onClickMainLeaderboards", "tap onClickLeaderboardNext", "tap onClickLeaderboardONLINE", "wait 0.5", "show"));
	}

	/// <summary>
	/// Each tap flips one setting away from its default. Sound goes off, so AudioListener.volume
	/// drops to 0, instructions go off and the gyroscope goes on, and all three are stored in
	/// PlayerPrefs. After a race and the pause exit, the options screen of the reloaded menu reads
	/// them back.
	/// </summary>
	[Fact]
	public void menu2OptionsFlipAndSaveTheSettingsAndALaterMenuShowsThem()
	{
		Example.start(false);
		go("tap onClickMainOptions", "tap UISound", "tap UIInstructions", "tap UIGyroscope");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(new[] { 0, 0, 1 }, new[] { PlayerPrefs.GetInt("sound"), PlayerPrefs.GetInt("showInstructions"), PlayerPrefs.GetInt("accelometer") });
		go("back", "tap onClickMainPlay", "tap onClickSelectTrack1", "wait 1", "back", "tap onClickPauseExit", "wait 0.1", "tap onClickMainOptions");
		Assert.Contains("UISound: off\n  UIInstructions: off\n  UIGyroscope: on", go("show"));
	}

	/// <summary>
	/// For the first half second the main screen shows transContactingStore, and then the
	/// remove-ads button. An unpaid answer keeps that button, and the wrong code "abc" leaves the
	/// promo locked. Once IAB.i.answerPaid() is called, a purchase removes the button, so the
	/// screen ends at transMain.
	/// </summary>
	[Fact]
	public void menu2StoreAnswersUnpaidAndAWrongPromoCodeUnlocksNothing()
	{
		Example.start(false);
		Assert.Contains("transMain\n  transContactingStore", go("show"));
		Assert.Contains("transMain\n  transRemoveAds", go("wait 0.5", "show"));
		Assert.Contains("unpaid", logged("tap onClickRemoveAds"));
		Assert.Contains("transRemoveAds", go("wait 1", "show"));
		Assert.Contains("more apps", logged("tap onClickShowMoreApps"));
		go("tap onClickMainOptions", "type abc", "tap onClickPromoOK", "wait 0.5");
		Assert.DoesNotContain("transPromoSucces", go("show"));
		Assert.False(GameSettings.i.getPromoUnlocked());

		go("back");
		IAB.i.answerPaid();
		Assert.EndsWith("transMain\n", go("tap onClickRemoveAds", "wait 1", "show"));
	}

	/// <summary>
	/// From the track's instructions screen, back returns to the track choice. Two more backs go
	/// first to main and then out of main, and only that last one sets Host.quit.
	/// </summary>
	[Fact]
	public void menu2BackGoesToMainOrTheTrackChoiceAndQuitsOnMain()
	{
		Example.start(false);
		foreach (string screen in new[] { "onClickMainPlay", "onClickMainLeaderboards", "onClickMainOptions" })
			Assert.Contains("transMain", go("tap " + screen, "back", "show"));
		Assert.Contains("transSelectTrack", go("tap onClickMainPlay", "tap onClickSelectTrack1", "back", "show"));
		Assert.False(Host.quit);
		go("back", "back");
		Assert.True(Host.quit);
	}

	/// <summary>
	/// The buttons are 1280 wide and 144 tall, starting at y = 144, so they span 144–288, 288–432
	/// and 432–576. Clicks at y 200, 300 and 500 therefore hit the first, second and third button.
	/// </summary>
	[Fact]
	public void menuMainButtonsOpenSurvivalLeaderboardsAndOptions()
	{
		Example.start(true);
		Assert.Contains("button 0,144 1280x144\nbutton 0,288 1280x144\nbutton 0,432 1280x144", go("show"));
		go("click 640 200");
		Assert.Equal(Menu.State.SURVIVAL, menu().state);
		go("back", "click 640 300");
		Assert.Equal(Menu.State.LEADERBOARDS_MAIN, menu().state);
		go("back", "click 640 500");
		Assert.Equal(Menu.State.OPTIONS, menu().state);
	}

	/// <summary>
	/// Clicks at y 150, 300 and 450 flip sound, instructions and gyroscope. Each button's image
	/// must match the stored value, and a second click on sound turns it back on.
	/// </summary>
	[Fact]
	public void menuOptionsFlipAndSaveTheSettingsAndTheirImagesFollow()
	{
		Example.start(true);
		string shown = go("click 640 500", "click 640 150", "click 640 300", "click 640 450", "show");
		Assert.Contains("\" SOUND?\" optionsOffTex", shown);
		Assert.Contains("\" SHOW INSTRUCTIONS?\" optionsOffTex", shown);
		Assert.Contains("\" USE GYROSCOPE?\" optionsOnTex", shown);
		Assert.Equal(new[] { 0, 0, 1 }, new[] { PlayerPrefs.GetInt("sound"), PlayerPrefs.GetInt("showInstructions"), PlayerPrefs.GetInt("accelometer") });
		Assert.Contains("\" SOUND?\" optionsOnTex", go("click 640 150", "show"));
	}

	/// <summary>
	/// With 25 server scores, a long hold at y 520 must stop at −1.08 × 720 = −777.6 and one at y
	/// 250 at 0, so scrolling is held within both bounds. Two clicks at x 1100 reach rank 21, and x
	/// 800 goes back to rank 11. Starting from x 400 or reopening the board, one click at x 1100
	/// gives rank 11, so paging restarts from page 1.
	/// </summary>
	[Fact]
	public void menuLeaderboardsScrollWithinBoundsAndPageFromTheFirstPage()
	{
		Example.start(true);
		seed(1, 25);
		GameSettings.i.addScoreLocal(7);
		Assert.Contains("\"1. 7 | \"", go("click 640 300", "show"));
		Assert.Contains("\"1. p25 25 |", go("click 900 150", "wait 0.1", "show"));
		go("hold 1000 520 10");
		Assert.Equal(-1.08 * 720, menu().scrollPosition, 1);
		go("hold 1000 250 10");
		Assert.Equal(0f, menu().scrollPosition);
		Assert.Contains("\"21. p5 5 |", go("click 1100 650", "click 1100 650", "wait 0.1", "show"));
		Assert.Contains("\"11. p15 15 |", go("click 800 650", "wait 0.1", "show"));
		Assert.Contains("\"11. p15 15 |", go("click 400 650", "click 1100 650", "wait 0.1", "show"));
		Assert.Contains("\"11. p15 15 |", go("back", "click 640 300", "click 1100 650", "wait 0.1", "show"));
	}

	/// <summary>
	/// Choosing survival shows the instructions. The click at (10, 10) moves on, counts one play
	/// and loads scene 1. In the second run instructions are turned off first, so survival loads
	/// the track directly.
	/// </summary>
	[Fact]
	public void menuSurvivalShowsTheInstructionsThenLoadsTheTrack()
	{
		Example.start(true);
		go("click 640 200", "click 10 10");
		Assert.Contains("label 0,288 1280x144", go("show"));
		Assert.Equal(1, PlayerPrefs.GetInt("timesPlayed"));
		Assert.StartsWith("scene 1", go("wait 0.1", "show"));

		Example.start(true);
		Assert.StartsWith("scene 1", go("click 640 500", "click 640 300", "back", "click 640 200", "wait 0.1", "show"));
	}

	[Fact]
	public void menuBackGoesToTheMainMenuAndQuitsThere()
	{
		Example.start(true);
		foreach (float y in new[] { 200f, 300f, 500f })
		{
			go("click 640 " + y, "back");
			Assert.Equal(Menu.State.MAIN, menu().state);
		}
		Assert.False(Host.quit);
		go("back");
		Assert.True(Host.quit);
	}

	/// <summary>
	/// Both tracks are checked with the same expectations. Track 1 must still give its exact start
	/// coordinates under a comma-decimal culture.
	/// </summary>
	[Fact]
	public void trackLoadsItsSubTracksAndSpawnsEnemiesAndPowerUpsInTiers()
	{
		foreach (int track in new[] { 1, 2 })
		{
			Example.start(false);
			// Track 1 loads on a device whose locale writes decimals with a comma.
			CultureInfo.CurrentCulture = new CultureInfo(track == 1 ? "nl-NL" : "");
			// Two 0.02 s waits are only one or two frames of 1/60 s each, so the track must not be
			// ready yet. It must become ready 0.1 s later, which means building it spans several
			// frames.
			go("tap onClickMainPlay", "tap onClickSelectTrack" + track, "tap onClickLoadLevel", "wait 0.02", "wait 0.02");
			Assert.False(Track.i._ready);
			go("wait 0.1");
			Assert.True(Track.i._ready);
			for (int h = 0; h < 3; h++)
				Assert.InRange(Track.i.getTrackLength(h), 250f, 400f);
			Assert.Equal(track == 1 ? 145f : 200f, Track.i.getStartPosition(0).x, 2);
			Assert.Equal(track == 1 ? -125.57f : -95.26f, Track.i.getStartPosition(2).z, 2);
			// There are six power-ups for each of the three sub-tracks and 24 enemies in each
			// tier, and only the easy tier starts active.
			Assert.Equal(3 * 6, Track.i.spawnedPowerups.Count);
			Assert.Equal(new[] { 24, 24, 24 }, new[] { Track.i.easyEnemies.Count, Track.i.midEnemies.Count, Track.i.hardEnemies.Count });
			Assert.All(Track.i.easyEnemies, e => Assert.True(e.gameObject.activeSelf));
			Assert.All(Track.i.midEnemies, e => Assert.False(e.gameObject.activeSelf));
		}
		// The loop ends with track 2 loaded, so this race runs there. After one full circle the
		// mid tier is on and the hard tier still off, and every sub-track and star model is shown.
		go("tap onClickTap2Start", "wait 30");
		Assert.Equal(1, Track.i.fullCircles);
		Assert.All(Track.i.midEnemies, e => Assert.True(e.gameObject.activeSelf));
		Assert.All(Track.i.hardEnemies, e => Assert.False(e.gameObject.activeSelf));
		for (int h = 0; h < 3; h++)
			Assert.True(Track.i.trackModel.GetChild(h).gameObject.activeSelf && Track.i.starModel.GetChild(h).gameObject.activeSelf);
	}

	/// <summary>
	/// Right after loading, a tap leaves the player in TAPTOSTART. A tap 0.1 s later starts the
	/// countdown, which shows 3, 2 and 1 a second apart and then GO, with the ship at its default
	/// speed.
	/// </summary>
	[Fact]
	public void tapToStartCountsDownThenRaces()
	{
		Example.start(false);
		go("tap onClickMainPlay", "tap onClickSelectTrack1", "tap onClickLoadLevel", "wait 0.02", "wait 0.02");
		Assert.Contains("player TAPTOSTART", go("tap onClickTap2Start", "show"));
		go("wait 0.1", "tap onClickTap2Start");
		Assert.Contains("player COUNTDOWN", go("show"));
		Assert.Contains("transCountdown\n  3\nplayer COUNTDOWN", go("wait 1.5", "show"));
		Assert.Contains("transCountdown\n  2\nplayer COUNTDOWN", go("wait 1", "show"));
		Assert.Contains("transCountdown\n  1\nplayer COUNTDOWN", go("wait 1", "show"));
		string race = go("wait 1", "show");
		Assert.Contains("transCountdown\n  GO\ntransPoints\n  textPoints: " + score(race), race);
		Assert.Equal(Player.i.defaultSpeed, Player.i.speed);
		Assert.True(score(go("wait 1", "show")) > score(race));
	}

	/// <summary>
	/// Ten seconds after GO the ship is on sub-level 1, with points equal to the first sub-track's
	/// length. Twenty seconds later it has wrapped to sub-level 0 with all three lengths banked,
	/// matched to one decimal place.
	/// </summary>
	[Fact]
	public void theShipGoesOnFromTheNextSubTrackAndBanksTheLength()
	{
		countdown(2);
		Assert.Contains("sub-level 1", go("wait 4", "wait 10", "show"));
		Assert.Equal(Track.i.getTrackLength(0), Player.i.points);
		go("wait 20");
		Assert.Equal(0, Track.i.currentSubLevel);
		Assert.Equal(Track.i.getTrackLength(0) + Track.i.getTrackLength(1) + Track.i.getTrackLength(2), Player.i.points, 1);
	}

	/// <summary>
	/// A press at x 100 of the 1280-wide screen turns the ship positive, and one at x 1200 turns it
	/// negative. With the gyroscope on, a press leaves rotation at 0, and a tilt of 0.5 turns it
	/// negative.
	/// </summary>
	[Fact]
	public void aHeldPressSteersByHalfOrTiltSteersWithTheGyroscope()
	{
		countdown(1);
		go("wait 4.1", "hold 100 360 1");
		Assert.True(Player.i.rotation > 0);
		go("hold 1200 360 2");
		Assert.True(Player.i.rotation < 0);

		Example.start(false);
		go("tap onClickMainOptions", "tap UIGyroscope", "back", "tap onClickMainPlay", "tap onClickSelectTrack1", "tap onClickLoadLevel", "wait 1", "tap onClickTap2Start", "wait 4.1", "hold 100 360 1");
		Assert.Equal(0f, Player.i.rotation);
		go("tilt 0.5", "wait 1");
		Assert.True(Player.i.rotation < 0);
	}

	/// <summary>
	/// Each hit 13 adds 10 points and a numbered popup, and after twelve the total is 12 × 10 + 40
	/// = 160, with the combo shown. After hit 15, the race survives hit 10 and the shield is off by
	/// 3.6 s. Hit 16 sets speed 7.2 for about 3 s. After hit 14 the spells count grows from 1 to 3
	/// at about 0.8 s steps. Hit 9 counts a track hit without ending the race.
	/// </summary>
	[Fact]
	public void pickupsScoreShieldSlowAndFireRockets()
	{
		countdown(1);
		string shown = go("wait 4.1", "hit 13", "wait 0.1", "show");
		Assert.Equal(10f, Player.i.points);
		Assert.Contains("pointsTextPopup(Clone): 1\n", shown);
		for (int n = 2; n <= 12; n++)
			shown = go("hit 13", "wait 0.1", "show");
		Assert.Equal(12 * 10 + 40f, Player.i.points);
		Assert.Contains("transCombo", shown);

		go("hit 15", "wait 3", "hit 10");
		Assert.Equal(Player.State.RACE, Player.i.currentState);
		go("wait 0.6");
		Assert.False(Player.i._isShielded);

		go("hit 16");
		Assert.Equal(7.2f, Player.i.speed);
		go("wait 3.1");
		Assert.Equal(Player.i.defaultSpeed, Player.i.speed);

		go("hit 14");
		Assert.Single(GameObject.FindGameObjectsWithTag("spells"));
		go("wait 0.85");
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("spells").Length);
		go("wait 0.8");
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("spells").Length);

		go("hit 9");
		Assert.Equal(1, Player.i.timesHitTrack);
		Assert.Equal(Player.State.RACE, Player.i.currentState);
	}

	/// <summary>
	/// With a local best of 100, the popup is absent at 6 s, present by 6.6 s, and gone by 7.6 s
	/// and 12.6 s, so it appears once and briefly.
	/// </summary>
	[Fact]
	public void passingTheLevelsBestShowsTheHighscorePopupOnce()
	{
		Example.start(false);
		GameSettings.i.addScoreLocal(100);
		go("tap onClickMainPlay", "tap onClickSelectTrack1", "tap onClickLoadLevel", "wait 1", "tap onClickTap2Start");
		Assert.DoesNotContain("transHighscore", go("wait 6", "show"));
		Assert.Contains("transHighscore", go("wait 0.6", "show"));
		Assert.DoesNotContain("transHighscore", go("wait 1", "show"));
		Assert.DoesNotContain("transHighscore", go("wait 5", "show"));
	}

	/// <summary>
	/// Back during the countdown pauses it, and cancel resumes from where it stopped. Back during
	/// the race sets timeScale to 0, stops the music and freezes the score, and a second back
	/// resumes all three. The exit must keep exactly one GameSettings clone with sound still off.
	/// </summary>
	[Fact]
	public void backPausesTheCountdownAndTheRaceAndExitLoadsTheMenu()
	{
		countdown(1);
		Assert.Contains("transPause\nplayer PAUSE", go("wait 1.5", "back", "wait 2", "show"));
		Assert.Contains("transCountdown\n  2\n", go("tap onClickPauseCancel", "wait 1", "show"));
		int before = score(go("wait 3", "back", "show"));
		Assert.Equal(0f, Time.timeScale);
		Assert.False(AudioManager.i.music.isPlaying);
		Assert.Equal(before, score(go("wait 2", "show")));
		go("back");
		Assert.Equal(Player.State.RACE, Player.i.currentState);
		Assert.True(AudioManager.i.music.isPlaying && score(go("wait 1", "show")) > before);

		GameSettings.i.sound = false;
		GameSettings.i.setSoundOptions();
		Assert.StartsWith("scene 0\ntransMain", go("back", "tap onClickPauseExit", "wait 0.1", "show"));
		Assert.Single(Host.objects.FindAll(g => g.name == "__GAMESETTINGS(Clone)"));
		Assert.False(GameSettings.i.sound);
	}

	/// <summary>
	/// Two enemy hits log only one ad request, and the server counts one play for level 1. A local
	/// 1000 puts the new score second in the local list. The second run buys remove-ads first, so
	/// no ad is asked, and on track 2 the score is a new best, so the submit screen replaces the
	/// local list.
	/// </summary>
	[Fact]
	public void anEnemyEndsTheRaceOnceWithTheScoreSavedReportedAndAnAdAsked()
	{
		Example.start(false);
		seed(1, 1);
		GameSettings.i.addScoreLocal(1000);
		go("tap onClickMainPlay", "tap onClickSelectTrack1", "tap onClickLoadLevel", "wait 1", "tap onClickTap2Start", "wait 6");
		Assert.Single(Regex.Matches(logged("hit 10", "hit 10", "wait 0.5"), "ad requested"));
		Assert.Equal(1, Example.server.played[1]);
		string shown = go("show");
		int s = score(shown);
		Assert.Contains("transDead\n  textPointsMenu: SCORE: " + s + "\ntransDeadLocal\n  textLeaderboardLOCAL: 1. 1000 | 2. " + s + " | \n", shown);
		Assert.Equal("1. p1 1\n", Player.i.textLeaderboardONLINE.shown);

		Example.start(false);
		go("wait 0.5");
		IAB.i.answerPaid();
		go("tap onClickRemoveAds", "tap onClickMainPlay", "tap onClickSelectTrack2", "tap onClickLoadLevel", "wait 1", "tap onClickTap2Start", "wait 6");
		Assert.DoesNotContain("ad requested", logged("hit 10"));
		shown = go("show");
		Assert.Contains("transDeadSubmit\n  textPointsMenu2: NEW HIGHSCORE: " + score(shown), shown);
		Assert.DoesNotContain("transDeadLocal", shown);
	}

	/// <summary>
	/// An empty name and a two-letter name each set ERROR with their own message. With "abc" the
	/// state goes RETRIEVING and then SUCCES, and the online board lists abc above the seeded p2
	/// and p1. On track 2, skipping goes straight to the dead screen and leaves the online text
	/// empty.
	/// </summary>
	[Fact]
	public void aNewBestIsSentUnderANameOfThreeLettersOrMoreOrSkipped()
	{
		Example.start(false);
		seed(1, 2);
		seed(2, 20);
		go("tap onClickMainPlay", "tap onClickSelectTrack1", "tap onClickLoadLevel", "wait 1", "tap onClickTap2Start", "wait 6", "hit 10");
		int s = (int)Player.i.totalPoints;
		Assert.Contains("transDeadStatusMsg\n  textStatusMSG: You need to enter a name..\n", go("tap onClickDeadSubmitOK", "show"));
		Assert.True(GameSettings.i.isMSGstate(GameSettings.MessageState.ERROR));
		Assert.Contains("transDeadSubmit", go("tap onClickDeadStatusMSG", "show"));
		Assert.Contains("textStatusMSG: You need a longer name", go("type ab", "tap onClickDeadSubmitOK", "show"));
		Assert.True(GameSettings.i.isMSGstate(GameSettings.MessageState.ERROR));
		go("tap onClickDeadStatusMSG", "type abc", "tap onClickDeadSubmitOK");
		Assert.True(GameSettings.i.isMSGstate(GameSettings.MessageState.RETRIEVING));
		go("wait 0.5");
		Assert.True(GameSettings.i.isMSGstate(GameSettings.MessageState.SUCCES));
		Assert.Contains("transDeadOnline\n  textLeaderboardONLINE: 1. abc " + s + " | 2. p2 2 | 3. p1 1 | \n", go("tap onClickDeadStatusMSG", "wait 0.5", "show"));

		countdown(2);
		go("wait 6", "hit 10");
		Assert.Contains("transDead\n  textPointsMenu: SCORE: " + (int)Player.i.totalPoints + "\ntransDeadLocal", go("tap onClickDeadSubmitSKIP", "wait 0.5", "show"));
		Assert.Equal(string.Empty, Player.i.textLeaderboardONLINE.shown);
	}

	/// <summary>
	/// The two board buttons each show one board and hide the other. Try again returns to the
	/// countdown with score 0 and keeps the skipped score in highScores, and exit loads scene 0.
	/// </summary>
	[Fact]
	public void theDeadScreenSwitchesBoardsTriesAgainOrExits()
	{
		countdown(1);
		go("wait 6", "hit 10", "tap onClickDeadSubmitSKIP");
		int best = (int)Player.i.totalPoints;
		string shown = go("tap onClickDeadLeaderboardOnline", "show");
		Assert.Contains("transDeadOnline", shown);
		Assert.DoesNotContain("transDeadLocal", shown);
		Assert.Contains("transDeadLocal", go("tap onClickDeadLeaderboardLocal", "show"));
		shown = go("tap onClickDeadTryAgain", "show");
		Assert.Contains("player COUNTDOWN score 0", shown);
		Assert.DoesNotContain("transDead", shown);
		Assert.Equal(new[] { best }, Player.i.highScores);
		Assert.StartsWith("scene 0\ntransMain", go("wait 6", "hit 10", "tap onClickDeadExit", "wait 0.1", "show"));
	}

	/// <summary>
	/// Once the server stops, the submit fails with an error containing "refused". That same text
	/// appears in the status message and in both the dead screen's and the menu's online boards.
	/// </summary>
	[Fact]
	public void withTheServerDownTheOnlineTextsShowTheError()
	{
		countdown(1);
		Example.server.stop();
		go("wait 6", "hit 10", "type abc", "tap onClickDeadSubmitOK", "wait 0.5");
		Assert.True(GameSettings.i.isMSGstate(GameSettings.MessageState.ERROR));
		string error = GameSettings.i.getStatusMSG();
		Assert.Contains("refused", error);
		Assert.Contains("textStatusMSG: " + error, go("show"));
		Assert.Contains("textLeaderboardONLINE: " + error, go("tap onClickDeadStatusMSG", "tap onClickDeadSubmitSKIP", "tap onClickDeadLeaderboardOnline", "wait 0.5", "show"));
		Assert.Contains("textLeaderboardONLINE: " + error, go("tap onClickDeadExit", "wait 0.1", "tap onClickMainLeaderboards", "tap onClickLeaderboardONLINE", "wait 0.5", "show"));
	}

	/// <summary>
	/// An empty board places any score first. With 10 to 110 added, only the ten best remain, from
	/// 110 down to 20. Placement then gives 111 → 0, 110 → 1 (a tie ranks below), 21 → 9 and 20 →
	/// −1 (off the board), and top-1 lists are kept per level.
	/// </summary>
	[Fact]
	public void localScoresKeepTheBestTenAndPlaceANewOne()
	{
		Example.start(false);
		Assert.Equal(0, GameSettings.i.checkIfNewHighScore(0));
		for (int n = 1; n <= 11; n++)
			GameSettings.i.addScoreLocal(n * 10);
		Assert.Equal(new[] { 0, 1, 9, -1 }, new[] { 111, 110, 21, 20 }.Select(GameSettings.i.checkIfNewHighScore));
		Assert.StartsWith("1. 110\n", GameSettings.i.getHighScoresLocalString());
		Assert.EndsWith("10. 20\n", GameSettings.i.getHighScoresLocalString());
		Assert.Equal(new[] { 110 }, GameSettings.i.getHighScoresTop1());
		GameSettings.i.setCurrentLevel(2);
		Assert.Empty(GameSettings.i.getHighScoresTop1());
	}

	/// <summary>
	/// "abc" gives the standard MD5 test vector, and the angle is in degrees, so 90° at radius 2
	/// gives (0, 2). hideAllChilds and showAllChilds set activeSelf on the root and on every
	/// descendant.
	/// </summary>
	[Fact]
	public void utilsHashPlaceOnACircleAndShowOrHideATree()
	{
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Utils.MD5("abc"));
		Vector2 p = Utils.GetUnitOncircle(90f, 2f);
		Assert.Equal(0f, p.x, 4);
		Assert.Equal(2f, p.y, 4);
		Transform root = new GameObject("root").transform;
		Transform middle = new GameObject("middle").transform;
		Transform leaf = new GameObject("leaf").transform;
		middle.parent = root;
		leaf.parent = middle;
		Utils.hideAllChilds(root);
		Assert.False(root.gameObject.activeSelf || middle.gameObject.activeSelf || leaf.gameObject.activeSelf);
		Utils.showAllChilds(root);
		Assert.True(root.gameObject.activeSelf && middle.gameObject.activeSelf && leaf.gameObject.activeSelf);
	}
}
