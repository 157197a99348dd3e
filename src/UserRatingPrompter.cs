using UnityEngine;

/// <summary>
/// Decides when to show the rate-us prompt and records the player's choice to review, give feedback
/// or decline on the player info.
/// </summary>
public class UserRatingPrompter : MonoBehaviour
{
    public string FeedBackURL;
    [Space(5)]
    [Header("Base Settings")]
    public string ratingURL;
    public GameObject rateUsStartPanel;
    public GameObject askForRatingPanel;
    public GameObject askForFeedbackPanel;

    [Space(5)]
    [Header("Trigger Settings")]
    public int roundCountTrigger = 10;
    public int feedbackThresholdDays = 14;

    [Space(5)]
    [Header("Runtime States")]
    public bool hasOptedToReview;
    public bool hasOptedOutOfFeedback;
    public string dateOfLastFeedBackOption;
    public bool promptThisRound;

    /// <summary>
    /// Whole days since the last feedback choice, or -1 when none is stored, so a player who never
    /// chose never passes the day threshold.
    /// </summary>
    public int daysSinceLastFeedBackOption
    {
        get
        {
            if (string.IsNullOrEmpty(dateOfLastFeedBackOption))
            {
                return -1;
            }

            // Parsing uses the current culture; the stored form is built by ConstructDateString
            // below.
            return (int)(System.DateTime.Now - System.DateTime.Parse(dateOfLastFeedBackOption)).TotalDays;
        }
    }

    private void Awake()
    {
        LocalGame.feedbackManager = this;
        // Copies the saved choices from the player info, so the player manager must exist before
        // Awake runs.
        hasOptedToReview = LocalGame.playerManager.playerInfo.hasOptedToReview;
        hasOptedOutOfFeedback = LocalGame.playerManager.playerInfo.hasOptedOutOfFeedback;
        dateOfLastFeedBackOption = LocalGame.playerManager.playerInfo.dateOfLastFeedBackOption;
    }

    public void CheckForRateUsPrompt()
    {
        if(ShouldDisplayRateUsPrompt())
        {
            PromptUser();
        }
    }

    /// <summary>
    /// Checks run in order: reviewing or opting out always suppresses the prompt, then the round
    /// trigger before any choice, then the feedback wait, then every multiple of the trigger round.
    /// </summary>
    bool ShouldDisplayRateUsPrompt()
    {
        //has opted to review, or out of feedback
        if(hasOptedToReview || hasOptedOutOfFeedback)
        {
            return false;
        }

        //if we have not opted out or chosen yet, display the prompt after the trigger round count is reached (10 for example)
        if(!hasOptedOutOfFeedback && string.IsNullOrEmpty(dateOfLastFeedBackOption) && LocalGame.playerManager.playerInfo.currentRound >= roundCountTrigger)
        {
            return true;
        }

        //if we have opted to give feedback, display the prompt 2 (or any numebr) weeks later
        if(daysSinceLastFeedBackOption >= feedbackThresholdDays)
        {
            return true;
        }

        //if  the roundCount is divisible by our trigger, it is time to show the promt (every 10th round for example, 20th or 30th)
        if(LocalGame.playerManager.playerInfo.currentRound > 0 && LocalGame.playerManager.playerInfo.currentRound % roundCountTrigger == 0)
        {
            return true;
        }

        return false;
    }

    public void PromptUser()
    {
        rateUsStartPanel.SetActive(true);
    }

    /// <summary>
    /// Saves the opt-in before opening the store page, because the app may lose focus once the URL
    /// opens.
    /// </summary>
    public void LeaveReview()
    {
        hasOptedToReview = true;
        LocalGame.playerManager.playerInfo.hasOptedToReview = hasOptedToReview;
        LocalGame.playerManager.playerInfo.UpdatePlayerRatingSettings();
        Application.OpenURL(ratingURL);
    }

    public void LeaveFeedBack()
    {
        dateOfLastFeedBackOption = ConstructDateString(System.DateTime.Now);
        LocalGame.playerManager.playerInfo.dateOfLastFeedBackOption = dateOfLastFeedBackOption;
        LocalGame.playerManager.playerInfo.UpdatePlayerRatingSettings();
        Application.OpenURL(FeedBackURL);
    }

    /// <summary>
    /// A first decline only restarts the wait; declining again after the threshold days opts the
    /// player out for good.
    /// </summary>
    public void DeclineFeedback()
    {
        if (hasOptedOutOfFeedback) { return; }

        if (daysSinceLastFeedBackOption >= feedbackThresholdDays)
        {
            LocalGame.playerManager.playerInfo.hasOptedOutOfFeedback = hasOptedOutOfFeedback = true;
        }

        LocalGame.playerManager.playerInfo.dateOfLastFeedBackOption = dateOfLastFeedBackOption = ConstructDateString(System.DateTime.Now);
        LocalGame.playerManager.playerInfo.UpdatePlayerRatingSettings();
    }

    string ConstructDateString(System.DateTime d)
    {
        // Builds an unpadded year-month-day string, for example 2024-3-7.
        return d.Year + "-" + d.Month + "-" + d.Day;
    }
}
