/*
 * Exercises actor damage through the Arena helpers. Hero and Orc place actors and can adjust their
 * components in a callback, and Hit builds damage that the tests push in by invoking
 * ActorEvents.eventDamageDealt directly. After advancing the Engine clock, the tests check health,
 * readiness state, animator values, velocity, spawned objects and player-info counters. The last
 * test checks that a destroyed enemy is not kept alive in memory by its components.
 */
using System.Linq;
using BranoTia;
using SolvoNix.Actors;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static Arena;
using States = SolvoNix.Actors.LucidActor.ReadinessStates;

public class DamageTests : ArenaTest
{
    [Fact]
    public void HitNpcLosesMitigatedHealthFlinchesAndTurnsOnItsAttacker()
    {
        var hero = Hero(new Vector3(0, 0, -5));
        var orc = Orc(Vector3.zero, a =>
        {
            a.characterDefinition.resistance = 0.5f;
            var stagger = Param("Stagger", AnimatorParameter.ParameterTypes.Float, 0.5f);
            stagger.triggerOdds = AnimatorParameter.TriggerOdds.Random;
            var hurt = new AnimatorParameter { parameterName = "Hurt", parameterType = AnimatorParameter.ParameterTypes.Bool, boolValue = true };
            // Flinch and Stagger come from Param, while Hurt is built by hand as a Bool set to
            // true. Stagger has random trigger odds, yet it is still expected to land at 0.5.
            a.GetComponent<LucidAnimator>().hitFrontTriggers.AddRange(new[] { Param("Flinch"), stagger, hurt });
            a.GetComponent<LucidAudio>().hitPainSounds = Sounds();
        });
        int damaged = 0;
        orc.damageHandler.OnActorDamagedEvent.AddListener(() => damaged++);
        Engine.Frame();
        ActorEvents.eventDamageDealt.Invoke(Hit(30, hero, orc));
        // A 30-point hit on an orc with resistance 0.5 leaves it at 80 health. The orc also
        // targets the hero and goes to Aggro.
        Assert.Equal(80, orc.character.health);
        Assert.Equal(1, damaged);
        Assert.True(orc.animator.GetBool("Flinch") && orc.animator.GetBool("Hurt"));
        Assert.Equal(0.5f, orc.animator.GetFloat("Stagger"));
        Assert.True(orc.audio.IsPlaying);
        Assert.Same(hero, orc.combatant.targetInfo.actor);
        Assert.Equal(States.Aggro, orc.readinessState);
    }

    [Fact]
    public void KilledNpcScoresForItsKillerLeavesACorpseFreezesAndSinksAway()
    {
        GameDifficulty.instance.currentDifficulty = GameDifficulty.DifficultyLevels.LemonSqueezy;
        var corpse = Engine.Prefab("Corpse");
        var hero = Hero(new Vector3(1, 0, 5));
        var orc = Orc(new Vector3(1, 0, 0), a =>
        {
            (a.characterDefinition.experience, a.removeTime, a.transitionTime) = (50, 2, 1);
            a.GetComponent<LucidDamageHandler>().deathSpawnObjects.Add(corpse);
        });
        int killed = 0;
        orc.damageHandler.OnActorKilledEvent.AddListener(() => killed++);
        Engine.Run(1.1f);
        ActorEvents.eventDamageDealt.Invoke(Hit(500, hero, orc));
        Assert.Contains($"Actor Killed(victim:{orc.name}, killer:{hero.name})", Engine.log);
        Assert.Equal(States.Dead, orc.readinessState);
        // With 50 experience on the LemonSqueezy setting, the killer is credited 25 score.
        Assert.Equal(25, hero.character.score);
        Assert.Equal(1, killed);
        Assert.Equal(orc.transform.position, GameObject.Find("Corpse(Clone)").transform.position);
        // The corpse spawns at the orc's position, and the orc leaves physics by going kinematic
        // with its collider off.
        Assert.True(orc.rigidBody.isKinematic && !orc.GetComponent<Collider>().enabled);
        Engine.Run(2.5f);
        Assert.Equal(States.Dead, orc.readinessState);
        // By 2.5 s the dead body has sunk below -0.5. One second later the object has been
        // destroyed, which the Unity null comparison detects.
        Assert.True(orc.transform.position.y < -0.5f);
        Engine.Run(1);
        Assert.True(orc == null);
    }

