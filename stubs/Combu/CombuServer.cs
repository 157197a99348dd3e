// Stand-in for the Combu account server (the asset and its web server are not available here): a plain in-process server kept as JSON in persistentDataPath; the host seeds it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Combu.AccountManagement.Enums;
using Combu.LeaderBoards;
using Combu.LeaderBoards.Enums;
using Newtonsoft.Json;
using UnityEngine;

namespace Combu
{
    public static class CombuServer
    {
        sealed class Account
        {
            public long id;
            public string userName, passwordHash, email = "", resetCode;
            public Dictionary<string, object> customData = new Dictionary<string, object>();
            public Dictionary<long, eContactType> contacts = new Dictionary<long, eContactType>();
            public Dictionary<string, int[]> progress = new Dictionary<string, int[]>();
        }

        sealed class AchievementDef { public string id, title; public int goal; }
        sealed class NewsItem { public string subject, message; public DateTime date; }
        sealed class MailItem { public long id, from, to; public DateTime date; public string subject, message; }

        sealed class Data
        {
            public long nextId = 1;
            public List<Account> accounts = new List<Account>();
            public Dictionary<string, LeaderBoard> boards = new Dictionary<string, LeaderBoard>();
            public List<AchievementDef> achievements = new List<AchievementDef>();
            public List<NewsItem> news = new List<NewsItem>();
            public List<MailItem> mails = new List<MailItem>();
        }

        static Data s_Data;
        static string s_Path;
        static readonly Dictionary<string, long> s_Sessions = new Dictionary<string, long>();
        static readonly System.Random s_Random = new System.Random();

        public static readonly List<(string to, string subject, string body)> outbox = new List<(string, string, string)>();

        static CombuServer() => Engine.OnReset(() => { s_Data = null; s_Sessions.Clear(); outbox.Clear(); });

        static Data D
        {
            get
            {
                if (s_Data != null) return s_Data;
                s_Path = Path.Combine(Application.persistentDataPath, "combu.json");
                s_Data = File.Exists(s_Path) ? JsonConvert.DeserializeObject<Data>(File.ReadAllText(s_Path)) : new Data();
                return s_Data;
            }
        }

        static void Save() => File.WriteAllText(s_Path, JsonConvert.SerializeObject(s_Data, Formatting.Indented));

        // ---- the host's part ----

        public static void SeedAccount(string userName, string password, string email, Dictionary<string, object> customData = null)
        {
            if (Find(userName) != null) return;
            D.accounts.Add(new Account { id = D.nextId++, userName = userName, passwordHash = Hash(password), email = email ?? "", customData = customData ?? new Dictionary<string, object>() });
            Save();
        }

        public static void SeedNews(string subject, string message, DateTime date)
        {
            D.news.RemoveAll(n => n.subject == subject);
            D.news.Add(new NewsItem { subject = subject, message = message, date = date });
            Save();
        }

        public static void SeedAchievement(string id, string title, int goal)
        {
            D.achievements.RemoveAll(a => a.id == id);
            D.achievements.Add(new AchievementDef { id = id, title = title, goal = goal });
            Save();
        }

        // ---- requests, served when they arrive ----

