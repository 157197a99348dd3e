using UnityEngine.Events;

namespace SolvoNix.Actors
{
    /// <summary>
    /// Static hub of actor life-cycle and combat events, in the style of GameEvents: senders call
    /// Invoke, receivers AddListener, and every scene shares the same instances.
    /// </summary>
    public static class ActorEvents
    {
        [System.Serializable] public class EventDamageDealt : UnityEvent<DamageInfo> { }
        [System.Serializable] public class EventActorKilled : UnityEvent<LucidActor, LucidActor> { }
        [System.Serializable] public class EventActor : UnityEvent<LucidActor> { }
        [System.Serializable] public class EventDisablePlayerControl : UnityEvent { }

        public static EventDamageDealt eventDamageDealt = new EventDamageDealt();
        public static EventDamageDealt eventDamageDealtHard = new EventDamageDealt();
        /// <summary>
        /// Arguments are the victim, then the killer (which can be null).
        /// </summary>
        public static EventActorKilled eventActorKilled = new EventActorKilled();
        public static EventActor eventRegisterNPC = new EventActor();
        public static EventActor eventRegisterPlayer = new EventActor();
        public static EventActor eventLoadCharacterData = new EventActor();
        public static EventDisablePlayerControl eventDisablePlayerControl = new EventDisablePlayerControl();
    }
}
