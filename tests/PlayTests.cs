/*
 * Drives the game end to end through Player's helpers, one scenario per test. Each test starts
 * with Launch, which resets the game's statics and builds a fresh scene; Launch(again: true) keeps
 * the previous data folder so saved values carry over. Commands such as clicks, taps, back, pause
 * and "frames N" (which advances N frames) go through Game.Do. Checks then read the screen text,
 * the console log, saved preferences and static game state. The tests share static state, which is
 * why Launch resets it and why parallel runs are turned off.
 */
using System.IO;
using AppodealAds.Unity.Api;
using GooglePlayGames;
using Prime31;
using UnityEngine;
using Xunit;
using static Player;

// One test for each thing a player does, played through the scene the start program builds.
public class PlayTests
{
	/// <summary>
	/// A property rather than a field, so it reads the UIManager instance built by the latest
	/// Launch.
	/// </summary>
	static UIManager UI { get { return UIManager._instance; } }

	[Fact]
	public void Launch_applies_the_saved_character_and_sets_up_the_services ()
	{
		// After 30 frames sign-in has not completed, as the next check shows, and 40 more frames
		// complete it.
		Launch (frames: 30);
		Assert.True (Appodeal.isLoaded (2));
		Assert.False (GoogleMobileAdsDemoScript.loginSuccessful);
		Do ("frames 40");
		Assert.True (GoogleMobileAdsDemoScript.loginSuccessful);
		Assert.Contains ("queryInventorySucceededEvent", Log);
		// Gems and the character go through EncryptionHandler64 as the game stores them, while
		// Sound is a plain int.
		Save ("TotalGems", 250);
		Save ("SelectedChar", 6);
		PlayerPrefs.SetInt ("Sound", 1);
		// again keeps the data folder, so this second launch loads the values just saved.
		Launch (again: true);
		// The expected animator, colours and floor texture all come from this character's entry in
		// the panel.
		CharacterInformation six = UI.myCharPanel.characters [6];
		Assert.Equal (250, InitializePlugins.totalGems);
		Assert.Equal ("sound on", UI.homeSound.GetComponent<UISprite> ().spriteName);
		Assert.Same (Resources.Load (six.animatorName), StickMan._instance.anim.runtimeAnimatorController);
		Assert.Equal (six.charBgColor, Camera.main.backgroundColor);
		Assert.Same (six.floorTex, UI.floor.renderer.sharedMaterial.mainTexture);
		Assert.Equal (six.uiColor, UI.homePlay.GetComponent<UISprite> ().color);
		Assert.True (UI.dogPewdie.activeSelf);
		Assert.Contains ("runner: Runner6, Run at x -4.50\ndog\n", Screen);
	}

	[Fact]
	public void Tutorial_takes_two_practice_taps_then_three_walls ()
	{
		Launch ();
		// No Tut flag is saved in a fresh launch, so Play opens the tutorial with its TutOk
		// button.
		Do ("click Play", "frames 30");
		Assert.Contains ("buttons: TutOk\n", Screen);
		Do ("click TutOk", "frames 60");
		Assert.True (Shows ("Tap anywhere to punch."));
		// The waits between taps let each tutorial message appear before the next step.
		Do ("tap", "frames 110");
		Assert.True (Shows ("Tap again to punch."));
		Do ("tap", "frames 40", "tap");
		Assert.Contains ("Punch at x", Screen);
		Do ("frames 20");
		Assert.True (Shows ("Lets Break Some Walls!"));
		// For each of the three tutorial walls, the wall must stand still while the prompt waits,
		// and a tap then breaks it.
		for (int wall = 0; wall < 3; wall++) {
			Until (() => Shows ("TutMesh: Punch"));
			float x = NextWall ().transform.position.x;
			Do ("frames 30");
			Assert.Equal (x, NextWall ().transform.position.x);
			Do ("tap", "frames 40");
		}
		Assert.True (Shows ("You are ready now!"));
		Assert.True (UI.scorePanel.activeSelf);
		Assert.False (WallScript.tutOn);
	}

