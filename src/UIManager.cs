using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
	public int[] gemsToAdd;
	public Color uiColor, labelColor, bestScoreBgColor, scoreBgColor, wallGemColor;// colors of game
	public bool gameOverEnabled, homeEnabled, tutButtonPressed;
	public SpriteRenderer characterInCharcterPanel;
	public PopupPanel popupPanel;
	public TweenScale popupPanelScale;
	public TweenPosition homeLeaderboard, homeRate, homeSound, homePlay, homeAd, homeGameName, homeTut, homCharselection, homeGems, restoreAds;// home button tweeners
	public AudioSource gemsAdditionSource;
	public AudioClip buttonSound, highScoreGameOverSound, gemsIncrementing, gemsAdditionInGame;
	public TweenPosition tutOk, tutHeading, tutBack;//tut button tweeners		
	public UITexture fbButton, twitterButton, watchVideoButton;
	public TweenPosition gameOverLeaderboard, gameOverRate, gameOverSound, gameOverPlay, gameOverAgain, gameOverBestScore, gameOverScore, gameOverHome, gameOverCharacterSelection,gameoverShare;//gameover button tweeners
	public TweenScale gameOverHighScore;
	public TweenPosition winningGlasses;
	public GameObject winningMan;//godman at gameover
	public UILabel gameOverScoreLabel, gameOverHighScoreLabel;//score labels at gameover
	public GameObject scorePanel, ratePanel, charaterSelectionPanel, makePurchasesPanel;
	public TextMesh scoreLabel,  totalGemsInScorePanel, adddOneGem;//score of person, itotal gems in score panel, +1 som symbol
	public TweenPosition adddOneGemTween, totalGemsTween, scoreLabelTween;
	public TweenScale totalGemsInScorePanelTween;
	public UISprite totalGemsSpriteInScorePanel;
	public	int highScore;
	public	TweenPosition highScoreDisplay, speedUpDisplay;//spawn highscore at left of highscore gameon text and spawn speedup at top of human
	public CharacterPanel myCharPanel;
	public static UIManager _instance;	
	public bool rateFromHome, rateFromGameOver;
	public AudioSource bgAudio;
	public WallScript wallOFGameover;
	public GameObject scrollOfCharacterPanel;
	public static bool wantToExit,iAmWatchingAd;
	public UITexture playAfterVideo;
    public GameObject wallPart, wallPart2, floor;
	public GameObject dogPewdie;//for pewidepie
	AndroidUltimatePluginController androidUltimatePluginController;
	public GameObject spacemanStars;//space star for space objects
	public Light wallLight;//lighting
    public GameObject homePanel, gameOverPanel, tutorialPanel;
	public TextMesh backFromPause;
	public UITexture pauseButton;
	bool tutEnabled;
	Texture2D texCaptureScreen;
	bool fbPost;
	bool twitterPost;

	void Awake ()
	{
		_instance = this;
		homeEnabled = true;
		InitializePlugins.totalGems = (int)EncryptionHandler64.Decrypt (PlayerPrefs.GetString ("TotalGems"));
		if(PlayerPrefs.GetInt("Sound")==1)
		{
			gameOverSound.GetComponent<UISprite>().spriteName = "sound on";
			homeSound.GetComponent<UISprite>().spriteName = "sound on";
		}
		else
		{
			gameOverSound.GetComponent<UISprite>().spriteName = "sound off";
			homeSound.GetComponent<UISprite>().spriteName = "sound off";			
			AudioListener.volume = 0;
		}
			
	}
	// Use this for initialization
	void Start ()
	{
		myCharPanel.OnEnable ();// to tell unity which character is selected
		Destroy (charaterSelectionPanel);// destroy when game opens
		AllColorSet ();//color all game objects
		androidUltimatePluginController = AndroidUltimatePluginController.GetInstance ();	
	}
	// Update is called once per frame
	void Update ()
	{
		#if UNITY_ANDROID
		if (Input.GetKeyDown (KeyCode.Escape)) {	// if back button is pressed
			if (!CrossPromo.presentcrossPromo) {// if crospromo is not running
				if (homeEnabled) {// if home screen is available
					if (ratePanel.activeInHierarchy) {// rate me button working
						RateMe._instance.OnDismiss ();
					} else if (makePurchasesPanel.activeInHierarchy) {// gems purchase panel working
						if (!popupPanel.gameObject.activeInHierarchy) {
							makePurchasesPanel.GetComponent<GemsPanel> ().Cross ();
						}
					} else if (charaterSelectionPanel != null) {// selection character panel working
						if (!popupPanel.gameObject.activeInHierarchy) {
							myCharPanel.Cross ();
						}
					} else {
						wantToExit = true;
						if (MoreApps.moreAppsFound) {// to exit game
							MoreApps._instance.CallMoreApps ();// if a game exists, use "more apps" images to exit
						} else {
							Debug.Log ("app quit");
							Application.Quit ();// otherwise quit app
						}
					}
				} else if (gameOverEnabled) {// if game over screen 
					if (ratePanel.activeInHierarchy) {//working of rate me button
						RateMe._instance.OnDismiss ();
					} else if (makePurchasesPanel.activeInHierarchy) {//working of gems purchase panel
						if (!popupPanel.gameObject.activeInHierarchy) {
							makePurchasesPanel.GetComponent<GemsPanel> ().Cross ();
						}
					} else if (charaterSelectionPanel != null) {//working of character selection panel
						if (!popupPanel.gameObject.activeInHierarchy) {
							myCharPanel.Cross ();
						}
					} else {
						HomeFromGameOver ();// if  none of other stuff is activated, go to home
					}
				} else if (tutEnabled) {// if tut is activated and back tut is pressed
					TutBack ();// go to home
				}
			} else {// if crosspromo is activated
				if (MoreApps._instance.moreAppsPanel.activeInHierarchy) {
					MoreApps._instance.DeactivateMoreApps ();// deactivate moreapps
				}
				if (CrossPromo._instance.mainAd.gameObject.activeInHierarchy) {
					CrossPromo._instance.RemoveMainAd ();// deactivate crospromo
				}
			}
		}
		#endif
		
	}
	public void ResumePause()
	{
		StartCoroutine ("ComeBackFromPause");//comebackfrom pause count 3 and then play
	}
	IEnumerator ComeBackFromPause ()
	{
		pauseButton.color = uiColor;
		pauseButton.gameObject.SetActive (false);
		backFromPause.gameObject.SetActive (true);
		backFromPause.color = _instance.uiColor;
		backFromPause.text = "3";
		yield return new WaitForSeconds (1f);
		backFromPause.text = "2";
		yield return new WaitForSeconds (1f);
		backFromPause.text = "1";
		yield return new WaitForSeconds (1f);
		backFromPause.text = "Go!";
		yield return new WaitForSeconds (0.5f);
		StickMan.pauseGame = false;
		yield return new WaitForSeconds (0.5f);
		backFromPause.gameObject.SetActive (false);
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus) {//application is paused
			if (WallScript.playGame) {//while pause lock the character
				StickMan.pauseGame = true;

			}
			
		} else {//application is back
			if (WallScript.playGame && !WallScript.tutOn) {//if game was on
				StopCoroutine ("ComeBackFromPause");//stop previous pause counter if any
				pauseButton.gameObject.SetActive (true);//play the game
			
			} else {//charater was locked because of some other reason
				StickMan.pauseGame = false;
			}
		}
	}

	public void PlayGame ()
	{// after press play button
		if (homeEnabled && !CrossPromo.presentcrossPromo && !RotateLoader.loading) {
			WallScript.noOfWallGenerated = 1;
			audio.Play ();
			if (PlayerPrefs.HasKey ("Tut")) {//if pressed play after tutorial
				WallScript.playGame = true;
				highScore = (int)EncryptionHandler64.Decrypt (PlayerPrefs.GetString ("HighScore"));
				WallScript.highscoreBroken = false;
				StickMan._instance.mySource2.Stop ();
				bgAudio.Play ();
				DeactivateHomePanel ();
				scorePanel.SetActive (true);
				ActivateScorePanel ();
				totalGemsInScorePanel.text = InitializePlugins.totalGems.ToString ();
				if (InitializePlugins.totalGems > 999999) {
					totalGemsInScorePanel.transform.localScale = new Vector3 (25, 25, 1);
				}
			} else {// if play is pressed before completing tutorial
				ActivateTutorial ();
				DeactivateHomePanel ();
			}
			InitializePlugins.chartboostInvokeDone = true;
		}
	}
	public void ActivateScorePanel ()// animation on score panel
	{
		totalGemsInScorePanel.text = InitializePlugins.totalGems.ToString ();
		if (InitializePlugins.totalGems > 999999) {
			totalGemsInScorePanel.transform.localScale = new Vector3 (25, 25, 1);
		}
		totalGemsTween.enabled = true;
		totalGemsTween.ResetToBeginning ();
		totalGemsTween.PlayForward ();
		scoreLabelTween.enabled = true;
		scoreLabelTween.ResetToBeginning ();
		scoreLabelTween.PlayForward ();				
	}
	public void DeActivateScorePanel ()
	{
		totalGemsTween.enabled = true;
		totalGemsTween.PlayReverse ();
		scoreLabelTween.enabled = true;
		scoreLabelTween.PlayReverse ();				
	}
    public void AddGemTweenFinished ()// gem movement completed to score panel
	{
		totalGemsInScorePanel.text = InitializePlugins.totalGems.ToString ();
		if (InitializePlugins.totalGems > 999999) {
			totalGemsInScorePanel.transform.localScale = new Vector3 (25, 25, 1);
		}
		adddOneGem.gameObject.SetActive (false);
	}
    public void AddGemScaleFinished ()// gem scalling completed to score panel
	{
		totalGemsInScorePanelTween.transform.localScale = Vector3.one;
	}
	public void ShowTutorial ()
	{//press tutorial
		if (homeEnabled && !CrossPromo.presentcrossPromo && !RotateLoader.loading) {
			audio.Play ();
			tutButtonPressed = true;
			ActivateTutorial ();
			DeactivateHomePanel ();
		}
	}

	public void DeactivateHomePanel ()// deactivate homepanel
	{
		homeEnabled = false;
		homeLeaderboard.enabled = true;
		homeLeaderboard.PlayReverse ();
		homeRate.enabled = true;
		homeRate.PlayReverse ();
		homeSound.enabled = true;
		homeSound.PlayReverse ();
		homeAd.enabled = true;
		homeAd.PlayReverse ();
		homePlay.enabled = true;
		homePlay.PlayReverse ();
		restoreAds.enabled = true;
		restoreAds.PlayReverse ();
		homeGameName.enabled = true;
		homeGameName.PlayReverse ();
		homeTut.enabled = true;
		homeTut.PlayReverse ();
		homCharselection.enabled = true;
		homCharselection.PlayReverse ();
		homeGems.enabled = true;
		homeGems.PlayReverse ();
	}

	public void ActivateHomePanel ()// activate homepanel
	{
		homeEnabled = true;
		homeLeaderboard.enabled = true;
		homeLeaderboard.PlayForward ();
		homeRate.enabled = true;
		homeRate.PlayForward ();
		homeSound.enabled = true;
		homeSound.PlayForward ();
		homeAd.enabled = true;
		homeAd.PlayForward ();
		homePlay.enabled = true;
		homePlay.PlayForward ();
		restoreAds.enabled = true;
		restoreAds.PlayForward ();
		homeGameName.enabled = true;
		homeGameName.transform.FindChild ("Label").GetComponent<UILabel>().color = labelColor;
		homeGameName.PlayForward ();
		homeTut.enabled = true;
		homeTut.PlayForward ();
		homCharselection.enabled = true;
		homCharselection.PlayForward ();
		homeGems.enabled = true;
		homeGems.PlayForward ();
	}

	public void CharacterSelection ()
	{//after pressing selection button
		if (homeEnabled || gameOverEnabled) {
			if (!CrossPromo.presentcrossPromo && !RotateLoader.loading) {
				charaterSelectionPanel = (GameObject)Instantiate (Resources.Load ("CharacterPanel"));
				charaterSelectionPanel.transform.parent = gameObject.transform;
				charaterSelectionPanel.transform.localScale = Vector3.one;
				myCharPanel = charaterSelectionPanel.GetComponent<CharacterPanel> ();
				myCharPanel.myUIManager = this;
				myCharPanel.myStickMan = StickMan._instance;
				characterInCharcterPanel = myCharPanel.selectedCharAnimator.GetComponent<SpriteRenderer> ();
				scrollOfCharacterPanel = myCharPanel.myScroll;
				StickMan._instance.mySource2.Stop ();
				if (homeEnabled) {// if selection is called from home panel
					DeactivateHomePanel ();
					rateFromHome = true;
				} else if (gameOverEnabled) {// if selection panel is called from gameover panel
					rateFromGameOver = true;
					DeactivateGameOverPanel ();
				}
			}
		}
	}

	public void GemsSelection ()
	{// press gems selection from home panel
		if (homeEnabled && !CrossPromo.presentcrossPromo && !RotateLoader.loading) {
			makePurchasesPanel.SetActive (true);
			StickMan._instance.mySource2.Stop ();
			DeactivateHomePanel ();
			rateFromHome = true;
		}
	}

	public void AllColorSet ()
	{//colort every ui thing
		homeLeaderboard.GetComponent<UISprite>().color = uiColor;
		homeRate.GetComponent<UISprite>().color = uiColor;
		homeSound.GetComponent<UISprite>().color = uiColor;
		homeAd.GetComponent<UILabel>().color = labelColor;
		homePlay.GetComponent<UISprite>().color = uiColor;
		restoreAds.GetComponent<UITexture>().color = uiColor;
		homeGameName.GetComponent<UILabel>().color = labelColor;
		homeGameName.transform.FindChild ("Label").GetComponent<UILabel>().color = labelColor;
		homeTut.GetComponent<UITexture>().color = uiColor;
		homCharselection.GetComponent<UITexture>().color = uiColor;
		homeGems.GetComponent<UISprite>().color = uiColor;
		scoreLabel.color = uiColor;
		totalGemsInScorePanel.color = uiColor;
		totalGemsSpriteInScorePanel.color = uiColor;
		adddOneGem.color = uiColor;
		tutOk.GetComponent<UISprite>().color = uiColor;
		tutHeading.GetComponent<UILabel>().color = labelColor;
		tutHeading.transform.FindChild ("Label").GetComponent<UILabel>().color = labelColor;
		tutBack.GetComponent<UISprite>().color = uiColor;
		gameOverLeaderboard.GetComponent<UISprite>().color = uiColor;
		gameOverRate.GetComponent<UISprite>().color = uiColor;
		gameOverSound.GetComponent<UISprite>().color = uiColor;
		gameOverPlay.GetComponent<UISprite>().color = uiColor;
		fbButton.color = uiColor;
		twitterButton.color = uiColor;
		watchVideoButton.color = uiColor;
		gameOverAgain.GetComponent<UILabel>().color = labelColor;
		gameOverScore.GetComponent<UISprite>().color = scoreBgColor;
		gameOverBestScore.GetComponent<UISprite>().color = bestScoreBgColor;
		gameOverHome.GetComponent<UISprite>().color = uiColor;
		gameOverCharacterSelection.GetComponent<UITexture>().color = uiColor;
		playAfterVideo.color = uiColor;
		highScoreDisplay.GetComponent<SpriteRenderer>().color = labelColor;
		speedUpDisplay.GetComponent<SpriteRenderer>().color = labelColor;
		StickMan._instance.tutMesh.color = labelColor;
		StickMan._instance.tutMeshTap.color = labelColor;
		if (CharacterPanel.selectedCharacter == 9) {// if selected character is godman
			highScoreDisplay.GetComponent<SpriteRenderer>().color = Color.white;// only in this case white color
			speedUpDisplay.GetComponent<SpriteRenderer>().color = Color.white;
		}
		if (CharacterPanel.selectedCharacter == 10 || CharacterPanel.selectedCharacter == 9) {// if selected character is godman or black
			// trophy of leaderboard should be black
			homeLeaderboard.transform.FindChild ("Sprite").GetComponent<UISprite>().color = Color.black;
			gameOverLeaderboard.transform.FindChild ("Sprite").GetComponent<UISprite>().color = Color.black;
		} else {
			homeLeaderboard.transform.FindChild ("Sprite").GetComponent<UISprite>().color = Color.white;
			gameOverLeaderboard.transform.FindChild ("Sprite").GetComponent<UISprite>().color = Color.white;	
		}
	}


	public void TutorialOk ()
	{//from tutorial screen
		WallScript.noOfWallGenerated = 1;
		PlayerPrefs.SetInt ("Tut", 1);
		WallScript.playGame = true;
		highScore = (int)EncryptionHandler64.Decrypt (PlayerPrefs.GetString ("HighScore"));
		StickMan._instance.mySource2.Stop ();
		WallScript.highscoreBroken = false;
		DeactivateTutorial ();
		Invoke ("StartTut",0.7f);
		bgAudio.Play ();
		WallScript.punchOn = true;
		WallScript.tutOn = true;
		StickMan._instance.punchCount = 0;
		StickMan._instance.wallPunchCount = 0;
		StickMan._instance.notHitYet = false;
		audio.Play ();
		tutButtonPressed = false;
	}

	public void TutBack ()
	{//press go back at tutorial screen
		DeactivateTutorial ();
		ActivateHomePanel ();
	}

	void DeactivateTutorial ()//disable tutorial
	{
		tutorialPanel.SetActive(false);
		tutEnabled = false;
	}
	void StartTut ()// show tutorial at screen
	{
		StickMan._instance.InitializeTutMeshTap ("Tap anywhere to punch.");
	}
	void ActivateTutorial ()// activate tutorial
	{
        tutorialPanel.SetActive(true);
		tutOk.gameObject.SetActive (true);
		tutOk.enabled = true;
		tutOk.ResetToBeginning ();
		tutOk.PlayForward ();		
		tutHeading.enabled = true;
		tutHeading.ResetToBeginning ();
		tutHeading.PlayForward ();		
		if (PlayerPrefs.HasKey ("Tut")) {// when tutorial was completed
			tutEnabled = true;
			tutBack.enabled = true;
			tutBack.ResetToBeginning ();
			tutBack.PlayForward ();
		}
	}

	public void DeactivateGameOverPanel ()// disable gameover panel
	{
        gameOverPanel.SetActive(false);	
		gameOverEnabled = false;
	}
	public void ActivateGameOverPanel ()// enabling gameover panel
	{
		gameOverPanel.SetActive(true);
		WallScript.noOfWallGenerated = 1;
		gameOverEnabled = true;
		gameOverScoreLabel.text = WallScript.score.ToString ();
		gameOverHighScoreLabel.text = EncryptionHandler64.Decrypt (PlayerPrefs.GetString ("HighScore")).ToString ();
		gameOverLeaderboard.enabled = true;
		gameOverLeaderboard.ResetToBeginning ();
		gameOverLeaderboard.PlayForward ();
		gameOverRate.enabled = true;
		gameOverRate.ResetToBeginning ();
		gameOverRate.PlayForward ();
		gameOverSound.enabled = true;
		gameOverSound.ResetToBeginning ();
		gameOverSound.PlayForward ();
		gameOverPlay.enabled = true;
		gameOverPlay.ResetToBeginning ();
		gameOverPlay.PlayForward ();
		gameoverShare.enabled = true;
		gameoverShare.ResetToBeginning ();
		gameoverShare.PlayForward ();
		gameOverAgain.enabled = true;
		gameOverAgain.ResetToBeginning ();
		gameOverAgain.PlayForward ();
		gameOverScore.enabled = true;
		gameOverScore.ResetToBeginning ();
		gameOverScore.PlayForward ();
		gameOverBestScore.enabled = true;
		gameOverBestScore.ResetToBeginning ();
		gameOverBestScore.PlayForward ();
		gameOverHome.enabled = true;
		gameOverHome.ResetToBeginning ();
		gameOverHome.PlayForward ();
		gameOverCharacterSelection.enabled = true;
		gameOverCharacterSelection.ResetToBeginning ();
		gameOverCharacterSelection.PlayForward ();
	}
	public void PlayAgain ()
	{//clicking play again from gameover panel
		if (gameOverEnabled && !CrossPromo.presentcrossPromo && !RotateLoader.loading) {
			audio.Play ();
			DeactivateGameOverPanel ();
			scorePanel.SetActive (true);
			ActivateScorePanel ();
			scoreLabel.text = "0";
			WallScript.playGame = true;
			highScore = (int)EncryptionHandler64.Decrypt (PlayerPrefs.GetString ("HighScore"));
			WallScript.highscoreBroken = false;
			WallScript.death = false;
			WallScript.score = 0;
			WallScript.speed = 15;
			Transform parent = StickMan._instance.transform.parent;
			StickMan._instance.transform.parent = null;
			StickMan._instance.transform.position = new Vector3 (-4.5f, StickMan._instance.transform.position.y, StickMan._instance.transform.position.z);
			parent.GetComponent<WallScript> ().once = false;
			parent.GetComponent<WallScript> ().onceCollision = false;
			parent.transform.position = new Vector3 (28f, parent.transform.position.y, parent.transform.position.z);
			parent.GetComponent<WallScript> ().iAmMoving = true;
			parent.GetComponent<WallScript> ().iAmBroken = false;
			StickMan._instance.myNextWall = parent.gameObject;
			StickMan._instance.anim.SetBool ("play", true);
			StickMan._instance.anim.SetBool ("die", false);
			bgAudio.Play ();
			WallScript.noOfWallGenerated = 1;
		}
	}
	public void AdSuccessfullyWatched ()
	{
		playAfterVideo.gameObject.SetActive (false);
		audio.Play ();
		WallScript.playGame = true;
		highScore = (int)EncryptionHandler64.Decrypt (PlayerPrefs.GetString ("HighScore"));
		WallScript.highscoreBroken = false;
		WallScript.death = false;
		Transform parent = StickMan._instance.transform.parent;
		StickMan._instance.transform.parent = null;
		StickMan._instance.transform.position = new Vector3 (-4.5f, StickMan._instance.transform.position.y, StickMan._instance.transform.position.z);
		parent.GetComponent<WallScript> ().once = false;
		parent.GetComponent<WallScript> ().onceCollision = false;
		parent.transform.position = new Vector3 (34f, parent.transform.position.y, parent.transform.position.z);
		parent.GetComponent<WallScript> ().iAmMoving = true;
		parent.GetComponent<WallScript> ().iAmBroken = false;
		StickMan._instance.myNextWall = parent.gameObject;
		StickMan._instance.anim.SetBool ("play", true);
		StickMan._instance.anim.SetBool ("die", false);
		bgAudio.Play ();
		WallScript.noOfWallGenerated = WallScript.score + 1;
		if (WallScript.score == 4 || (WallScript.score % 10 == 9)) {//if next wall contains gem
			parent.GetComponent<WallScript> ().myGem.gameObject.SetActive (true);
		}
	}

	public void WatchAdToContinue ()
	{
		if (gameOverEnabled && !CrossPromo.presentcrossPromo && !RotateLoader.loading) {// watch video
			if (AppodealAds.Unity.Api.Appodeal.isLoaded (2)) {
				InitializeAll.rewardedVideo = true;
				PlayerPrefs.SetInt ("Ad", PlayerPrefs.GetInt ("Ad") - 1);
				AppodealAds.Unity.Api.Appodeal.show (2);
			} else {
				PopupPanel (false, "Ad not available", "none", null, null, "OK");
			}
		}
	}

	public void RateFromHome ()
	{//rate me from home
		if (homeEnabled && !CrossPromo.presentcrossPromo && !RotateLoader.loading) {
			audio.Play ();
			rateFromHome = true;
			DeactivateHomePanel ();
			ratePanel.SetActive(true);
		}
	}

	public void RateFromGameOver ()
	{// rate me from gameover screen
		if (gameOverEnabled && !CrossPromo.presentcrossPromo && !RotateLoader.loading) {
			audio.Play ();
			rateFromGameOver = true;
			DeactivateGameOverPanel ();
			ratePanel.SetActive(true);
		}
	}

	public void Sound ()
	{// sound on/off 
		if (!CrossPromo.presentcrossPromo && !RotateLoader.loading&& !iAmWatchingAd ) {
			if (PlayerPrefs.GetInt ("Sound") == 1) {
				PlayerPrefs.SetInt ("Sound", 0);
				gameOverSound.GetComponent<UISprite>().spriteName = "sound off";
				homeSound.GetComponent<UISprite>().spriteName = "sound off";
				AudioListener.volume = 0;
			} else {
				PlayerPrefs.SetInt ("Sound", 1);
				gameOverSound.GetComponent<UISprite>().spriteName = "sound on";
				homeSound.GetComponent<UISprite>().spriteName = "sound on";	
				AudioListener.volume = 1;
			}
		}
	}

	public void HomeFromGameOver ()
	{//home from gameover
		if (gameOverEnabled && !CrossPromo.presentcrossPromo && !RotateLoader.loading) {
			audio.Play ();
			StickMan._instance.mySource2.Play ();
			DeactivateGameOverPanel ();
			ActivateHomePanel ();
			scoreLabel.text = "0";
			WallScript.death = false;
			WallScript.score = 0;
			WallScript.speed = 15;
			Transform parent = StickMan._instance.transform.parent;
			StickMan._instance.transform.parent = null;
			StickMan._instance.transform.position = new Vector3 (-4.5f, StickMan._instance.transform.position.y, StickMan._instance.transform.position.z);
			parent.GetComponent<WallScript> ().once = false;
			parent.GetComponent<WallScript> ().onceCollision = false;
			parent.transform.position = new Vector3 (28f, parent.transform.position.y, parent.transform.position.z);
			parent.GetComponent<WallScript> ().iAmMoving = true;
			parent.GetComponent<WallScript> ().iAmBroken = false;
			StickMan._instance.myNextWall = parent.gameObject;
			StickMan._instance.anim.SetBool ("play", true);
			StickMan._instance.anim.SetBool ("die", false);
			gameOverEnabled = false;
			homeEnabled = true;
		}
	}

    public void PopupPanel (bool yesNo, string popupLabelText, string popupType, string yesText = null, string noText = null, string okText = "OK")
    {//for any popup on screen
        if (characterInCharcterPanel != null) { characterInCharcterPanel.sortingOrder = 0; }// character should hide in charcter panel for more apps purpose
		popupPanel.gameObject.SetActive (true);
		popupPanelScale.ResetToBeginning ();
		popupPanelScale.PlayForward ();
		if (yesNo) {// if popup is with yes no
			if (popupType == "buygems") {// if popup is for buy gems				
				popupPanel.popupCross.SetActive (true);
				if (AppodealAds.Unity.Api.Appodeal.isLoaded (2)) {
					popupPanel.yesNoObject.SetActive (true);
					popupPanel.onlyBuyObject.SetActive (false);
					popupPanel.okObject.SetActive (false);
					popupPanel.yesLabel.text = yesText;
					popupPanel.noLabel.text = noText;
					popupPanel.noLabel.color = new Color (180f / 255, 57f / 255, 73f / 255, 1);
					popupPanel.noButton.color = Color.white;
					popupPanel.popupLabel.text = popupLabelText;
				} else {
					popupPanel.okObject.SetActive (false);
					popupPanel.onlyBuyObject.SetActive (true);
					popupPanel.yesNoObject.SetActive (false);
					popupPanel.popupLabel.text = popupLabelText;
				}
			} else {// {if popup should can contain watch video and buy gems
				popupPanel.yesNoObject.SetActive (true);
				popupPanel.onlyBuyObject.SetActive (false);
				popupPanel.okObject.SetActive (false);
				popupPanel.yesLabel.text = yesText;
				popupPanel.noLabel.text = noText;
				popupPanel.noLabel.color = Color.white;
				popupPanel.noButton.color = new Color (180f / 255, 57f / 255, 73f / 255, 1);
				popupPanel.popupLabel.text = popupLabelText;
				popupPanel.popupCross.SetActive (false);
			}
		} else {// if popup is only ok button
			popupPanel.popupCross.SetActive (false);
			popupPanel.onlyBuyObject.SetActive (false);
			popupPanel.yesNoObject.SetActive (false);
			popupPanel.okObject.SetActive (true);
			popupPanel.okLabel.text = okText;
			popupPanel.popupLabel.text = popupLabelText;
		}
		popupPanel.myType = popupType;
	}
	public void PopupYesAction ()
	{//when yes is pressed
		popupPanel.gameObject.SetActive (false);
		switch (popupPanel.myType) {
		case "buygems":
			if (scrollOfCharacterPanel != null) {
				scrollOfCharacterPanel.SetActive (false);// to avoid showing scrollof charcterpanel if makepurchaces panel is shown
			}
			StickMan._instance.mySource2.Stop ();
			makePurchasesPanel.SetActive (true);
			break;
		case "buychar":
			if (characterInCharcterPanel != null) {
				characterInCharcterPanel.sortingOrder = 1;
			}
			CharacterPanel._instance.BuyUsingGems ();
			break;
		case "continue":
			break;
		default:
			if (characterInCharcterPanel != null && !makePurchasesPanel.activeInHierarchy) {// the character stays hidden under the gems panel
				characterInCharcterPanel.sortingOrder = 1;
			}			
			break;
		}
	}
	public void PopUpNo ()
	{// when no action is preesed
		switch (popupPanel.myType) {
		case "buygems":
			if (AppodealAds.Unity.Api.Appodeal.isLoaded (2)) {//if video is loaded then show
				InitializeAll.rewardedVideo = false;
				AppodealAds.Unity.Api.Appodeal.show (2);
			}
			if (characterInCharcterPanel != null) {
				characterInCharcterPanel.sortingOrder = 1;
			}
			PopUpFalse ();			
			break;
		case "continue":
			if (characterInCharcterPanel != null) {
				characterInCharcterPanel.sortingOrder = 1;
			}
			Time.timeScale = 1;
			WallScript.stopWalls = false;
			wallOFGameover.gotOut ();
			PopUpFalse ();			
			break;
		default:
			if (characterInCharcterPanel != null) {
				characterInCharcterPanel.sortingOrder = 1;
			}
			PopUpFalse ();
			break;
		}
	}

	public void PopUpCross ()
	{// if cross button is pressed
		if (characterInCharcterPanel != null) {
			characterInCharcterPanel.sortingOrder = 1;
		}
		if (characterInCharcterPanel != null && makePurchasesPanel.gameObject.activeInHierarchy) {// if characterpanel is active and pressed cross
			characterInCharcterPanel.sortingOrder = 0;
		}
		PopUpFalse ();
	}
	void PopUpFalse ()
	{// disable popup
		popupPanel.gameObject.SetActive (false);
	}

	public void ShowLeaderboard ()
	{// show leaderboard from google or facebook
		GoogleMobileAdsDemoScript._instance.ShowLeaderboard ();	
	}
	////Share
	IEnumerator CaptureScreen ()
	{
		yield return 0; // wait ending of frame
		twitterPost = false;
		fbPost = false;
	}
	public void FBShare ()
	{
        if (!RotateLoader.loading) {
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				string subject = "StickSmash.png";
				string fullPath = Application.persistentDataPath + "/" + subject;
				StartCoroutine (Utils.TakeScreenshot (fullPath));
                androidUltimatePluginController.ShareImage ("Stick Smash", "I Just Scored " + WallScript.score + " in "+ "#StickSmash" + " - Can You Beat Me? " + "https://play.google.com/store/apps/details?id=com.example.sticksmash", fullPath);//heading alerttitle, body text, image path
			} else {
				UIManager._instance.PopupPanel (false, "No Internet Connection!", "none", null, null, "OK");
			}
		}
	}
	public void TwitterShare ()
	{
        if (!RotateLoader.loading) {
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				string subject = "StickSmash.png";
				string fullPath = Application.persistentDataPath + "/" + subject;
				StartCoroutine (Utils.TakeScreenshot (fullPath));
				androidUltimatePluginController.ShareImage ("Stick Smash", "I Just Scored " + WallScript.score + " in " + "#StickSmash" + " - Can You Beat Me? " + "https://play.google.com/store/apps/details?id=com.example.sticksmash", fullPath);//heading alerttitle, body text, image path
			} else {
				_instance.PopupPanel (false, "No Internet Connection!", "none", null, null, "OK");
			}
		}
	}
}
