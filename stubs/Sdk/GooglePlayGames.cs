// Stand-in for Google Play Games: sign-in succeeds as a local player; ReportScore keeps the best
// score per leaderboard and prints it; the leaderboard UI prints the kept scores.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build () => new PlayGamesClientConfiguration ();
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		readonly Dictionary<string, long> best = new Dictionary<string, long> ();

		public static PlayGamesPlatform Instance { get; private set; }
		public static void InitializeInstance (BasicApi.PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform ();

		public static PlayGamesPlatform Activate ()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser => this;
		public bool authenticated { get; private set; }

		public void Authenticate (Action<bool> callback)
		{
			// Sign-in always succeeds at once, unlike the real platform.
			authenticated = true;
			Console.WriteLine ("Play Games: signed in");
			callback (true);
		}

		public void ReportScore (long score, string board, Action<bool> callback)
		{
			// The higher score is kept as best here, whatever the leaderboard's sort order.
			best[board] = Math.Max (score, best.GetValueOrDefault (board));
			Console.WriteLine ("Play Games: " + board + " best " + best[board]);
			callback (true);
		}

		public void ShowLeaderboardUI ()
		{
			foreach (KeyValuePair<string, long> score in best)
				Console.WriteLine ("leaderboard " + score.Key + ": " + score.Value);
		}
	}
}
