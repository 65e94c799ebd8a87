/*
 * Runs the character selection screen: a scroll of character cards where the centred card is
 * previewed, bought with gems or chosen for play, and the choice is applied to the game scene.
 * Unlock flags and the chosen character live in PlayerPrefs under encrypted "Char1".."Char11" and
 * "SelectedChar" keys, and the static selectedCharacter and onceWall carry state between panel
 * instances. On enable the panel subscribes to scroll events. The first enable in a run also seeds
 * save data and styles the walls and floor. Start then highlights the saved choice and, 0.1 s
 * later, springs the scroll to it.
 */
using UnityEngine;
using System.Collections;

public class CharacterPanel : MonoBehaviour {

	public UILabel selectButtonLabed;
	public UILabel totalGems;
	public GameObject buyButton;
	public GameObject selectButton;
	public UIScrollView characterscroll;
	
	public UICenterOnChild centreElement;
	public UILabel title;
	public UILabel charSubtitle;
	public UILabel charPrice;
	public UISprite selectedCharBg;
	
	public Animator selectedCharAnimator;
	public UITexture charFloor;
	public UITexture[] gridElements;
	public Texture2D[] darkTextures;
	public Texture2D[] actualTextures;
	
	/// <summary>
	/// Character number (from 1) under the scroll centre; it indexes characters directly and the
	/// per-card arrays with -1, so 3 reads characters[3] and gridElements[2].
	/// </summary>
	public int centeredElement = 3;
	/// <summary>
	/// Static so the choice outlives this panel, which Cross and PlayWithCharacter destroy; the
	/// saved copy is the "SelectedChar" key.
	/// </summary>
	public static int selectedCharacter = 1;
	public UITexture[] charLocks;
	public Texture2D[] floorTextures;
	
	/// <summary>
	/// Read by character number, so element 0 is only reached when the saved selection is out of
	/// range.
	/// </summary>
	public CharacterInformation[] characters = new CharacterInformation[11];
	
	public UIManager myUIManager;
	public StickMan myStickMan;
	
	public SpringPanel myscrollSpring;
	public GameObject myScroll;
	
	/// <summary>
	/// Set on every enable; GemsPanel reads the gem label through it.
	/// </summary>
	public static CharacterPanel _instance;
	private float timer;

	void Update()
	{
		// The timer is never reset, so after 0.8 s StoppedMoving runs every frame and keeps the
		// preview in step with whatever card is centred.
		timer += Time.deltaTime;
		if (timer > 0.8f) {
			StoppedMoving();
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape is ignored while the popup is showing.
			if(!myUIManager.popupPanel.gameObject.activeInHierarchy) 
				Cross();
		}
	}
		
	/// <summary>
	/// Static, so it stays true after the first enable until the app restarts; later enables take
	/// the lock-refresh branch instead.
	/// </summary>
	public static bool onceWall;
	
	public void OnEnable()
	{
		myUIManager = UIManager._instance;
		myStickMan = StickMan._instance;
		
		_instance = this;
		
		// These handlers are added on every enable and removed in OnDisable, which keeps them from
		// stacking across openings.
		myscrollSpring.onFinished += SpringFinished;
		
		totalGems.text = InitializePlugins.totalGems.ToString();
		
		if(!PlayerPrefs.HasKey("SelectedChar"))
		{
			PlayerPrefs.SetString("SelectedChar",EncryptionHandler64.Encrypt("1"));
		}
		
		characterscroll.onStoppedMoving += ScrollStopped;
		characterscroll.onDragStarted += DragStarted;
		
		
		if(!onceWall)
		{
			
			// First run with no saves: character 1 is unlocked and characters 2 through 11 are
			// locked.
			if(!PlayerPrefs.HasKey("Char1"))
			{
				PlayerPrefs.SetString("Char1",EncryptionHandler64.Encrypt("1"));
				for(int i=2;i<=11;i++)
				{
					PlayerPrefs.SetString("Char"+i,EncryptionHandler64.Encrypt("0"));
				}
			}
			selectedCharacter = (int)EncryptionHandler64.Decrypt(PlayerPrefs.GetString("SelectedChar"));
			
			// A saved value outside 1..13 falls back to index 0.
			if(selectedCharacter < 1 || selectedCharacter > 13)
			{
				selectedCharacter = 0;
			}
			
			onceWall = true;
			

			// These are shared materials, so the change reaches every renderer that uses them.
			myUIManager.wallPart.renderer.sharedMaterial.color = characters[selectedCharacter].materialCol;
			myUIManager.wallPart2.renderer.sharedMaterial.color = characters[selectedCharacter].materialCol;
			
			myUIManager.floor.renderer.sharedMaterial.mainTexture = characters[selectedCharacter].floorTex;
			
			title.text = characters[centeredElement].charName;
			charSubtitle.text = characters[centeredElement].charSubtitle;
			
			SelectCharOnStart();
		}
		else
		{
			// For character i the lock icon is charLocks[i-1]; it is hidden when the saved flag
			// decrypts to 1 and shown otherwise.
			for(int i=1;i<=11;i++)
			{
				int charUnlocked = (int)EncryptionHandler64.Decrypt(PlayerPrefs.GetString("Char"+i));
				
				if(charUnlocked==1)
				{
					charLocks[i-1].gameObject.SetActive(false);
				}
				else
				{
					charLocks[i-1].gameObject.SetActive(true);
				}
			
			}
		}
		
	}
	