    [Fact]
    public void KilledHeroIsNoLongerAttackedRespawnsWithALifeLessThenTheLastDeathEndsTheGame()
    {
        var bite = Bite();
        var hero = Hero(new Vector3(0, 0, 2), a => a.removeTime = 3);
        var orc = Orc(Vector3.zero, a => a.GetComponent<LucidCombatant>().combatAbilities.Add(new LucidCombatant.CombatAbility { ability = bite }));
        int over = 0;
        UnityAction gameOver = () => over++;
        GameEvents.eventGameOver.AddListener(gameOver);
        Engine.Frame();
        bite = orc.combatant.abilities[0].ability;
        // The bite's cooldown rising above zero shows that the orc has attacked the hero.
        Assert.True(Engine.RunUntil(() => bite.cooldown > 0, 1));
        ActorEvents.eventDamageDealt.Invoke(Hit(500, orc, hero));
        Assert.Equal(States.Dead, hero.readinessState);
        Assert.True(Engine.RunUntil(() => bite.cooldown == 0, 1.1f));
        // Once the cooldown runs out, it does not start again for 1.5 s, so the dead hero is no
        // longer attacked.
        Assert.False(Engine.RunUntil(() => bite.cooldown > 0, 1.5f));
        // The hero comes back Alert within a second, with 1 extra life left and 100 health.
        Assert.True(Engine.RunUntil(() => hero.readinessState == States.Alert, 1));
        Assert.Equal(1, hero.character.extraLives);
        Assert.Equal(100, hero.character.health);
        hero.character.extraLives = 0;
        // With no lives left, the next death raises eventGameOver exactly once. The listener is
        // removed before the check so that it does not outlive the test.
        ActorEvents.eventDamageDealt.Invoke(Hit(500, orc, hero));
        GameEvents.eventGameOver.RemoveListener(gameOver);
        Assert.Equal(1, over);
    }

    [Fact]
    public void HitNpcIsKnockedBackAndShowsItsDamageAtMostEightTimesASecond()
    {
        var flyText = Engine.Prefab("FlyText", g =>
        {
            g.AddComponent<TextMeshProUGUI>();
            g.AddComponent<FlyText>();
            g.AddComponent<Animator>().enabled = false;
        });
        var hero = Hero(new Vector3(0, 0, -5));
        var orc = Orc(Vector3.zero, a =>
        {
            a.Add<IKnockback>(k => k.forceToAdd = 600);
            a.Add<IFlyText>(f => f.flyTextPrefab = flyText.GetComponent<FlyText>());
        });
        Engine.Frame();
        ActorEvents.eventDamageDealt.Invoke(Hit(20, hero, orc));
        ActorEvents.eventDamageDealt.Invoke(Hit(20, hero, orc));
        // Two 20-point hits in the same frame produce a single fly text. The knockback sends the
        // orc along +z, away from the hero at z -5.
        Assert.True(orc.rigidBody.velocity.z > 5);
        Assert.Equal("-20", Object.FindObjectsOfType<FlyText>().Single().textField.text);
        Engine.Run(0.2f);
        // After 0.2 s a crit hit gets its own label, found by the text -25, with its animator
        // enabled. All labels are gone 1.1 s later.
        ActorEvents.eventDamageDealt.Invoke(Hit(5, hero, orc, crit: true));
        var crit = Object.FindObjectsOfType<FlyText>().Single(f => f.textField.text == "-25");
        Assert.True(crit.GetComponent<Animator>().enabled);
        Engine.Run(1.1f);
        Assert.Empty(Object.FindObjectsOfType<FlyText>());
    }

    [Fact]
    public void DestructibleNpcIsRemovedAndLeavesARagdollPushedAwayFromItsKiller()
    {
        var ragdoll = Engine.Prefab("Ragdoll", g => { g.AddComponent<Ragdoll>(); g.AddComponent<Rigidbody>(); });
        var hero = Hero(new Vector3(0, 0, -5));
        var orc = Orc(Vector3.zero, a =>
        {
            a.Add<ITakeDamage>();
            a.Add<IDestructible>();
            a.Add<IDeathRagdoll>(r => (r.ragdollObject, r.force, r.lift) = (ragdoll.GetComponent<Ragdoll>(), 60, 0.5f));
        });
        Engine.Frame();
        ActorEvents.eventDamageDealt.Invoke(Hit(99, hero, orc));
        // 99 damage does not yet kill the orc, so no ragdoll appears; the next single point does.
        Assert.Null(GameObject.Find("Ragdoll(Clone)"));
        ActorEvents.eventDamageDealt.Invoke(Hit(1, hero, orc));
        // The ragdoll is thrown toward +z, away from the hero, and the orc itself is gone one
        // frame later.
        Assert.True(GameObject.Find("Ragdoll(Clone)").GetComponent<Rigidbody>().velocity.z > 0);
        Engine.Frame();
        Assert.True(orc == null);
    }

    [Fact]
    public void BlastHurtsAndPushesEveryEnemyInItsRadius()
    {
        var hero = Hero(new Vector3(0, 0, -10));
        var near = Orc(new Vector3(0.8f, 0, 10), a => a.Child("Fin", new Vector3(1, 0, 0)).AddComponent<Collider>());
        var far = Orc(new Vector3(-2, 0, 10));
        Engine.Build(() => new GameObject("Wall", typeof(Collider)).transform.position = new Vector3(0, 0, 12));
        Engine.Frame();
        // The bomb at z 10 has radius 3. The near orc has an extra Fin collider at x 1.8, so two
        // of its colliders are in range, yet both orcs take the same 3 to 4 damage.
        var bomb = Engine.Prefab("Bomb", g => g.AddComponent<Collider>().Add<LucidDamageDealer>(d =>
            (d.layerMask, d.damageRadius, d.damageType) = (1, 3, DamageInfo.DamageType.Crushing)));
        bomb.layer = 2;
        Object.Instantiate(bomb, new Vector3(0, 0, 10), Quaternion.identity).GetComponent<LucidDamageDealer>().damageInfo.sourceActor = hero;
        Engine.Frame();
        Assert.InRange(near.character.health, 96, 97);
        Assert.InRange(far.character.health, 96, 97);
        // Each orc is pushed along x away from the blast centre: near toward +x and far toward -x.
        Assert.True(near.rigidBody.velocity.x > 0 && far.rigidBody.velocity.x < 0);
    }