	[Fact]
	public void Tutorial_rewinds_a_wall_reached_without_a_punch_and_goes_back_home_once_done ()
	{
		Launch ();
		// Same steps as the previous test, up to the second practice tap.
		Do ("click Play", "frames 30", "click TutOk", "frames 60", "tap", "frames 110", "tap");
		Until (() => Shows ("TutMesh: Punch Now!"));
		// The wall's starting x is kept so the test can see it wound back after the failed punch.
		WallScript wall = NextWall ();
		float rest = wall.myinitialX;
		// leaving the app mid-punch: the punch is over when the wall arrives
		Do ("tap", "pause", "frames 40", "resume", "frames 30");
		Assert.True (Shows ("Oops! Try Again!"));
		// The missed wall slides back to where it started, and the prompt asks for the punch
		// again.
		Until (() => wall.transform.position.x == rest);
		Until (() => Shows ("TutMesh: Punch Now!"));
		Assert.Equal (0, StickMan._instance.wallPunchCount);
		// A fresh launch has no Tut flag, so the Tutorial panel gives no TutBack button.
		Launch ();
		Do ("click Tutorial", "frames 30");
		Assert.DoesNotContain ("TutBack", Screen);
		// With Tut set and read by a new launch, TutBack goes home.
		PlayerPrefs.SetInt ("Tut", 1);
		Launch (again: true);
		Do ("click Tutorial", "frames 30", "click TutBack", "frames 30");
		Assert.True (UI.homeEnabled);
		Assert.Contains ("Play", Screen);
	}

	[Fact]
	public void Run_scores_walls_with_gems_speed_ups_and_the_new_best_banner ()
	{
		Launch ();
		// Run sets Tut and clicks Play, so this skips the tutorial and breaks 4 walls.
		Run (4);
		// By RuleTests the fifth wall carries a gem, so the wall after four breaks is shown with
		// one.
		Assert.True (Shows ("with a gem"));
		for (int i = 0; i < 7; i++) {
			Smash ();
		}
		// 4 walls from Run plus 7 smashes gives 11.
		Assert.Equal (11, WallScript.score);
		Assert.True (Shows ("ScoreLabel: 11"));
		// Scores 5 and 10 each pass a milestone, paying table entries 0 and 1.
		Assert.Equal (Scene.gemsToAdd [0] + Scene.gemsToAdd [1], InitializePlugins.totalGems);
		// Speed starts at 15 and rises by 2 at score 11, giving 17.
		Assert.Equal (17, WallScript.speed);
		Assert.True (WallScript.highscoreBroken);
		Assert.True (UI.highScoreDisplay.audio.isPlaying);
	}

	[Fact]
	public void Game_over_saves_gems_and_best_posts_it_and_shows_an_ad_and_the_panel ()
	{
		Launch ();
		Run (5);
		Miss ();
		// Score 5 passes only the first milestone, so the saved gems equal entry 0.
		Assert.Equal (Scene.gemsToAdd [0], Saved ("TotalGems"));
		Assert.Equal (5, Saved ("HighScore"));
		// The platform set by sign-in records the best score posted to each board.
		Assert.Equal (5, ((PlayGamesPlatform)Social.Active).best ["YOUR_LEADERBOARD_ID"]);
		Assert.Contains ("Ad played: interstitial", Log);
		Assert.True (Shows ("Score: 5"));
		Assert.True (Shows ("Best: 5"));
		Assert.True (Shows ("New Best!"));
		Assert.True (Shows ("PlayAgain"));
		// a later run that is not a new best
		Do ("click PlayAgain");
		Miss ();
		Assert.True (Shows ("Score: 0"));
		Assert.False (Shows ("New Best!"));
	}

	[Fact]
	public void Play_again_and_home_from_game_over ()
	{
		Launch ();
		Run (2);
		Miss ();
		// PlayAgain starts over at score 0, so one smash then gives 1.
		Do ("click PlayAgain", "frames 30");
		Assert.True (Shows ("ScoreLabel: 0"));
		Smash ();
		Assert.Equal (1, WallScript.score);
		Miss ();
		Do ("click Home", "frames 30");
		Assert.True (UI.homeEnabled);
		// The home screen's buttons in the order Screen lists them.
		Assert.Contains ("buttons: Leaderboard, Rate, Sound, RemoveAds, Restore, Tutorial, Play", Screen);
	}

