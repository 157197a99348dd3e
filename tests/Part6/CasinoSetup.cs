// Shared set-up for the casino's tests: the player's and game's managers and the casino, as a level has them.
using BranoTia;
using Example;
using SolvoNix.Actors;
using UnityEngine;

public abstract class CasinoTestBase : TestBase
{
    protected CasinoKit.Casino casino;

    public override void Dispose()
    {
        var exceptions = Engine.log.FindAll(l => l.Contains("Exception"));
        base.Dispose();
        Xunit.Assert.Empty(exceptions);
    }

    protected PlayerInfo info => LocalGame.playerManager.playerInfo;

    protected void StartCasino(bool multiDisplay = false)
    {
        Engine.Build(() =>
        {
            AddPlayerManager();
            AddGameManager(new GameObject("_GameManager"));
            casino = CasinoKit.AddCasino(Vector3.zero, multiDisplay);
        });
        LocalGame.gameManager.Initialize();
        Engine.Run(0.1f);
    }

    protected static void AddGameManager(GameObject go) => go.AddComponent<GameManager>().Set("levels", Scenes.Levels()).Set("_mixer", new UnityEngine.Audio.AudioMixer());

    protected static void AddPlayerManager()
    {
        var manager = SceneKit.Add<PlayerManager>("PlayerManager");
        manager.gameObject.AddComponent<PlayerInfo>();
        manager.gameObject.AddComponent<PlayerInventory>();
    }

    /// <summary>The player's actor, which registers with the PlayerManager when it starts.</summary>
    protected static LucidActor MakePlayerActor()
    {
        var actor = Make<LucidActor>(a => { a.isPlayerCharacter = true; a.characterDefinition = ScriptableObject.CreateInstance<ActorCharacterData>(); });
        Engine.Frame();
        return actor;
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static void Spins(int count, float seconds)
    {
        for (int i = 0; i < count; i++) GameEvents.eventSpinSlotReel.Invoke();
        Engine.Run(seconds);
    }
}
