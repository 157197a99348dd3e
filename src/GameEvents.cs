/*
 * Holds shared event channels that let separate parts of the game signal each other without direct
 * references. Each nested class fixes the argument types of a UnityEvent. A public static field of
 * that class holds one instance, created when GameEvents is first used. Senders call Invoke on a
 * field and receivers call AddListener on it, so every listener on a field hears every Invoke.
 * Because the instances are static, listeners stay registered across scene loads until they are
 * removed or the field is reassigned.
 */
using UnityEngine;
using UnityEngine.Events;
using SolvoNix.Actors;

public class GameEvents
{
    #region SCENE LOADING EVENTS
    /// <summary>
    /// The Serializable attribute lets these subclasses be used as inspector fields. The generic
    /// argument, here an int, is the one value Invoke passes to each listener, so listeners must
    /// take a single int.
    /// </summary>
    [System.Serializable] public class EventLoadNextScene : UnityEvent<int> { }
    [System.Serializable] public class EventShowLoadingScreen : UnityEvent { }

    /// <summary>
    /// Every field is initialised inline, so none is null unless code assigns to it. An Invoke with
    /// no listeners does nothing.
    /// </summary>
    public static EventLoadNextScene eventLoadNextScene = new EventLoadNextScene();
    public static EventShowLoadingScreen eventShowLoadingScreen = new EventShowLoadingScreen();

    [System.Serializable] public class EventLoadLoginScene : UnityEvent { }
    [System.Serializable] public class EventLoginSceneLoaded : UnityEvent<bool> { }

    /// <summary>
    /// The field name says lobby but its type is EventLoadLoginScene, so listeners must match that
    /// type's no-argument signature.
    /// </summary>
    public static EventLoadLoginScene eventLoadLobbyScene = new EventLoadLoginScene();
    public static EventLoginSceneLoaded eventLoginSceneLoaded = new EventLoginSceneLoaded();

    [System.Serializable] public class EventLoadMainMenuScene : UnityEvent { }
    [System.Serializable] public class EventMainMenuSceneLoaded : UnityEvent { }
    [System.Serializable] public class EventSceneLoadComplete : UnityEvent { }

    public static EventLoadMainMenuScene eventLoadMainMenuScene = new EventLoadMainMenuScene();
    public static EventMainMenuSceneLoaded eventMainMenuSceneLoaded = new EventMainMenuSceneLoaded();
    /// <summary>
    /// eventSceneLoadComplete takes no arguments, unlike the bool-carrying scene-loaded events
    /// beside it, so a listener cannot tell from the call which scene finished.
    /// </summary>
    public static EventSceneLoadComplete eventSceneLoadComplete = new EventSceneLoadComplete();

    [System.Serializable] public class EventGameplaySceneLoaded : UnityEvent<bool> { }

    public static EventGameplaySceneLoaded eventGameplaySceneLoaded = new EventGameplaySceneLoaded();

    [System.Serializable] public class EventFadeComplete : UnityEvent<bool> { }

    public static EventFadeComplete eventFadeComplete = new EventFadeComplete();
    #endregion

