/*
 * Drives the login scene end to end against a seeded CombuServer. Each test seeds server data
 * where it needs it, logs in, clicks a named button and calls Wait for the reply. It then checks
 * the text on the Users screen for news, custom data, friends, achievements, mail and the
 * leaderboard.
 */
using System;
using Combu;
using UnityEngine;
using Xunit;

public class CommunityTests : LoginSceneTest
{
    [Fact]
    public void NewsListsTheServersNewsWithTheirDates()
    {
        CombuServer.SeedNews("Reef open", "The reef level is here.", new DateTime(2024, 3, 7));
        LogIn();
        Click("News");
        Wait();
        // The news line joins the title and the date with a dash and spells the month in full. The
        // body follows on the next line.
        Assert.Equal("Reef open - 7 March 2024\nThe reef level is here.", Users.textNews.text);
    }

    [Fact]
    public void CustomDataIsPostedAndListed()
    {
        LogIn();
        Click("CustomPost");
        // The first click has no key set, and this refusal is checked without a Wait, so it must
        // be shown at once.
        Assert.Equal("Enter the data key", Users.customError.text);
        (Users.customKey.text, Users.customValue.text) = ("colour", "red");
        Click("CustomPost");
        Wait();
        Assert.Equal("Data was registered", Users.customError.text);
        Assert.Contains("colour: red", Users.textCustom.text);
    }

    [Fact]
    public void FriendsAreAddedListedAndRemoved()
    {
        CombuServer.SeedAccount("bob", "pw", "");
        LogIn();
        Users.contactUsername.text = "bob";
        Click("AddFriend");
        Wait();
        Assert.Equal("bob", Users.textContacts.text);
        Click("RemoveFriend");
        Wait();
        Assert.Equal("List is empty", Users.textContacts.text);
    }

    [Fact]
    public void AchievementProgressIsReportedAndListed()
    {
        CombuServer.SeedAchievement("reef", "Reef explorer", 4);
        LogIn();
        (Users.achievementId.text, Users.achievementProgress.text) = ("reef", "2");
        Click("PostProgress");
        Wait();
        Assert.Equal("Progress registered", Users.achievementError.text);
        // Progress 2 out of the seeded total of 4 is shown as 50%.
        Assert.Equal("[reef] Reef explorer: 50% (completed 0 times)", Users.textAchievements.text);
    }

    [Fact]
    public void MailIsSentAndReadWithItsDate()
    {
        LogIn();
        (Users.mailRecipient.text, Users.mailSubject.text, Users.mailMessage.text) = ("alice", "Hi", "See you at the reef");
        Click("SendMail");
        Wait();
        Assert.Equal("Message has been sent", Users.mailError.text);
        Click("Mail");
        Wait();
        // Mail dates use the short month form, unlike the full month in news dates.
        Assert.Contains("[" + DateTime.Now.ToString("d MMM yyyy") + "]", Users.textMail.text);
        Assert.EndsWith("Hi</color> See you at the reef", Users.textMail.text);
    }

    [Fact]
    public void AnEmptyLeaderboardSaysItHasLoaded()
    {
        LogIn();
        Click("ShowLeaderboard");
        Engine.Run(1.5f);
        Assert.False(Users.loadingText.activeSelf);
    }
}
