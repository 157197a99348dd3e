// Stand-in for Combu's client: CombuManager and its platform (the asset is not available here); requests reach CombuServer and their replies come on a later frame, as over a network.
using System;
using System.Collections.Generic;
using Combu.Extensions;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Combu
{
    public static class CombuManager
    {
        static readonly List<Action> s_Replies = new List<Action>();
        internal static string s_Session;

        public static User localUser { get; internal set; }
        public static bool isInitialized { get; private set; }
        public static CombuPlatform platform { get; } = new CombuPlatform();

        static CombuManager()
        {
            Engine.OnReset(Connect);
            Engine.OnFrameStart(Deliver);
            Connect();
        }

        static void Connect()
        {
            s_Replies.Clear();
            s_Session = null;
            localUser = new CombuDemoUser();
            isInitialized = false;
            Send(() => isInitialized = true);
        }

        internal static void Send(Action arrive) => s_Replies.Add(arrive);

        static void Deliver()
        {
            var arrived = s_Replies.ToArray();
            s_Replies.Clear();
            foreach (var reply in arrived)
            {
                try { reply(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void LoggedIn(string session, User user)
        {
            s_Session = session;
            user.authenticated = true;
            localUser = user;
        }
    }

    public class CombuPlatform
    {
        public void Authenticate(string userName, string password, Action<bool, string> callback)
        {
            CombuManager.Send(() =>
            {
                var error = CombuServer.Login(userName, password, out string session, out User user);
                if (error == null) CombuManager.LoggedIn(session, user);
                callback?.Invoke(error == null, error.Text());
            });
        }

        public void Logout(Action callback = null)
        {
            string session = CombuManager.s_Session;
            CombuManager.s_Session = null;
            CombuManager.localUser = new CombuDemoUser();
            CombuManager.Send(() => { CombuServer.Logout(session); callback?.Invoke(); });
        }

        public void LoadScores(string leaderboardId, int page, int countPerPage, Action<IScore[]> callback) =>
            CombuManager.Send(() => callback?.Invoke(CombuServer.Scores(leaderboardId, page, countPerPage)));

        public void ReportScore(string score, string leaderboardId, string screenName, Action<bool> callback)
        {
            string session = CombuManager.s_Session;
            CombuManager.Send(() => callback?.Invoke(CombuServer.ReportScore(session, leaderboardId, score, screenName) == null));
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            string session = CombuManager.s_Session;
            CombuManager.Send(() =>
            {
                CombuServer.Achievements(session, out var list);
                callback?.Invoke(list ?? new Achievement[0]);
            });
        }

        public void ReportProgress(string id, int progress, Action<bool> callback)
        {
            string session = CombuManager.s_Session;
            CombuManager.Send(() => callback?.Invoke(CombuServer.ReportProgress(session, id, progress) == null));
        }
    }
}