	/// <summary>
	/// Runs 0.1 s after Start. It restores the preview, then springs the scroll so the saved
	/// character sits at the centre.
	/// </summary>
	void InvokedPosition()
	{
		StoppedMovingOfStart();
		
		int cSelected = (int)EncryptionHandler64.Decrypt(PlayerPrefs.GetString("SelectedChar"));
		
		// IDs 10 and 11 trade slots before the offset is taken, so 10 is placed where card 11
		// would be and the other way round.
		if(cSelected == 10)
			cSelected = 11;
		else if(cSelected == 11)
			cSelected = 10;
		
		// Each card is 250 units apart and card 1 sits at 670; for a saved choice of 3, finalX =
		// 670 - 2*250 = 170.
		float finalX = 670 - (cSelected-1)*250;
		
		SpringPanel.Begin(characterscroll.gameObject, new Vector3(finalX, characterscroll.transform.localPosition.y , characterscroll.transform.localPosition.z),300);
		
		// When the spring stops, SpringFinished calls Recenter so the centre-on-child component
		// snaps to the nearest card.
		characterscroll.GetComponent<SpringPanel>().onFinished += SpringFinished;
		
	}
	
	/// <summary>
	/// Applies the saved character to the game scene: the stick man's animator (loaded from
	/// Resources by name), camera colour, wall texture, the extras for characters 6 and 10, and
	/// UIManager colours.
	/// </summary>
	void SelectCharOnStart()
	{
		myStickMan.anim.runtimeAnimatorController = Resources.Load(characters[selectedCharacter].animatorName) as RuntimeAnimatorController;
		
		
		Camera.main.backgroundColor = characters[selectedCharacter].charBgColor;
		
		if(characters[selectedCharacter].materialTex != null)
		{
			myUIManager.wallPart.renderer.sharedMaterial.mainTexture = characters[selectedCharacter].materialTex;
			myUIManager.wallPart2.renderer.sharedMaterial.mainTexture = characters[selectedCharacter].materialTex;
		}
		else
		{
			myUIManager.wallPart.renderer.sharedMaterial.mainTexture = null;
			myUIManager.wallPart2.renderer.sharedMaterial.mainTexture = null;
		}
		
		
		// Only character 6 shows dogPewdie, and only 10 shows spacemanStars and raises the wall
		// light from 0.5 to 0.7.
		if(selectedCharacter == 6)
		{
			myUIManager.dogPewdie.SetActive(true);
		}
		else
		{
			myUIManager.dogPewdie.SetActive(false);
		}
		if(selectedCharacter == 10)
		{
			myUIManager.spacemanStars.SetActive(true);
			myUIManager.wallLight.intensity = 0.7f;
		}
		else
		{
			myUIManager.spacemanStars.SetActive(false);
			myUIManager.wallLight.intensity = 0.5f;
		}
		
		
		myUIManager.uiColor = characters[selectedCharacter].uiColor;
		myUIManager.labelColor = characters[selectedCharacter].labelColor;
		
		myUIManager.bestScoreBgColor = characters[selectedCharacter].highScoreBgColor;
		myUIManager.scoreBgColor = characters[selectedCharacter].scoreBgColor;
		
		myUIManager.wallGemColor = characters[selectedCharacter].wallGemColor;
		

	}
	
