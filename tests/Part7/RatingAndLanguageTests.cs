using System;
using Combu;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RatingAndLanguageTests : Part7Test
{
    static BranoTia.PlayerInfo Info => LocalGame.playerManager.playerInfo;

    /// <summary>The rate-us prompter as the menu holds it once the player is in, its choices loaded.</summary>
    static UserRatingPrompter Prompter() => UnityEngine.Object.FindObjectOfType<UserRatingPrompter>();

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
        Assert.True(prompter.rateUsStartPanel.activeInHierarchy);
        prompter.rateUsStartPanel.transform.Find(button).GetComponent<Button>().onClick.Invoke();
    }

    static string Today => DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day;

    [Fact]
    public void RateUsPromptShowsFromTheTriggerRound()
    {
        LogIn();
        var slot = Casino(9);
        var prompter = Prompter();
        prompter.CheckForRateUsPrompt();
        Assert.False(prompter.rateUsStartPanel.activeSelf);
        slot.slot.gameInfo.roundsCompleted = 10;
        prompter.CheckForRateUsPrompt();
        Assert.True(prompter.rateUsStartPanel.activeSelf);
    }

    [Fact]
    public void LeavingAReviewOpensTheStoreAndEndsThePrompts()
    {
        LogIn();
        Casino(12);
        var prompter = Prompter();
        prompter.CheckForRateUsPrompt();
        Choose(prompter, "Review");
        Assert.False(prompter.rateUsStartPanel.activeSelf);
        prompter.CheckForRateUsPrompt();
        Assert.False(prompter.rateUsStartPanel.activeSelf);
        Assert.Contains("OpenURL: https://store.example/rate", Engine.log);
        Assert.True(Saved<bool>("hasOptedToReview"));
    }

    [Fact]
    public void LeavingFeedbackOpensTheFormAndKeepsTheDate()
    {
        LogIn();
        Casino(10);
        Prompter().CheckForRateUsPrompt();
        Choose(Prompter(), "Feedback");
        Assert.False(Prompter().rateUsStartPanel.activeSelf);
        Assert.Contains("OpenURL: https://example.com/feedback", Engine.log);
        Assert.Equal(Today, Saved<string>("dateOfLastFeedBackOption"));
    }

    [Fact]
    public void DecliningRestartsTheWaitAndAfterTheWaitThePromptOpensAtTheStartAndOptsOutForGood()
    {
        LogIn();
        Casino(10);
        Prompter().CheckForRateUsPrompt();
        Choose(Prompter(), "NoThanks");
        Assert.False(Info.hasOptedOutOfFeedback);
        Assert.Equal(Today, Info.dateOfLastFeedBackOption);

        var past = DateTime.Now.AddDays(-42);
        Info.dateOfLastFeedBackOption = past.Year + "-" + past.Month + "-" + past.Day;
        Info.UpdatePlayerRatingSettings();
        Wait();
        Restart();
        LogIn();
        Engine.Frame();
        var prompter = Prompter();
        Choose(prompter, "NoThanks");
        Assert.False(prompter.rateUsStartPanel.activeSelf);
        prompter.CheckForRateUsPrompt();
        Assert.False(prompter.rateUsStartPanel.activeSelf);
        Assert.True(Saved<bool>("hasOptedOutOfFeedback"));
    }

    [Fact]
    public void TermsAreLookedUpAndAnUnknownOneIsNull()
    {
        BootToLogin();
        Assert.Equal("Do you want to log out?", LocalizationManager.Instance.GetLocalizedText("msg_logout"));
        Assert.Null(LocalizationManager.Instance.GetLocalizedText("no_such_term"));
        var second = Make<LocalizationManager>();
        Engine.Frame();
        Assert.False(second);
    }

    [Fact]
    public void ChangingTheLanguageRewritesTheHintsAndTheSlotsRound()
    {
        CombuServer.SeedAccount("alice", "pw", "");
        BootToLogin();
        var slot = Casino(3);
        slot.textRound = new GameObject("Round").AddComponent<Text>();
        (Users.LoginUsername.text, Users.LoginPassword.text) = ("alice", "wrong");
        Click("loginPanel/_LoginButton");
        Wait();
        Users.transform.Find("Language").GetComponent<Dropdown>().value = 1;
        Engine.Run(0.1f);
        Assert.Equal("Enter your user name and password to log in.", Users.LoginStatusText.text);
        Assert.Equal("Choose a user name and a password and enter your e-mail address.", Users.RegisterStatusText.text);
        Assert.Equal("Enter a new password twice to change it.", Users.AccountPasswordInfo.text);
        Assert.Equal("3", slot.textRound.text);
    }
}
