// Shared set-up of the actor, combat and targeting tests: an arena with the difficulty and a main camera, actors rigged as their prefabs are, assets and prefabs.
using System;
using System.Collections.Generic;
using System.Linq;
using SolvoNix;
using SolvoNix.Actors;
using UnityEngine;
using Xunit;

// Opens the arena, and fails a test whose run logged an error or an exception.
public abstract class ArenaTest : TestBase
{
    /// <summary>
    /// Each test built on this base gets fresh faction assets, a difficulty object and a main
    /// camera before its body runs.
    /// </summary>
    protected ArenaTest() => Arena.Open();

    public override void Dispose()
    {
        // Only lines that begin with "Error" or "Exception" count. They are gathered before
        // teardown, so anything logged during base.Dispose is not checked.
        var errors = Engine.log.Where(l => l.StartsWith("Error") || l.StartsWith("Exception")).ToList();
        base.Dispose();
        // The assertion comes after base.Dispose, so teardown finishes before a test with logged
        // errors fails.
        Assert.Empty(errors);
    }
}

static class Arena
{
    /// <summary>
    /// Set anew by each Open. Rig reads these fields, so Open must run before any actor is made.
    /// </summary>
    public static FactionDefinition Orcs, Humans;

    public static void Open()
    {
        Orcs = Asset<FactionDefinition>("Orcs");
        Humans = Asset<FactionDefinition>("Humans");
        Engine.Build(() =>
        {
            new GameObject("Difficulty").AddComponent<GameDifficulty>();
            new GameObject("Camera", typeof(Camera)).tag = "MainCamera";
        });
    }

    public static T Asset<T>(string name, Action<T> set = null) where T : ScriptableObject
    {
        var a = ScriptableObject.CreateInstance<T>();
        a.name = name;
        set?.Invoke(a);
        return a;
    }

    /// <summary>
    /// Add returns the PlayerInfo on the same object, so GetComponent steps back to the
    /// PlayerManager.
    /// </summary>
    public static PlayerManager Manager() => new GameObject("PlayerManager").AddComponent<PlayerManager>().Add<BranoTia.PlayerInfo>().GetComponent<PlayerManager>();

    public static T Add<T>(this Component c, Action<T> set = null) where T : Component
    {
        var added = c.gameObject.AddComponent<T>();
        set?.Invoke(added);
        return added;
    }

    public static GameObject Child(this Component c, string name, Vector3 at = default)
    {
        var go = new GameObject(name);
        // Parenting without keeping the world position lets the next line place the child at an
        // offset local to the parent.
        go.transform.SetParent(c.transform, false);
        go.transform.localPosition = at;
        return go;
    }

    public static GameObject Child(this GameObject g, string name, Vector3 at = default) => g.transform.Child(name, at);

    // Messages sent to the on-screen message machine appear under the returned canvas.
    public static Canvas Messages()
    {
        var line = Engine.Prefab("Message", g => { g.AddComponent<TMPro.TextMeshProUGUI>(); g.AddComponent<OnScreenMessage>(); });
        Canvas canvas = null;
        // The machine lives on the Hud object and targets that object's own canvas, which is why
        // messages land under the canvas returned.
        Engine.Build(() => canvas = new GameObject("Hud").AddComponent<Canvas>().Add<OSMMachine>(m => (m.OSMPrefab, m.targetCanvas) = (line, m.GetComponent<Canvas>())).GetComponent<Canvas>());
        return canvas;
    }

    /// <summary>
    /// Gives the texts of every TextMeshProUGUI under the canvas, in hierarchy order; the array is
    /// empty when nothing is shown.
    /// </summary>
    public static string[] Shown(Canvas canvas) => canvas.GetComponentsInChildren<TMPro.TextMeshProUGUI>().Select(t => t.text).ToArray();

    // The submarine's shell: a tracer that hits what its ray meets, with its sound, flash and impact.
    public static GameObject Shell() => Engine.Prefab("Shell", g =>
    {
        var shell = g.AddComponent<BranoTia.Projectile>();
        shell.audioEffect = Engine.Prefab("Bang", b => b.AddComponent<OneShotAudio>().audioClipPlaylist = Sounds()).GetComponent<OneShotAudio>();
        (shell.muzzleFlashPrefab, shell.stoneImpactPrefab, shell.layerMask) = (Engine.Prefab("Flash"), Engine.Prefab("Impact"), 1);
    });

