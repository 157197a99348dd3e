/*
 * Shop screen where the player spends credits on submarine and torpedo upgrades. Awake loads the
 * saved player data. Start routes each UpgradeButton's click to its handler, subscribes
 * UpdateButtons to data changes and sets the costs once. Each click starts an async handler that
 * checks the level cap and the button's Active flag, then asks ConfirmUpgrade to show a modal and
 * deduct credits, and finally raises the level and saves. Credits leave the shared playerData
 * inside ConfirmUpgrade, but they are only saved by the handler's SavePlayerData call.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using BranoTia.Extensions;
using BranoTia.FreshUI;
using BranoTia.SubmarineSlots.Core;


namespace BranoTia.SubmarineSlots.Components
{

/// <summary>
/// Upgrade levels and the credits that pay for them live in SubSaveDataManager.playerData.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class UpgradeMenu : UIView
{
    /// <summary>
    /// Played on a completed purchase, on a declined confirmation, and when credits run short,
    /// respectively.
    /// </summary>
    [SerializeField] protected AudioSource _upgradeSound;
    [SerializeField] protected AudioSource _cancelSound;
    [SerializeField] protected AudioSource _errorSound;

    /// <summary>
    /// Start routes each button's click to its Upgrade* handler, and UpdateButtons sets each
    /// button's cost from the current player data.
    /// </summary>
    [SerializeField] protected UpgradeButton _subSpeedButton = null;
    [SerializeField] protected UpgradeButton _subStrengthButton = null;
    [SerializeField] protected UpgradeButton _subTargettingButton = null;
    [SerializeField] protected UpgradeButton _torpedoDamageButton = null;
    [SerializeField] protected UpgradeButton _torpedoTrackingButton = null;
    [SerializeField] protected UpgradeButton _torpedoSpeedButton = null;
    [SerializeField] protected UpgradeButton _torpedoCountButton = null;
    [SerializeField] protected UpgradeButton _rechargingHealthButton = null;
    protected override void Awake()
    {
        // Loaded before the base view initializes, so playerData is ready when Start reads it
        // through UpdateButtons.
        SubSaveDataManager.instance.LoadPlayerData();
        base.Awake();
    }

    void Start()
    {
        _subSpeedButton.OnClick += UpgradeSubSpeed;
        _subStrengthButton.OnClick += UpgradeSubStrength;
        _subTargettingButton.OnClick += UpgradeSubTargetting;
        _torpedoDamageButton.OnClick += UpgradeTorpedoDamage;
        _torpedoTrackingButton.OnClick += UpgradeTorpedoTracking;
        _torpedoSpeedButton.OnClick += UpgradeTorpedoSpeed;
        _torpedoCountButton.OnClick += UpgradeTorpedoCount;
        _rechargingHealthButton.OnClick += UpgradeRechargingHealth;
        // Removed again in OnDestroy, so the manager does not call back into a destroyed menu; the
        // direct call below fills in costs before any change event arrives.
        SubSaveDataManager.instance.OnPlayerDataChanged += UpdateButtons;
        UpdateButtons();
    }

    void OnDestroy()
    {
        SubSaveDataManager.instance.OnPlayerDataChanged -= UpdateButtons;
    }

    /// <summary>
    /// Most stats cost as many credits as their current level, so a stat at level 4 costs 4;
    /// torpedo count costs twice its level and recharging health a flat 200.
    /// </summary>
    public void UpdateButtons()
    {
        PlayerSaveData data = SubSaveDataManager.instance.playerData;
        _subSpeedButton.SetCost(data.SubSpeed);
        _subStrengthButton.SetCost(data.SubStrength);
        _subTargettingButton.SetCost(data.SubTargetting);
        _torpedoDamageButton.SetCost(data.TorpedoDamage);
        _torpedoTrackingButton.SetCost(data.TorpedoTracking);
        _torpedoSpeedButton.SetCost(data.TorpedoSpeed);
        _torpedoCountButton.SetCost(data.TorpedoCount * 2);
        _rechargingHealthButton.SetCost(200);
        // Only the torpedo count and recharging health buttons get Active set here, and credits
        // must be strictly above the cost: at TorpedoCount 3 the cost is 6, so the button is
        // inactive at 6 credits and active at 7. It is also inactive from count 10 on.
        _torpedoCountButton.Active = data.TorpedoCount < 10 && _torpedoCountButton.GetCost() < data.Credits;
        _rechargingHealthButton.Active = !data.HasRechargingHealth && _rechargingHealthButton.GetCost() < data.Credits;

    }

    /// <summary>
    /// Leaves credits untouched and returns false when the balance is short; otherwise it deducts
    /// in memory only, and saving is left to the caller.
    /// </summary>
    private bool ChargeCredits(int count)
    {
        if (SubSaveDataManager.instance.playerData.Credits < count) { return false; }
        SubSaveDataManager.instance.playerData.Credits -= count;
        return true;
    }

    public async Task<bool> ConfirmUpgrade(string item, int cost)
    {
        string upgradeText = "Upgrade";
        string cancelText = "Cancel";
        string message = string.Format("Would you like to upgrade {0} for {1} credits?", item, cost);
        PlayerSaveData data = SubSaveDataManager.instance.playerData;

        // Checked before the modal opens, so the player is never asked to confirm a purchase they
        // cannot afford.
        if (data.Credits < cost)
        {
            NotEnoughtCredits();
            return false;
        }
        Modal modal = UIManager.Instance.CreateOKCancelModal("Confirm Purchase", message, upgradeText, cancelText);
        modal.Show().Forget();

        // Waits for the player's choice; the modal is removed whichever button was picked.
        UIObject selected = await modal.AwaitInput();
        modal.HideAndDestroy();

        // The choice counts as a confirmation when its key equals the confirm label, so changing
        // upgradeText changes what is matched.
        if (selected.key == upgradeText)
        {
            // Credits are checked again because the balance can change during the await, for
            // example through another handler started from a second click.
            if (ChargeCredits(cost))
            {
                UIManager.Instance.CreateNotification(string.Format("{0} Upgraded", item), 3f);
                _upgradeSound.Play();
                return true;
            } else
            {
                NotEnoughtCredits();
                return false;
            }
        } else
        {
            _cancelSound.Play();
            return false;

        }


    }

    private void NotEnoughtCredits()
    {
        UIManager.Instance.CreateNotification("Not enough credits for upgrade", 3f);
        _errorSound.Play();
    }

    /// <summary>
    /// Each wrapper fits the button's click handler and starts the async upgrade with Forget
    /// instead of awaiting it.
    /// </summary>
    public void UpgradeSubStrength(UpgradeButton ub)
    {

        UpgradeSubStrengthAsync(ub).Forget();
    }

    public async Task UpgradeSubStrengthAsync(UpgradeButton ub)
    {
        PlayerSaveData data = SubSaveDataManager.instance.playerData;
        // Levels are capped at 10; if the cap or the Active check fails, no modal appears and
        // nothing changes.
        bool canUpgrade = data.SubStrength < 10 && ub.Active;
        if (canUpgrade)
        {
            canUpgrade = await ConfirmUpgrade("Submarine Strength", ub.GetCost());
        }
        if (canUpgrade)
        {
            // The level rises only after ConfirmUpgrade has deducted credits, and SavePlayerData
            // persists both changes together.
            data.SubStrength += 1;
            SubSaveDataManager.instance.SavePlayerData();
        }
    }

    public void UpgradeSubSpeed(UpgradeButton ub)
    {

        UpgradeSubSpeedAsync(ub).Forget();
    }

    public async Task UpgradeSubSpeedAsync(UpgradeButton ub)
    {
        PlayerSaveData data = SubSaveDataManager.instance.playerData;
        // Same flow as the strength upgrade: cap of 10, Active check, confirmation, then increment
        // and save.
        bool canUpgrade = data.SubSpeed < 10 && ub.Active;
       if (canUpgrade)
        {
            canUpgrade = await ConfirmUpgrade("Submarine Speed", ub.GetCost());
        }
        if (canUpgrade)
        {
            data.SubSpeed += 1;
            SubSaveDataManager.instance.SavePlayerData();
        }
    }

    public void UpgradeSubTargetting(UpgradeButton ub)
    {

        UpgradeSubTargettingAsync(ub).Forget();
    }

    public async Task UpgradeSubTargettingAsync(UpgradeButton ub)
    {
        PlayerSaveData data = SubSaveDataManager.instance.playerData;
        // Same cap-confirm-increment-save flow, for targetting.
        bool canUpgrade = data.SubTargetting < 10 && ub.Active;
        if (canUpgrade)
        {
            canUpgrade = await ConfirmUpgrade("Submarine Targetting", ub.GetCost());
        }
        if (canUpgrade)
        {
            data.SubTargetting += 1;
            SubSaveDataManager.instance.SavePlayerData();
        }
    }

    public void UpgradeTorpedoSpeed(UpgradeButton ub)
    {

        UpgradeTorpedoSpeedAsync(ub).Forget();
    }

    public async Task UpgradeTorpedoSpeedAsync(UpgradeButton ub)
    {
        PlayerSaveData data = SubSaveDataManager.instance.playerData;
        // Same flow, for torpedo speed.
        bool canUpgrade = data.TorpedoSpeed < 10 && ub.Active;
        if (canUpgrade)
        {
            canUpgrade = await ConfirmUpgrade("Torpedo Speed", ub.GetCost());
        }
        if (canUpgrade)
        {
            data.TorpedoSpeed += 1;
            SubSaveDataManager.instance.SavePlayerData();
        }
    }
    public void UpgradeTorpedoDamage(UpgradeButton ub)
    {

        UpgradeTorpedoDamageAsync(ub).Forget();
    }

    public async Task UpgradeTorpedoDamageAsync(UpgradeButton ub)
    {
        PlayerSaveData data = SubSaveDataManager.instance.playerData;
        // Same flow, for torpedo damage.
        bool canUpgrade = data.TorpedoDamage < 10 && ub.Active;
        if (canUpgrade)
        {
            canUpgrade = await ConfirmUpgrade("Torpedo Damage", ub.GetCost());
        }
        if (canUpgrade)
        {
            data.TorpedoDamage += 1;
            SubSaveDataManager.instance.SavePlayerData();
        }
    }

    public void UpgradeTorpedoTracking(UpgradeButton ub)
    {

        UpgradeTorpedoTrackingAsync(ub).Forget();
    }

    public async Task UpgradeTorpedoTrackingAsync(UpgradeButton ub)
    {
        PlayerSaveData data = SubSaveDataManager.instance.playerData;
        // Same flow, for torpedo tracking.
        bool canUpgrade = data.TorpedoTracking < 10 && ub.Active;
        if (canUpgrade)
        {
            canUpgrade = await ConfirmUpgrade("Torpedo Tracking", ub.GetCost());
        }
        if (canUpgrade)
        {
            data.TorpedoTracking += 1;
            SubSaveDataManager.instance.SavePlayerData();
        }
    }
    public void UpgradeTorpedoCount(UpgradeButton ub)
    {
        UpgradeTorpedoCountAsync(ub).Forget();
    }

    public async Task UpgradeTorpedoCountAsync(UpgradeButton ub)
    {
        PlayerSaveData data = SubSaveDataManager.instance.playerData;
        // The cap of 10 matches the check in UpdateButtons, which also keeps this button inactive
        // at 10.
        bool canUpgrade = data.TorpedoCount < 10 && ub.Active;
        if (canUpgrade)
        {
            canUpgrade = await ConfirmUpgrade("Torpedo Count", ub.GetCost());
        }

        if (canUpgrade)
        {
            data.TorpedoCount += 1;
            SubSaveDataManager.instance.SavePlayerData();
        }
    }

    public void UpgradeRechargingHealth(UpgradeButton ub)
    {
        UpgradeRechargingHealthAsync(ub).Forget();
    }

    public async Task UpgradeRechargingHealthAsync(UpgradeButton ub)
    {
        PlayerSaveData data = SubSaveDataManager.instance.playerData;
        // A one-time purchase: blocked once HasRechargingHealth is true, after which it is set and
        // saved.
        bool canUpgrade = !data.HasRechargingHealth && ub.Active;
        if (canUpgrade)
        {
            canUpgrade = await ConfirmUpgrade("Recharging Health", ub.GetCost());
        }

        if (canUpgrade)
        {
            data.HasRechargingHealth = true;
            SubSaveDataManager.instance.SavePlayerData();
        }
    }

}

}
