// Stand-in for the sign-in and leaderboard service. Authenticate signs a local player in,
// ReportScore keeps the best score per leaderboard id, ShowLeaderboardUI prints the board.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public bool authenticated;
		public Dictionary<string, long> best = new Dictionary<string, long> ();

		public static void Activate ()
		{
			Social.Active = new PlayGamesPlatform ();
		}

		public ILocalUser localUser { get { return this; } }

		public void Authenticate (Action<bool> callback)
		{
			authenticated = true;
			Debug.Log ("Signed in: local player");
			callback (true);
		}

		public void ReportScore (long score, string board, Action<bool> callback)
		{
			long kept;
			if (!authenticated) {
				callback (false);
				return;
			}
			if (!best.TryGetValue (board, out kept) || score > kept) {
				best [board] = score;
			}
			callback (true);
		}

		public void ShowLeaderboardUI ()
		{
			foreach (KeyValuePair<string, long> board in best) {
				Debug.Log ("Leaderboard " + board.Key + ": local player " + board.Value);
			}
		}
	}
}
