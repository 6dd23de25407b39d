// Stand-in for the Play Games plugin's platform, client configuration and sign-in (GooglePlayGames,
// GooglePlayGames.BasicApi): a sign-in service and a game server, a plain stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		internal bool m_savedGames;
		internal bool m_deprecatedCloudSave;

		public class Builder
		{
			private PlayGamesClientConfiguration m_config;

			public Builder EnableSavedGames() { m_config.m_savedGames = true; return this; }

			public Builder EnableDeprecatedCloudSave() { m_config.m_deprecatedCloudSave = true; return this; }

			public PlayGamesClientConfiguration Build() { return m_config; }
		}
	}

	public interface OnStateLoadedListener
	{
		void OnStateLoaded(bool success, int slot, byte[] data);
	}
}

namespace GooglePlayGames.BasicApi.Events
{
	// The game imports this namespace but uses nothing from it; one type keeps the namespace present.
	public interface IEvent { }
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private const float REPLY_DELAY = 0.2f;

		private static PlayGamesPlatform s_instance;

		private readonly PlayGamesClientConfiguration m_config;
		private readonly LocalUser m_user = new LocalUser();
		private readonly SavedGameClient m_savedGames;
		private readonly Dictionary<string, long> m_bestScores = new Dictionary<string, long>();
		private readonly Dictionary<string, double> m_achievementProgress = new Dictionary<string, double>();
		private readonly Dictionary<string, int> m_achievementSteps = new Dictionary<string, int>();

		public static bool DebugLogEnabled { get; set; }

		// Like the plugin, the instance is made with the default configuration (nothing enabled)
		// when it is used before InitializeInstance.
		public static PlayGamesPlatform Instance
		{
			get { return s_instance ?? (s_instance = new PlayGamesPlatform(new PlayGamesClientConfiguration())); }
		}

		// Each call starts a fresh client, signed out, as a new start of the app would.
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			s_instance = new PlayGamesPlatform(configuration);
		}

		public static void Activate()
		{
			Social.Active = Instance;
		}

		private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
		{
			m_config = configuration;
			m_savedGames = new SavedGameClient(() => m_user.authenticated);
		}

		internal static void later(Action reply)
		{
			EngineHost.Later(REPLY_DELAY, reply);
		}

		private static void log(string text)
		{
			if (DebugLogEnabled) {
				Debug.Log("[playgames] " + text);
			}
		}

		public ILocalUser localUser { get { return m_user; } }

		public ISavedGameClient SavedGame
		{
			get {
				if (!m_config.m_savedGames) {
					throw new InvalidOperationException("Saved games are not enabled in the client configuration.");
				}
				return m_savedGames;
			}
		}

		/// <summary>
		/// Only the best score for each board is kept in memory and nothing is sent anywhere, while
		/// the plugin submits each score to the game server.
		/// </summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = m_user.authenticated;
			if (ok) {
				long best;
				if (!m_bestScores.TryGetValue(board, out best) || score > best) {
					m_bestScores[board] = score;
				}
			}
			log("score " + score + " to " + board + ": " + ok);
			answer(callback, ok);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = m_user.authenticated;
			if (ok) {
				double old;
				m_achievementProgress.TryGetValue(achievementID, out old);
				m_achievementProgress[achievementID] = Math.Max(old, progress);
			}
			log("progress " + progress + " on " + achievementID + ": " + ok);
			answer(callback, ok);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			bool ok = m_user.authenticated;
			if (ok) {
				int old;
				m_achievementSteps.TryGetValue(achievementID, out old);
				m_achievementSteps[achievementID] = old + steps;
			}
			log("increment " + steps + " on " + achievementID + ": " + ok);
			answer(callback, ok);
		}

		private static void answer(Action<bool> callback, bool ok)
		{
			if (callback != null) {
				later(() => callback(ok));
			}
		}

		public void ShowLeaderboardUI()
		{
			showUI("leaderboards");
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			showUI("leaderboard " + leaderboardId);
		}

		public void ShowAchievementsUI()
		{
			showUI("achievements");
		}

		/// <summary>
		/// Every leaderboard and achievements page only writes a line to the console when signed
		/// in, while the plugin opens its own UI instead.
		/// </summary>
		private void showUI(string page)
		{
			if (m_user.authenticated) {
				Console.WriteLine("[playgames] showing " + page);
			}
			else {
				log("not signed in, " + page + " not shown");
			}
		}

		// The legacy cloud save reads the same store as the saved games, slot number as the name.
		public void LoadState(int slot, OnStateLoadedListener listener)
		{
			bool ok = m_user.authenticated && m_config.m_deprecatedCloudSave;
			later(() => {
				byte[] data = ok ? SavedGameClient.readSlot(slot.ToString()) : null;
				listener.OnStateLoaded(ok, slot, data);
			});
		}

		public void SignOut()
		{
			m_user.authenticated = false;
			log("signed out");
		}

		private class LocalUser : ILocalUser
		{
			private const string PLAYER_ID = "local-player-0001";
			private const string PLAYER_NAME = "Local Player";

			public bool authenticated { get; set; }

			public string id { get { return authenticated ? PLAYER_ID : string.Empty; } }

			public string userName { get { return authenticated ? PLAYER_NAME : string.Empty; } }

			// The sign-in service is reached only with a network.
			public void Authenticate(Action<bool> callback)
			{
				// Sign-in succeeds whenever a network is reachable, with no account prompt, while
				// the plugin's sign-in can still fail or be cancelled by the player.
				bool ok = authenticated || Application.internetReachability != NetworkReachability.NotReachable;
				later(() => {
					authenticated = ok;
					log("authenticate: " + ok);
					if (callback != null) {
						callback(ok);
					}
				});
			}
		}
	}
}
