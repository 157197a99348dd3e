// Stand-in for Combu's User (the asset is not available here): an account as the client sees it; its calls go to CombuServer and answer on a later frame.
using System;
using System.Collections;
using Combu.Extensions;

namespace Combu
{
    public enum eContactType { Friend }

    public class User
    {
        internal long m_Id;

        public string userName = "";
        public string password = "";
        public string email = "";
        public Hashtable customData = new Hashtable();
        public User[] friends = new User[0];
        public bool authenticated { get; internal set; }

        public void Update(Action<bool, string> callback)
        {
            long id = m_Id;
            string session = CombuManager.s_Session, name = userName, pass = password, mail = email;
            var data = new Hashtable(customData);
            CombuManager.Send(() =>
            {
                var error = id == 0 ? CombuServer.Create(name, pass, mail, data, out id) : CombuServer.Update(session, id, name, mail, data);
                if (error == null) m_Id = id;
                callback?.Invoke(error == null, error.Text());
            });
        }

        public void ChangePassword(string newPassword, Action<bool, string> callback)
        {
            string session = CombuManager.s_Session;
            CombuManager.Send(() =>
            {
                var error = CombuServer.SetPassword(session, newPassword);
                callback?.Invoke(error == null, error.Text());
            });
        }

        public void LoadFriends(eContactType contactType, Action<bool> callback)
        {
            string session = CombuManager.s_Session;
            CombuManager.Send(() =>
            {
                var error = CombuServer.Contacts(session, contactType, out var users);
                if (error == null) friends = users;
                callback?.Invoke(error == null);
            });
        }

        public void AddContact(string otherUserName, eContactType contactType, Action<bool, string> callback)
        {
            string session = CombuManager.s_Session;
            CombuManager.Send(() =>
            {
                var error = CombuServer.AddContact(session, otherUserName, contactType);
                callback?.Invoke(error == null, error.Text());
            });
        }

        public void RemoveContact(string otherUserName, Action<bool, string> callback)
        {
            string session = CombuManager.s_Session;
            CombuManager.Send(() =>
            {
                var error = CombuServer.RemoveContact(session, otherUserName);
                callback?.Invoke(error == null, error.Text());
            });
        }

        public static void Exists(string userName, string email, Action<bool, string> callback) =>
            CombuManager.Send(() => callback?.Invoke(CombuServer.Exists(userName, email), ""));

        public static void ResetPassword(string userName, Action<bool, string> callback)
        {
            CombuManager.Send(() =>
            {
                var error = CombuServer.SendResetCode(userName);
                callback?.Invoke(error == null, error.Text());
            });
        }

        public static void ChangePassword(int id, string userName, string code, string newPassword, Action<bool, string> callback)
        {
            CombuManager.Send(() =>
            {
                var error = CombuServer.ResetPassword(id, userName, code, newPassword);
                callback?.Invoke(error == null, error.Text());
            });
        }
    }
}
