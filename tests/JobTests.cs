/*
 * Drives the whole game through scripted play. Each test builds a Player and may preset saved
 * preferences with Saved or a random seed with Seed. It then runs a newline-separated script of
 * wait, click x y, swipe, tap, key and screen commands, in a few tests with an extra option such
 * as --ntp or --drivers. The screen captures are read back in script order with Screen(0),
 * Screen(1) and so on, as text lines that name widgets, their rectangles and their text.
 * Assertions match substrings in those lines, in the string values from Prefs and in the log
 * through Logged or Output. The gem balances asserted fit a starting balance of 7777777, e.g.
 * 7777777 − 50000 for a pilot = 7727777.
 */
using System.Linq;
using Xunit;

// One short test a job, played through the example's scenes as a player would.
public class JobTests
{
	// From the start to the main menu, with the tutorial switched off in the settings.
	const string ToMenu = "wait 6\n";
	/// <summary>
	/// Opens the settings at 440 1100, toggles the tutorial at 30 270 and goes back at 570 130. The
	/// settings test below shows these same coordinates giving Tutorial: off and then the main
	/// menu.
	/// </summary>
	const string TutorialOff = ToMenu + "click 440 1100\nclick 30 270\nclick 570 130\n";
	/// <summary>
	/// Opens the briefing at 470 900 and launches the run at 320 960. The boost tests put their
	/// boost clicks between these two.
	/// </summary>
	const string Run = "click 470 900\nclick 320 960\n";
	// In a run: the left lane's gems, then the right lane, clear of the soft block.
	const string GemsThenRightLane = "wait 0.5\nswipe left\nwait 3\nswipe right\nwait 0.4\nswipe right\n";

	/// <summary>
	/// A plain substring test on every captured line, so a short figure can match inside a longer
	/// one. The assertions therefore put a space before figures such as " 1828".
	/// </summary>
	static bool Has (string[] screen, string text) { return screen.Any (l => l.Contains (text)); }

	[Fact]
	public void StartShowsTheSplashWithTipAndLoadingBarThenTheMainMenu ()
	{
		// wait 1 catches the splash while it loads. The further 5 seconds, 6 in all as in ToMenu,
		// reach the main menu.
		Player p = new Player ().Play ("wait 1\nscreen\nwait 5\nscreen\n");
		string[] splash = p.Screen (0), menu = p.Screen (1);
		Assert.True (Has (splash, "Loading...") && Has (splash, "Tip:") && Has (splash, "whiteTexture"));
		Assert.True (Has (menu, "mainMenuButton0") && Has (menu, "SHOP") && Has (menu, "exclamationTexture"));
		Assert.False (Has (menu, "Loading..."));
	}

	[Fact]
	public void ARunMovesTheShipCollectsGemsGrazesAndCrashesFrontally ()
	{
		// Left lane: the five gems of its trail, the soft block grazes; the middle lane's block
		// crashes the ship that stays put.
		Player left = new Player ().Play (TutorialOff + Run + "wait 0.5\nswipe left\nwait 1\ntap\ntap\nwait 3\nscreen\nwait 1.5\nclick 580 30\nscreen\n");
		// The left lane's trail gives 5 gems by the first capture. Its soft block only grazes the
		// ship, which the saved AchievementCloseShave of 1 confirms.
		Assert.Contains ("GemsText: 5", string.Join ("\n", left.Screen (0)));
		Assert.True (Has (left.Screen (1), "Do 6 barrel rolls (5 left)"));
		Assert.Equal ("1", left.Prefs () ["AchievementCloseShave"]);
		// With no swipe the ship stays in the middle lane: it has 3 gems at 5 seconds, and by 8
		// seconds the block has ended the run in the continue offer.
		Player middle = new Player ().Play (TutorialOff + Run + "wait 5\nscreen\nwait 3\nscreen\n");
		Assert.Contains ("GemsText: 3", string.Join ("\n", middle.Screen (0)));
		Assert.True (Has (middle.Screen (1), "CONTINUE?"));
	}

