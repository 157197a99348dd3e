// Stand-in for Combu's account and leaderboard error codes and its extensions (the asset is not available here): the reasons the account server refuses a request.
using System;
using System.Text.RegularExpressions;

namespace Combu.AccountManagement.Enums
{
    internal enum eAccountError { NotLoggedIn, WrongNameOrPassword, UserNotFound, MissingName, MissingPassword, NameInUse, EmailInUse, NoEmailForThisAccount, WrongCode, AlreadyAContact, NotAContact, CannotAddYourself }
}

namespace Combu.LeaderBoards.Enums
{
    internal enum eReportError { NotLoggedIn, NotANumber, UnknownAchievement }
}

namespace Combu.Extensions
{
    internal static class ErrorExtensions
    {
        public static string Text(this Enum error)
        {
            if (error == null) return "";
            string words = Regex.Replace(error.ToString(), "(?<!^)([A-Z])", " $1").ToLowerInvariant();
            return char.ToUpperInvariant(words[0]) + words.Substring(1);
        }
    }
}
