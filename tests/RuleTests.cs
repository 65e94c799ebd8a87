/*
 * Checks the game's rules one at a time through Player's helpers. Most tests start a run with
 * Run(0), set a static such as WallScript.score to jump to a case, then smash or miss the next
 * wall and read the static state, the screen or the saved values. Billing and ad tests add SKUs to
 * GoogleIAB.paid or call the ad callbacks straight on the InitializeAll object the scene holds.
 */
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using Xunit;
using static Player;

// The rules the game rests on.
public class RuleTests
{
	static UIManager UI { get { return UIManager._instance; } }

	[Fact]
	public void Saved_numbers_round_trip_as_base64_and_nothing_readable_is_zero ()
	{
		Assert.Equal ("MTIzNA==", EncryptionHandler64.Encrypt ("1234"));
		// 1234567890123 is above the int maximum of 2147483647, so Decrypt must give a long.
		Assert.Equal (1234567890123L, EncryptionHandler64.Decrypt (EncryptionHandler64.Encrypt ("1234567890123")));
		// Empty text, text that is not base64 and base64 of non-numeric text all decrypt to 0.
		Assert.Equal (0, EncryptionHandler64.Decrypt (""));
		Assert.Equal (0, EncryptionHandler64.Decrypt ("not base64!"));
		Assert.Equal (0, EncryptionHandler64.Decrypt (EncryptionHandler64.Encrypt ("gems")));
	}

	[Fact]
	public void A_punch_breaks_a_wall_only_on_contact_frames_8_to_12 ()
	{
		Launch ();
		Run (0);
		// Tapped this many frames before contact, the punch is on its frame 7, 8, 12, 13, or just
		// past its last (15).
		foreach (float frames in new[] { 13f, 14f, 24f, 25f, 30f }) {
			// Only a tap 14 or 24 frames before contact lands inside the contact frames; Smash
			// taps at 18.5, between the two.
			bool breaks = frames == 14f || frames == 24f;
			WallScript wall = NextWall ();
			// At the starting speed of 15 a wall moves 15 / 60 = 0.25 a frame, so this distance is
			// the given number of frames before contact at 1.25.
			Until (() => wall.transform.position.x - StickMan._instance.transform.position.x <= 1.25f + frames * 0.25f);
			Do ("tap");
			Until (() => wall.iAmBroken || !WallScript.playGame);
			Assert.Equal (breaks, wall.iAmBroken);
			// a run ended by this wall, which holds the runner
			Assert.Equal (!breaks, StickMan._instance.transform.parent == wall.transform);
			// A failed punch ends the run, which must reach game over and restart before the next
			// case.
			if (!breaks) {
				Miss ();
				Assert.True (UI.gameOverEnabled);
				Do ("click PlayAgain");
			}
		}
	}

	[Fact]
	public void Milestone_gems_index_the_table_and_reuse_its_last_entry ()
	{
		Launch ();
		Run (0);
		// Each pair is the score set before a smash and the gem table index that break pays: 4 to
		// 0, 9 to 1, 19 to 2, 59 to 4.
		foreach (int[] step in new[] { new[] { 4, 0 }, new[] { 9, 1 }, new[] { 19, 2 }, new[] { 59, 4 } }) {
			WallScript.score = step [0];
			int gems = InitializePlugins.totalGems;
			Smash ();
			Assert.Equal (gems + Scene.gemsToAdd [step [1]], InitializePlugins.totalGems);
			Assert.Equal ("+" + Scene.gemsToAdd [step [1]], UI.adddOneGem.text);
		}
		// When paused the gem total is shown and the +gems label is hidden.
		Do ("pause", "frames 60");
		Assert.True (Shows ("TotalGems: " + InitializePlugins.totalGems));
		Assert.False (UI.adddOneGem.gameObject.activeSelf);
	}

	[Fact]
	public void Gems_show_on_the_fifth_tenth_and_each_tenth_spawned_wall ()
	{
		Launch ();
		Run (0);
		List<int> withGem = new List<int> ();
		// The gem is read on the next wall before smashing it, numbering walls from 1.
		for (int wall = 1; wall <= 20; wall++) {
			if (NextWall ().myGem.gameObject.activeSelf) {
				withGem.Add (wall);
			}
			Smash ();
		}
		Assert.Equal (new[] { 5, 10, 20 }, withGem);
	}

	[Fact]
	public void Speed_rises_by_two_at_scores_11_21_31_and_41_only ()
	{
		Launch ();
		Run (0);
		// Pairs of score before a smash and expected speed after it. Jumping from 10 to 40 skips
		// scores 21 and 31, so the speed rises by only one step, 17 to 19, at 41: the rise comes
		// from passing each of those scores, not from the score's value.
		foreach (int[] step in new[] { new[] { 0, 15 }, new[] { 10, 17 }, new[] { 15, 17 }, new[] { 40, 19 }, new[] { 50, 19 } }) {
			WallScript.score = step [0];
			Smash ();
			Assert.Equal (step [1], WallScript.speed);
		}
		Assert.True (UI.speedUpDisplay.audio.isPlaying);
	}

	[Fact]
	public void A_celebration_needs_a_wide_gap_and_more_than_four_breaks_since_the_last ()
	{
		Launch ();
		Run (0);
		int since = 0, celebrations = 0;
		for (int i = 0; i < 25; i++) {
			WallScript wall = NextWall ();
			Smash ();
			since++;
			// A gap wider than 25 between the broken wall and the next one.
			bool wide = NextWall ().transform.position.x - wall.transform.position.x > 25f;
			Assert.Equal (wide && since > 4, StickMan.playCelebrate);
			if (StickMan.playCelebrate) {
				since = 0;
				celebrations++;
				Do ("frames 20");
				Assert.True (StickMan._instance.anim.GetCurrentAnimatorStateInfo (0).IsName ("celebrate"));
			}
		}
		Assert.True (celebrations > 0);
	}