	[Fact]
	public void PauseResumesWithACountdownAndQuitsToTheMainMenu ()
	{
		// 580 30 pauses and shows RESUME. 320 960 resumes through a countdown captured at 3. After
		// it, pausing again and choosing 570 130 quits to the main menu.
		Player p = new Player ().Play (TutorialOff + Run + "wait 1\nclick 580 30\nscreen\nclick 320 960\nscreen\nwait 4\nclick 580 30\nclick 570 130\nwait 0.5\nscreen\n");
		Assert.True (Has (p.Screen (0), "RESUME"));
		Assert.True (Has (p.Screen (1), "Get ready") && Has (p.Screen (1), " 3"));
		Assert.True (Has (p.Screen (2), "SHOP") && !Has (p.Screen (2), "RESUME"));
	}

	[Fact]
	public void SettingsToggleSoundAutoRenewAndTutorialAndGoBack ()
	{
		Player p = new Player ().Play (ToMenu + "click 440 1100\nclick 560 220\nclick 610 220\nclick 30 270\nscreen\nclick 570 130\nwait 0.5\nscreen\n");
		string[] settings = p.Screen (0);
		Assert.True (Has (settings, "Sound: off") && Has (settings, "Auto-renew boosts: on") && Has (settings, "Tutorial: off"));
		Assert.True (Has (settings, "Version 1.2.2.0"));
		Assert.True (Has (p.Screen (1), "SHOP"));
		Assert.Equal ("2", p.Prefs () ["Flags"]);
	}

	[Fact]
	public void BoostsBoughtInTheBriefingWorkInTheRunAndPowerUpsArePickedUp ()
	{
		// Repair droid, power shield and EMP.
		Player p = new Player ().Play (TutorialOff + "click 470 900\nclick 240 270\nclick 290 270\nclick 340 270\nclick 320 960\nwait 11\n");
		var prefs = p.Prefs ();
		// After the boosts paid for and the gems picked up, the balance ends 3100 below 7777777.
		Assert.Equal ("7774677", prefs ["Gems"]);
		Assert.Equal ("1", prefs ["AchievementEngineer"]);
		Assert.Equal ("1", prefs ["AchievementGadgets"]);
		Assert.Equal ("1", prefs ["AchievementKaboom"]);
		// The power shield takes the middle lane's block instead of the ship.
		Assert.Equal ("1", prefs ["AchievementShieldsUp"]);
		Assert.True (p.Logged ("PlayGames: android.PowerUp incremented by 1 to 2"));
		// Power-up duration and the score chaser, which doubles the score from the start.
		Player chaser = new Player ().Play (TutorialOff + "click 470 900\nclick 400 270\nclick 450 270\nclick 320 960\nwait 0.5\nscreen\n");
		Assert.True (Has (chaser.Screen (0), "MultiplierText: x2"));
		Assert.Equal ("1", chaser.Prefs () ["AchievementCurious"]);
		Assert.Equal ("1", chaser.Prefs () ["AchievementLookAtMe"]);
		// In the right lane a mine crashes the ship, unless the EMP clears the mines ahead.
		Player mine = new Player { Seed = "2" }.Play (TutorialOff + Run + "wait 4.5\nswipe right\nwait 30\nscreen\n");
		Assert.True (Has (mine.Screen (0), "CONTINUE?"));
		Player emp = new Player { Seed = "2" }.Play (TutorialOff + "click 470 900\nclick 340 270\nclick 320 960\nwait 4.5\nswipe right\nwait 30\nscreen\n");
		Assert.True (Has (emp.Screen (0), "PointsText") && !Has (emp.Screen (0), "CONTINUE?"));
	}

	[Fact]
	public void AContinueCostsLifePodsThatDoubleAndTooFewOfferTheStore ()
	{
		// A seed whose run after the continue ends in a second crash.
		Player p = new Player { Seed = "6" }.Play (TutorialOff + Run + "wait 8\nscreen\nclick 320 528\nwait 0.2\nscreen\nwait 24\nscreen\n");
		Assert.True (Has (p.Screen (0), "CONTINUE?") && Has (p.Screen (0), "label (192,480 256x96) 1"));
		Assert.True (Has (p.Screen (1), "PointsText"));
		Assert.True (Has (p.Screen (2), "CONTINUE?") && Has (p.Screen (2), "label (192,480 256x96) 2"));
		// One pod went to the accepted continue; the second offer is never accepted.
		Assert.Equal ("77776", p.Prefs () ["Lifepods"]);
		// With no pods saved, accepting a continue shows the shortfall and a store offer. 170 700
		// takes that offer, the store leaves the purchase unpaid, and the game is back at
		// CONTINUE? with 0 pods.
		Player poor = new Player ().Saved ("Lifepods", 0).Play (TutorialOff + Run + "wait 8\nclick 320 528\nwait 0.2\nscreen\nclick 170 700\nscreen\n");
		Assert.True (Has (poor.Screen (0), "You need 1 more life pods. Buy 25?"));
		Assert.True (Has (poor.Screen (1), "CONTINUE?"));
		Assert.True (poor.Logged ("Purchase of US_NG_SH_LifePodsSmall_01 was not paid."));
		Assert.Equal ("0", poor.Prefs () ["Lifepods"]);
	}

