/*
 * Kept alive across scene loads by the first instance, which also sets the frame rate and
 * activates Play Games as the Social platform. It signs the player in and reports the decrypted
 * "HighScore" to the leaderboard. It opens the leaderboard UI and shows an interstitial of ad type
 * 1 when one is loaded. loginSuccessful and requestOnce are static, so later instances see them.
 */
using UnityEngine;
using GooglePlayGames;
using AppodealAds.Unity.Api;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	public bool showInterstitial = false;
	public bool showBanner = false;
	public bool bannerWasLoaded = false;
	
	public string AndroidInterstitialId;
	public string AndroidBannerId;
	public string iOSInterstitialId;
	public string iOSBannerId;
	
	public string LeaderBoardID;
	public string AndroidLeaderboard;

	public static bool loginSuccessful = false;

	public static bool launchAd;

	public static GoogleMobileAdsDemoScript _instance;
	public static bool once = false;

	public static bool requestOnce = false;

	void Awake()
	{
		_instance = this;
	}
	void Start () 
	{
		if(!once)
		{
			DontDestroyOnLoad(this.gameObject);
			once = true;
			
			Application.targetFrameRate = 120;
			GooglePlayGames.PlayGamesPlatform.Activate();
			
		}
	}
	
	public void InvokeFcnForGameCenter()
	{
		Invoke("RequestGameCenter",1f);
	}
	
	/// <summary>
	/// Skipped while WallScript.playGame is set. On success the score is posted at once.
	/// </summary>
	public void RequestGameCenter()
	{
		if(!WallScript.playGame)
		{
			requestOnce = true;


			Social.localUser.Authenticate((bool success) =>
			{
				if(success)
				{
					loginSuccessful = true;
					PostScoreOnLeaderBoard();
					Debug.Log("success on authentication");
				}
				else
				{
					Debug.Log("unsuccessful on authentication");
				}
				
			});
		}

	}

	/// <summary>
	/// If not signed in yet, it authenticates first and reports the same saved high score inside
	/// the callback.
	/// </summary>
	public void PostScoreOnLeaderBoard()
	{
		if(loginSuccessful)
		{
			Social.ReportScore(EncryptionHandler64.Decrypt(PlayerPrefs.GetString("HighScore")), LeaderBoardID, (bool success) => 
			                   {
				if(success)
				{
					Debug.Log("Successfully uploaded on post score");
				}
				
			});
		}
		else
		{
			Social.localUser.Authenticate((bool success) =>
			{
				if(success)
				{
					loginSuccessful = true;
					
					Social.ReportScore(EncryptionHandler64.Decrypt(PlayerPrefs.GetString("HighScore")), LeaderBoardID, (bool successful) => 
					                   {
						
					});
				}
				else
				{
					Debug.Log("unsuccessful on post score");
				}
				
			});
			
			requestOnce = true;
		}
	}

	/// <summary>
	/// Posts the score before opening the UI, so the board includes the latest saved high score.
	/// </summary>
	public void ShowLeaderboard()
	{
		if(!RotateLoader.loading)
		{
			if(loginSuccessful)
			{
				PostScoreOnLeaderBoard();
				Social.ShowLeaderboardUI();
				
				
			}
			else
			{
				Social.localUser.Authenticate((bool success) =>
				{
					if(success)
					{
						loginSuccessful = true;
						PostScoreOnLeaderBoard();
						
						Social.ShowLeaderboardUI();
					}
					else
					{
						Debug.Log("unsuccessful");
					}
					
				});
				
				requestOnce = true;
			}
		}
	}

	
	void ProcessAuthentication(bool success)
	{
				if(success)
				{
					requestOnce = true;
					loginSuccessful = true;
					PostScoreOnLeaderBoard();
					
					Debug.Log("success on authentication");
				}
				else
				{
					Debug.Log("unsuccessful");
				}
	}
	
	
	
	public void ShowInterstitial()
	{
		if (Appodeal.isLoaded(1))
		{
			Appodeal.show(1);
		}

	}
}
