using UnityEngine;
using AppodealAds.Unity.Api;

/// <summary>
/// Sets up the ads and answers their video callbacks, and starts the sign-in at launch.
/// rewardedVideo is set before a video shows: true to continue a run, false for free gems.
/// </summary>
public class InitializeAll : MonoBehaviour, IRewardedVideoAdListener {

	public static bool rewardedVideo;
	public int freeGems = 100;

	void Start()
	{
		Appodeal.initialize("YOUR_APPODEAL_APP_KEY", 1 | 2);// 1 interstitial, 2 video
		Appodeal.setRewardedVideoCallbacks(this);
		GoogleMobileAdsDemoScript._instance.InvokeFcnForGameCenter();
	}

	public void onRewardedVideoShown()
	{
		UIManager.iAmWatchingAd = true;
	}

	public void onRewardedVideoFinished()
	{
		UIManager myUIManager = UIManager._instance;
		if(rewardedVideo)
		{
			// continue after game over: playAfterVideo's click runs AdSuccessfullyWatched
			myUIManager.DeactivateGameOverPanel();
			myUIManager.scorePanel.SetActive(true);
			myUIManager.ActivateScorePanel();
			myUIManager.playAfterVideo.gameObject.SetActive(true);
		}
		else if(myUIManager.makePurchasesPanel.activeInHierarchy || myUIManager.charaterSelectionPanel != null)
		{
			// free gems, counted up on the open panel
			int gems = InitializePlugins.totalGems;
			InitializePlugins.totalGems += freeGems;
			PlayerPrefs.SetString("TotalGems", EncryptionHandler64.Encrypt(InitializePlugins.totalGems.ToString()));
			if(myUIManager.makePurchasesPanel.activeInHierarchy)
			{
				myUIManager.makePurchasesPanel.GetComponent<GemsPanel>().UpdateGems(gems, freeGems);
			}
			else
			{
				CharacterPanel._instance.UpdateGems(gems, freeGems);
			}
		}
	}

	public void onRewardedVideoClosed()
	{
		UIManager.iAmWatchingAd = false;
	}
}
