// Stand-in for the Unity engine's Social API and its default local platform: a local user who
// signs in at once, and leaderboards and achievements kept in memory and printed when shown.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore (long score, string board, Action<bool> callback);
		void ReportProgress (string achievementID, double progress, Action<bool> callback);
		void ShowLeaderboardUI ();
		void ShowAchievementsUI ();
	}

	/// <summary>Reports need a signed-in user and fail before that.</summary>
	public class Local : ISocialPlatform, ILocalUser
	{
		public readonly Dictionary<string, long> Scores = new Dictionary<string, long> ();
		public readonly Dictionary<string, double> Achievements = new Dictionary<string, double> ();

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get; private set; }

		protected virtual string platformName { get { return "Social"; } }

		public void Authenticate (Action<bool> callback)
		{
			authenticated = true;
			Debug.Log ("[" + platformName + "] signed in");
			callback (true);
		}

		public void ReportScore (long score, string board, Action<bool> callback)
		{
			if (authenticated) {
				Scores [board] = score;
				Debug.Log ("[" + platformName + "] score " + board + " = " + score);
			}
			callback (authenticated);
		}

		public void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			if (authenticated) {
				Achievements [achievementID] = progress;
				Debug.Log ("[" + platformName + "] achievement " + achievementID + " " + progress + "%");
			}
			callback (authenticated);
		}

		public void ShowLeaderboardUI ()
		{
			Debug.Log ("[" + platformName + "] leaderboards: " + string.Join (", ", Scores.Select (p => p.Key + "=" + p.Value)));
		}

		public void ShowAchievementsUI ()
		{
			Debug.Log ("[" + platformName + "] achievements: " + string.Join (", ", Achievements.Select (p => p.Key + "=" + p.Value + "%")));
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active = new Local ();

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore (long score, string board, Action<bool> callback)
		{
			Active.ReportScore (score, board, callback);
		}

		public static void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress (achievementID, progress, callback);
		}

		public static void ShowLeaderboardUI ()
		{
			Active.ShowLeaderboardUI ();
		}

		public static void ShowAchievementsUI ()
		{
			Active.ShowAchievementsUI ();
		}
	}
}