	[Fact]
	public void Continue_after_a_video_goes_on_with_the_score ()
	{
		Launch ();
		Run (4);
		Miss ();
		// The video hides the game-over panel, and PlayAfterVideo resumes the same run.
		Do ("click WatchVideo", "frames 30");
		Assert.Contains ("Ad played: video", Log);
		Assert.False (UI.gameOverPanel.activeSelf);
		Do ("click PlayAfterVideo");
		// The score carries on from 4, so one more break gives 5.
		Smash ();
		Assert.Equal (5, WallScript.score);
		Miss ();
		// With no ad type loaded, WatchVideo shows a popup in place of a video.
		Appodeal.loadedTypes = 0;
		Do ("click WatchVideo", "frames 20");
		Assert.True (Shows ("PopupLabel: Ad not available"));
	}

	[Fact]
	public void Pause_holds_the_run_and_counts_down_on_return ()
	{
		Launch ();
		Run (1);
		// The wall's x before pausing, and again after, shows that nothing moves while paused.
		float x = NextWall ().transform.position.x;
		Do ("pause", "frames 30");
		Assert.Equal (x, NextWall ().transform.position.x);
		// After resume the PauseButton click starts a countdown: 3 on the first frame, 2 after 60
		// more frames, Go! after 120 more.
		Do ("resume", "click PauseButton", "frames 1");
		Assert.True (Shows ("Countdown: 3"));
		Do ("frames 60");
		Assert.True (Shows ("Countdown: 2"));
		Do ("frames 120");
		Assert.True (Shows ("Countdown: Go!"));
		// The wall is still held when Go! shows, and moves only during the next 60 frames.
		Assert.Equal (x, NextWall ().transform.position.x);
		Do ("frames 60");
		Assert.True (NextWall ().transform.position.x < x);
		Assert.DoesNotContain ("Countdown", Screen);
	}

	[Fact]
	public void Sound_switches_and_is_kept_across_launches ()
	{
		Launch ();
		// A fresh launch starts with sound off, and one click turns it on.
		Assert.Equal (0f, AudioListener.volume);
		Do ("click Sound");
		Assert.Equal (1f, AudioListener.volume);
		// The setting is read back on relaunch and shows on the game-over sound button too.
		Launch (again: true);
		Assert.Equal (1f, AudioListener.volume);
		Assert.Equal ("sound on", UI.gameOverSound.GetComponent<UISprite> ().spriteName);
	}

	[Fact]
	public void Rate_opens_the_store_or_a_feedback_mail_and_dismiss_returns ()
	{
		Launch ();
		// Choice 2 turns the rate button into a contact button that opens a mail link.
		Do ("click Rate", "frames 5", "click 2", "click RateButton");
		Assert.Equal ("contact-btn", RateMe._instance.BTSprite.spriteName);
		Assert.Contains ("OpenURL: mailto:", Log);
		// Choice 3 opens the game's store page.
		Do ("click 3", "click RateButton");
		Assert.Contains ("OpenURL: https://play.google.com/store/apps/details?id=com.sticksmashhero.freearcadegames", Log);
		Do ("click RateClose", "frames 30");
		Assert.False (UI.ratePanel.activeSelf);
		Assert.Contains ("Play", Screen);
		Run (1);
		Miss ();
		// Rate from game over, once closed, returns to the game-over screen and not home.
		Do ("click GameOverRate", "click RateClose");
		Assert.True (UI.gameOverEnabled);
	}

	[Fact]
	public void Leaderboard_signs_in_posts_the_best_and_shows_the_board ()
	{
		// Only 5 frames, so sign-in has not finished; Leaderboard signs in first, then posts the
		// saved best of 42.
		Launch (frames: 5);
		Save ("HighScore", 42);
		Do ("click Leaderboard");
		Assert.True (GoogleMobileAdsDemoScript.loginSuccessful);
		Assert.Contains ("Leaderboard YOUR_LEADERBOARD_ID: local player 42", Log);
	}

	[Fact]
	public void Share_writes_a_screenshot_and_the_score_or_says_there_is_no_network ()
	{
		Launch ();
		Run (2);
		Miss ();
		// The screenshot lands in the data folder Launch made for this test.
		Do ("click Facebook", "frames 2");
		Assert.True (File.Exists (Path.Combine (Application.persistentDataPath, "StickSmash.png")));
		Assert.Contains ("I Just Scored 2 in #StickSmash", Log);
		// Launch set the network reachable; taking it away makes sharing show a popup.
		Application.internetReachability = NetworkReachability.NotReachable;
		Do ("click Twitter", "frames 20");
		Assert.True (Shows ("PopupLabel: No Internet Connection!"));
	}