	[Fact]
	public void Character_6s_dog_jumps_at_each_break ()
	{
		Launch ();
		Save ("SelectedChar", 6);
		Launch (again: true);
		Run (1);
		// 6 frames after a break the dog is above 0.3; 60 frames later it is back below 0.15.
		Do ("frames 6");
		Assert.True (UI.dogPewdie.transform.localPosition.y > 0.3f);
		Do ("frames 60");
		Assert.True (UI.dogPewdie.transform.localPosition.y < 0.15f);
	}

	[Fact]
	public void Ads_come_at_the_first_game_over_then_every_fourth_and_every_third_ad_is_a_video ()
	{
		Launch ();
		Run (0);
		List<string> ads = new List<string> ();
		// Ten game overs in a row; the tenth is played with RemoveAds set.
		for (int i = 0; i < 10; i++) {
			if (i == 9) {
				PlayerPrefs.SetInt ("RemoveAds", 1);
			}
			int before = Log.Length;
			Miss ();
			string shown = Log.Substring (before);
			ads.Add (shown.Contains ("Ad played: video") ? "video" : shown.Contains ("Ad played: interstitial") ? "interstitial" : "-");
			Do ("click PlayAgain");
		}
		Assert.Equal (new[] { "interstitial", "-", "-", "-", "interstitial", "-", "-", "-", "video", "-" }, ads);
		// Every run ends at score 0, so no milestone gems are earned.
		Assert.Equal (0, InitializePlugins.totalGems);
	}

	[Fact]
	public void Characters_10_and_11_sit_in_each_others_slots ()
	{
		Launch ();
		Save ("SelectedChar", 10);
		Launch (again: true);
		Assert.True (UI.spacemanStars.activeSelf);
		Assert.Equal (0.7f, UI.wallLight.intensity);
		Do ("click Characters", "frames 60");
		// The scroll sits at 670 - 250 times the slot: character 10 is in slot 10 (-1830), and
		// character 11 in slot 9 (-1580).
		Assert.Equal (670f - 10 * 250f, UI.scrollOfCharacterPanel.transform.localPosition.x);
		Assert.True (Shows ("Title: Spaceman"));
		Do ("click 11", "frames 60");
		Assert.Equal (670f - 9 * 250f, UI.scrollOfCharacterPanel.transform.localPosition.x);
		Assert.True (Shows ("Title: Cowboy"));
	}

	[Fact]
	public void Billing_answers_consume_owned_packs_and_add_bought_gems ()
	{
		foreach (string owned in new[] { "android.test.purchased", "com.sticksmashhero.freearcadegames.5000gems" }) {
			Launch (frames: 0);
			// owned beside Remove Ads, which is kept
			GoogleIAB.paid.AddRange (new[] { "com.sticksmashhero.freearcadegames.noads", owned });
			// Over 130 frames billing consumes the owned pack and keeps Remove Ads.
			Do ("frames 130");
			Assert.Equal (new[] { "com.sticksmashhero.freearcadegames.noads" }, GoogleIAB.paid);
			Assert.Contains ("consumePurchaseSucceededEvent", Log);
		}
		Launch ();
		GoogleIAB.paid.Add ("com.sticksmashhero.freearcadegames.noads");
		Do ("click RemoveAds", "frames 70");
		Assert.True (Shows ("PopupLabel: Removed Ads Successfully!"));
		Assert.Equal (1, PlayerPrefs.GetInt ("RemoveAds"));
		Do ("click PopupOk", "click Gems", "frames 2");
		int gems = 0;
		// Packs add up: 1000, then 3500, then 8500 gems.
		foreach (int pack in new[] { 1000, 2500, 5000 }) {
			string sku = "com.sticksmashhero.freearcadegames." + pack + "gems";
			GoogleIAB.paid.Add (sku);
			Do ("click Gems" + pack, "frames 70");
			gems += pack;
			Assert.Equal (gems, InitializePlugins.totalGems);
			Assert.Equal (gems, Saved ("TotalGems"));
			Assert.True (Shows ("PopupLabel: Purchase Successful!"));
			Assert.False (RotateLoader.loading);
			Do ("frames 70", "click PopupOk");
			// Once the popup is dismissed the pack's SKU has been consumed.
			Assert.DoesNotContain (sku, GoogleIAB.paid);
		}
	}

	[Fact]
	public void Video_callbacks_mark_the_ad_and_give_free_gems_only_where_offered ()
	{
		Launch ();
		InitializeAll ads = Object.FindObjectsOfType<InitializeAll> () [0];
		// With rewardedVideo false, a finished video gives no gems.
		InitializeAll.rewardedVideo = false;
		// While the video is shown the Sound click leaves the volume at 0; after it closes the
		// click sets 1.
		ads.onRewardedVideoShown ();
		Do ("click Sound");
		Assert.Equal (0f, AudioListener.volume);
		ads.onRewardedVideoFinished ();
		Assert.Equal (0, InitializePlugins.totalGems);
		ads.onRewardedVideoClosed ();
		Do ("click Sound");
		Assert.Equal (1f, AudioListener.volume);
		// The video offered by the popup's No choice does pay freeGems.
		Do ("click Characters", "frames 60", "click 2", "frames 60", "click Buy", "frames 20", "click PopupNo", "frames 60");
		Assert.Equal (ads.freeGems, InitializePlugins.totalGems);
		Assert.True (Shows ("PanelGems: " + ads.freeGems));
	}
}
