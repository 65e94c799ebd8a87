/*
 * Rate-me panel. Clicking a star stores its count in Starval and swaps the star sprites and the
 * action button. OnRate then opens the store page for three or more stars, or a feedback email
 * otherwise. Enabling the panel tints it with the UIManager's color, and dismissing it by button
 * or Escape returns to whichever panel rateFromHome or rateFromGameOver names.
 */
using UnityEngine;

public class RateMe : MonoBehaviour {

	public UISprite BTSprite;
	public UISprite[] StarSprites;
	public static bool rateMeOn;
	public UISprite[] allSprites;
	public UITexture bgTexture;

	public static RateMe _instance;

	public UIManager myUiManager;
	public SelectPlateform SelectedPlateform; 
	private int Starval;


	// Use this for initialization
	void Start () {
		_instance=this;
		// Starts at four, so OnRate goes to the store if no star is clicked.
		Starval = 4;
		BTSprite.spriteName="rate-screen-btn";
		for(var i=0; i<Starval;i++)
		{
			StarSprites[i].spriteName="star-dark";
		}
		for(var i=Starval; i<StarSprites.Length;i++)
		{
			StarSprites[i].spriteName="star-light";
		}
	}
	void OnEnable(){
		rateMeOn=true;
		for(int i=0;i<allSprites.Length;i++){
			allSprites[i].color=myUiManager.uiColor;
		}

		// Characters 9 and 10 get a black child sprite in the seventh entry, all others white, so
		// allSprites needs at least seven entries.
		if(CharacterPanel.selectedCharacter==10 || CharacterPanel.selectedCharacter==9){

			allSprites[6].transform.FindChild("Sprite").GetComponent<UISprite>().color=Color.black;

		}
		else{
			
			allSprites[6].transform.FindChild("Sprite").GetComponent<UISprite>().color=Color.white;
			
		}
		
		bgTexture.color=myUiManager.uiColor;
		
		
	}

	void OnDisable(){
		rateMeOn=false;
		
	}
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			OnDismiss();
		}
	}
	public void OnStarClicked(){
		// Each star's GameObject name must be its integer count, and a non-numeric name makes
		// int.Parse throw. For example, clicking the star named 2 gives the contact button,
		// star-dark on stars 0 and 1, and star-light on the rest.
		Starval = int.Parse(UIEventTrigger.current.name);
		if(Starval >2)
		BTSprite.spriteName="rate-screen-btn";
		else
		BTSprite.spriteName="contact-btn";
		for(var i=0; i<Starval;i++)
		{
			StarSprites[i].spriteName="star-dark";
		}
		for(var i=Starval; i<StarSprites.Length;i++)
		{
			StarSprites[i].spriteName="star-light";
		}
	}
	private void SendEmail()
	{
		string email = "contact@studio.example";
		string subject = MyEscapeURL("Stick Smash");
		string body = MyEscapeURL("Please share your valuable feedback and suggestions so that we can improve the game.");
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}
	
	private string MyEscapeURL (string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
	}
	
	public void OnRate(){
		if (Starval > 2) {
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.sticksmashhero.freearcadegames");
		} else {
			SendEmail();
		
		}

	}

	public void OnDismiss(){
		gameObject.SetActive(false);
		if(myUiManager.rateFromHome){

			myUiManager.ActivateHomePanel();

		}
		else if(myUiManager.rateFromGameOver){
			
			myUiManager.ActivateGameOverPanel();
			
		}

		// Both flags are cleared after either return, so the next opening starts from neither.
		myUiManager.rateFromGameOver=false;
		myUiManager.rateFromHome=false;

	}

	public enum SelectPlateform
	{
		Amazon,
		Android,
		iOS
	}
}