	void OnDisable()
	{
		characterscroll.onStoppedMoving -= ScrollStopped;
		characterscroll.onDragStarted -= DragStarted;
		
		myscrollSpring.onFinished -= SpringFinished;
	}
	
	/// <summary>
	/// The button state set here from the default centeredElement is redone by
	/// StoppedMovingOfStart, which recentres on the saved choice.
	/// </summary>
	void Start()
	{
		totalGems.text = InitializePlugins.totalGems.ToString();
		int charUnlocked = (int)EncryptionHandler64.Decrypt(PlayerPrefs.GetString("Char"+centeredElement));
		
		if(charUnlocked == 1)
		{
			selectButton.SetActive(true);
			buyButton.SetActive(false);
		}
		else
		{
			buyButton.SetActive(true);
			selectButton.SetActive(false);
		}
		
		selectButtonLabed.text = "SELECT";
		
		StoppedMovingOfStart();
		
		Invoke("InvokedPosition",0.1f);

	}
	
	void ScrollStopped()
	{
	}
	
	void DragStarted()
	{
	}
	
	/// <summary>
	/// Previews selectedCharacter rather than the centred object. Because it first sets
	/// centeredElement to that value, the label always ends as "SELECTED". It leaves the price
	/// label unchanged.
	/// </summary>
	void StoppedMovingOfStart()
	{
		centeredElement = selectedCharacter;

		for(int i=0;i<gridElements.Length;i++)
		{
			// Every card except the centred one shows its dark texture, and the centred one gets
			// its full-colour texture.
			if(i != centeredElement-1)
			{
				gridElements[i].mainTexture = darkTextures[i];
			}
		}
		
		gridElements[centeredElement-1].mainTexture = actualTextures[centeredElement-1];
		charFloor.mainTexture = floorTextures[centeredElement-1];
		
		selectedCharBg.color = characters[centeredElement].charBgColor;
		selectedCharAnimator.runtimeAnimatorController = characters[centeredElement].charAnimator;
		
		title.text = characters[centeredElement].charName;
		charSubtitle.text = characters[centeredElement].charSubtitle;
		
		int charUnlocked = (int)EncryptionHandler64.Decrypt(PlayerPrefs.GetString("Char"+centeredElement));
		
		// A flag of 1 means owned, so Select is shown; any other value shows Buy.
		if(charUnlocked == 1)
		{
			selectButton.SetActive(true);
			buyButton.SetActive(false);
		}
		else
		{
			buyButton.SetActive(true);
			selectButton.SetActive(false);
		}
		
		if(centeredElement == selectedCharacter)
		{
			selectButtonLabed.text = "SELECTED";
		}
		else
		{
			selectButtonLabed.text = "SELECT";
		}
	}
	
	void StoppedMoving()
	{
		// The centred card's GameObject name is parsed as its number, so cards must be named "1",
		// "2" and so on; a non-numeric name makes int.Parse throw.
		centeredElement = int.Parse(centreElement.centeredObject.name);

		for(int i=0;i<gridElements.Length;i++)
		{
			if(i != centeredElement-1)
			{
				gridElements[i].mainTexture = darkTextures[i];
			}
		}
		
		gridElements[centeredElement-1].mainTexture = actualTextures[centeredElement-1];
		charFloor.mainTexture = floorTextures[centeredElement-1];
		
		selectedCharBg.color = characters[centeredElement].charBgColor;
		selectedCharAnimator.runtimeAnimatorController = characters[centeredElement].charAnimator;
		
		title.text = characters[centeredElement].charName;
		charSubtitle.text = characters[centeredElement].charSubtitle;
		// This is the only path that fills the price label.
		charPrice.text = characters[centeredElement].charPrice.ToString();
		
		int charUnlocked = (int)EncryptionHandler64.Decrypt(PlayerPrefs.GetString("Char"+centeredElement));
		
		if(charUnlocked == 1)
		{
			selectButton.SetActive(true);
			buyButton.SetActive(false);
		}
		else
		{
			buyButton.SetActive(true);
			selectButton.SetActive(false);
		}
		
		if(centeredElement == selectedCharacter)
		{
			selectButtonLabed.text = "SELECTED";
		}
		else
		{
			selectButtonLabed.text = "SELECT";
		}

	}
	