	[Fact]
	public void Character_shop_buys_selects_and_plays_with_a_character ()
	{
		Launch ();
		// 200 gems saved and loaded by the relaunch below.
		Save ("TotalGems", 200);
		Launch (again: true);
		Do ("click Characters", "frames 60");
		Assert.True (Shows ("Title: Stickman"));
		Assert.True (Shows ("SelectLabel: SELECTED"));
		// Character 3 costs 150, so buying it leaves 200 - 150 = 50 gems.
		Do ("click 3", "frames 90");
		Assert.True (Shows ("Title: Ninja"));
		Assert.True (Shows ("Price: 150"));
		Do ("click Buy", "frames 60");
		Assert.True (Shows ("PanelGems: 50"));
		Assert.Equal (1, Saved ("Char3"));
		Assert.Equal (3, Saved ("SelectedChar"));
		Assert.Equal (UI.myCharPanel.characters [3].uiColor, UI.homePlay.GetComponent<UISprite> ().color);
		// With 50 gems left, character 4 cannot be bought.
		Do ("click 4", "frames 90", "click Buy", "frames 20");
		Assert.True (Shows ("PopupLabel: Not Enough Gems? Get Some Now!"));
		// Closes the popup, browses to character 1, which is owned, and selects it; the panel is
		// removed and home returns.
		Do ("click PopupCross", "click 2", "frames 30", "click 1", "frames 90", "click Select", "frames 30");
		Assert.Equal (1, CharacterPanel.selectedCharacter);
		Assert.True (UI.charaterSelectionPanel == null);
		Assert.True (UI.homeEnabled);
		// With Tut set, PlayCharacter starts a run instead of the tutorial.
		PlayerPrefs.SetInt ("Tut", 1);
		Do ("click Characters", "frames 30", "click PlayCharacter", "frames 30");
		Assert.True (WallScript.playGame);
		Miss ();
		// The same button also starts a run when the panel is opened from game over.
		Do ("click GameOverCharacters", "frames 30", "click PlayCharacter", "frames 30");
		Assert.True (WallScript.playGame);
	}

	[Fact]
	public void Gems_shop_gives_free_gems_and_sells_packs_through_billing ()
	{
		Launch ();
		Do ("click Gems", "frames 2", "click FreeGems", "frames 60");
		Assert.True (Shows ("GemsTotal: 100"));
		Assert.Equal (100, Saved ("TotalGems"));
		// The pack's SKU is not in GoogleIAB.paid, so the purchase fails.
		Do ("click Gems1000", "frames 70");
		Assert.True (Shows ("PopupLabel: Purchase Failed!"));
		// Adding the SKU to GoogleIAB.paid makes the same purchase succeed.
		GoogleIAB.paid.Add ("com.sticksmashhero.freearcadegames.1000gems");
		Do ("click PopupOk", "click Gems1000", "frames 70");
		Assert.True (Shows ("PopupLabel: Purchase Successful!"));
		Do ("click PopupOk", "frames 60");
		// 100 free gems plus the 1000 pack gives 1100.
		Assert.True (Shows ("GemsTotal: 1100"));
		Assert.Equal (1100, Saved ("TotalGems"));
		Do ("click GemsClose", "frames 30");
		Assert.True (UI.homeEnabled);
		Assert.Contains ("Play", Screen);
	}

	[Fact]
	public void Remove_ads_and_restore_go_through_billing ()
	{
		// Zero frames after launch, so the purchase starts before the 70-frame wait below.
		Launch (frames: 0);
		Do ("click RemoveAds", "frames 70");
		Assert.True (Shows ("PopupLabel: Purchase Failed!"));
		Assert.True (Shows ("OkLabel: OK"));
		// With nothing owned Restore shows a popup, and Play clicked while it is open leaves home
		// in place.
		Do ("click PopupOk", "click Restore", "frames 20", "click Play", "frames 30");
		Assert.True (Shows ("PopupLabel: Nothing to Restore!"));
		Assert.True (UI.homeEnabled);
		// A new fresh launch with the Remove Ads SKU owned before billing's frames run.
		Launch (frames: 0);
		GoogleIAB.paid.Add ("com.sticksmashhero.freearcadegames.noads");
		Do ("frames 70", "click Restore", "frames 20");
		Assert.True (Shows ("PopupLabel: Removed Ads Successfully!"));
		Assert.Equal (1, PlayerPrefs.GetInt ("RemoveAds"));
		// Once Remove Ads is owned, both buying and restoring it again show an already-purchased
		// popup.
		Do ("click PopupOk", "click RemoveAds", "frames 20");
		Assert.True (Shows ("PopupLabel: Already purchased!"));
		Do ("click PopupOk", "click Restore", "frames 20");
		Assert.True (Shows ("PopupLabel: Already purchased Remove Ads"));
	}

