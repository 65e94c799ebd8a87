/*
 * Moves pooled walls leftward during play and chains them: when a wall crosses into the right half
 * of the view it takes an idle wall from WallPool and places it a random gap ahead, and walls that
 * leave the view on the left go back to the pool. OnCollisionEnter decides each wall's outcome. A
 * punch in the right animation window breaks it and updates score, gems, speed and UI, while any
 * other contact goes to GameOver. GameOver either ends the run through gotOut or, in the tutorial,
 * rewinds the walls through GoBack. Run state such as score, speed, playGame, death and tutOn is
 * held in statics shared by every wall.
 */
using UnityEngine;
using System.Collections;
using AppodealAds.Unity.Api;

public class WallScript : MonoBehaviour {

	/// <summary>
	/// World units per second that moving walls travel; raised by 2 at certain scores.
	/// </summary>
	public static int speed = 15;
	/// <summary>
	/// Count of walls placed outside the tutorial; the gem walls are picked from this count.
	/// </summary>
	public static int noOfWallGenerated = 1;
	bool iHaveStickMan;
	public bool iAmInitiallyActive = false;
	bool iWasHit = false;
	bool waitForSec = false;
	/// <summary>
	/// Gap used for the wall this one spawned; later compared against 25 to decide a celebration.
	/// </summary>
	float distanceOfNewWall = 0f;
	public float myinitialX;
	public GameObject myChildrenParent;
	public BreakingWalls myChildrenBreakingWalls;
	public GameObject myBigWall;
	/// <summary>
	/// Set once this wall has spawned its successor, so each pass through the view spawns at most
	/// one wall.
	/// </summary>
	public bool once = false;
	/// <summary>
	/// Makes OnCollisionEnter act only once per wall until it is respawned or rewound.
	/// </summary>
	public bool onceCollision = false;
	public Vector3 viewPos;
	public ParticleSystem mySmoke;
	public bool iAmBroken = false;
	public bool iAmMoving = false;
	public static bool death = false;
	public static bool playGame = false;
	float minDist = 14f;
	float maxDist = 38f;
	public static bool highscoreBroken;
	public static bool tutOn = false;
	public static bool punchOn = false;
	public static bool goBackToPosition;
	public static bool tutDeath = false;
	public static int celebrateTime;
	public static int score = 0;
	GameObject wallIGenerated;
	public GameObject myBreakingWall;
	public Animation myWallBreakAnim;
	public GameObject myPart1;
	public GameObject myPart2;
	public SpriteRenderer myGem;
	Camera mainCam;
	public static bool onceGameover = false;
	public static bool adShowFirstTime = false;
	public static int interstitialAdTime = 0;
	public static bool stopWalls = false;
	const int gameOverAdType = 2;

	// Use this for initialization
	void Awake () {
		mainCam = Camera.main;
	}
	void Start () {
		myinitialX = transform.position.x;
	}