	[Fact]
	public void TheEndOfARunBanksGemsShowsTheNewHighScoreAndTheScoreList ()
	{
		// By 14 seconds the middle-lane run shows a new high score of 1828. The tap leads to the
		// score list with the player listed as Me.
		Player p = new Player ().Play (TutorialOff + Run + "wait 14\nscreen\ntap\nwait 2\nscreen\n");
		Assert.True (Has (p.Screen (0), "NEW HIGH SCORE") && Has (p.Screen (0), " 1828"));
		string[] gameOver = p.Screen (1);
		Assert.True (Has (gameOver, "label (96,280 320x64) Me") && Has (gameOver, "label (416,280 192x64) 1828"));
		Assert.Equal ("1828", p.Prefs () ["HighScore"]);
		// 7777777 + 3 = 7777780, the 3 gems the middle lane gives, as in the crash test above.
		Assert.Equal ("7777780", p.Prefs () ["Gems"]);
	}

	[Fact]
	public void PilotsAreBrowsedUnlockedWithGemsOrTokensAndSelected ()
	{
		// 100 500 opens the pilots and 270 840 browses to Coyote. 80 700 asks to unlock and 170
		// 700 confirms. A second 80 700 selects the pilot and moves on to the briefing.
		Player p = new Player ().Play (ToMenu + "click 100 500\nclick 270 840\nscreen\nclick 80 700\nscreen\nclick 170 700\nwait 0.5\nscreen\nclick 80 700\nscreen\n");
		Assert.True (Has (p.Screen (0), "Coyote") && Has (p.Screen (0), "50000"));
		Assert.True (Has (p.Screen (1), "Unlock Coyote for 50000 gems?"));
		Assert.True (Has (p.Screen (2), "Coyote joined the crew!"));
		Assert.True (Has (p.Screen (3), "BRIEFING"));
		Assert.Equal ("2", p.Prefs () ["SelectedCharacter"]);
		// 7777777 − 50000 for Coyote = 7727777.
		Assert.Equal ("7727777", p.Prefs () ["Gems"]);
		// Three saved tokens for pilot 3 turn its button into UNLOCK with no gem price. 450 840
		// then browses on to a pilot the 100 gems can't pay for, with 100 + 94900 = 95000.
		Player tokens = new Player ().Saved ("UnlockTokens3", 3).Saved ("Gems", 100)
			.Play (ToMenu + "click 100 500\nclick 360 840\nscreen\nclick 80 700\nclick 450 840\nclick 80 700\nscreen\n");
		Assert.True (Has (tokens.Screen (0), "button (56,677 48x48) UNLOCK"));
		Assert.True (Has (tokens.Screen (1), "Duke joined the crew!") && Has (tokens.Screen (1), "You need 94900 more gems."));
	}

	[Fact]
	public void UpgradesAreBoughtWithGemsAndTooFewOfferTheGemShop ()
	{
		// From 1500 gems, the first upgrade at 500 370 leaves the 500 asserted at the end. The one
		// at 500 490 then needs 500 more, and 170 700 accepts the way to the gem shop.
		Player p = new Player ().Saved ("Gems", 1500).Play (ToMenu + "click 230 70\nclick 500 370\nwait 0.5\nscreen\nclick 500 490\nwait 0.5\nscreen\nclick 170 700\nwait 0.5\nscreen\n");
		Assert.True (Has (p.Screen (0), "label (429,331 160x77) 2500"));
		Assert.True (Has (p.Screen (1), "You need 500 more gems. Visit the gem shop?"));
		Assert.True (Has (p.Screen (2), "Crate of gems") && Has (p.Screen (2), "$19.99"));
		Assert.Equal ("1", p.Prefs () ["Upgrade0"]);
		Assert.Equal ("500", p.Prefs () ["Gems"]);
	}

