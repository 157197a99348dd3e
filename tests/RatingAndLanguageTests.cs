/*
 * Checks the rate-us prompt and the localization lookups. Each prompt test seeds alice's stored
 * choices through PromptedAfterTheWait and logs in so the menu opens the prompt. It then presses a
 * panel button through Choose and reads back what the server stored through Saved, which signs in
 * again to fetch fresh custom data. The language tests boot to the login screen and compare the
 * texts directly.
 */
using System;
using System.Collections.Generic;
using Combu;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RatingAndLanguageTests : LoginSceneTest
{
    /// <summary>The rate-us prompter as the menu holds it once the player is in, its choices loaded.</summary>
    static UserRatingPrompter Prompter() => UnityEngine.Object.FindObjectOfType<UserRatingPrompter>();

    /// <summary>
    /// Authenticating alice again replaces localUser.customData with what the server now holds, so
    /// the test reads the stored result of the button press rather than a local copy. The first
    /// Wait gives that save time to reach the server. Convert.ChangeType turns the stored value
    /// into T, so a stored flag is compared as a bool and a date as a string.
    /// </summary>
    static T Saved<T>(string key)
    {
        Wait();
        CombuManager.platform.Authenticate("alice", "pw", null);
        Wait();
        return (T)Convert.ChangeType(CombuManager.localUser.customData[key], typeof(T));
    }

    /// <summary>Presses one of the open rate-us panel's buttons.</summary>
    static void Choose(UserRatingPrompter prompter, string button)
    {
        // A closed panel fails here, so no test presses a button the player could not see.
        Assert.True(prompter.rateUsStartPanel.activeInHierarchy);
        prompter.rateUsStartPanel.transform.Find(button).GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    /// Unpadded year-month-day, built the same way as the seeded date in PromptedAfterTheWait, so
    /// the two can be compared as plain strings.
    /// </summary>
    static string Today => DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day;

    /// <summary>
    /// Signs alice in, her account's last rate-us choice made six weeks ago, so the prompt opens as
    /// the menu starts.
    /// </summary>
    static UserRatingPrompter PromptedAfterTheWait(bool optedOut = false)
    {
        // Forty-two days back. The tests rely on that being past the prompter's wait, so the panel
        // opens as the menu starts.
        var past = DateTime.Now.AddDays(-42);
        CombuServer.SeedAccount("alice", "pw", "", new Dictionary<string, object> { ["dateOfLastFeedBackOption"] = past.Year + "-" + past.Month + "-" + past.Day, ["hasOptedOutOfFeedback"] = optedOut });
        LogIn();
        return Prompter();
    }

    [Fact]
    public void LeavingAReviewOpensTheStoreAndEndsThePrompts()
    {
        var prompter = PromptedAfterTheWait();
        Choose(prompter, "Review");
        Assert.False(prompter.rateUsStartPanel.activeSelf);
        // Asking for the prompt directly after a review must still leave the panel closed.
        prompter.CheckForRateUsPrompt();
        Assert.False(prompter.rateUsStartPanel.activeSelf);
        Assert.Contains("OpenURL: https://store.example/rate", Engine.log);
        Assert.True(Saved<bool>("hasOptedToReview"));
    }

    [Fact]
    public void LeavingFeedbackOpensTheFormAndKeepsTheDate()
    {
        Choose(PromptedAfterTheWait(), "Feedback");
        Assert.False(Prompter().rateUsStartPanel.activeSelf);
        Assert.Contains("OpenURL: https://example.com/feedback", Engine.log);
        // Feedback replaces the seeded six-week-old date with today's rather than opting the
        // account out.
        Assert.Equal(Today, Saved<string>("dateOfLastFeedBackOption"));
    }

    [Fact]
    public void DecliningAfterTheWaitOptsOutForGood()
    {
        var prompter = PromptedAfterTheWait();
        Choose(prompter, "NoThanks");
        Assert.False(prompter.rateUsStartPanel.activeSelf);
        // As with a review, a direct check after declining must not reopen the panel.
        prompter.CheckForRateUsPrompt();
        Assert.False(prompter.rateUsStartPanel.activeSelf);
        Assert.True(Saved<bool>("hasOptedOutOfFeedback"));
    }

    [Fact]
    public void AnAccountThatOptedOutIsNotPromptedWhenTheWaitIsOver()
    {
        // The seeded opt-out flag keeps the panel closed even though the wait is over.
        Assert.False(PromptedAfterTheWait(optedOut: true).rateUsStartPanel.activeSelf);
    }

    [Fact]
    public void TermsAreLookedUpTitleCasedOnRequestAndAnUnknownOneIsNull()
    {
        BootToLogin();
        Assert.Equal("Do you want to log out?", LocalizationManager.Instance.GetLocalizedText("msg_logout"));
        // The two extra flags switch on title-casing. The expected string pins down exactly which
        // words get capitalised.
        Assert.Equal("Do you Want to log Out?", LocalizationManager.Instance.GetLocalizedText("msg_logout", true, true, false));
        Assert.Null(LocalizationManager.Instance.GetLocalizedText("no_such_term"));
        // A second LocalizationManager made after boot is expected to be gone after one frame.
        // Unity's bool conversion reports a destroyed object as false.
        var second = Make<LocalizationManager>();
        Engine.Frame();
        Assert.False(second);
    }

    [Fact]
    public void ChangingTheLanguageRewritesTheHints()
    {
        CombuServer.SeedAccount("alice", "pw", "");
        BootToLogin();
        (Users.LoginUsername.text, Users.LoginPassword.text) = ("alice", "wrong");
        Click("loginPanel/_LoginButton");
        Wait();
        // Setting Dropdown.value fires onValueChanged. After 0.1 s every hint is expected in the
        // language of option 1, replacing the message the failed login left.
        Users.transform.Find("Language").GetComponent<Dropdown>().value = 1;
        Engine.Run(0.1f);
        Assert.Equal("Enter your user name and password to log in.", Users.LoginStatusText.text);
        Assert.Equal("Choose a user name and a password and enter your e-mail address.", Users.RegisterStatusText.text);
        Assert.Equal("Enter a new password twice to change it.", Users.AccountPasswordInfo.text);
    }
}
