// Stand-in for the engine's Application, PlayerPrefs (kept in a file in persistentDataPath, so a
// second launch reads what the first saved), Resources (what the start program registers) and
// WWW.EscapeURL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate;

		// The setting PERSISTENT_DATA_PATH, else a folder under the user's local application data.
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable ("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty (path)) {
					path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "Assembly-CSharp");
				}
				Directory.CreateDirectory (path);
				return path;
			}
		}

		// Not reachable when the machine has no network interface up but the loopback.
		public static NetworkReachability internetReachability = NetworkInterface.GetAllNetworkInterfaces ().Any (
			n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
			? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

		// No browser here: the URL is printed.
		public static void OpenURL (string url)
		{
			Debug.Log ("OpenURL: " + url);
		}

		// Ends the start program.
		public static void Quit ()
		{
			Engine.quit = true;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string File { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string> ();
					if (System.IO.File.Exists (File)) {
						foreach (string line in System.IO.File.ReadAllLines (File)) {
							int tab = line.IndexOf ('\t');
							values [line.Substring (0, tab)] = line.Substring (tab + 1);
						}
					}
				}
				return values;
			}
		}

		static void Set (string key, string value)
		{
			Values [key] = value;
			System.IO.File.WriteAllLines (File, values.Select (v => v.Key + "\t" + v.Value));
		}

		public static bool HasKey (string key)
		{
			return Values.ContainsKey (key);
		}

		public static int GetInt (string key)
		{
			string value;
			int result;
			return Values.TryGetValue (key, out value) && int.TryParse (value, out result) ? result : 0;
		}

		public static string GetString (string key)
		{
			string value;
			return Values.TryGetValue (key, out value) ? value : "";
		}

		public static void SetInt (string key, int value)
		{
			Set (key, value.ToString ());
		}

		public static void SetString (string key, string value)
		{
			Set (key, value);
		}
	}

	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object> ();

		public static Object Load (string path)
		{
			Object asset;
			return assets.TryGetValue (path, out asset) ? asset : null;
		}

		// For the start program: an asset, or a prefab as the function that builds it.
		public static void Add (string path, Object asset)
		{
			assets [path] = asset;
		}

		public static void Add (string path, Func<GameObject> prefab)
		{
			assets [path] = new Prefab { build = prefab };
		}
	}

	public class WWW
	{
		public static string EscapeURL (string s)
		{
			return Uri.EscapeDataString (s).Replace ("%20", "+");
		}
	}
}