	/// <summary>
	/// Takes the idle wall nearest the end of the pool list and removes it from the pool. It then
	/// places that wall a random gap ahead of this one: 35 to 40 units in the tutorial, otherwise
	/// 14 to 32, or 17 to 32 once score is above 40. The counter starts at 1, so the first wall
	/// spawned here counts as 2, and the walls counted 5, 10, 20 and so on carry a gem.
	/// </summary>
	IEnumerator GenerateNewWall(){
		yield return null;
		GameObject newWall = null;
		for(int i=WallPool._instance.wallsInPool.Count-1;i>=0;i--){
			newWall = WallPool._instance.wallsInPool [i];
			if(newWall != null && newWall.GetComponent<WallScript>().iAmMoving == false){
				WallPool._instance.wallsInPool.RemoveAt (i);
				break;
			}
		}
		wallIGenerated = newWall;
		if (tutOn) {
			minDist = 35f;
			maxDist = 40f;
		} else {
			minDist = 14f;
			if (score > 40) {
				minDist = 17f;
			}
			maxDist = 32f;
		}
		WallScript nextWallScript = newWall.GetComponent<WallScript> ();
		distanceOfNewWall = Random.Range (minDist, maxDist);
		if (!tutOn) {
			noOfWallGenerated++;
			if (noOfWallGenerated == 5 || noOfWallGenerated % 10 == 0) {
				nextWallScript.myGem.gameObject.SetActive (true);
				nextWallScript.myGem.color = UIManager._instance.wallGemColor; 
			}
		}
		newWall.transform.position = new Vector3 (transform.position.x + distanceOfNewWall, transform.position.y, transform.position.z);
		nextWallScript.iAmMoving = true;
		nextWallScript.once = false;
		nextWallScript.onceCollision = false;
		// Stored so the rewind in Update knows where this wall must stop.
		nextWallScript.myinitialX = transform.position.x + distanceOfNewWall;
	}
	void OnDisable(){

	}
	/// <summary>
	/// Restores the unbroken look and parks the wall at x = -30, off-screen, before making it
	/// available again to GenerateNewWall.
	/// </summary>
	void PutInPool(){
		myBreakingWall.transform.localScale = new Vector3 (0.4f, 0.4f, 0.1f);
		myGem.gameObject.SetActive (false);
		iAmBroken = false;
		myBigWall.renderer.enabled = true;
		iAmMoving = false;
		transform.position = new Vector3 (-30f, transform.position.y, transform.position.z);
		WallPool._instance.wallsInPool.Add (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		// Only walls taken from the pool move; parked walls do nothing here.
		if (iAmMoving) {
			if (playGame && !waitForSec && !StickMan.pauseGame) {
				if (!punchOn) {
					if (!goBackToPosition) {
						// Normal scrolling, for example speed 15 at 60 frames per second moves
						// about 0.25 units per frame.
						transform.position = new Vector3 (transform.position.x - Time.deltaTime * speed, transform.position.y, transform.position.z);
					} else {
						// Rewind after a tutorial miss or a continue: walls slide right at triple
						// speed. The wall that was hit stops at its recorded start, and that
						// resumes play.
						transform.position = new Vector3 (transform.position.x + Time.deltaTime * speed * 3f, transform.position.y, transform.position.z);
						if (transform.position.x > myinitialX && iWasHit) {
							tutDeath = false;
							StickMan._instance.wallHitDuringTut = null;
							transform.position = new Vector3 (myinitialX, transform.position.y, transform.position.z);
							iWasHit = false;
							StickMan._instance.anim.SetBool ("play", true);
							goBackToPosition = false;
							StickMan._instance.notHitYet = false;
							onceCollision = false;
						}
					}
				} else {
					// While punchOn is set, the current x is recorded and the wall is parked far
					// right at x = 50.
					myinitialX = transform.position.x;
					transform.position = new Vector3 (50f, transform.position.y, transform.position.z);
				}
				viewPos = mainCam.WorldToViewportPoint (transform.position);
				// Viewport x below -0.6 is well past the left edge, so the wall is recycled.
				if (viewPos.x < -0.6f) {
					PutInPool ();
				} else if (viewPos.x > 0.5f && viewPos.x < 1f && !once) {
					myBreakingWall.animation.Play ("Idle");
					once = true;
					StartCoroutine (GenerateNewWall ());
				}
			} else if (death) {
				if (viewPos.x < 1f) {
					transform.position = new Vector3 (transform.position.x - Time.deltaTime * 25f, transform.position.y, transform.position.z);
					viewPos = mainCam.WorldToViewportPoint (transform.position);
					if (viewPos.x < -0.2f) {
						if (!iHaveStickMan) {
							PutInPool ();
						} else {
							StickMan._instance.anim.SetBool ("die", false);
							StickMan._instance.anim.SetBool ("play", true);
							StickMan._instance.anim.SetBool ("runBack", false);
						}
					}
				} else {
					PutInPool ();
				}
			}
		}
	}

	/// <summary>
	/// Picks the gem reward from gemsToAdd by score. For divisor 5 the index is 5/5 - 1 = 0. For
	/// divisor 10, score 10 gives index 1 and score 20 gives 2. Indexes past the array use its last
	/// entry.
	/// </summary>
	void IncrementVal(int divisor){
		int scoreVal = score / divisor;
		if (divisor == 5) {
			scoreVal = scoreVal - 1;
		}
		int gemsToGive = 0;
		if (scoreVal < UIManager._instance.gemsToAdd.Length) {
			gemsToGive = UIManager._instance.gemsToAdd [scoreVal];
		} else {
			gemsToGive = UIManager._instance.gemsToAdd [UIManager._instance.gemsToAdd.Length - 1];
		}
		InitializePlugins.totalGems = InitializePlugins.totalGems + gemsToGive;
		UIManager._instance.adddOneGem.gameObject.SetActive (true);
		UIManager._instance.adddOneGem.text = "+" + gemsToGive;
		UIManager._instance.adddOneGemTween.ResetToBeginning ();
		UIManager._instance.adddOneGemTween.PlayForward ();
		UIManager._instance.gemsAdditionSource.clip = UIManager._instance.gemsAdditionInGame;
		UIManager._instance.gemsAdditionSource.Play();
	}
	void OnCollisionEnter(Collision collision){
		// Ignored while an ad is being watched, after the walls are stopped, or if this wall
		// already reacted.
		if (!onceCollision && iAmMoving && !stopWalls && !UIManager.iAmWatchingAd) {
			if (myGem.gameObject.activeInHierarchy) {
				myGem.gameObject.SetActive (false);
			}
			onceCollision = true;
			StickMan._instance.notHitYet = false;
			if (tutOn) {
				// Counts every tutorial contact; GoBack takes one off again when the contact is a
				// miss.
				StickMan._instance.wallPunchCount++;
			}
			float distance = Mathf.Abs(transform.position.x - StickMan._instance.transform.position.x);
			if (StickMan._instance.currentState.IsName ("Punch") || StickMan._instance.currentState.IsName ("bigPunch")) {
				// Contact within 0.7 units, or while not in a punch state, is a game over.
				if(distance > 0.7f){
				// The sprite name must be a number, since int.Parse throws otherwise. Frames 8 to
				// 12 form the hit window, and the tutorial accepts any frame.
				int frame = int.Parse (StickMan._instance.mySpriteRenderer.sprite.name);
				if (frame > 7 && frame <= 12 || tutOn) {
					// Tells the stick man which wall comes next, the one this wall spawned.
					StickMan._instance.myNextWall = wallIGenerated;
					mySmoke.Play ();
					audio.Play ();
					mainCam.animation.Play ("CameraShake");	
					if (!tutOn) {
						// Tutorial punches never add score. A gem bonus is given at score 5 and at
						// each multiple of 10.
						score++;
						if (score == 5) {
							IncrementVal (5);
						} else if (score % 10 == 0) {
							IncrementVal (10);
						}
					}
					// highscoreBroken keeps this announcement to once per run.
					if (score > UIManager._instance.highScore && !highscoreBroken && !tutOn) {
						highscoreBroken = true;
						UIManager._instance.highScoreDisplay.audio.Play();
						UIManager._instance.highScoreDisplay.enabled = true;
						UIManager._instance.highScoreDisplay.ResetToBeginning ();
						UIManager._instance.highScoreDisplay.PlayForward ();
					}
					// The third successful tutorial punch shows the score panel and the closing
					// message.
					if (StickMan._instance.wallPunchCount == 3 && tutOn) {
						UIManager._instance.scorePanel.SetActive (true);
						UIManager._instance.ActivateScorePanel (); 
						StickMan._instance.InitializeTutMesh ("You are ready now!");
						StartCoroutine (StickMan._instance.RemoveTutMesh ());
					}
					// Speeds up at scores 11, 21, 31 and 41, so speed goes from 15 up to at most
					// 23.
					if (score % 10 == 1 && score < 50 && score > 1) {
						speed = speed + 2;
						UIManager._instance.speedUpDisplay.audio.Play();
						UIManager._instance.speedUpDisplay.enabled = true;
						UIManager._instance.speedUpDisplay.ResetToBeginning ();
						UIManager._instance.speedUpDisplay.PlayForward ();
					}
					UIManager._instance.scoreLabel.text = score.ToString ();
					celebrateTime ++;
					iAmBroken = true;
					if (CharacterPanel.selectedCharacter == 6) {
						StickMan._instance.myDog.anim.SetBool ("jump", true);
					}
					AddForceOnParticles ();
					myBreakingWall.transform.localScale = new Vector3 (0.593f, 0.59f, 0.18f);
					myWallBreakAnim.Play ("Break");
					// Celebrates only after a long gap (over 25 units) and more than four breaks
					// since the last celebration.
					if (distanceOfNewWall > 25f && celebrateTime > 4) {
						celebrateTime = 0;
						StickMan.playCelebrate = true;
					}
				} else {
					GameOver();
				}

				
			}
			else{
				GameOver();
			}
			} else {
					GameOver ();
			}
			// The tutorial ends once three punches count, on the hit path or the miss path.
			if (StickMan._instance.wallPunchCount == 3) {
				tutOn = false;
			}
		}
	}
	void AddForceOnParticles(){
		myBigWall.renderer.enabled =false;
	}
	public void MakeItMoveAgain(){
		waitForSec = false;
	}
	/// <summary>
	/// Ends a run. Every other wall is reset and returned to the pool, and this wall stays as the
	/// one the stick man dies against.
	/// </summary>
	public void gotOut(){
		stopWalls = false;
		WallPool._instance.wallsInPool.Clear ();
		for(int i=0;i<WallPool._instance.AllWalls.Count;i++){
			if(WallPool._instance.AllWalls[i] != gameObject ){
				WallScript nextWallScript = WallPool._instance.AllWalls[i].GetComponent<WallScript>();
				nextWallScript.myGem.gameObject.SetActive (false);
				WallPool._instance.wallsInPool.Add(WallPool._instance.AllWalls[i].gameObject);
				nextWallScript.myBreakingWall.transform.localScale = new Vector3 (0.4f, 0.4f, 0.1f);
				nextWallScript.myBreakingWall.animation.Play ("Idle");
				nextWallScript.iAmMoving = false;
				WallPool._instance.AllWalls[i].transform.position = new Vector3 (-30f, WallPool._instance.AllWalls[i].transform.position.y, WallPool._instance.AllWalls[i].transform.position.z);
				nextWallScript.iAmBroken = false;
				nextWallScript.myBigWall.renderer.enabled = true;
			}
		}
		onceCollision = true;
		StickMan._instance.tutMesh.gameObject.SetActive (false);
		UIManager._instance.audio.Play ();
		StickMan._instance.mySource1.clip = StickMan._instance.hit;
		StickMan._instance.mySource1.Play ();
		StickMan._instance.mySource2.Stop();
		// With ads enabled, the first game over in a session schedules an ad after 0.3 seconds.
		// After that the stored counter is reset on each show, so an ad comes every fourth game
		// over.
		if (PlayerPrefs.GetInt ("RemoveAds") == 0) {
			PlayerPrefs.SetInt ("Ad", PlayerPrefs.GetInt ("Ad") + 1);
			if (!adShowFirstTime) {
				// try to show intestitial video
				interstitialAdTime++;
				adShowFirstTime = true;
				PlayerPrefs.SetInt ("Ad", 0);
				Invoke ("AdShow", 0.3f);
			} else{
				if (PlayerPrefs.GetInt ("Ad") > 3) {
					interstitialAdTime++;
					PlayerPrefs.SetInt ("Ad", 0);
					Invoke ("AdShow", 0.3f);
				}
			}
		}
		if (GoogleAnalytics.instance != null) {
			GoogleAnalytics.instance.LogScreen ("GameOver");
		}
		StickMan._instance.anim.SetBool ("die", true);
		// The stick man travels with this wall during the death slide in Update, while the camera
		// is detached and stays put.
		StickMan._instance.gameObject.transform.parent = transform;
		mainCam.transform.parent = null;
		death = true;
		// The high score is kept encrypted, so it is decrypted for the comparison and re-encrypted
		// when saved.
		if (EncryptionHandler64.Decrypt (PlayerPrefs.GetString ("HighScore")) < score) {
			PlayerPrefs.SetString ("HighScore", EncryptionHandler64.Encrypt(score.ToString()));
			if (GoogleMobileAdsDemoScript.loginSuccessful) {
				GoogleMobileAdsDemoScript._instance.PostScoreOnLeaderBoard ();
			}
		}
		if (highscoreBroken) {
			UIManager._instance.gameOverHighScore.enabled = true;
			UIManager._instance.gameOverHighScore.Play ();
		} else {
			UIManager._instance.gameOverHighScore.ResetToBeginning ();
			UIManager._instance.gameOverHighScore.enabled = false;
		}
		UIManager._instance.ActivateGameOverPanel ();
		UIManager._instance.scorePanel.SetActive (false);
		// Stops the death branch of Update from pooling this wall.
		iHaveStickMan = true;
		playGame = false;
		UIManager._instance.bgAudio.Stop ();
	}

	void FetchIntestitial()
	{

	}

	/// <summary>
	/// Gem totals are saved on every failed contact, and the tutorial rewinds instead of ending the
	/// run.
	/// </summary>
	void GameOver(){
		PlayerPrefs.SetString ("TotalGems", EncryptionHandler64.Encrypt( InitializePlugins.totalGems.ToString()));
		if (!tutOn) {
			gotOut();
		}
		else{
			GoBack();
		}
	}
	/// <summary>
	/// Continues a run after a video. It resets the other walls like gotOut, then rewinds this wall
	/// through the goBackToPosition path in Update, and clearing once lets it spawn a successor
	/// again.
	/// </summary>
	public void WatchedVideoForContinuing(){
		stopWalls = false;
		StickMan._instance.wallHitDuringTut = this;
		WallPool._instance.wallsInPool.Clear ();
		for(int i=0;i<WallPool._instance.AllWalls.Count;i++){
			if(WallPool._instance.AllWalls[i] != gameObject ){
				WallScript nextWallScript = WallPool._instance.AllWalls[i].GetComponent<WallScript>();
				nextWallScript.myGem.gameObject.SetActive (false);
				WallPool._instance.wallsInPool.Add(WallPool._instance.AllWalls[i].gameObject);
				nextWallScript.myBreakingWall.transform.localScale = new Vector3 (0.4f, 0.4f, 0.1f);
				nextWallScript.myBreakingWall.animation.Play ("Idle");
				nextWallScript.iAmMoving = false;
				WallPool._instance.AllWalls[i].transform.position = new Vector3 (-30f, WallPool._instance.AllWalls[i].transform.position.y, WallPool._instance.AllWalls[i].transform.position.z);
				nextWallScript.iAmBroken = false;
				nextWallScript.myBigWall.renderer.enabled = true;
			}
		}
		once = false;
		iWasHit = true;
		goBackToPosition = true;
		StickMan._instance.notHitYet = true;
		tutDeath = true;
	}
	/// <summary>
	/// Tutorial miss: the punch count is undone, and walls are reset and rewound as in
	/// WatchedVideoForContinuing. Movement is frozen by waitForSec until MakeItMoveAgain or
	/// RestartGame clears it.
	/// </summary>
	void GoBack(){
		StickMan._instance.wallPunchCount--;
		StickMan._instance.wallHitDuringTut = this;
		WallPool._instance.wallsInPool.Clear ();
		for(int i=0;i<WallPool._instance.AllWalls.Count;i++){
			if(WallPool._instance.AllWalls[i] != gameObject ){
				WallScript nextWallScript = WallPool._instance.AllWalls[i].GetComponent<WallScript>();
				nextWallScript.myGem.gameObject.SetActive (false);
				WallPool._instance.wallsInPool.Add(WallPool._instance.AllWalls[i].gameObject);
				nextWallScript.myBreakingWall.transform.localScale = new Vector3 (0.4f, 0.4f, 0.1f);
				nextWallScript.myBreakingWall.animation.Play ("Idle");
				nextWallScript.iAmMoving = false;
				WallPool._instance.AllWalls[i].transform.position = new Vector3 (-30f, WallPool._instance.AllWalls[i].transform.position.y, WallPool._instance.AllWalls[i].transform.position.z);
				nextWallScript.iAmBroken = false;
				nextWallScript.myBigWall.renderer.enabled = true;
			}
		}
		once = false;
		StickMan._instance.mySource1.clip = StickMan._instance.hit;
		StickMan._instance.mySource1.Play ();
		iWasHit = true;
		goBackToPosition = true;
		StickMan._instance.notHitYet = true;
		StickMan._instance.InitializeTutMesh("Oops! Try Again!");
		StickMan._instance.anim.SetBool ("die", true);
		// The stick man is placed 1.1 units left of the wall.
		StickMan._instance.transform.position = new Vector3 (transform.position.x - 1.1f, StickMan._instance.transform.position.y, StickMan._instance.transform.position.z);
		waitForSec = true;
		tutDeath = true;
	}
	/// <summary>
	/// Freezes time and starts RestartGame. Its frame yields still run, because they count frames
	/// and not scaled time.
	/// </summary>
	public void StopGame(){
		StickMan._instance.transform.position = new Vector3 (transform.position.x - 1.1f, StickMan._instance.transform.position.y, StickMan._instance.transform.position.z);
		StartCoroutine (RestartGame ());
		Time.timeScale = 0f;
	}
	IEnumerator RestartGame(){
		float timerCoroutine = 0f;
		if (tutOn) {
			// About 100 frames, since 2 / 0.02, in the tutorial; one frame otherwise.
			while (timerCoroutine < 2f) {
				timerCoroutine += 0.02f;
				yield return 0;
			}
		} else {
			yield return 0;
		}
		StickMan._instance.transform.position = new Vector3 (-4.5f, StickMan._instance.transform.position.y, StickMan._instance.transform.position.z);
		Time.timeScale = 1f;
		waitForSec = false;
		StickMan._instance.anim.SetBool ("die", false);
		StickMan._instance.anim.SetBool ("runBack", true);
	}

	void AdShow(){
		Debug.Log ("interstitialAdTime = " + interstitialAdTime);
		// From the third scheduled ad on, Appodeal is used when loaded and the count restarts;
		// otherwise the other interstitial is shown.
		if (interstitialAdTime >= 3 && Appodeal.isLoaded (gameOverAdType)) {
			InitializeAll.rewardedVideo = false;
			interstitialAdTime = 0;
				AppodealAds.Unity.Api.Appodeal.show (gameOverAdType);
		} else {
			GoogleMobileAdsDemoScript._instance.ShowInterstitial ();
		}
	}
}
