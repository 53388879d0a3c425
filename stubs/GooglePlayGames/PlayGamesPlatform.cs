// Stands in for Google Play Games 0.9.x (GooglePlayGames.PlayGamesPlatform and its configuration): a local
// player signs in at once; scores and achievement progress are kept in memory; the UI calls only log.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;
		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
		public static bool DebugLogEnabled { get; set; }

		// What was reported while signed in: best score by leaderboard, percent by achievement,
		// steps by incremental achievement.
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public readonly Dictionary<string, double> progress = new Dictionary<string, double>();
		public readonly Dictionary<string, int> steps = new Dictionary<string, int>();

		readonly LocalUser user = new LocalUser();
		public ILocalUser localUser { get { return user; } }
		public ISavedGameClient SavedGame { get; } = new SavedGameClient();

		/// <summary>
		/// The configuration is ignored here, while the real call uses it to set up the platform's
		/// client.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			if (instance == null)
			{
				instance = new PlayGamesPlatform();
			}
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			if (user.authenticated && (!scores.TryGetValue(board, out best) || score > best))
			{
				scores[board] = score;
			}
			Answer(callback);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			double cur;
			if (user.authenticated && (!this.progress.TryGetValue(achievementID, out cur) || progress > cur))
			{
				this.progress[achievementID] = progress;
			}
			Answer(callback);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			if (user.authenticated)
			{
				int cur;
				this.steps.TryGetValue(achievementID, out cur);
				this.steps[achievementID] = cur + steps;
			}
			Answer(callback);
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			Debug.Log("PlayGames: leaderboard UI " + leaderboardId);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("PlayGames: achievements UI");
		}

		// Reports succeed only for a signed-in player.
		void Answer(Action<bool> callback)
		{
			if (callback != null)
			{
				callback(user.authenticated);
			}
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			/// <summary>
			/// Sign-in here always succeeds and calls back at once, while the real plugin can fail
			/// or be cancelled and answers later.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				if (callback != null)
				{
					callback(true);
				}
			}
		}
	}
}
