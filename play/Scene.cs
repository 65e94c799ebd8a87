/*
 * Builds every object the game's scripts expect, in code, and wires their fields and click
 * handlers; Game.Launch passes Build to Engine.Load, so this is the whole scene. Build first fills
 * the static character list and registers CharacterPanelPrefab as the "CharacterPanel" resource,
 * because every panel the prefab makes takes its characters from that list. It then makes the
 * camera, the UI panels under uiRoot, the world, the runner with his dog, the five pooled walls
 * and the plug-in objects. Last it makes the inactive panel copy that UIManager picks up. Obj,
 * Add, Label, Text, Button, Slide, Tween and Grow place each object at a local position under its
 * parent and attach what it needs.
 */
using System;
using UnityEngine;

/// <summary>
/// Builds, in code, the objects and fields that the game's scripts read, as the game's scene holds
/// them. The UI lies under the UI root in pixels (1280 x 720 around it); the world is seen by an
/// orthographic camera. Missing art is a blank placeholder. Fields nothing reads stay empty.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Set in Build before any widget exists; Game.OnScreen measures a UI widget's offset from this
	/// transform against 640 by 360 pixels, so it must be set before the first on-screen check.
	/// </summary>
	public static Transform uiRoot;
	/// <summary>
	/// Build hands this same array to UIManager by reference, so a change to an entry here is seen
	/// there too.
	/// </summary>
	public static int[] gemsToAdd = { 1, 2, 3, 4, 5 };
	/// <summary>
	/// Filled at the start of Build; every panel made by CharacterPanelPrefab shares this one
	/// array, so a panel built before Build runs would get null.
	/// </summary>
	static CharacterInformation[] characters;

	/// <summary>
	/// The position is local, so x and y are pixels relative to a UI parent, or world units when
	/// parent is null. The parent is set before the position, so that the position is taken in the
	/// parent's space.
	/// </summary>
	static GameObject Obj (string name, Transform parent, float x, float y)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3 (x, y, 0f);
		return go;
	}

	static T Add<T> (string name, Transform parent, float x, float y) where T : Component, new ()
	{
		return Obj (name, parent, x, y).AddComponent<T> ();
	}

	/// <summary>
	/// Returns the same object so that a call can be wrapped inline and the result assigned in one
	/// step.
	/// </summary>
	static GameObject Inactive (GameObject go)
	{
		go.SetActive (false);
		return go;
	}

	/// <summary>
	/// The text defaults to null, and Game.Screen skips labels with null or empty text, so such a
	/// label stays out of the screen dump until a script fills it.
	/// </summary>
	static UILabel Label (string name, Transform parent, float x, float y, string text = null)
	{
		UILabel label = Add<UILabel> (name, parent, x, y);
		label.text = text;
		return label;
	}

	static TextMesh Text (string name, Transform parent, float x, float y)
	{
		TextMesh text = Add<TextMesh> (name, parent, x, y);
		text.gameObject.AddComponent<Renderer> ();
		return text;
	}

	/// <summary>
	/// The action becomes the trigger's onClick; Game.Do's "click NAME" finds the trigger by the
	/// object name given to Button or Slide and calls OnClick.
	/// </summary>
	static void Click (Component widget, Action action)
	{
		widget.gameObject.AddComponent<UIEventTrigger> ().onClick = action;
	}

	static W Button<W> (string name, Transform parent, float x, float y, Action action) where W : UIWidget, new ()
	{
		W widget = Add<W> (name, parent, x, y);
		Click (widget, action);
		return widget;
	}

	// A widget that rests on screen at `to` and off screen at `from`, where it starts unless shown.
	static TweenPosition Slide<W> (string name, Transform parent, float x, float y, float dx, float dy, bool shown, Action action = null) where W : UIWidget, new ()
	{
		W widget = Add<W> (name, parent, x, y);
		// Tween reads `to` from the current local position, so it must run before the widget is
		// moved to `from`. Example: Play at (0, -60) with dy -800 gets to (0, -60) and from (0,
		// -860); hidden, it sits 860 pixels below the root, past the 360 limit in Game.OnScreen.
		TweenPosition tween = Tween (widget, x + dx, y + dy, 0.4f);
		if (!shown) {
			widget.transform.localPosition = tween.from;
		}
		if (action != null) {
			Click (widget, action);
		}
		return tween;
	}

	/// <summary>
	/// Unlike Slide, which takes offsets, from is an absolute local point here. The tween is left
	/// disabled, so nothing moves until a script starts it.
	/// </summary>
	static TweenPosition Tween (Component c, float fromX, float fromY, float duration)
	{
		TweenPosition tween = c.gameObject.AddComponent<TweenPosition> ();
		tween.to = c.transform.localPosition;
		tween.from = new Vector3 (fromX, fromY, 0f);
		tween.duration = duration;
		tween.enabled = false;
		return tween;
	}

	/// <summary>
	/// Only from is set, to zero scale; to keeps the component's own value.
	/// </summary>
	static TweenScale Grow (GameObject go, float duration)
	{
		TweenScale tween = go.AddComponent<TweenScale> ();
		tween.from = new Vector3 (0f, 0f, 0f);
		tween.duration = duration;
		tween.enabled = false;
		return tween;
	}

	/// <summary>
	/// Names run from first upward: Frames("", 4, 16) gives "16" to "19", and Frames("dogjump", 6)
	/// gives "dogjump1" to "dogjump6".
	/// </summary>
	static string[] Frames (string name, int count, int first = 1)
	{
		string[] frames = new string[count];
		for (int i = 0; i < count; i++) {
			frames [i] = name + (first + i);
		}
		return frames;
	}

	// The runner: Punch and bigPunch show sprites "1" to "15" at 30 fps, then Run. WallScript
	// parses the runner's sprite name as a number, so the other states' frames are 16 to 30.
	static RuntimeAnimatorController RunnerController (string name)
	{
		RuntimeAnimatorController c = new RuntimeAnimatorController { name = name };
		// Traced, the frames are Run 16-19, Death 20, RunBack 21-24 and celebrate 25-30, which
		// fill 16 to 30 with no gap and never reuse the punch frames 1-15. Run and Death name no
		// following state; the others name Run.
		c.AddState ("Run", 12f, null, Frames ("", 4, 16));
		c.AddState ("Punch", 30f, "Run", Frames ("", 15));
		c.AddState ("bigPunch", 30f, "Run", Frames ("", 15));
		c.AddState ("Death", 12f, null, "20");
		c.AddState ("RunBack", 12f, "Run", Frames ("", 4, 21));
		c.AddState ("celebrate", 12f, "Run", Frames ("", 6, 25));
		// These six triggers (die, hit, bigPunch, runBack, play, celebrate) are the only ones the
		// runner's controller maps to a state; the trigger bigPunch shares its name with its
		// state.
		c.AddTransition (null, "die", "Death");
		c.AddTransition (null, "hit", "Punch");
		c.AddTransition (null, "bigPunch", "bigPunch");
		c.AddTransition (null, "runBack", "RunBack");
		c.AddTransition (null, "play", "Run");
		c.AddTransition (null, "celebrate", "celebrate");
		return c;
	}

	// Index 0 is the fallback for an unreadable saved choice; 1 to 11 are the characters.
	static CharacterInformation[] Characters ()
	{
		// Index 0 repeats character 1's name and zero price, so a fallback to 0 shows as the free
		// Stickman.
		string[] names = { "Stickman", "Stickman", "Boxer", "Ninja", "Robot", "Pirate", "Dog Walker", "Zombie", "Knight", "Godman", "Spaceman", "Cowboy" };
		int[] prices = { 0, 0, 100, 150, 200, 250, 300, 400, 500, 750, 1000, 1500 };
		CharacterInformation[] list = new CharacterInformation[12];
		for (int i = 0; i < 12; i++) {
			// The hue spreads the colours over the twelve entries: i = 6 gives 0.5, so charBgColor
			// is (0.5, 0.6, 0.5) and materialCol is (0.5, 0.5, 0.5).
			float hue = i / 12f;
			// Math.Max maps index 0 to "Runner1", so the fallback and character 1 register
			// separate controllers under the same path, "Characters/Runner1".
			RuntimeAnimatorController runner = RunnerController ("Runner" + Math.Max (i, 1));
			Resources.Add ("Characters/" + runner.name, runner);
			// animatorName is the same string used as the Resources key above, so loading by that
			// name reaches this character's controller. Only indices divisible by 3 (0, 3, 6, 9)
			// get a wall texture; the rest get null.
			list [i] = new CharacterInformation {
				charName = names [i], charSubtitle = "Punch through the walls as " + names [i], charPrice = prices [i],
				animatorName = "Characters/" + runner.name, charAnimator = runner,
				charBgColor = new Color (hue, 0.6f, 1f - hue, 1f), materialCol = new Color (1f - hue, hue, 0.5f, 1f),
				uiColor = new Color (0.2f, hue, 0.8f, 1f), labelColor = new Color (hue, 0.2f, 0.2f, 1f),
				highScoreBgColor = new Color (0.9f, 0.7f, hue, 1f), scoreBgColor = new Color (0.4f, 0.8f, hue, 1f),
				wallGemColor = new Color (hue, 1f, 1f, 1f),
				materialTex = i % 3 == 0 ? new Texture2D { name = "wall" + i } : null, floorTex = new Texture2D { name = "floor" + i }
			};
		}
		return list;
	}

	// The character shop, as the prefab "CharacterPanel" builds it. Slots hold characters 1-9, 11, 10.
	public static GameObject CharacterPanelPrefab ()
	{
		GameObject root = Obj ("CharacterPanel", null, 0f, 0f);
		Transform t = root.transform;
		CharacterPanel panel = root.AddComponent<CharacterPanel> ();
		root.AddComponent<AudioSource> ();
		// Shares the static list, which is null unless Build has already run.
		panel.characters = characters;
		panel.totalGems = Label ("PanelGems", t, 520f, 300f);
		panel.title = Label ("Title", t, 0f, 250f);
		panel.charSubtitle = Label ("Subtitle", t, 0f, 200f);
		panel.selectedCharBg = Add<UISprite> ("CharBg", t, 0f, 60f);
		panel.selectedCharAnimator = Add<Animator> ("Preview", t, 0f, 60f);
		panel.selectedCharAnimator.gameObject.AddComponent<SpriteRenderer> ();
		panel.charFloor = Add<UITexture> ("CharFloor", t, 0f, 0f);
		// Buy and Select share the point (-200, -300), and both start active here. The price label
		// is a child of Buy, so it moves and hides with it.
		UISprite buy = Button<UISprite> ("Buy", t, -200f, -300f, panel.BuyCharacter);
		panel.buyButton = buy.gameObject;
		panel.charPrice = Label ("Price", buy.transform, 0f, 0f);
		panel.selectButton = Button<UISprite> ("Select", t, -200f, -300f, panel.SelectCharacter).gameObject;
		panel.selectButtonLabed = Label ("SelectLabel", panel.selectButton.transform, 0f, 0f);
		Button<UISprite> ("PlayCharacter", t, 200f, -300f, panel.PlayWithCharacter);
		Button<UISprite> ("CloseCharacters", t, 580f, 320f, panel.Cross);
		// The scroll sits at x 170 and the grid at -670 inside it, so the grid origin is 500
		// pixels left of the panel. Slot k lands at -500 + (k - 1) * 250: slot 1 at -500, slot 3
		// at 0, the centre, and slot 11 at 2000.
		panel.characterscroll = Add<UIScrollView> ("Scroll", t, 670f - 2 * 250f, -120f);
		panel.myScroll = panel.characterscroll.gameObject;
		// Disabled so that it moves the scroll only when the panel turns it on.
		panel.myscrollSpring = panel.myScroll.AddComponent<SpringPanel> ();
		panel.myscrollSpring.enabled = false;
		GameObject grid = Obj ("Grid", panel.myScroll.transform, -670f, 0f);
		// All five arrays are indexed by character number minus 1, so index 0 is character 1; the
		// fallback entry 0 of the character list has no slot.
		panel.gridElements = new UITexture[11];
		panel.charLocks = new UITexture[11];
		panel.darkTextures = new Texture2D[11];
		panel.actualTextures = new Texture2D[11];
		panel.floorTextures = new Texture2D[11];
		for (int slot = 1; slot <= 11; slot++) {
			// Slots 10 and 11 swap characters: slot 10 holds character 11 and slot 11 holds
			// character 10. The button is named by character, so "click 11" presses the button in
			// slot 10, at x 2250 in the grid.
			int c = slot == 10 ? 11 : slot == 11 ? 10 : slot;
			panel.gridElements [c - 1] = Button<UITexture> (c.ToString (), grid.transform, (slot - 1) * 250f, 0f, panel.ClickCharacter);
			panel.charLocks [c - 1] = Add<UITexture> ("Lock", panel.gridElements [c - 1].transform, 0f, 0f);
			panel.darkTextures [c - 1] = new Texture2D { name = "dark" + c };
			panel.actualTextures [c - 1] = new Texture2D { name = "character" + c };
			panel.floorTextures [c - 1] = new Texture2D { name = "floor" + c };
		}
		panel.centreElement = grid.AddComponent<UICenterOnChild> ();
		return root;
	}

	/// <summary>
	/// The order matters: the character list must exist before anything builds a panel, and the
	/// prefab is registered as a method, so each load of "CharacterPanel" builds a fresh panel.
	/// </summary>
	public static void Build ()
	{
		characters = Characters ();
		Resources.Add ("CharacterPanel", CharacterPanelPrefab);
		Camera camera = Add<Camera> ("Main Camera", null, 0f, 2f);
		camera.gameObject.AddComponent<Animation> ();

		// the UI
		GameObject ui = Obj ("UI Root", null, 0f, 0f);
		// Set before any UI object is built, since every widget below is placed relative to it.
		uiRoot = ui.transform;
		UIManager m = ui.AddComponent<UIManager> ();
		ui.AddComponent<AudioSource> ();
		m.gemsToAdd = gemsToAdd;
		m.bgAudio = Add<AudioSource> ("BgAudio", uiRoot, 0f, 0f);
		m.gemsAdditionSource = Add<AudioSource> ("GemsAudio", uiRoot, 0f, 0f);
		m.gemsIncrementing = new AudioClip { name = "gems incrementing" };
		m.gemsAdditionInGame = new AudioClip { name = "gem added" };

		m.homePanel = Obj ("HomePanel", uiRoot, 0f, 0f);
		Transform home = m.homePanel.transform;
		// The bottom row runs from x -450 to 450 in steps of 180 at y -250; each button hides 600
		// pixels lower, at y -850, off screen by Game.OnScreen's 360-pixel limit.
		m.homeLeaderboard = Slide<UISprite> ("Leaderboard", home, -450f, -250f, 0f, -600f, true, m.ShowLeaderboard);
		Add<UISprite> ("Sprite", m.homeLeaderboard.transform, 0f, 0f);
		m.homeRate = Slide<UISprite> ("Rate", home, -270f, -250f, 0f, -600f, true, m.RateFromHome);
		m.homeSound = Slide<UISprite> ("Sound", home, -90f, -250f, 0f, -600f, true, m.Sound);
		// A lambda defers the lookup of InitializePlugins._instance to the click; a method group
		// would read _instance while Build runs, before the InitializePlugins object further down
		// exists.
		m.homeAd = Slide<UILabel> ("RemoveAds", home, 90f, -250f, 0f, -600f, true, () => InitializePlugins._instance.BuyRemoveAds ());
		// The tween sits on the label's own object, so GetComponent reaches the label to give it
		// its text.
		m.homeAd.GetComponent<UILabel> ().text = "Remove Ads";
		m.restoreAds = Slide<UITexture> ("Restore", home, 270f, -250f, 0f, -600f, true, () => InitializePlugins._instance.RestorePurchases ());
		m.homeTut = Slide<UITexture> ("Tutorial", home, 450f, -250f, 0f, -600f, true, m.ShowTutorial);
		m.homePlay = Slide<UISprite> ("Play", home, 0f, -60f, 0f, -800f, true, m.PlayGame);
		// The side buttons slide sideways instead: Characters hides at x -1050 and Gems at x 1050,
		// beyond the 640-pixel half width.
		m.homCharselection = Slide<UITexture> ("Characters", home, -450f, 60f, -600f, 0f, true, m.CharacterSelection);
		m.homeGems = Slide<UISprite> ("Gems", home, 450f, 60f, 600f, 0f, true, m.GemsSelection);
		m.homeGameName = Slide<UILabel> ("GameName", home, 0f, 220f, 0f, 600f, true);
		Label ("Label", m.homeGameName.transform, 0f, -60f, "Punch the walls");

		// The panel starts inactive, and its widgets are built with shown false, so even once it
		// is activated they sit at their from points until their tweens play.
		m.tutorialPanel = Inactive (Obj ("TutorialPanel", uiRoot, 0f, 0f));
		Transform tut = m.tutorialPanel.transform;
		m.tutHeading = Slide<UILabel> ("TutHeading", tut, 0f, 200f, 0f, 600f, false);
		m.tutHeading.GetComponent<UILabel> ().text = "How to Play";
		Label ("Label", m.tutHeading.transform, 0f, -60f, "Tap to punch a wall as it reaches you.");
		m.tutOk = Slide<UISprite> ("TutOk", tut, 0f, -200f, 0f, -600f, false, m.TutorialOk);
		m.tutBack = Slide<UISprite> ("TutBack", tut, -560f, 300f, -300f, 0f, false, m.TutBack);

		m.gameOverPanel = Inactive (Obj ("GameOverPanel", uiRoot, 0f, 0f));
		Transform over = m.gameOverPanel.transform;
		m.gameOverAgain = Slide<UILabel> ("GameOver", over, 0f, 270f, 0f, 500f, false);
		m.gameOverAgain.GetComponent<UILabel> ().text = "Game Over";
		m.gameOverScore = Slide<UISprite> ("ScoreBox", over, -150f, 110f, -900f, 0f, false);
		m.gameOverScoreLabel = Label ("Score", m.gameOverScore.transform, 0f, 0f);
		m.gameOverBestScore = Slide<UISprite> ("BestBox", over, 150f, 110f, 900f, 0f, false);
		m.gameOverHighScoreLabel = Label ("Best", m.gameOverBestScore.transform, 0f, 0f);
		// The scale is then set to the tween's from, zero, so "New Best!" starts invisible;
		// Game.OnScreen treats any zero x scale on the way up as off screen, so it stays out of
		// the screen dump.
		m.gameOverHighScore = Grow (Label ("NewBest", m.gameOverBestScore.transform, 0f, 70f, "New Best!").gameObject, 0.3f);
		m.gameOverHighScore.transform.localScale = m.gameOverHighScore.from;
		m.gameOverPlay = Slide<UISprite> ("PlayAgain", over, 0f, -60f, 0f, -800f, false, m.PlayAgain);
		m.gameOverLeaderboard = Slide<UISprite> ("GameOverLeaderboard", over, -450f, -250f, 0f, -600f, false, m.ShowLeaderboard);
		Add<UISprite> ("Sprite", m.gameOverLeaderboard.transform, 0f, 0f);
		m.gameOverRate = Slide<UISprite> ("GameOverRate", over, -270f, -250f, 0f, -600f, false, m.RateFromGameOver);
		m.gameOverSound = Slide<UISprite> ("GameOverSound", over, -90f, -250f, 0f, -600f, false, m.Sound);
		m.gameOverHome = Slide<UISprite> ("Home", over, 90f, -250f, 0f, -600f, false, m.HomeFromGameOver);
		m.gameOverCharacterSelection = Slide<UITexture> ("GameOverCharacters", over, 270f, -250f, 0f, -600f, false, m.CharacterSelection);
		// A plain widget groups the three share buttons, so they slide in together as its
		// children.
		m.gameoverShare = Slide<UIWidget> ("Share", over, 480f, 0f, 600f, 0f, false);
		m.fbButton = Button<UITexture> ("Facebook", m.gameoverShare.transform, 0f, 100f, m.FBShare);
		m.twitterButton = Button<UITexture> ("Twitter", m.gameoverShare.transform, 0f, 0f, m.TwitterShare);
		m.watchVideoButton = Button<UITexture> ("WatchVideo", m.gameoverShare.transform, 0f, -100f, m.WatchAdToContinue);

		m.scorePanel = Inactive (Obj ("ScorePanel", uiRoot, 0f, 0f));
		Transform score = m.scorePanel.transform;
		m.scorePanel.AddComponent<SortingAll> ();
		m.scoreLabel = Text ("ScoreLabel", score, 0f, 300f);
		m.scoreLabel.text = "0";
		// The label is not moved to from, so it rests at (0, 300) until the tween runs from (0,
		// 500).
		m.scoreLabelTween = Tween (m.scoreLabel, 0f, 500f, 0.4f);
		m.totalGemsInScorePanel = Text ("TotalGems", score, 520f, 300f);
		m.totalGemsTween = Tween (m.totalGemsInScorePanel, 520f, 500f, 0.4f);
		// The gem counter carries two tweens on one object, one for position and one for scale.
		m.totalGemsInScorePanelTween = Grow (m.totalGemsInScorePanel.gameObject, 0.3f);
		m.totalGemsSpriteInScorePanel = Add<UISprite> ("GemIcon", score, 600f, 300f);
		// The extra gem starts at the counter's own point; its tween runs from the centre (0, 0)
		// to (520, 300) in 0.8 s, so it flies into the counter. AddGemTweenFinished runs when it
		// lands; the object stays inactive until used.
		m.adddOneGem = Text ("AddGem", score, 520f, 300f);
		m.adddOneGemTween = Tween (m.adddOneGem, 0f, 0f, 0.8f);
		m.adddOneGemTween.onFinished = m.AddGemTweenFinished;
		Inactive (m.adddOneGem.gameObject);

		// Inactive returns the GameObject, so GetComponent recovers the UITexture to store.
		m.pauseButton = Inactive (Button<UITexture> ("PauseButton", uiRoot, 0f, 0f, m.ResumePause).gameObject).GetComponent<UITexture> ();
		m.backFromPause = Text ("Countdown", uiRoot, 0f, 100f);
		Inactive (m.backFromPause.gameObject);
		// InitializeAll activates this button after a continue video; its click runs
		// AdSuccessfullyWatched.
		m.playAfterVideo = Inactive (Button<UITexture> ("PlayAfterVideo", uiRoot, 0f, -60f, m.AdSuccessfullyWatched).gameObject).GetComponent<UITexture> ();

		// The popup is switched off only after all its children are built. Its three button groups
		// share the point (0, -80), and Yes, Buy and Ok all call PopupYesAction. While the popup
		// is active, Game.Pressable counts only the popup's own triggers.
		PopupPanel popup = Add<PopupPanel> ("Popup", uiRoot, 0f, 0f);
		Transform p = popup.transform;
		m.popupPanel = popup;
		m.popupPanelScale = Grow (popup.gameObject, 0.3f);
		popup.popupLabel = Label ("PopupLabel", p, 0f, 80f);
		popup.yesNoObject = Obj ("YesNo", p, 0f, -80f);
		popup.yesLabel = Label ("YesLabel", Button<UISprite> ("PopupYes", popup.yesNoObject.transform, -120f, 0f, m.PopupYesAction).transform, 0f, 0f);
		popup.noButton = Button<UISprite> ("PopupNo", popup.yesNoObject.transform, 120f, 0f, m.PopUpNo);
		popup.noLabel = Label ("NoLabel", popup.noButton.transform, 0f, 0f);
		popup.onlyBuyObject = Obj ("OnlyBuy", p, 0f, -80f);
		Label ("BuyLabel", Button<UISprite> ("PopupBuy", popup.onlyBuyObject.transform, 0f, 0f, m.PopupYesAction).transform, 0f, 0f, "Buy Gems");
		popup.okObject = Obj ("Ok", p, 0f, -80f);
		popup.okLabel = Label ("OkLabel", Button<UISprite> ("PopupOk", popup.okObject.transform, 0f, 0f, m.PopupYesAction).transform, 0f, 0f);
		popup.popupCross = Button<UISprite> ("PopupCross", p, 250f, 150f, m.PopUpCross).gameObject;
		Inactive (popup.gameObject);

		// allSprites holds the five stars at 0 to 4, the rate button at 5 and the close button at
		// 6, hence length 7.
		RateMe rate = Add<RateMe> ("RatePanel", uiRoot, 0f, 0f);
		m.ratePanel = rate.gameObject;
		rate.myUiManager = m;
		rate.bgTexture = Add<UITexture> ("RateBg", rate.transform, 0f, 0f);
		Label ("RateText", rate.transform, 0f, 180f, "How many stars would you give us?");
		rate.StarSprites = new UISprite[5];
		rate.allSprites = new UISprite[7];
		for (int i = 0; i < 5; i++) {
			// Stars are named "1" to "5" and placed from x -240 to 240 in steps of 120; all share
			// one handler.
			rate.allSprites [i] = rate.StarSprites [i] = Button<UISprite> ((i + 1).ToString (), rate.transform, -240f + 120f * i, 50f, rate.OnStarClicked);
		}
		rate.allSprites [5] = rate.BTSprite = Button<UISprite> ("RateButton", rate.transform, 0f, -100f, rate.OnRate);
		rate.allSprites [6] = Button<UISprite> ("RateClose", rate.transform, 300f, 200f, rate.OnDismiss);
		Add<UISprite> ("Sprite", rate.allSprites [6].transform, 0f, 0f);
		Inactive (m.ratePanel);

		// The four offers map in order to Buy1 to Buy4, from FreeGems on the left to Gems5000 on
		// the right.
		GemsPanel gems = Add<GemsPanel> ("GemsPanel", uiRoot, 0f, 0f);
		m.makePurchasesPanel = gems.gameObject;
		gems.totalGems = Label ("GemsTotal", gems.transform, 520f, 300f);
		Button<UISprite> ("FreeGems", gems.transform, -300f, 0f, gems.Buy1);
		Button<UISprite> ("Gems1000", gems.transform, -100f, 0f, gems.Buy2);
		Button<UISprite> ("Gems2500", gems.transform, 100f, 0f, gems.Buy3);
		Button<UISprite> ("Gems5000", gems.transform, 300f, 0f, gems.Buy4);
		Button<UISprite> ("GemsClose", gems.transform, 580f, 320f, gems.Cross);
		Inactive (m.makePurchasesPanel);

		GameObject loader = Inactive (Obj ("Loader", uiRoot, 0f, 0f));
		Add<RotateLoader> ("Spinner", loader.transform, 0f, 0f);

		// the world
		m.wallLight = Add<Light> ("Wall Light", null, 0f, 5f);
		m.wallLight.intensity = 0.5f;
		// The two materials are shared: the back wall part and each wall's BigWall and Part1 use
		// wallMaterial, while WallPart2 and each Part2 use wallMaterial2, so a change to one
		// material's properties shows on all of its parts.
		Material wallMaterial = new Material { name = "wall" }, wallMaterial2 = new Material { name = "wall2" };
		m.floor = Obj ("Floor", null, 0f, -3f);
		m.floor.AddComponent<Renderer> ().sharedMaterial = new Material { name = "floor" };
		m.wallPart = Obj ("WallPart", null, 0f, 6f);
		m.wallPart.AddComponent<Renderer> ().sharedMaterial = wallMaterial;
		m.wallPart2 = Obj ("WallPart2", null, 0f, 6f);
		m.wallPart2.AddComponent<Renderer> ().sharedMaterial = wallMaterial2;
		m.spacemanStars = Inactive (Obj ("Stars", null, 0f, 5f));
		// The new-best banner starts at its from point (-14, 4.5) and crosses to (14, 4.5) over 2
		// s.
		m.highScoreDisplay = Add<SpriteRenderer> ("NewBestBanner", null, -14f, 4.5f).gameObject.AddComponent<TweenPosition> ();
		m.highScoreDisplay.gameObject.AddComponent<AudioSource> ();
		m.highScoreDisplay.to = new Vector3 (14f, 4.5f, 0f);
		m.highScoreDisplay.from = m.highScoreDisplay.transform.localPosition;
		m.highScoreDisplay.duration = 2f;
		m.highScoreDisplay.enabled = false;
		m.speedUpDisplay = Add<SpriteRenderer> ("SpeedUpBanner", null, -4.5f, 8f).gameObject.AddComponent<TweenPosition> ();
		m.speedUpDisplay.gameObject.AddComponent<AudioSource> ();
		// The speed-up banner is placed at its to point (-4.5, 8) and tweens from (-4.5, 1) over
		// 1.5 s. Game.Screen checks both banners through the camera viewport.
		m.speedUpDisplay.from = new Vector3 (-4.5f, 1f, 0f);
		m.speedUpDisplay.to = m.speedUpDisplay.transform.localPosition;
		m.speedUpDisplay.duration = 1.5f;
		m.speedUpDisplay.enabled = false;

		// The runner stands at y -1, the same height as the walls, which come toward him along x.
		StickMan man = Add<StickMan> ("StickMan", null, -4.5f, -1f);
		man.gameObject.AddComponent<Animator> ();
		man.mySpriteRenderer = man.gameObject.AddComponent<SpriteRenderer> ();
		man.gameObject.AddComponent<BoxCollider> ().size = new Vector3 (1.5f, 2f, 1f);
		man.mySource1 = man.gameObject.AddComponent<AudioSource> ();
		man.mySource2 = man.gameObject.AddComponent<AudioSource> ();
		// The chained assignment gives the second source and the footsteps field one and the same
		// clip.
		man.mySource2.clip = man.footsteps = new AudioClip { name = "footsteps" };
		man.hit = new AudioClip { name = "hit" };
		man.yeah = new AudioClip { name = "yeah" };
		// The dog rides as the runner's child, offset to his left. dogIdle shows two frames;
		// dogJump shows six and then returns to dogIdle, and Game.Screen reports "jumping" while
		// dogJump plays.
		man.myDog = Add<Dog> ("Dog", man.transform, -1.2f, 0.1f);
		RuntimeAnimatorController dog = new RuntimeAnimatorController { name = "Dog" };
		dog.AddState ("dogIdle", 8f, null, "dog1", "dog2");
		dog.AddState ("dogJump", 12f, "dogIdle", Frames ("dogjump", 6));
		dog.AddTransition (null, "jump", "dogJump");
		man.myDog.gameObject.AddComponent<Animator> ().runtimeAnimatorController = dog;
		man.myDog.gameObject.AddComponent<SpriteRenderer> ();
		// The dog starts inactive; Game.Screen lists it only while its object is active.
		m.dogPewdie = Inactive (man.myDog.gameObject);
		man.tutMesh = Text ("TutMesh", null, -4.3f, 4f);
		Grow (man.tutMesh.gameObject, 0.3f);
		Inactive (man.tutMesh.gameObject);
		man.tutMeshTap = Text ("TutMeshTap", null, -4.3f, 2.5f);
		Grow (man.tutMeshTap.gameObject, 0.3f);
		Inactive (man.tutMeshTap.gameObject);

		// Wall 1 starts at x 28, moving, and becomes the runner's next wall; walls 2 to 5 park at
		// x -30 and go into wallsInPool. AllWalls holds all five in creation order.
		WallPool pool = Add<WallPool> ("WallPool", null, 0f, 0f);
		pool.AllWalls = new System.Collections.Generic.List<GameObject> ();
		for (int i = 1; i <= 5; i++) {
			WallScript wall = Add<WallScript> ("Wall" + i, null, i == 1 ? 28f : -30f, -1f);
			Transform w = wall.transform;
			wall.gameObject.AddComponent<AudioSource> ();
			wall.gameObject.AddComponent<BoxCollider> ().size = new Vector3 (1f, 4f, 1f);
			wall.myBigWall = Obj ("BigWall", w, 0f, 0f);
			wall.myBigWall.AddComponent<Renderer> ().sharedMaterial = wallMaterial;
			wall.myBreakingWall = Obj ("BreakingWall", w, 0f, 0f);
			wall.myBreakingWall.transform.localScale = new Vector3 (0.4f, 0.4f, 0.1f);
			wall.myWallBreakAnim = wall.myBreakingWall.AddComponent<Animation> ();
			wall.myPart1 = Obj ("Part1", w, 0f, 1f);
			wall.myPart1.AddComponent<Renderer> ().sharedMaterial = wallMaterial;
			wall.myPart2 = Obj ("Part2", w, 0f, -1f);
			wall.myPart2.AddComponent<Renderer> ().sharedMaterial = wallMaterial2;
			// Off at first; Game.Screen's "with a gem" reads this object's activeSelf.
			wall.myGem = Add<SpriteRenderer> ("Gem", w, 0f, 2.5f);
			Inactive (wall.myGem.gameObject);
			wall.mySmoke = Add<ParticleSystem> ("Smoke", w, 0f, 0f);
			wall.iAmMoving = i == 1;
			pool.AllWalls.Add (wall.gameObject);
			if (i > 1) {
				pool.wallsInPool.Add (wall.gameObject);
			}
		}
		man.myNextWall = pool.AllWalls [0];

		// the plug-ins
		InitializePlugins plugins = Add<InitializePlugins> ("InitializePlugins", null, 0f, 0f);
		plugins.myUIManager = m;
		plugins.gemsPanel = gems;
		plugins.loaderPanel = loader;
		Add<InitializeAll> ("InitializeAll", null, 0f, 0f);
		Add<GoogleMobileAdsDemoScript> ("GoogleMobileAds", null, 0f, 0f).LeaderBoardID = "YOUR_LEADERBOARD_ID";
		Add<GoogleAnalytics> ("GoogleAnalytics", null, 0f, 0f);

		// the panel's copy in the scene, which UIManager reads once and destroys
		GameObject copy = CharacterPanelPrefab ();
		// Parented under the UI root before it is deactivated. InitializeAll and Game.Pressable
		// take a non-null charaterSelectionPanel to mean the shop is open, so this reference
		// matters beyond UIManager's first read.
		copy.transform.parent = uiRoot;
		m.charaterSelectionPanel = Inactive (copy);
		m.myCharPanel = copy.GetComponent<CharacterPanel> ();
	}
}