	[Fact]
	public void Popup_buttons_act_for_each_popup_type ()
	{
		Launch ();
		// A fresh launch has no gems, so buying character 3 shows the not-enough-gems popup.
		Do ("click Characters", "frames 60", "click 3", "frames 90", "click Buy", "frames 20");
		Assert.True (Shows ("YesLabel: Buy Gems"));
		// No plays a video for free gems, here 100.
		Do ("click PopupNo", "frames 60");
		Assert.True (Shows ("PanelGems: 100"));
		// Yes opens the gems shop over the character panel, hiding its scroll.
		Do ("click Buy", "frames 20", "click PopupYes", "click PlayCharacter", "frames 30");
		Assert.True (UI.charaterSelectionPanel != null);
		Assert.True (UI.makePurchasesPanel.activeSelf);
		Assert.False (UI.scrollOfCharacterPanel.activeSelf);
		// an OK popup over the gems shop leaves the shop's character hidden under it
		Do ("click Gems1000", "frames 70", "click PopupOk");
		Assert.Equal (0, UI.characterInCharcterPanel.sortingOrder);
		// The cross closes the popup and brings the character scroll back.
		Do ("click GemsClose", "click Buy", "frames 20", "click PopupCross");
		Assert.False (UI.popupPanel.gameObject.activeSelf);
		Assert.True (UI.scrollOfCharacterPanel.activeSelf);
		// With no ad loaded, the popup drops the video choice and Buy opens the shop.
		Appodeal.loadedTypes = 0;
		Do ("click Buy", "frames 20");
		Assert.DoesNotContain ("PopupNo", Screen);
		Do ("click PopupBuy");
		Assert.True (UI.makePurchasesPanel.activeSelf);
		// After Restore, OK only closes the popup.
		Do ("click GemsClose", "click Restore", "frames 20", "click PopupOk");
		Assert.False (UI.popupPanel.gameObject.activeSelf);
	}

	[Fact]
	public void Back_button_closes_panels_goes_home_and_quits ()
	{
		Launch ();
		// Back closes the rate, gems and character panels in turn.
		Do ("click Rate", "frames 2", "back", "frames 30");
		Assert.False (UI.ratePanel.activeSelf);
		Do ("click Gems", "frames 2", "back", "frames 30");
		Assert.False (UI.makePurchasesPanel.activeSelf);
		Do ("click Characters", "frames 2", "back", "frames 30");
		Assert.True (UI.charaterSelectionPanel == null);
		Run (1);
		Miss ();
		// Back from game over goes home, and closes the tutorial.
		Do ("back", "frames 30");
		Assert.True (UI.homeEnabled);
		Do ("click Tutorial", "frames 30", "back", "frames 30");
		Assert.False (UI.tutorialPanel.activeSelf);
		Assert.False (Engine.quit);
		// Back on the home screen quits the game.
		Do ("back");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void Loader_spins_while_a_purchase_waits_and_buttons_do_nothing ()
	{
		Launch ();
		// Gems2500 is not in GoogleIAB.paid; 10 frames in the purchase is still waiting, and
		// GemsClose and Play are ignored.
		Do ("click Gems", "frames 2", "click Gems2500", "frames 10", "click GemsClose", "click Play");
		Assert.True (Shows ("loader spinning at 25"));
		Assert.True (UI.makePurchasesPanel.activeSelf);
		// 70 frames after the click the purchase is answered and the loader stops.
		Do ("frames 60");
		Assert.False (RotateLoader.loading);
		Assert.DoesNotContain ("loader", Screen);
	}

	[Fact]
	public void Sorting_draws_the_score_panel_in_front ()
	{
		Launch ();
		// Run(0) starts a run with no walls broken; 2 frames later the sorting orders are set.
		Run (0);
		Do ("frames 2");
		// The score label and gem count draw at order 10, in front of the floor at 0.
		Assert.Equal (10, UI.scoreLabel.renderer.sortingOrder);
		Assert.Equal (10, UI.totalGemsInScorePanel.renderer.sortingOrder);
		Assert.Equal (0, UI.floor.renderer.sortingOrder);
	}
}