    #region SCREEN SPAWNING/DESPAWNING EVENTS
    /// <summary>
    /// Not every spawn event here has a matching despawn event. Inventory, OSM and game-over have
    /// none, while the summary screen has only a despawn event.
    /// </summary>
    [System.Serializable] public class EventSpawnMainMenuScreen : UnityEvent { }
    [System.Serializable] public class EventSpawnInventoryCanvas : UnityEvent { }
    [System.Serializable] public class EventShowInventoryCanvas : UnityEvent { }
    [System.Serializable] public class EventSpawnIAPCanvas : UnityEvent { }
    [System.Serializable] public class EventSpawnAdCanvas : UnityEvent { }
    [System.Serializable] public class EventSpawnPrivacyPolicy : UnityEvent { }
    [System.Serializable] public class EventDespawnPrivacyPolicy : UnityEvent { }
    [System.Serializable] public class EventDespawnMainMenu : UnityEvent { }
    [System.Serializable] public class EventDespawnIAPCanvas : UnityEvent { }
    [System.Serializable] public class EventDespawnAdCanvas : UnityEvent { }
    [System.Serializable] public class EventDespawnSummaryScreen : UnityEvent { }
    /// <summary>
    /// EventSpawnOSM passes a string and then a Color, so each listener needs a (string, Color)
    /// method.
    /// </summary>
    [System.Serializable] public class EventSpawnOSM : UnityEvent<string, Color> { }
    [System.Serializable] public class EventSpawnGameOverScreen : UnityEvent { }
    /// <summary>
    /// eventDespawnAll takes no arguments. Which screens respond depends only on which listeners
    /// are registered on it.
    /// </summary>
    [System.Serializable] public class EventDespawnAll : UnityEvent { }

    public static EventSpawnMainMenuScreen eventSpawnMainMenuScreen = new EventSpawnMainMenuScreen();
    public static EventSpawnInventoryCanvas eventSpawnInventoryCanvas = new EventSpawnInventoryCanvas();
    public static EventShowInventoryCanvas eventShowInventoryCanvas = new EventShowInventoryCanvas();
    public static EventSpawnIAPCanvas eventSpawnIAPCanvas = new EventSpawnIAPCanvas();
    public static EventSpawnAdCanvas eventSpawnAdCanvas = new EventSpawnAdCanvas();
    public static EventSpawnPrivacyPolicy eventSpawnPrivacyPolicy = new EventSpawnPrivacyPolicy();
    public static EventDespawnPrivacyPolicy eventDespawnPrivacyPolicy = new EventDespawnPrivacyPolicy();
    public static EventDespawnMainMenu eventDespawnMainMenu = new EventDespawnMainMenu();
    public static EventDespawnIAPCanvas eventDespawnIAPCanvas = new EventDespawnIAPCanvas();
    public static EventDespawnAdCanvas eventDespawnAdCanvas = new EventDespawnAdCanvas();
    public static EventDespawnSummaryScreen eventDespawnSummaryScreen = new EventDespawnSummaryScreen();
    /// <summary>
    /// Reassigning any of these fields replaces the instance, so listeners added to the earlier
    /// instance no longer hear Invoke through the field.
    /// </summary>
    public static EventSpawnOSM eventSpawnOSM = new EventSpawnOSM();
    public static EventSpawnGameOverScreen eventSpawnGameOverScreen = new EventSpawnGameOverScreen();
    public static EventDespawnAll eventDespawnAll = new EventDespawnAll();
    #endregion

    #region ROUND STATE EVENTS
    /// <summary>
    /// eventStartNewGame and eventGameOver carry no data. Respawn passes an int and target change
    /// passes a Transform, which is whatever the sender supplies, null included.
    /// </summary>
    [System.Serializable] public class EventStartNewGame : UnityEvent { }
    [System.Serializable] public class EventRoundTimerExpired : UnityEvent<bool> { }
    [System.Serializable] public class EventGameOver : UnityEvent { }
    [System.Serializable] public class EventLocalPlayerRespawn : UnityEvent<int> { }
    [System.Serializable] public class EventPlayerKilled : UnityEvent { }
    [System.Serializable] public class EventPlayerTargetChanged : UnityEvent<Transform> { }

    public static EventStartNewGame eventStartNewGame = new EventStartNewGame();
    public static EventRoundTimerExpired eventRoundTimerExpired = new EventRoundTimerExpired();
    public static EventGameOver eventGameOver = new EventGameOver();
    public static EventLocalPlayerRespawn eventLocalPlayerRespawn = new EventLocalPlayerRespawn();
    public static EventPlayerKilled eventPlayerKilled = new EventPlayerKilled();
    public static EventPlayerTargetChanged eventPlayerTargetChanged = new EventPlayerTargetChanged();
    #endregion

