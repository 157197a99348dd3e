// Stand-in for Combu's Score, Achievement, News and Mail (the asset is not available here): what CombuServer answers with.
using System;
using Combu.Extensions;
using UnityEngine.SocialPlatforms;

namespace Combu
{
    public enum eMailList { Received }

    public class Score : IScore
    {
        public long value { get; internal set; }
        public int rank { get; internal set; }
        public User user { get; internal set; }
    }

    public class Achievement : IAchievement
    {
        public string id { get; internal set; }
        public string title { get; internal set; }
        public double percentCompleted { get; internal set; }
        public int finished { get; internal set; }
        public bool completed => finished > 0;
    }

    public class News
    {
        public string subject { get; internal set; }
        public string message { get; internal set; }
        public DateTime date { get; internal set; }

        public static void Load(int page, int countPerPage, Action<News[], int, int, string> callback) =>
            CombuManager.Send(() =>
            {
                var news = CombuServer.News(page, countPerPage, out int total);
                callback?.Invoke(news, total, CombuServer.Pages(total, countPerPage), "");
            });
    }

    public class Mail
    {
        public long id { get; internal set; }
        public User fromUser { get; internal set; }
        public DateTime sendDate { get; internal set; }
        public string subject { get; internal set; }
        public string message { get; internal set; }

        public static void Load(eMailList list, int page, int countPerPage, Action<Mail[], int, int, string> callback)
        {
            string session = CombuManager.s_Session;
            CombuManager.Send(() =>
            {
                var error = CombuServer.Mails(session, page, countPerPage, out var mails, out int total);
                callback?.Invoke(mails, total, CombuServer.Pages(total, countPerPage), error.Text());
            });
        }

        public static void Send(string[] toUserNames, string subject, string message, bool isGroup, Action<bool, string> callback)
        {
            string session = CombuManager.s_Session;
            CombuManager.Send(() =>
            {
                var error = CombuServer.SendMail(session, toUserNames, subject, message);
                callback?.Invoke(error == null, error.Text());
            });
        }
    }
}
