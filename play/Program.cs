using System;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The start program: it plays the engine's part. It builds the scene, runs frames of 1/60 s and
/// takes typed commands, one a line.
/// </summary>
public static class Game
{
	public const string Help = "commands: frames N, tap, back, click NAME, pause, resume, screen, quit";
	static readonly string[] runnerStates = { "Run", "Punch", "bigPunch", "Death", "RunBack", "celebrate" };

	// On a device the first frame has run before anything can be touched.
	public static void Launch ()
	{
		Engine.Reset ();
		Engine.Load (Scene.Build);
		Engine.Frame ();
	}

	// Runs one command; false once the game has ended.
	public static bool Do (string line)
	{
		string[] words = line.Trim ().Split (' ', 2);
		switch (words [0]) {
		case "frames":
			int count;
			int.TryParse (words.Length > 1 ? words [1] : "1", out count);
			for (int i = 0; i < count && !Engine.quit; i++) {
				Engine.Frame ();
			}
			break;
		case "tap":
			Engine.Tap ();
			Engine.Frame ();
			break;
		case "back":
			Engine.Key (KeyCode.Escape);
			Engine.Frame ();
			break;
		case "click":
			UIEventTrigger button = UnityEngine.Object.FindObjectsOfType<UIEventTrigger> ().FirstOrDefault (b => b.name == (words.Length > 1 ? words [1] : "") && Pressable (b));
			if (button == null) {
				Console.WriteLine ("no button " + (words.Length > 1 ? words [1] : "") + " on screen");
			} else {
				button.OnClick ();
			}
			break;
		case "pause":
			Engine.Pause (true);
			break;
		case "resume":
			Engine.Pause (false);
			break;
		case "screen":
			Console.Write (Screen ());
			break;
		case "quit":
			return false;
		case "":
			break;
		default:
			Console.WriteLine (Help);
			break;
		}
		return !Engine.quit;
	}

	// UI widgets in pixels around the UI root; the world through the main camera.
	public static bool OnScreen (Transform t)
	{
		for (Transform up = t; up != null; up = up.parent) {
			if (up.localScale.x == 0f) {
				return false;
			}
			if (up == Scene.uiRoot) {
				Vector3 p = t.position - up.position;
				return Math.Abs (p.x) <= 640f && Math.Abs (p.y) <= 360f;
			}
		}
		Vector3 v = Camera.main.WorldToViewportPoint (t.position);
		return v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
	}

	// A button on screen that nothing covers: an open popup covers every other button, and the
	// gems shop the character shop's, as UIManager.Update treats them.
	static bool Pressable (UIEventTrigger b)
	{
		UIManager m = UIManager._instance;
		bool gemsOverShop = m.makePurchasesPanel.activeInHierarchy && m.charaterSelectionPanel != null;
		return OnScreen (b.transform)
			&& (!m.popupPanel.gameObject.activeInHierarchy || m.popupPanel.GetComponentsInChildren<UIEventTrigger> ().Contains (b))
			&& !(gemsOverShop && m.myCharPanel.GetComponentsInChildren<UIEventTrigger> ().Contains (b));
	}

	// What a player would see.
	public static string Screen ()
	{
		StringBuilder s = new StringBuilder ();
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel> ()) {
			if (!string.IsNullOrEmpty (label.text) && OnScreen (label.transform)) {
				s.AppendLine (label.name + ": " + label.text);
			}
		}
		foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh> ()) {
			if (!string.IsNullOrEmpty (text.text) && OnScreen (text.transform)) {
				s.AppendLine (text.name + ": " + text.text.Replace ("\n", " "));
			}
		}
		foreach (TweenPosition banner in new[] { UIManager._instance.highScoreDisplay, UIManager._instance.speedUpDisplay }) {
			if (OnScreen (banner.transform)) {
				s.AppendLine ("banner: " + banner.name);
			}
		}
		foreach (RotateLoader loader in UnityEngine.Object.FindObjectsOfType<RotateLoader> ()) {
			s.AppendLine ("loader spinning at " + (int)loader.transform.localEulerAngles.z);
		}
		s.AppendLine ("buttons: " + string.Join (", ", UnityEngine.Object.FindObjectsOfType<UIEventTrigger> ().Where (Pressable).Select (b => b.name)));
		StickMan man = StickMan._instance;
		s.AppendLine ("runner: " + man.anim.runtimeAnimatorController.name + ", " + runnerStates.FirstOrDefault (state => man.anim.GetCurrentAnimatorStateInfo (0).IsName (state)) + " at x " + man.transform.position.x.ToString ("0.00"));
		if (man.myDog.gameObject.activeInHierarchy) {
			s.AppendLine ("dog" + (man.myDog.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("dogJump") ? ", jumping" : ""));
		}
		foreach (WallScript wall in UnityEngine.Object.FindObjectsOfType<WallScript> ()) {
			if (wall.iAmMoving) {
				s.AppendLine ("wall at x " + wall.transform.position.x.ToString ("0.00") + (wall.myGem.gameObject.activeSelf ? " with a gem" : "") + (wall.iAmBroken ? ", broken" : ""));
			}
		}
		return s.ToString ();
	}

	static void Main ()
	{
		Launch ();
		Console.WriteLine (Help);
		string line;
		while ((line = Console.ReadLine ()) != null && Do (line)) {
		}
	}
}