    #region LEVEL GENERATOR EVENTS
    /// <summary>
    /// eventStartNewLevel passes an int and eventGenerateNavMesh is a bare signal. Nothing here
    /// makes one be raised before the other.
    /// </summary>
    [System.Serializable] public class EventStartNewLevel : UnityEvent<int> { }
    [System.Serializable] public class EventGenerateNavMesh : UnityEvent {}

    public static EventStartNewLevel eventStartNewLevel = new EventStartNewLevel();
    public static EventGenerateNavMesh eventGenerateNavMesh = new EventGenerateNavMesh();
    #endregion

    #region MISC EVENTS
    /// <summary>
    /// eventSavePlayerData carries no data, so each listener must already hold or fetch whatever it
    /// saves.
    /// </summary>
    [System.Serializable] public class EventSavePlayerData : UnityEvent {}

    public static EventSavePlayerData eventSavePlayerData = new EventSavePlayerData();
    #endregion

    #region SCORE AND PERSISTENT DATA EVENTS
    /// <summary>
    /// The score event passes one int chosen by the sender. The kill and goal events only signal
    /// that something happened and leave any counting to listeners.
    /// </summary>
    [System.Serializable] public class EventPlayerScoreIncrease : UnityEvent<int> {}
    [System.Serializable] public class EventIncreaseEnemyKills : UnityEvent { }
    [System.Serializable] public class EventReachLevelEndGoal : UnityEvent { }

    public static EventPlayerScoreIncrease eventPlayerScoreIncrease = new EventPlayerScoreIncrease();
    public static EventIncreaseEnemyKills eventIncreaseEnemyKills = new EventIncreaseEnemyKills();
    public static EventReachLevelEndGoal eventReachLevelEndGoal = new EventReachLevelEndGoal();
    #endregion

    #region BUTTON PRESS, INTERACTION EVENTS
    /// <summary>
    /// The trigger events pass two Colliders per Invoke in the order the sender gives them.
    /// Listeners and every sender must agree on which collider comes first.
    /// </summary>
    [System.Serializable] public class EventTriggerEnter : UnityEvent<Collider, Collider> {}
    [System.Serializable] public class EventTriggerStay : UnityEvent<Collider, Collider> { }
    [System.Serializable] public class EventTriggerExit : UnityEvent<Collider, Collider> { }
    /// <summary>
    /// Collision enter passes the Collision it is given, and the heal button event has no
    /// arguments.
    /// </summary>
    [System.Serializable] public class EventCollisionEnter : UnityEvent<Collision> {}
    [System.Serializable] public class EventHealButtonPressed : UnityEvent {}

    public static EventTriggerEnter eventTriggerEnter = new EventTriggerEnter();
    public static EventTriggerStay eventTriggerStay = new EventTriggerStay();
    public static EventTriggerExit eventTriggerExit = new EventTriggerExit();
    public static EventCollisionEnter eventCollisionEnter = new EventCollisionEnter();
    public static EventHealButtonPressed eventHealButtonPressed = new EventHealButtonPressed();
    #endregion

    #region ACCOUNT EVENTS
    /// <summary>
    /// Login outcomes use two events: eventUserLoggedIn passes a bool and eventUserLoginFail passes
    /// a string.
    /// </summary>
    [System.Serializable] public class EventUserLoggedIn : UnityEvent<bool> { }
    [System.Serializable] public class EventUserLoginFail : UnityEvent<string> { }
    [System.Serializable] public class EventShowAccountScreen : UnityEvent { }

    public static EventUserLoggedIn eventUserLoggedIn = new EventUserLoggedIn();
    public static EventUserLoginFail eventUserLoginFail = new EventUserLoginFail();
    public static EventShowAccountScreen eventShowAccountScreen = new EventShowAccountScreen();
    #endregion

