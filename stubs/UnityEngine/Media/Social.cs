// Stand-in for Unity's engine: Social, a local leaderboard and achievement list kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// These interfaces hold only the listed members; Unity's also carry user names, images, dates,
    /// formatted values and more.
    /// </summary>
    public interface IUserProfile
    {
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        int rank { get; }
    }

    public interface IAchievement
    {
        string id { get; }
        bool completed { get; }
    }
}

namespace UnityEngine
{
    // Sign-in succeeds at once. Calls made before it answer false (or nothing found).
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string id => "local";
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        }

        class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
            public int rank { get; set; }
        }

        class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed => percentCompleted >= 100.0;
        }

        static LocalUser user = new LocalUser();
        static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
        static readonly List<Achievement> achievements = new List<Achievement>();

        public static ILocalUser localUser => user;

        internal static void Clear()
        {
            user = new LocalUser();
            boards.Clear();
            achievements.Clear();
        }

        // Keeps the best score of each user on each board.
        internal static void Keep(string board, string userID, long value)
        {
            if (!boards.TryGetValue(board, out var scores)) boards[board] = scores = new Dictionary<string, long>();
            if (!scores.TryGetValue(userID, out long best) || value > best) scores[userID] = value;
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated) Keep(board, user.id, score);
            callback?.Invoke(user.authenticated);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated)
            {
                Achievement a = achievements.Find(x => x.id == achievementID);
                if (a == null) achievements.Add(a = new Achievement { id = achievementID });
                a.percentCompleted = Math.Max(a.percentCompleted, progress);
            }
            callback?.Invoke(user.authenticated);
        }

        // The board's scores, highest first, rank from 1.
        public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            IScore[] result = new IScore[0];
            if (user.authenticated && boards.TryGetValue(leaderboardID, out var scores))
                result = scores.OrderByDescending(s => s.Value).ThenBy(s => s.Key, StringComparer.Ordinal)
                    .Select((s, i) => (IScore)new Score { userID = s.Key, value = s.Value, rank = i + 1 })
                    .ToArray();
            callback?.Invoke(result);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback) =>
            callback?.Invoke(user.authenticated ? achievements.ToArray<IAchievement>() : new IAchievement[0]);

        public static void ShowLeaderboardUI() => Debug.Log("Social: ShowLeaderboardUI");
        public static void ShowAchievementsUI() => Debug.Log("Social: ShowAchievementsUI");
    }
}