	/// <summary>
	/// Does nothing while the purchases panel is open. Otherwise it reloads the stick man's
	/// animator for the chosen character and goes back to home or game over, whichever opened the
	/// panel. It then destroys the panel.
	/// </summary>
	public void Cross()
	{
		if(!myUIManager.makePurchasesPanel.activeInHierarchy)
		{
			myStickMan.anim.runtimeAnimatorController = Resources.Load(characters[selectedCharacter].animatorName) as RuntimeAnimatorController;
			if(myUIManager.homeEnabled || myUIManager.rateFromHome)
			{
				myStickMan.mySource2.Play();
				
				myUIManager.ActivateHomePanel();
				
				myUIManager.rateFromHome = false;
				
			}
			else if(myUIManager.gameOverEnabled || myUIManager.rateFromGameOver)
			{
				myStickMan.mySource2.Stop();
				myUIManager.ActivateGameOverPanel();
				myUIManager.rateFromGameOver = false;
			}
		
			Destroy(this.gameObject);
		}
	}
	
	
	/// <summary>
	/// Commits the centred character: saves it as the new selection and applies its colours and
	/// textures to the next wall, the camera and UIManager. AllColorSet runs last so it reads the
	/// values just assigned.
	/// </summary>
	void SelectCharFcn()
	{
		selectButtonLabed.text = "SELECTED";
		
		selectedCharacter = centeredElement;
		
		PlayerPrefs.SetString("SelectedChar",EncryptionHandler64.Encrypt(centeredElement.ToString()));
		
		Debug.Log("selectedCharacter = " + selectedCharacter);
		
		Camera.main.backgroundColor = characters[centeredElement].charBgColor;
		
		// Only the shared materials of the upcoming wall's two parts are recoloured here.
		myStickMan.myNextWall.GetComponent<WallScript>().myPart1.renderer.sharedMaterial.color = characters[centeredElement].materialCol;
		myStickMan.myNextWall.GetComponent<WallScript>().myPart2.renderer.sharedMaterial.color = characters[centeredElement].materialCol;
		
		if(characters[centeredElement].materialTex != null)
		{
			myStickMan.myNextWall.GetComponent<WallScript>().myPart1.renderer.sharedMaterial.mainTexture = characters[centeredElement].materialTex;
			myStickMan.myNextWall.GetComponent<WallScript>().myPart2.renderer.sharedMaterial.mainTexture = characters[centeredElement].materialTex;
		}
		else
		{
			myStickMan.myNextWall.GetComponent<WallScript>().myPart1.renderer.sharedMaterial.mainTexture = null;
			myStickMan.myNextWall.GetComponent<WallScript>().myPart2.renderer.sharedMaterial.mainTexture = null;
		}
		
		if(selectedCharacter == 6)
		{
			myUIManager.dogPewdie.SetActive(true);
		}
		else
		{
			myUIManager.dogPewdie.SetActive(false);
		}
		if(selectedCharacter == 10)
		{
			myUIManager.spacemanStars.SetActive(true);
			myUIManager.wallLight.intensity = 0.7f;
		}
		else
		{
			myUIManager.spacemanStars.SetActive(false);
			myUIManager.wallLight.intensity = 0.5f;
		}
		
		
		myUIManager.uiColor = characters[centeredElement].uiColor;
		myUIManager.labelColor = characters[centeredElement].labelColor;
		
		myUIManager.bestScoreBgColor = characters[centeredElement].highScoreBgColor;
		myUIManager.scoreBgColor = characters[centeredElement].scoreBgColor;
		
		myUIManager.floor.renderer.sharedMaterial.mainTexture = characters[centeredElement].floorTex;
		myUIManager.wallGemColor = characters[centeredElement].wallGemColor;
		
		myUIManager.AllColorSet();
	}
	
	/// <summary>
	/// Select applies the choice and then closes the panel.
	/// </summary>
	public void SelectCharacter()
	{
		SelectCharFcn();
		
		Cross();
		
		
	}
	
	public void PlayWithCharacter()
	{
		myStickMan.anim.runtimeAnimatorController = Resources.Load(characters[selectedCharacter].animatorName) as RuntimeAnimatorController;
		
		// Opening the panel cleared the screen it came from: from home the run starts, from game over it plays again.
		myUIManager.homeEnabled = myUIManager.rateFromHome;
		myUIManager.gameOverEnabled = myUIManager.rateFromGameOver;
		myUIManager.rateFromHome = myUIManager.rateFromGameOver = false;
		// PlayGame and PlayAgain run in this order once the flags above say which screen the panel
		// came from.
		myUIManager.PlayGame();
		myUIManager.PlayAgain();
		Destroy(this.gameObject);
	}
	