        static string Hash(string password) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password ?? "")));
        static Account Find(string userName) => D.accounts.FirstOrDefault(a => string.Equals(a.userName, userName?.Trim(), StringComparison.OrdinalIgnoreCase));
        static Account Find(long id) => D.accounts.FirstOrDefault(a => a.id == id);
        static Account Session(string session) => session != null && s_Sessions.TryGetValue(session, out long id) ? Find(id) : null;
        static T[] Page<T>(IEnumerable<T> items, int page, int count) => items.Skip((Math.Max(page, 1) - 1) * count).Take(count).ToArray();
        internal static int Pages(int total, int count) => count <= 0 ? 0 : (total + count - 1) / count;

        internal static Enum Login(string userName, string password, out string session, out User user)
        {
            session = null; user = null;
            var a = Find(userName);
            if (a == null || a.passwordHash != Hash(password)) return eAccountError.WrongNameOrPassword;
            session = Guid.NewGuid().ToString("N");
            s_Sessions[session] = a.id;
            user = new CombuDemoUser { m_Id = a.id, userName = a.userName, email = a.email, customData = new Hashtable(a.customData) };
            return null;
        }

        internal static void Logout(string session) { if (session != null) s_Sessions.Remove(session); }

        static Enum CheckNames(Account self, string userName, string email)
        {
            if (string.IsNullOrWhiteSpace(userName)) return eAccountError.MissingName;
            var other = Find(userName);
            if (other != null && other != self) return eAccountError.NameInUse;
            if (!string.IsNullOrEmpty(email) && D.accounts.Any(a => a != self && string.Equals(a.email, email, StringComparison.OrdinalIgnoreCase))) return eAccountError.EmailInUse;
            return null;
        }

        internal static Enum Create(string userName, string password, string email, Hashtable customData, out long id)
        {
            id = 0;
            var error = CheckNames(null, userName, email) ?? (string.IsNullOrEmpty(password) ? eAccountError.MissingPassword : null);
            if (error != null) return error;
            var a = new Account { id = D.nextId++, userName = userName.Trim(), passwordHash = Hash(password), email = email ?? "" };
            foreach (DictionaryEntry e in customData) a.customData[(string)e.Key] = e.Value;
            D.accounts.Add(a);
            Save();
            id = a.id;
            return null;
        }

        internal static Enum Update(string session, long id, string userName, string email, Hashtable customData)
        {
            var a = Session(session);
            if (a == null || a.id != id) return eAccountError.NotLoggedIn;
            var error = CheckNames(a, userName, email);
            if (error != null) return error;
            a.userName = userName.Trim();
            a.email = email ?? "";
            a.customData = customData.Cast<DictionaryEntry>().ToDictionary(e => (string)e.Key, e => e.Value);
            Save();
            return null;
        }

        internal static Enum SetPassword(string session, string password)
        {
            var a = Session(session);
            if (a == null) return eAccountError.NotLoggedIn;
            if (string.IsNullOrEmpty(password)) return eAccountError.MissingPassword;
            a.passwordHash = Hash(password);
            Save();
            return null;
        }

        internal static bool Exists(string userName, string email) =>
            Find(userName) != null || !string.IsNullOrEmpty(email) && D.accounts.Any(a => string.Equals(a.email, email, StringComparison.OrdinalIgnoreCase));

        internal static Enum SendResetCode(string userName)
        {
            var a = Find(userName);
            if (a == null) return eAccountError.UserNotFound;
            if (string.IsNullOrEmpty(a.email)) return eAccountError.NoEmailForThisAccount;
            a.resetCode = s_Random.Next(100000, 1000000).ToString();
            Save();
            outbox.Add((a.email, "Password reset", "Your code to change the password of " + a.userName + ": " + a.resetCode));
            Debug.Log("Combu server: sent a password reset code to " + a.email);
            return null;
        }

        internal static Enum ResetPassword(long id, string userName, string code, string password)
        {
            var a = id > 0 ? Find(id) : Find(userName);
            if (a == null) return eAccountError.UserNotFound;
            if (string.IsNullOrEmpty(a.resetCode) || a.resetCode != code?.Trim()) return eAccountError.WrongCode;
            if (string.IsNullOrEmpty(password)) return eAccountError.MissingPassword;
            a.passwordHash = Hash(password);
            a.resetCode = null;
            Save();
            return null;
        }

        internal static Enum Contacts(string session, eContactType type, out User[] users)
        {
            users = null;
            var a = Session(session);
            if (a == null) return eAccountError.NotLoggedIn;
            users = a.contacts.Where(c => c.Value == type).Select(c => Find(c.Key)).Where(c => c != null)
                .Select(c => new User { m_Id = c.id, userName = c.userName }).ToArray();
            return null;
        }

        internal static Enum AddContact(string session, string userName, eContactType type)
        {
            var a = Session(session);
            if (a == null) return eAccountError.NotLoggedIn;
            var other = Find(userName);
            if (other == null) return eAccountError.UserNotFound;
            if (other == a) return eAccountError.CannotAddYourself;
            if (a.contacts.ContainsKey(other.id)) return eAccountError.AlreadyAContact;
            a.contacts[other.id] = type;
            Save();
            return null;
        }

        internal static Enum RemoveContact(string session, string userName)
        {
            var a = Session(session);
            if (a == null) return eAccountError.NotLoggedIn;
            var other = Find(userName);
            if (other == null || !a.contacts.Remove(other.id)) return eAccountError.NotAContact;
            Save();
            return null;
        }

        internal static Enum ReportScore(string session, string boardId, string score, string name)
        {
            var a = Session(session);
            if (a == null) return eReportError.NotLoggedIn;
            if (!long.TryParse(score, out long value)) return eReportError.NotANumber;
            if (!D.boards.TryGetValue(boardId ?? "", out var board)) D.boards[boardId ?? ""] = board = new LeaderBoard();
            board.Report(a.id, string.IsNullOrEmpty(name) ? a.userName : name, value);
            Save();
            return null;
        }

        internal static Score[] Scores(string boardId, int page, int count) =>
            !D.boards.TryGetValue(boardId ?? "", out var board) ? new Score[0] :
            Page(board.Ranked(), page, count).Select(r => new Score { value = r.entry.value, rank = r.rank, user = new User { m_Id = r.entry.account, userName = r.entry.name } }).ToArray();

        internal static Enum Achievements(string session, out Achievement[] list)
        {
            list = null;
            var a = Session(session);
            if (a == null) return eReportError.NotLoggedIn;
            list = D.achievements.Select(d =>
            {
                int[] p = a.progress.TryGetValue(d.id, out var v) ? v : new int[2];
                return new Achievement { id = d.id, title = d.title, finished = p[1], percentCompleted = Math.Min(1.0, (double)p[0] / Math.Max(1, d.goal)) };
            }).ToArray();
            return null;
        }

        internal static Enum ReportProgress(string session, string id, int progress)
        {
            var a = Session(session);
            if (a == null) return eReportError.NotLoggedIn;
            var def = D.achievements.FirstOrDefault(d => d.id == id);
            if (def == null) return eReportError.UnknownAchievement;
            if (!a.progress.TryGetValue(id, out var p)) a.progress[id] = p = new int[2];
            for (p[0] += progress; p[0] >= Math.Max(1, def.goal); p[0] -= Math.Max(1, def.goal)) p[1]++;
            Save();
            return null;
        }

        internal static News[] News(int page, int count, out int total)
        {
            total = D.news.Count;
            return Page(D.news.OrderByDescending(n => n.date), page, count).Select(n => new News { subject = n.subject, message = n.message, date = n.date }).ToArray();
        }

        internal static Enum Mails(string session, int page, int count, out Mail[] mails, out int total)
        {
            mails = new Mail[0]; total = 0;
            var a = Session(session);
            if (a == null) return eAccountError.NotLoggedIn;
            var received = D.mails.Where(m => m.to == a.id).OrderByDescending(m => m.date).ThenByDescending(m => m.id).ToArray();
            total = received.Length;
            mails = Page(received, page, count).Select(m => new Mail
            {
                id = m.id, subject = m.subject, message = m.message, sendDate = m.date,
                fromUser = new User { m_Id = m.from, userName = Find(m.from)?.userName ?? "" }
            }).ToArray();
            return null;
        }

        internal static Enum SendMail(string session, string[] to, string subject, string message)
        {
            var a = Session(session);
            if (a == null) return eAccountError.NotLoggedIn;
            var recipients = to.Select(Find).ToArray();
            if (recipients.Length == 0 || recipients.Contains(null)) return eAccountError.UserNotFound;
            foreach (var r in recipients)
                D.mails.Add(new MailItem { id = D.mails.Count + 1, from = a.id, to = r.id, date = DateTime.Now, subject = subject, message = message });
            Save();
            return null;
        }
    }
}
