/*
 * Drives the level-select scene of the submarine game. ToLevelSelect seeds save data through a
 * callback and opens the scene. Tests then read LevelButton state, click debug and upgrade
 * buttons, and check both the in-memory Save and the saved JSON text.
 */
using System.Linq;
using BranoTia.FreshUI;
using BranoTia.SubmarineSlots.Components;
using TMPro;
using UnityEngine;
using Xunit;

public class LevelSelectTests : SubmarineTestBase
{
    /// <summary>
    /// A property rather than a field, so each access searches the scene again and sees buttons
    /// rebuilt after a reset.
    /// </summary>
    static LevelButton[] Buttons => Object.FindObjectsOfType<LevelButton>();

    [Fact]
    public void EachLevelHasAButtonLockedByLifetimeCreditsWithItsBestScore()
    {
        // With 100 lifetime credits, the third level needs 500 and stays locked: its label shows
        // 100 / 500 and its unlock meter shows 100/500 = 0.2. A best score of 1500 is shown as
        // 1.5K and an unplayed level as 0m.
        ToLevelSelect(s => { s.LifetimeCredits = 100; s.LastLevelSelected = 1; s.LevelScore[1] = 1500; });
        var b = Buttons;
        Assert.Equal(new[] { "Shallows", "Reef", "Trench" }, b.Select(x => Text(x, "_title")));
        Assert.True(b[1].Unlocked && b[1].Selected && !b[0].Selected);
        Assert.Equal("1.5K", b[1].Score);
        Assert.Equal("0m", b[0].Score);
        Assert.False(b[2].Unlocked);
        Assert.Equal("100 / 500", Text(b[2], "_loadingLabel"));
        Assert.Equal(0.2f, b[2].transform.Find("_unlockMeter").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
    }

    [Fact]
    public void ClickingAnUnlockedLevelSelectsItAndSavesTheChoice()
    {
        ToLevelSelect(s => s.LifetimeCredits = 100);
        // Clicking the locked third level leaves the first selected; clicking the unlocked second
        // level selects it and saves LastLevelSelected 1.
        Buttons[2].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.True(Buttons[0].Selected);
        Buttons[1].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Engine.Frame();
        Assert.True(Buttons[1].Selected && !Buttons[0].Selected);
        Assert.Contains("\"LastLevelSelected\": 1", Saved);
    }

    [Fact]
    public void DebugButtonsGiveCreditsUnlockAndResetTheSave()
    {
        ToLevelSelect();
        Click("FreeCredits");
        // Free credits add 10 to both balances. Unlocking levels saves LifetimeCredits 510, which
        // is 500 above the 10 just granted. ResetSave returns lifetime credits to 0 and torpedoes
        // to 1 and locks the third level again.
        Assert.Equal((10, 10), (Save.Credits, Save.LifetimeCredits));
        Click("UnlockLevels");
        Assert.True(Buttons[2].Unlocked);
        Assert.True(Save.LevelUnlocked[2]);
        Assert.Contains("\"LifetimeCredits\": 510", Saved);
        Click("UnlockEverything");
        Assert.Equal(10, Save.TorpedoCount);
        Click("ResetSave");
        Assert.Equal((0, 1), (Save.LifetimeCredits, Save.TorpedoCount));
        Assert.False(Buttons[2].Unlocked);
    }

    [Fact]
    public void TheStatPanelShowsCreditsAndUpgradeLevels()
    {
        ToLevelSelect(s => { s.Credits = 7; s.TorpedoDamage = 3; });
        Click("_upgradeButton");
        Engine.Run(0.5f);
        // After 0.5 s the upgrade menu is fully shown. Torpedo damage 3 fills its meter to 0.3,
        // which is 3 out of 10.
        Assert.Equal(1f, Find<UpgradeMenu>().GetComponent<CanvasGroup>().alpha);
        var stats = Find<PlayerStatGroup>();
        Assert.Equal("7", Text(stats, "_creditsMeter/_countLabel"));
        Assert.Equal("3", Text(stats, "_toprpedoDamageMeter/_countLabel"));
        Assert.Equal(0.3f, stats.transform.Find("_toprpedoDamageMeter/_valueMask").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
    }

    [Fact]
    public void AConfirmedUpgradeIsChargedRaisedAndSaved()
    {
        ToLevelSelect(s => s.Credits = 5);
        Click("_upgradeButton");
        Click("_subSpeedButton");
        Engine.Frame();
        // With 5 credits, the sub-speed upgrade at level 1 costs 1 credit. Confirming leaves 4
        // credits and speed 2, the next cost reads 2 Credits, and both the modal and the
        // notification are gone after 4 s.
        var modal = Find<Modal>();
        Assert.Equal("Confirm Purchase", modal.Title);
        Assert.Contains("Would you like to upgrade Submarine Speed for 1 credits?", modal.GetComponentsInChildren<TMP_Text>().Select(t => t.text));
        modal.GetObject("Upgrade").button.onClick.Invoke();
        Assert.True(Until(() => Save.SubSpeed == 2, 2f));
        Assert.Equal(4, Save.Credits);
        Assert.Contains("\"SubSpeed\": 2", Saved);
        Assert.Equal("Submarine Speed Upgraded", Find<Notification>().Message);
        Assert.Equal("2 Credits", Text(Find<UpgradeMenu>(), "_subSpeedButton/creditsLabel"));
        Assert.Equal("4", Text(Find<PlayerStatGroup>(), "_creditsMeter/_countLabel"));
        Engine.Run(4f);
        Assert.False(Find<Modal>() || Find<Notification>());
    }

    [Fact]
    public void AnUpgradeIsRefusedWithoutCreditsAndDroppedOnCancel()
    {
        ToLevelSelect();
        Click("_upgradeButton");
        Click("_torpedoSpeedButton");
        Engine.Frame();
        // With no credits no modal opens; a notification and the error sound appear instead. After
        // 5 credits are given, Cancel plays the cancel sound and leaves credits and torpedo speed
        // unchanged.
        Assert.Null(Find<Modal>());
        Assert.Equal("Not enough credits for upgrade", Find<Notification>().Message);
        Assert.True(GameObject.Find("_errorSound").GetComponent<AudioSource>().isPlaying);

        Save.Credits = 5;
        Click("_torpedoSpeedButton");
        Engine.Frame();
        Find<Modal>().GetObject("Cancel").button.onClick.Invoke();
        Assert.True(Until(() => GameObject.Find("_cancelSound").GetComponent<AudioSource>().isPlaying, 2f));
        Assert.Equal((5, 1), (Save.Credits, Save.TorpedoSpeed));
    }
}
