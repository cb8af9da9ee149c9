// Stand-in for the Google Play Games plug-in's PlayGamesPlatform (a plain stand-in; written from the game's callers).
// Sign-in succeeds at once for a local user; achievements and scores are kept in memory; the boards print them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        const string LocalUserId = "g-local-user";

        public static PlayGamesPlatform Instance { get; private set; }

        readonly PlayGamesLocalUser user;
        readonly Dictionary<string, double> achievementProgress = new Dictionary<string, double>();
        readonly Dictionary<string, int> achievementSteps = new Dictionary<string, int>();
        /// <summary>The best score kept for each leaderboard.</summary>
        public readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
        /// <summary>Every achievement report received while signed in, in order.</summary>
        public readonly List<string> Reported = new List<string>();

        PlayGamesPlatform() { user = new PlayGamesLocalUser(); }

        /// <summary>Makes a platform (signed out, nothing kept) Social.Active, as on a fresh launch.</summary>
        public static PlayGamesPlatform Activate()
        {
            Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        /// <summary>"0" while signed out.</summary>
        public string GetUserId() { return user.authenticated ? LocalUserId : "0"; }

        public void SignOut() { user.signedIn = false; }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated)
            {
                Reported.Add(achievementID);
                achievementProgress.TryGetValue(achievementID, out double old);
                achievementProgress[achievementID] = Math.Max(old, progress);
            }
            callback?.Invoke(user.authenticated);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            if (user.authenticated)
            {
                achievementSteps.TryGetValue(achievementID, out int old);
                achievementSteps[achievementID] = old + steps;
            }
            callback?.Invoke(user.authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated && (!bestScores.TryGetValue(board, out long best) || score > best))
                bestScores[board] = score;
            callback?.Invoke(user.authenticated);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Achievements (" + achievementProgress.Count + " reported, " + achievementSteps.Count + " incremented):");
            foreach (KeyValuePair<string, double> a in achievementProgress) Debug.Log("  " + a.Key + " " + a.Value + "%");
            foreach (KeyValuePair<string, int> a in achievementSteps) Debug.Log("  " + a.Key + " " + a.Value + " steps");
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards (" + bestScores.Count + "):");
            foreach (KeyValuePair<string, long> b in bestScores) Debug.Log("  " + b.Key + " " + LocalUserId + " " + b.Value);
        }
    }

    /// <summary>The device's local player: Authenticate signs in at once and calls back true.</summary>
    public class PlayGamesLocalUser : ILocalUser
    {
        internal bool signedIn;

        public bool authenticated { get { return signedIn; } }

        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            callback?.Invoke(true);
        }
    }
}
