/*
 * Single persistent holder of the player's session state. The first instance registers itself in
 * LocalGame and survives scene loads, while duplicates destroy themselves. It keeps the player's
 * actor, controller and PlayerInfo, reads credits from PlayerInfo and copies them into the
 * character's premiumCurrency each frame. Bets picked in UI toggle groups are cached by CacheBet
 * and later applied to a slot machine by ApplySlotsBet.
 */
using SolvoNix;
using SolvoNix.Actors;
using UnityEngine;
using BranoTia;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using UnityEngine.Events;
using CSFramework;

public class PlayerManager : MonoBehaviour
{
    [Header("Casino Settings")]
    public GameCurrency currencyDenomination = GameCurrency.Credit;
    public int startingMoney = 10000;
    [Tooltip("Trigger Casino Game On Weapon Fire")]
    public bool triggerCasinoGameOnWeaponFire = false;

    [Header("Slots Settings")]
    [Range(0, 100)]
    public int slotPointsPerSecond = 50;
    [Range(0, 1f)]
    public float slotReelQueueTick = 0.5f;

    [Header("Poker Settings")]
    [Range(0, 1f)]
    public float pokerPointsPerSecond = 0.5f;

    [HideInInspector]
    public bool vgrewardsOptIn = false;

    [System.Serializable]
    public enum GameCurrency
    {
        Credit = 1000,
        Penny = 100,
        Nickle = 20,
        Dime = 10,
        Quarter = 4,
        Dollar = 1
    }

    [System.Serializable]
    public enum CurrencyDenomination
    {
        One = 1,
        Five = 5,
        Ten = 10,
        Twenty = 20,
        Fifty = 50,
        OneHundred = 100
    }

    [HideInInspector]
    public PlayerInventory inventory;

    [HideInInspector]
    public UnityEvent eventApplyBuffEffect = new UnityEvent();
    [HideInInspector]
    public UnityEvent eventRemoveBuff = new UnityEvent();



    public bool isNewGame { get; protected set; }

    public PlayerController playerController { get; protected set; }
    public LucidActor actor { get; protected set; }
    public PlayerInfo playerInfo { get; protected set; }

    /// <summary>
    /// Reads through playerInfo, so SetPlayerInfo must have been called first.
    /// </summary>
    public int currentCredits => playerInfo.credits;

    public int currentVellanex { get; protected set; }
    public int slotBetIndex { get; protected set; }
    public int paylinesIndex { get; protected set; }

    public int pokerBet { get; protected set; }

    void Awake()
    {
        if (!LocalGame.playerManager)
        {
            LocalGame.playerManager = this;
            DontDestroyOnLoad(gameObject);

            // -1 marks a value not chosen yet. ApplySlotsBet treats a negative bet or payline index as 0.
            currentVellanex = -1;
            slotBetIndex = -1;
            paylinesIndex = -1;
            pokerBet = -1;
        }
        else
        {
            Destroy(gameObject);
        }

        ActorEvents.eventRegisterPlayer.AddListener(OnRegisterPlayer);
    }

    void Update()
    {
        if (actor && actor.character)
        {
            // Copied every frame so the character's premiumCurrency tracks credit changes made
            // through PlayerInfo within a frame.
            actor.character.premiumCurrency = currentCredits;
        }
    }

    void OnRegisterPlayer(LucidActor actor)
    {
        SetPlayerActor(actor);
    }

    public void SetPlayerActor(LucidActor actor)
    {
        this.actor = actor;
    }

    public void SetPlayerController(PlayerController playerController)
    {
        this.playerController = playerController;
    }

    public void SetPlayerInfo(BranoTia.PlayerInfo playerInfo)
    {
        this.playerInfo = playerInfo;
    }

    public void SavePlayerCharacter()
    {
        playerInfo.SavePlayerData();
    }

    public void SavePlayerCredits()
    {
        playerInfo.SavePlayerCredits();
    }

    public void ResetPlayerGameData()
    {
        // Needs the actor, its character and the whole slots game chain to be set.
        LocalGame.playerManager.actor.character.score = 0;
        LocalGame.gameManager.slotsGame.slot.gameInfo.roundsCompleted = 0;
    }

    public void SetCurrentCredits(int value)
    {
        // Negative amounts clamp to 0; for example, -50 stores 0.
        if (value < 0)
            value = 0;

        playerInfo.SetCredits(value);
    }

    public void CashOut()
    {
        // Copies the credit total into premiumCurrency, as Update does; playerInfo's credits are
        // left unchanged.
        if (actor && actor.character)
        {
            actor.character.premiumCurrency = currentCredits;
        }
    }

    public void SetCurrentVellanex(int value)
    {
        if (value < 0)
            value = 0;

        currentVellanex = value;
    }

    public void AddVellanex(int amount = 1)
    {
        // No clamp here; from the initial -1, adding 1 gives 0.
        currentVellanex += amount;
    }

    /// <summary>
    /// No clamp here, unlike SetCurrentVellanex. From the initial -1, deducting 1 gives -2.
    /// </summary>
    public void DeductVellanex(int amount = 1)
    {
        currentVellanex -= amount;
    }

    public void CacheBet(ToggleGroup toggleGroup)
    {

        // A TMP_Dropdown anywhere under the toggle group's root marks a slots bet panel; without
        // one the selection is taken as a poker bet.
        TMP_Dropdown paylinesDropdown = toggleGroup.transform.root.GetComponentInChildren<TMP_Dropdown>();
        if (paylinesDropdown)
            CacheSlotsBet(toggleGroup, paylinesDropdown);
        else
            pokerBet = ActiveToggle(toggleGroup);
    }

    private void CacheSlotsBet(ToggleGroup toggleGroup, TMP_Dropdown paylinesDropdown)
    {
        slotBetIndex = ActiveToggle(toggleGroup);
        paylinesIndex = paylinesDropdown.value;
    }

    /// <summary>
    /// Returns the index of the first toggle that is on, or -1 if none is; CacheBet stores this
    /// index, not an amount.
    /// </summary>
    private int ActiveToggle(ToggleGroup toggleGroup)
    {
        // Toggles are counted in GetComponentsInChildren order, so with the third one on, the
        // result is 2.
        Toggle[] toggles = toggleGroup.GetComponentsInChildren<Toggle>();
        for (int i = 0; i < toggles.Length; i++)
        {
            if (toggles[i].isOn)
                return i;
        }
        return -1;
    }

    public void ApplySlotsBet(CustomSlot slot, List<int> betList)
    {
        // -1, meaning nothing cached, falls back to the first bet and the first payline. The bet
        // index must stay below betList.Count.
        slotBetIndex = slotBetIndex < 0 ? 0 : slotBetIndex;
        paylinesIndex = paylinesIndex < 0 ? 0 : paylinesIndex;

        // The clamps above are written back to the fields, so later calls see 0 instead of -1.
        slot.SetBet(betList[slotBetIndex]);

        slot.lineManager.DisableAllLines();
        for (int i = 0; i <= paylinesIndex; i++)
            slot.lineManager.SwitchLine(i, true, true, true);
    }

    public IEnumerator ReadyPlayer(float delay = 3f)
    {
        // Must run through StartCoroutine; the controller is enabled only after the delay, 3
        // seconds by default.
        yield return new WaitForSeconds(delay);
        playerController.enabled = true;
        // Holds the coroutine one more frame after enabling, which matters to callers that yield
        // on it.
        yield return null;
    }

    public IEnumerator DisablePlayer(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);
        playerController.enabled = false;
    }
}