	[Fact]
	public void TheShopSellsASpaceCrateForGemsAndTheStoreAnswersUnpaid ()
	{
		// The crate is opened and pays its weighted reward; a gem pack through the store is not paid.
		Player p = new Player ().Play (ToMenu + "click 180 70\nscreen\nclick 500 360\nwait 0.5\nscreen\ntap\nwait 3\nscreen\ntap\nwait 1\nclick 390 320\nclick 500 360\nwait 0.5\nscreen\n");
		// The store's price of the doubler shows on the shop tab too.
		Assert.True (Has (p.Screen (0), "label (442,760 154x70) $2.99"));
		// Buying the crate takes 2000 at once (7777777 − 2000 = 7775777). Its reward of 165 then
		// brings the balance to 7775942.
		Assert.True (Has (p.Screen (1), "button (0,88 640x1136)") && Has (p.Screen (1), " 7775777"));
		Assert.True (Has (p.Screen (2), "165 gems added") && Has (p.Screen (2), "Tap to continue"));
		Assert.True (Has (p.Screen (3), " 7775942"));
		Assert.True (p.Logged ("Purchase of US_NG_SH_GemDoubler_01 was not paid."));
		Assert.Equal ("7775942", p.Prefs () ["Gems"]);
		// Crates until a Duke token (the third) and a comic come out.
		string crate = "click 500 360\nwait 0.5\ntap\nwait 3\nscreen\ntap\nwait 1\n";
		// With two tokens saved, eight crates are opened in a row, each with one capture. So
		// Screen(1) is the second crate's reward and Screen(7) the eighth's.
		Player crates = new Player ().Saved ("UnlockTokens3", 2).Play (ToMenu + "click 180 70\n" + string.Concat (Enumerable.Repeat (crate, 8)));
		Assert.True (Has (crates.Screen (1), "Duke token 3/3"));
		Assert.True (Has (crates.Screen (7), "New comic: Comic 2"));
	}

	[Fact]
	public void RestoreAsksTheStoreAndTheLinksOpen ()
	{
		// The restore and both links are asked for from the main menu and the settings before 570
		// 130 goes back. The saved 5000 gems stay unchanged because the restore answered no
		// products.
		Player p = new Player ().Saved ("Gems", 5000).Play (ToMenu + "click 610 1105\nclick 440 1100\nclick 130 270\nclick 80 270\nclick 570 130\nwait 0.3\nscreen\n");
		Assert.True (p.Logged ("Billing: restore answered 0 products"));
		Assert.True (p.Logged ("OpenURL: https://www.facebook.com/"));
		Assert.True (p.Logged ("OpenURL: http://www.game-studio.example/privacypolicy.html"));
		// Back on the main menu, and nothing granted.
		Assert.True (Has (p.Screen (0), "SHOP") && !Has (p.Screen (0), "Restore purchases"));
		Assert.Equal ("5000", p.Prefs () ["Gems"]);
	}