    public static WeaponShooter Gun(this GameObject owner, Vector3 at, PlayerManager handler = null)
    {
        // The gun shares the owner's GameObject, so Muzzle becomes the owner's child and at is an
        // offset local to the owner; handler may stay null.
        var gun = owner.AddComponent<WeaponShooter>();
        (gun.projectilePrefab, gun.muzzlePoint, gun.playerHandler) = (Shell(), gun.Child("Muzzle", at).transform, handler);
        return gun;
    }

    public static LucidActor Hero(Vector3 at = default, Action<LucidActor> set = null) => Make("Hero", at, true, set);
    public static LucidActor Orc(Vector3 at, Action<LucidActor> set = null) => Make("Orc", at, false, set);

    /// <summary>
    /// The position is set before Rig, and set runs after it within the same build, so a callback
    /// sees a fully rigged actor.
    /// </summary>
    static LucidActor Make(string name, Vector3 at, bool player, Action<LucidActor> set)
    {
        LucidActor actor = null;
        Engine.Build(() =>
        {
            var go = new GameObject(name);
            go.transform.position = at;
            actor = Rig(go, player);
            set?.Invoke(actor);
        });
        return actor;
    }

    public static GameObject OrcPrefab() => Engine.Prefab("Orc", g => Rig(g, false));

    static ActorFaction Standing(FactionDefinition f, int value) => new ActorFaction { faction = f, value = value };

    /// <summary>
    /// Players stop after factions, so a hero has no combatant, navigator or sensors. The character
    /// data is a new asset named after the object, with 100 of 100 health.
    /// </summary>
    static LucidActor Rig(GameObject go, bool player)
    {
        if (player) { go.tag = "Player"; go.AddComponent<PlayerController>(); }
        go.AddComponent<Rigidbody>();
        go.AddComponent<Collider>();
        go.AddComponent<Animator>();
        go.AddComponent<LucidAnimator>();
        go.AddComponent<LucidAudio>();
        var actor = go.AddComponent<LucidActor>();
        actor.isPlayerCharacter = player;
        actor.characterDefinition = Asset<ActorCharacterData>(go.name, d => d.health = d.maxHealth = 100);
        go.AddComponent<LucidDamageHandler>();
        var factions = go.AddComponent<LucidFactions>();
        factions.primaryFaction = Standing(player ? Humans : Orcs, 0);
        // Worked out: a hero is Human at 0, holding Humans at 50 and Orcs at -50; an orc is Orc at
        // 0, holding Humans at -50 and Orcs at 50.
        factions.otherFactions = new List<ActorFaction> { Standing(Humans, player ? 50 : -50), Standing(Orcs, player ? -50 : 50) };
        if (player) return actor;
        var combatant = go.AddComponent<LucidCombatant>();
        combatant.visibleEnemyActors = new List<LucidActor>();
        combatant.visibleFriendlyActors = new List<LucidActor>();
        go.AddComponent<LucidNavigator>();
        var sensors = go.AddComponent<LucidSensors>();
        sensors.visualMidpoint = go.transform;
        // As a layer mask, 1 selects layer 0 alone. Every object here is on layer 0 because none
        // sets a layer, and the shell uses the same mask.
        sensors.actorLayers = 1;
        return actor;
    }

    /// <summary>
    /// 44100 mono samples at 44100 Hz make one second of sound.
    /// </summary>
    public static SolvoNix.Audio.AudioClipPlaylist Sounds() => Asset<SolvoNix.Audio.AudioClipPlaylist>("Sounds", p =>
        p.clips = new List<AudioClip> { AudioClip.Create("Clip", 44100, 1, 44100, false) });

    // An ability whose use sets the animator trigger Attack1.
    public static ActorAbility Bite(Action<ActorAbility> set = null) => Asset<ActorAbility>("Bite", b => { b.animationTriggers.Add(Param("Attack1")); set?.Invoke(b); });

    /// <summary>
    /// The damage is always piercing and is delivered to the target's damage handler.
    /// </summary>
    public static DamageInfo Hit(float damage, LucidActor source, LucidActor target, bool crit = false) =>
        new DamageInfo(damage, source, target.damageHandler, DamageInfo.DamageType.Piercing, crit);

    public static AnimatorParameter Param(string name, AnimatorParameter.ParameterTypes type = AnimatorParameter.ParameterTypes.Trigger, float value = 0f) =>
        new AnimatorParameter { parameterName = name, parameterType = type, floatValue = value };
}
