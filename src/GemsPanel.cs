/*
 * Shows the gem shop. It opens a rewarded ad for free gems or starts in-app purchases of gem packs
 * through InitializePlugins. Cross returns to the character panel, the home screen or neither,
 * depending on which is active.
 */
using UnityEngine;
using System.Collections;
using AppodealAds.Unity.Api;

public class GemsPanel : MonoBehaviour {

	public UILabel totalGems;
	
	public static GemsPanel _instance;
	
	void OnEnable()
	{
		totalGems.text = InitializePlugins.totalGems.ToString();
	}
	
	void Start()
	{
		_instance = this;
	}
	
	public void UpdateGems(int myGems , int amountIncreased)
	{
		StartCoroutine(IncrementGems(myGems, amountIncreased));
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(!UIManager._instance.popupPanel.gameObject.activeInHierarchy) 
				Cross();
		}
	}
	
	
	/// <summary>
	/// Ignored while RotateLoader is loading. If the character panel still exists, its gem label is
	/// refreshed and its scroll is shown again. The shop hides itself instead of being destroyed.
	/// </summary>
	public void Cross()
	{
		
		if(!RotateLoader.loading)
		{
			if(UIManager._instance.charaterSelectionPanel != null)
			{
				CharacterPanel._instance.totalGems.text = InitializePlugins.totalGems.ToString();
				UIManager._instance.characterInCharcterPanel.sortingOrder = 1;
				UIManager._instance.scrollOfCharacterPanel.SetActive(true);
			}
			else if( UIManager._instance.homeEnabled || UIManager._instance.rateFromHome)
			{
				StickMan._instance.mySource2.Play();
				UIManager._instance.ActivateHomePanel();
				UIManager._instance.rateFromHome = false;
				
			}
			else
			{
				StickMan._instance.mySource2.Stop();
			}
			
			gameObject.SetActive(false);
		}
	}
	
	
	
	public void Buy1()
	{
		if (!RotateLoader.loading) 
		{
			// Shows ad type 2 only if it has already loaded; otherwise the player gets a popup.
			if (Appodeal.isLoaded (2)) 
			{
				InitializeAll.rewardedVideo = false;
				Appodeal.show (2);
			}
			else
			{
				UIManager._instance.PopupPanel(false,"Ad not available","none",null,null,"OK");
			}
		}
	}
	
	public void Buy2()
	{
		InitializePlugins._instance.BuyGems("com.sticksmashhero.freearcadegames.1000gems");

	}
	
	public void Buy3()
	{
		InitializePlugins._instance.BuyGems("com.sticksmashhero.freearcadegames.2500gems");

	}
	
	public void Buy4()
	{
		InitializePlugins._instance.BuyGems("com.sticksmashhero.freearcadegames.5000gems");

	}
	
	
	public IEnumerator IncrementGems( int myGems , int amountIncreased)
	{
		UIManager._instance.gemsAdditionSource.clip = UIManager._instance.gemsIncrementing;
		UIManager._instance.gemsAdditionSource.Play();
		// Steps by a twentieth of the amount, so 1000 gems rise in 20 steps of 50 after the
		// initial wait of about 30 frames.
		int incrementDelta = amountIncreased/20;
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
	
}
