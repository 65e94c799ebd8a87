// Stand-ins for the analytics, share and cross-promotion plug-ins. Analytics prints each screen
// name; share prints what it would share and writes a blank placeholder image as the screenshot
// (no renderer here); cross-promotion has no server, so nothing is found or shown.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	void Awake ()
	{
		instance = this;
	}

	public void LogScreen (string title)
	{
		Debug.Log ("Analytics: " + title);
	}
}

public class AndroidUltimatePluginController
{
	static AndroidUltimatePluginController _instance;

	public static AndroidUltimatePluginController GetInstance ()
	{
		if (_instance == null) {
			_instance = new AndroidUltimatePluginController ();
		}
		return _instance;
	}

	public void ShareImage (string title, string text, string imagePath)
	{
		Debug.Log ("Share: " + title + " | " + text + " | " + imagePath);
	}
}

public static class Utils
{
	// a blank 1x1 white PNG
	const string blankImage = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg==";

	public static IEnumerator TakeScreenshot (string path)
	{
		yield return null;
		File.WriteAllBytes (path, Convert.FromBase64String (blankImage));
	}
}

public class CrossPromo : MonoBehaviour
{
	public static bool presentcrossPromo;
	public static CrossPromo _instance;
	public UITexture mainAd;

	public void RemoveMainAd ()
	{
		mainAd.gameObject.SetActive (false);
		presentcrossPromo = false;
	}
}

public class MoreApps : MonoBehaviour
{
	public static bool moreAppsFound;
	public static MoreApps _instance;
	public GameObject moreAppsPanel;

	public void CallMoreApps ()
	{
		moreAppsPanel.SetActive (true);
	}

	public void DeactivateMoreApps ()
	{
		moreAppsPanel.SetActive (false);
	}
}
