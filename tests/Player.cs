using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Plays the game as the start program does: a fresh launch, typed commands, what is on screen.
public static class Player
{
	static StringWriter output;

	// A fresh launch with its own saved data; again: a second launch reading what the first saved.
	public static void Launch (bool again = false, int frames = 70)
	{
		if (!again) {
			Environment.SetEnvironmentVariable ("PERSISTENT_DATA_PATH", Path.Combine (Path.GetTempPath (), "game-tests", Guid.NewGuid ().ToString ()));
		}
		Engine.ResetStatics (typeof (UIManager).Assembly);
		output = new StringWriter ();
		Console.SetOut (output);
		Game.Launch ();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Do ("frames " + frames);
	}

	public static void Do (params string[] commands)
	{
		foreach (string command in commands) {
			Game.Do (command);
		}
	}

	public static string Log { get { return output.ToString (); } }

	// A number saved as the game saves it, and read back.
	public static void Save (string key, int value)
	{
		PlayerPrefs.SetString (key, EncryptionHandler64.Encrypt (value.ToString ()));
	}

	public static long Saved (string key)
	{
		return EncryptionHandler64.Decrypt (PlayerPrefs.GetString (key));
	}

	public static string Screen { get { return Game.Screen (); } }

	public static bool Shows (string text)
	{
		return Screen.Contains (text);
	}

	// Runs frames until done, for at most a minute of play.
	public static void Until (Func<bool> done)
	{
		for (int i = 0; !done (); i++) {
			Assert.True (i < 3600, "waited a minute in vain");
			Do ("frames 1");
		}
	}

	public static WallScript NextWall ()
	{
		return WallPool._instance.AllWalls.Select (w => w.GetComponent<WallScript> ())
			.Where (w => w.iAmMoving && !w.iAmBroken && w.transform.position.x > -4f).OrderBy (w => w.transform.position.x).First ();
	}

	// Taps so that the punch's contact frame is the middle of 8-12, and waits for the outcome.
	public static void Smash ()
	{
		WallScript wall = NextWall ();
		float step = WallScript.speed / 60f;
		Until (() => wall.transform.position.x - StickMan._instance.transform.position.x <= 1.25f + 18.5f * step);
		Do ("tap");
		Until (() => wall.iAmBroken || !WallScript.playGame);
	}

	// Plays from home (tutorial done) and breaks the given number of walls.
	public static void Run (int walls)
	{
		PlayerPrefs.SetInt ("Tut", 1);
		Do ("click Play");
		for (int i = 0; i < walls; i++) {
			Smash ();
		}
	}

	// Lets the next wall reach the runner, then waits for the game-over panel.
	public static void Miss ()
	{
		Until (() => !WallScript.playGame);
		Do ("frames 60");
	}
}