    #region IAP EVENTS
    /// <summary>
    /// eventInGamePurchase passes one InventoryItemData to each listener.
    /// </summary>
    [System.Serializable] public class EventInGamePurchase : UnityEvent<InventoryItemData> { }

    public static EventInGamePurchase eventInGamePurchase = new EventInGamePurchase();
    #endregion

    #region GAME STATE EVENTS

    [System.Serializable] public class EventGameStateChanged : UnityEvent<GameState> { }

    /// <summary>
    /// The field is named eventChangeGameState while its type is EventGameStateChanged. Both names
    /// refer to the one event that passes a GameState.
    /// </summary>
    public static EventGameStateChanged eventChangeGameState = new EventGameStateChanged();
    #endregion

    #region SLOT MACHINE EVENTS

    [System.Serializable] public class EventSpinSlotReel : UnityEvent { }
    /// <summary>
    /// eventPlayerCharacterDataLoaded sits with the slot machine events and passes one
    /// ActorCharacterData.
    /// </summary>
    [System.Serializable] public class EventPlayerCharacterDataLoaded : UnityEvent<ActorCharacterData> {}

    public static EventSpinSlotReel eventSpinSlotReel = new EventSpinSlotReel();
    public static EventPlayerCharacterDataLoaded eventPlayerCharacterDataLoaded = new EventPlayerCharacterDataLoaded();
    #endregion

    #region COMBAT EVENTS
    /// <summary>
    /// Both combat events pass a single bool, so a listener of shape (bool) fits either one.
    /// </summary>
    [System.Serializable] public class EventCombatTimerTriggered : UnityEvent<bool> { }
    [System.Serializable] public class EventShowAimingReticle : UnityEvent<bool> { }

    public static EventCombatTimerTriggered eventCombatTimerTriggered = new EventCombatTimerTriggered();
    public static EventShowAimingReticle eventShowAimingReticle = new EventShowAimingReticle();
    #endregion

    #region PLAYER CONTROLLER EVENTS
    /// <summary>
    /// eventApplyBuff passes a PlayerBuff and an int, while eventRemoveBuff passes only the
    /// PlayerBuff, so a listener pairing them can match removals by buff alone.
    /// </summary>
    [System.Serializable] public class EventApplyBuff : UnityEvent<PlayerBuff, int> { }
    [System.Serializable] public class EventRemoveBuff : UnityEvent<PlayerBuff> { }
    [System.Serializable] public class EventPlayerAttack : UnityEvent { }
    /// <summary>
    /// eventActorUseItem passes the LucidActor first and the InventoryEntry second.
    /// </summary>
    [System.Serializable] public class EventActorUseItem : UnityEvent<LucidActor, InventoryEntry> { }

    public static EventApplyBuff eventApplyBuff = new EventApplyBuff();
    public static EventRemoveBuff eventRemoveBuff = new EventRemoveBuff();
    public static EventPlayerAttack eventPlayerAttack = new EventPlayerAttack();
    public static EventActorUseItem eventActorUseItem = new EventActorUseItem();
    #endregion

    #region UI EVENTS
    /// <summary>
    /// The two earnings events share a single-int signature but are separate instances, so a
    /// listener on one never hears Invoke on the other.
    /// </summary>
    [System.Serializable] public class EventIncreaseActionEarnings : UnityEvent<int> { }

    [System.Serializable] public class EventIncreaseSlotEarnings : UnityEvent<int> { }

    [System.Serializable] public class EventSpawnOtherGamesCanvas : UnityEvent { }

    public static EventIncreaseActionEarnings eventIncreaseActionEarnings = new EventIncreaseActionEarnings();
    public static EventIncreaseSlotEarnings eventIncreaseSlotEarnings = new EventIncreaseSlotEarnings();
    public static EventSpawnOtherGamesCanvas eventSpawnOtherGamesCanvas = new EventSpawnOtherGamesCanvas();
    #endregion
}