    [Fact]
    public void PoisonTickHurtsOnlyThePlayerInsideIt()
    {
        var hero = Hero(new Vector3(0, 0, 1));
        var orc = Orc(new Vector3(0, 0, -1));
        LucidDamageDealer cloud = null;
        Engine.Build(() => cloud = new GameObject("Cloud").AddComponent<SphereCollider>().Add<LucidDamageDealer>(d =>
        {
            (d.dealDamageOnEnter, d.damageType) = (false, DamageInfo.DamageType.Acid);
            ((SphereCollider)d.GetComponent<Collider>()).radius = 2;
        }));
        Engine.Frame();
        // With dealDamageOnEnter off, health changes only through this explicit tick. The orc at z
        // -1 is also inside the radius of 2, yet it keeps 100 health.
        cloud.DamageOverTimeTick();
        Assert.InRange(hero.character.health, 96, 97);
        Assert.Equal(100, orc.character.health);
    }

    [Fact]
    public void KillZoneKillsAnNpcThatHasNoTarget()
    {
        Hero(new Vector3(0, 0, -5));
        var orc = Orc(Vector3.zero);
        Engine.Frame();
        // The pit is built only after the actors exist, while the orc still has no target.
        Engine.Build(() => new GameObject("Pit").AddComponent<Collider>().Add<LucidDamageDealer>(d => d.damageType = DamageInfo.DamageType.KillZone));
        Engine.Frame();
        Assert.Equal(LucidActor.ReadinessStates.Dead, orc.readinessState);
    }

    [Fact]
    public void KilledNpcPaysCreditsKillAndScoreShownOnTheMeter()
    {
        TextMeshProUGUI score = null;
        Engine.Build(() =>
        {
            Manager();
            var meter = new GameObject("Score").AddComponent<TextMeshProUGUI>().Add<PlayerInfoMeter>(m =>
                (m.sourceStat, m.textFieldType, m.valueAnimationSpeed) = (PlayerInfoMeter.PlayerInfoStats.Score, PlayerInfoMeter.TextFieldType.TextMeshPro, -1));
            score = meter.GetComponent<TextMeshProUGUI>();
            meter.textMeshProField = score;
        });
        var hero = Hero(new Vector3(0, 0, -5));
        var orc = Orc(Vector3.zero, a =>
        {
            a.characterDefinition.experience = 50;
            a.Add<IncreaseCurrencyOnDeath>();
            a.Add<IncreaseEnemyKillsOnDeath>();
            a.Add<IncreaseScoreOnDeath>();
        });
        Engine.Frame();
        var info = LocalGame.playerManager.playerInfo;
        ActorEvents.eventDamageDealt.Invoke(Hit(500, hero, orc));
        ActorEvents.eventDamageDealt.Invoke(Hit(500, hero, orc));
        // Three killing hits, the last one through eventDamageDealtHard, still count as one kill
        // and one payout.
        ActorEvents.eventDamageDealtHard.Invoke(Hit(500, hero, orc));
        Engine.Frame();
        // Credits start at 10000. The kill adds 1 or 2, and the same amount is recorded as action
        // earnings.
        Assert.InRange(info.credits - 10000, 1, 2);
        Assert.Equal(info.credits - 10000, info.actionEarnings);
        Assert.Equal(1, info.enemyKills);
        Assert.Equal(150, info.score);
        // With an animation speed of -1, the meter already reads 150 after one frame.
        Assert.Equal("150", score.text);
    }

    [Fact]
    public void ADestroyedEnemysDeathAndTargetPartsAreReleased()
    {
        // The enemy is built and destroyed in a separate non-inlined method, so the test's own
        // stack frame holds no strong reference to it.
        var enemy = DestroyedEnemy();
        Engine.Frame();
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        // After a frame completes the Destroy and a full collection runs, the weak reference must
        // be dead. This shows that none of the on-death or target components keeps the enemy
        // reachable.
        Assert.False(enemy.IsAlive);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static System.WeakReference DestroyedEnemy()
    {
        var enemy = Make<IncreaseCurrencyOnDeath>(e =>
        {
            e.Child("Body").AddComponent<SkinnedMeshRenderer>();
            e.Add<Targetable>();
            e.Add<IncreaseEnemyKillsOnDeath>();
            e.Add<IncreaseScoreOnDeath>();
            e.Add<SpinSlotsOnDeath>();
            e.Add<DisableOnGameOver>();
        }).gameObject;
        Object.Destroy(enemy);
        return new System.WeakReference(enemy);
    }
}
