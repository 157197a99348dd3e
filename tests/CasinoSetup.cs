// Shared set-up for the casino's tests: the player's and game's managers and the casino, as a level has them, or the level itself.
using BranoTia;
using Example;
using SolvoNix.Actors;
using UnityEngine;
using Xunit;

public abstract class CasinoTestBase : SubmarineTestBase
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

    /// <summary>Plays the level until the submarine reaches the slot machine's zone, which opens its screen.</summary>
    protected static SLOTMachine ToSlotMachine()
    {
        PlayLevel();
        var machine = Find<SLOTMachine>();
        Assert.False(machine.SLOTScreen.activeSelf);
        Assert.True(Engine.RunUntil(() => machine.SLOTScreen.activeSelf, 5f));
        return machine;
    }

    /// <summary>Kills <paramref name="count"/> of the level's enemies, then runs until the slot has spun as often.</summary>
    protected static void Kills(int count)
    {
        int rounds = LocalGame.gameManager.currentRound + count;
        for (int i = 0; i < count; i++) Enemy(200f).GetComponent<DamageReceiver>().Die(null);
        Assert.True(Engine.RunUntil(() => LocalGame.gameManager.currentRound >= rounds, count * 0.5f + 0.6f));
    }
}