	public void BuyCharacter()
	{
		// Enough gems means the purchase goes ahead right away; otherwise a popup offers ways to
		// get gems.
		if(InitializePlugins.totalGems >= characters[centeredElement].charPrice)
		{
			BuyUsingGems();
		}
		else
		{
			myUIManager.PopupPanel(true,"Not Enough Gems? Get Some Now!","buygems","Buy Gems","Free Gems",null);	
		}
	}
	
	public void BuyUsingGems()
	{
		audio.Play();
		
		selectedCharacter = centeredElement;
		
		// The count-down starts from the old total before it is reduced. With 500 gems and a price
		// of 200, the label runs from 500 to 300 while the stored total is already 300.
		StartCoroutine(DecrementGems(InitializePlugins.totalGems,characters[centeredElement].charPrice));
		InitializePlugins.totalGems-= characters[centeredElement].charPrice;
			
		// The unlock and the new gem total are written before SelectCharFcn makes the bought
		// character the selection.
		PlayerPrefs.SetString("Char"+centeredElement,EncryptionHandler64.Encrypt("1"));
		charLocks[centeredElement-1].gameObject.SetActive(false);
		
		PlayerPrefs.SetString("TotalGems", EncryptionHandler64.Encrypt(InitializePlugins.totalGems.ToString()));
		
		selectButton.SetActive(true);
		buyButton.SetActive(false);
		selectButtonLabed.text = "SELECTED";
		
		
		SelectCharFcn();
		
		if(GoogleAnalytics.instance!=null)
		{
			GoogleAnalytics.instance.LogScreen("Character "+characters[centeredElement].charName + " Bought");
		}
	}
	
	/// <summary>
	/// Waits about 30 frames (0.02 per frame up to 0.6), then steps the label down by a tenth of
	/// the amount each frame. Because the timer is not reset, the later steps come one per frame.
	/// For 200 that is 10 steps of 20.
	/// </summary>
	IEnumerator DecrementGems( int myGems , int amountDecreased)
	{
		int decrementDelta = amountDecreased/10;
		int finalGems = myGems - amountDecreased;
		float timer = 0f;
		while(myGems > finalGems)
		{
			while(timer < 0.6f)
			{
				timer += 0.02f;
				yield return 0;
			}
			myGems -= decrementDelta;
			totalGems.text = myGems.ToString();
			
			yield return 0;
		}
		// Sets the exact final value, in case the integer steps don't land on it.
		totalGems.text = finalGems.ToString();
	}
	
	public void UpdateGems(int myGems , int amountIncreased)
	{
		StartCoroutine(IncrementGems(myGems, amountIncreased));
	}
	
	/// <summary>
	/// Counts the label up while playing the increment clip. It uses the same timing as
	/// DecrementGems, with steps of a tenth of the amount.
	/// </summary>
	public IEnumerator IncrementGems( int myGems , int amountIncreased)
	{
		myUIManager.gemsAdditionSource.clip = myUIManager.gemsIncrementing;
		myUIManager.gemsAdditionSource.Play();
		int incrementDelta = amountIncreased/10;
		int finalGems = myGems + amountIncreased;
		float timer = 0f;
		while(myGems < finalGems)
		{
			while(timer < 0.6f)
			{
				timer += 0.02f;
				yield return 0;
			}
			myGems += incrementDelta;
			totalGems.text = myGems.ToString();
			
			yield return 0;
		}
		totalGems.text = finalGems.ToString();
	}
	
	void SpringFinished()
	{
		centreElement.Recenter();
	}
	
	/// <summary>
	/// Springs the scroll to the tapped card, whose name is its ID. Tapping 11 maps to slot 10: 670
	/// - 9*250 = -1580. The spring strength of 50 is lower than the 300 used at start.
	/// </summary>
	public void ClickCharacter()
	{
		
		int charID = int.Parse(UIEventTrigger.current.name);
		
		if(charID == 10)
			charID = 11;
		else if(charID == 11)
			charID = 10;
		
		float finalX = 670 - (charID-1)*250;
		
		SpringPanel.Begin(characterscroll.gameObject, new Vector3(finalX, characterscroll.transform.localPosition.y , characterscroll.transform.localPosition.z),50);
		
		characterscroll.GetComponent<SpringPanel>().onFinished += SpringFinished;
	}
	
}
