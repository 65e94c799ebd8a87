// Stand-in for the ad network's plug-in. No ads are served here: initialize marks the given types
// loaded, and show prints that an ad played; for a video it calls the listener's shown, finished
// and closed in turn.
using UnityEngine;

namespace AppodealAds.Unity.Api
{
	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoShown ();

		void onRewardedVideoFinished ();

		void onRewardedVideoClosed ();
	}

	public class Appodeal
	{
		// 1 interstitial, 2 video
		public static int loadedTypes;
		static IRewardedVideoAdListener listener;

		public static void initialize (string appKey, int adTypes)
		{
			loadedTypes |= adTypes;
		}

		public static bool isLoaded (int adType)
		{
			return (loadedTypes & adType) != 0;
		}

		public static void setRewardedVideoCallbacks (IRewardedVideoAdListener rewardedVideoListener)
		{
			listener = rewardedVideoListener;
		}

		public static void show (int adType)
		{
			if (!isLoaded (adType)) {
				return;
			}
			Debug.Log (adType == 2 ? "Ad played: video" : "Ad played: interstitial");
			if (adType == 2 && listener != null) {
				listener.onRewardedVideoShown ();
				listener.onRewardedVideoFinished ();
				listener.onRewardedVideoClosed ();
			}
		}
	}
}