	[Fact]
	public void TheDailyCrateTakesServerTimeOpensOnceThenCountsDownToMidnight ()
	{
		// Run with --ntp. The exclamation mark at 429,56 shows the crate as ready before 130 80
		// opens it, and a second visit shows the countdown instead.
		Player p = new Player ().Play (ToMenu + "wait 1\nscreen\nclick 130 80\nwait 0.5\nscreen\ntap\nwait 3\ntap\nwait 1\nclick 130 80\nwait 0.5\nscreen\n", "--ntp");
		Assert.True (Has (p.Screen (0), "texture (429,56 48x48) exclamationTexture"));
		Assert.True (Has (p.Screen (1), "button (0,88 640x1136)"));
		Assert.True (Has (p.Screen (2), "Next daily crate in"));
		// The saved date must begin with today's local date in invariant month/day/year form
		// without leading zeros, so a time may follow it.
		Assert.StartsWith (System.DateTime.Now.ToString ("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture), p.Prefs () ["DailyCrateDate"]);
		Assert.True (int.Parse (p.Prefs () ["Gems"]) > 7777777);
	}

	[Fact]
	public void MissionsProgressCompletePayGemsAndAreReplaced ()
	{
		// Pausing after the gems and lane changes shows the blue-gem mission with 15 of 20 left.
		// Twelve more seconds complete a mission whose 400 gems show on quitting. A new run's
		// pause then lists another mission in place of the score-without-damage one.
		Player p = new Player ().Play (TutorialOff + Run + GemsThenRightLane + "wait 0.4\nclick 580 30\nscreen\nclick 320 960\nwait 12\nclick 580 30\nclick 570 130\nwait 0.5\nscreen\nclick 470 900\nclick 320 960\nwait 0.2\nclick 580 30\nscreen\n");
		Assert.True (Has (p.Screen (0), "Pick up 20 blue gems (15 left)"));
		Assert.Equal ("2", p.Prefs () ["S1"]);
		Assert.True (Has (p.Screen (1), "You received 400 gems"));
		Assert.True (Has (p.Screen (2), "Score ") && !Has (p.Screen (2), "Score 2000 points without damage"));
		// 7777777 + 400 = 7778177: of the gem changes in these runs, only the mission reward is
		// banked.
		Assert.Equal ("7778177", p.Prefs () ["Gems"]);
		// The graze on the left lane's soft block starts the score without damage over.
		Player damaged = new Player ().Saved ("Flags", 1).Saved ("MissionIndices", 256).Play (ToMenu + Run + "wait 0.5\nswipe left\nwait 0.5\nclick 580 30\nscreen\nclick 320 960\nwait 8\nclick 580 30\nscreen\n");
		Assert.True (Left (damaged.Screen (1), "without damage") > Left (damaged.Screen (0), "without damage"));
	}

	static int Left (string[] screen, string mission)
	{
		// Single throws unless exactly one line names the mission. Example: "Pick up 20 blue gems
		// (15 left)" gives "15 left)" after the last '(' and then its first word, 15.
		string line = screen.Single (l => l.Contains (mission));
		return int.Parse (line.Substring (line.LastIndexOf ('(') + 1).Split (' ') [0]);
	}

	[Fact]
	public void AchievementsAreSavedReportedAndShown ()
	{
		// 345 1055 opens the achievements UI from the main menu; the run then uses the power
		// shield bought at 290 270.
		Player p = new Player ().Play (TutorialOff + "click 345 1055\nclick 470 900\nclick 290 270\nclick 320 960\nwait 11\n");
		Assert.True (p.Logged ("Social: achievements UI shown"));
		Assert.True (p.Logged ("Social: android.ShieldsUp reported at 100%"));
		// The steps sent to the platform are taken off the saved count.
		Assert.Equal ("0", p.Prefs () ["AchievementPowerUp"]);
		Assert.Equal ("1", p.Prefs () ["AchievementShieldsUp"]);
		// Close shaves count within one run: a new run starts them over, saved at once.
		Player shaves = new Player ().Saved ("AchievementCloseShave", 5).Play (TutorialOff + Run + "wait 0.2\n");
		Assert.Equal ("0", shaves.Prefs () ["AchievementCloseShave"]);
	}

	[Fact]
	public void ComicsOpenSwipeBetweenUnlockedOnesAndAreMarkedRead ()
	{
		Player p = new Player ().Saved ("Comiccomic1", 3).Saved ("Comiccomic2", 3)
			.Play (ToMenu + "screen\nclick 505 1105\nwait 1\nscreen\nswipe left\nwait 1\nscreen\nclick 450 610\nwait 0.5\nscreen\n");
		Assert.True (Has (p.Screen (0), "texture (376,1032 48x48) exclamationTexture"));
		Assert.True (Has (p.Screen (1), "1 / 4") && Has (p.Screen (1), "Comic 1"));
		Assert.True (Has (p.Screen (2), "2 / 4") && Has (p.Screen (2), "Comic 2"));
		Assert.False (Has (p.Screen (3), "texture (376,1032 48x48) exclamationTexture"));
		Assert.Equal ("1", p.Prefs () ["Comiccomic2"]);
	}

	[Fact]
	public void TheTutorialShowsItsMessageSlowsDownRestrictsMovesAndPaysItsMission ()
	{
		// Without TutorialOff the tutorial runs. The swipe right is not the one it asks for, and
		// the swipe left completes its mission.
		Player p = new Player ().Play (ToMenu + Run + "wait 3\nscreen\nswipe right\nwait 1\nscreen\nswipe left\nwait 3\nscreen\n");
		Assert.True (Has (p.Screen (0), "Swipe left") && Has (p.Screen (0), "Complete the tutorial"));
		// Time stands still until the one allowed swipe.
		Assert.Equal (p.Screen (0).Single (l => l.Contains ("PointsText")), p.Screen (1).Single (l => l.Contains ("PointsText")));
		Assert.True (Has (p.Screen (2), "Mission complete: Complete the tutorial"));
		Assert.Equal ("17", p.Prefs () ["Flags"]);
		Assert.Equal ("2", p.Prefs () ["T0"]);
	}

	[Fact]
	public void CreditsRollAfterIdlingOnTheMainMenuAndATapReturns ()
	{
		// Thirty idle seconds on the main menu start the credits, and the tap brings the menu
		// back.
		Player p = new Player ().Play (ToMenu + "wait 30\nscreen\nwait 0.5\nscreen\ntap\nwait 1\nscreen\n");
		Assert.True (Has (p.Screen (0), "Developers") && Has (p.Screen (0), "Version 1.2.2.0"));
		// The entry stands still between sliding in and out.
		Assert.Equal (p.Screen (0).Single (l => l.Contains ("Developers")), p.Screen (1).Single (l => l.Contains ("Developers")));
		Assert.True (Has (p.Screen (2), "SHOP"));
	}

	[Fact]
	public void FacebookConnectsShowsTheScoresAndPaysTheConnectRewardOnce ()
	{
		// 290 1055 opens Facebook and 400 800 connects, listing the saved 1200. 80 800 closes it,
		// and reopening shows no reward line. 7777777 + 5000 = 7782777 shows the reward was paid
		// once.
		Player p = new Player ().Saved ("HighScore", 1200).Play (ToMenu + "click 290 1055\nwait 0.5\nscreen\nclick 400 800\nwait 0.5\nscreen\nclick 80 800\nclick 290 1055\nwait 3\nscreen\n");
		Assert.True (Has (p.Screen (0), "You get 5000") && Has (p.Screen (0), "for connecting"));
		Assert.True (Has (p.Screen (1), "Me") && Has (p.Screen (1), "1200") && Has (p.Screen (1), "5000 gems for connecting to Facebook"));
		Assert.False (Has (p.Screen (2), "5000 gems for connecting to Facebook"));
		Assert.Equal ("7782777", p.Prefs () ["Gems"]);
	}

	[Fact]
	public void ANewHighScoreIsPostedToFacebookAndTheListReadBack ()
	{
		// Connecting before the run lets its 1828 high score be posted. HighScore_Data keeps the
		// list as JSON with the player's id, name and score.
		Player p = new Player ().Play (TutorialOff + "click 290 1055\nclick 400 800\nwait 0.5\nclick 80 800\n" + Run + "wait 14\ntap\nwait 2\nscreen\n");
		Assert.True (p.Logged ("Facebook: score 1828 posted"));
		Assert.True (Has (p.Screen (0), "label (96,280 320x64) Me") && Has (p.Screen (0), "label (416,280 192x64) 1828"));
		Assert.Contains ("\"id\":\"100001\",\"name\":\"Me\",\"score\":1828", p.Prefs () ["HighScore_Data"]);
		// After a restart the sign-in holds: the player is listed once, and a new high score is posted.
		p.Play (ToMenu + "click 290 1055\nwait 0.5\nscreen\nkey escape\n" + Run + GemsThenRightLane + "wait 48\n");
		// Exactly one line may end in " Me".
		Assert.Single (p.Screen (0), l => l.EndsWith (" Me"));
		Assert.True (Has (p.Screen (0), " 1828"));
		Assert.True (p.Logged ("Facebook: score 26826 posted"));
	}

	[Fact]
	public void TheScoreIsSharedOnFacebookFromTheGameOverList ()
	{
		// 323 304 on the game-over list shares the score, and the confirmation shows 2.5 seconds
		// later.
		Player p = new Player ().Play (TutorialOff + Run + "wait 14\ntap\nwait 2\nclick 323 304\nwait 2.5\nscreen\n");
		Assert.True (p.Logged ("Facebook: posted to the feed: 1828 points in the tunnel!"));
		Assert.True (Has (p.Screen (0), "Posted to Facebook"));
	}

	[Fact]
	public void TheRatePopupFollowsTheThirdHighScoreAndOkCallsTheRatePlugin ()
	{
		// NewHigeScoreCount saved as 2 makes this run's high score the third. 460 700 is OK on the
		// rate popup.
		Player p = new Player ().Saved ("NewHigeScoreCount", 2).Play (TutorialOff + Run + "wait 14\ntap\nwait 2\nscreen\nclick 460 700\n");
		Assert.True (Has (p.Screen (0), "RATE THE GAME"));
		Assert.True (p.Logged ("Java: AppRater.RateApp("));
		Assert.Equal ("33", p.Prefs () ["Flags"]);
	}

	[Fact]
	public void TheBackKeyStepsBackClosesPopupsAndQuitsFromTheMainMenu ()
	{
		// Each escape steps back once. The first leaves settings for the menu, the next closes the
		// gems-needed popup on the pilot screen with 100 gems still shown, the next returns to the
		// menu, and the last, on the menu, quits.
		Player p = new Player ().Saved ("Gems", 100).Play (ToMenu + "click 440 1100\nkey escape\nscreen\nclick 100 500\nclick 450 840\nclick 80 700\nkey escape\nscreen\nkey escape\nscreen\nkey escape\nscreen\n");
		Assert.True (Has (p.Screen (0), "SHOP") && !Has (p.Screen (0), "Sound: on"));
		Assert.True (Has (p.Screen (1), " 100") && !Has (p.Screen (1), "MORE GEMS NEEDED"));
		Assert.True (Has (p.Screen (2), "SHOP"));
		Assert.Contains ("== the game quit", p.Output);
	}

	[Fact]
	public void AnotherSystemLanguageFallsBackToTheEnglishDictionary ()
	{
		Player p = new Player ();
		// Language is set before Play, and the German system still shows the English splash texts.
		p.Language = "German";
		p.Play ("wait 1\nscreen\n");
		Assert.True (Has (p.Screen (0), "Loading...") && Has (p.Screen (0), "Tip:"));
	}

	[Fact]
	public void TheDriversRunTheMemoryOverlayAndTheAnalyticsLog ()
	{
		// With --drivers, 100 90 on the main menu starts the drivers. Their overlay and log lines
		// are checked 40 seconds later.
		Player p = new Player ().Play (ToMenu + "click 100 90\nwait 40\nscreen\n", "--drivers");
		string[] screen = p.Screen (0);
		Assert.True (Has (screen, "Total: 0.00") && Has (screen, "Peak: 0.00"));
		Assert.True (Has (screen, "AccelerometerText: fps: 30.00") && Has (screen, "button (0,64 256x64) Stop"));
		Assert.True (p.Logged ("TEST AUTHENTICATE: True") && p.Logged ("TEST PROCESS ACHIEVEMENTS: 0"));
		Assert.True (p.Logged ("I'll be at (0.0, 0.0, 0.0) if you need me") && p.Logged ("Error: DO'H!!!"));
		Assert.True (p.Logged ("Flurry LogEvent: State - Settings timed: True") && p.Logged ("Flurry LogEvent: Game over paramenters: Segment:Block(Clone)"));
	}

	[Fact]
	public void TheBriefingSellsUpToThreeBoostsAndKeepsLockedOnesWithUsesLeft ()
	{
		// A repair droid with two uses left in the first slot (type 0, two uses; empty slots hold
		// type None, 5).
		Player p = new Player ().Saved ("ActiveBoosts", 0x025050).Play (ToMenu + "click 470 900\nwait 0.3\nscreen\nclick 290 270\nclick 340 270\nclick 400 270\nwait 0.3\nscreen\nclick 320 960\nwait 1\n");
		Assert.True (Has (p.Screen (0), "texture (216,251 48x48) boost0Button3") && Has (p.Screen (0), "texture (109,304 48x48) usesLeft1"));
		Assert.True (Has (p.Screen (0), "label (429,571 48x48) 0"));
		Assert.True (Has (p.Screen (1), "ALL SLOTS USED"));
		Assert.Equal ("7775277", p.Prefs () ["Gems"]);
		// A power-up duration boost locked with one use names itself and the use left.
		Player locked = new Player ().Saved ("Gems", 2500).Saved ("ActiveBoosts", 5452115).Play (ToMenu + "click 470 900\nclick 187 328\nscreen\n");
		Assert.True (Has (locked.Screen (0), "POWER-UP DURATION: 1 use left"));
	}
}
