// Stand-ins for the game services and ads, which are not rebuilt: the engine's Social API
// (UnityEngine.Social, UnityEngine.SocialPlatforms), Google Play Games (GooglePlayGames) and the
// AdMob plug-in (AdMobPlugin). They keep and print what the game reports and shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Social forwards each call to the platform in Active, and PlayGamesPlatform.Activate puts its
	/// single instance there, so Activate has to run before any Social call; that platform keeps
	/// the highest score per board and the largest progress per achievement, and the ads load or
	/// fail by the device's reachability.
	/// </summary>
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}
}

namespace UnityEngine
{
	/// <summary>Forwards to the active platform.</summary>
	public static class Social
	{
		/// <summary>
		/// Stays null until Activate sets it, so a Social call made before then throws a
		/// NullReferenceException; Unity instead supplies a default platform.
		/// </summary>
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}
}

namespace GooglePlayGames
{
	/// <summary>Signs in at once and keeps the best score of each board and each achievement's progress.</summary>
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
		public readonly Dictionary<string, double> Progress = new Dictionary<string, double>();

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }

		/// <summary>
		/// Succeeds at once and calls back synchronously, unlike Google Play Games, which signs in
		/// asynchronously.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			Engine.Show("game services: signed in");
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			if (!Scores.TryGetValue(board, out best) || score > best)
				Scores[board] = score;
			Engine.Show(string.Format("leaderboard {0}: score {1} reported", board, score));
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			double had;
			Progress.TryGetValue(achievementID, out had);
			Progress[achievementID] = Math.Max(had, progress);
			Engine.Show(string.Format("achievement {0}: {1}%", achievementID, progress));
			callback(true);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			double had;
			Progress.TryGetValue(achievementID, out had);
			Progress[achievementID] = had + steps;
			Engine.Show(string.Format("achievement {0}: +{1} step, {2} in all", achievementID, steps, had + steps));
			callback(true);
		}

		public void ShowLeaderboardUI(string board)
		{
			long best;
			Engine.Show(string.Format("leaderboard screen {0}: best {1}", board, Scores.TryGetValue(board, out best) ? best.ToString() : "none"));
		}

		public void ShowAchievementsUI()
		{
			Engine.Show("achievements screen: " + string.Join(", ", Progress.Select(p => p.Key + " " + p.Value)));
		}
	}
}

/// <summary>
/// Blank ads: they load when the device is online and fail to load when it is not; a shown
/// interstitial is closed by the user at once.
/// </summary>
public class AdMobPlugin : MonoBehaviour
{
	public enum AdSize { SMART_BANNER }

	public static AdMobPlugin inst;
	public static event Action AdLoaded, InterstitialLoaded, InterstitialClosed, InterstitialFailedToLoad;
	bool interstitialReady;

	static bool Online { get { return Application.internetReachability != NetworkReachability.NotReachable; } }

	void Awake()
	{
		inst = this;
	}

	internal static void ClearEvents()
	{
		AdLoaded = InterstitialLoaded = InterstitialClosed = InterstitialFailedToLoad = null;
		inst = null;
	}

	public void CreateBanner(string adUnitID, AdSize size, bool isTopPosition, string interstitialID, bool isTesting, string testDeviceIDs)
	{
		Engine.Show(string.Format("ad: {0} banner made at the {1}, test devices {2}", size, isTopPosition ? "top" : "bottom", testDeviceIDs));
	}

	public void RequestAd()
	{
		if (Online && AdLoaded != null)
			AdLoaded();
	}

	public void RequestInterstitial()
	{
		interstitialReady = Online;
		var loaded = Online ? InterstitialLoaded : InterstitialFailedToLoad;
		Engine.Show("ad: interstitial " + (Online ? "loaded" : "failed to load"));
		if (loaded != null)
			loaded();
	}

	public void ShowBanner() { Engine.Show("ad: banner shown"); }
	public void HideBanner() { Engine.Show("ad: banner hidden"); }

	public void ShowInterstitial()
	{
		if (!interstitialReady)
			return;
		interstitialReady = false;
		Engine.Show("ad: interstitial shown, closed by the user");
		if (InterstitialClosed != null)
			InterstitialClosed();
	}
}
