/*
 * Exercises SolvoNix actors in the arena set up by ArenaTest and the static Arena helpers. Most
 * tests spawn a hero and one or more orcs at set positions, adjust their definitions or components
 * through the optional callback, then advance the engine by frames or by time before checking the
 * results. Ability, projectile and damage prefabs are built in code, so each damage figure can be
 * traced from its settings to the health left. Some tests touch shared state such as
 * GameDifficulty.instance, LocalGame.playerManager and GameEvents, and States names LucidActor's
 * readiness states.
 */
using SolvoNix.Actors;
using UnityEngine;
using Xunit;
using static Arena;
using States = SolvoNix.Actors.LucidActor.ReadinessStates;

public class ActorTests : ArenaTest
{
    [Fact]
    public void NpcWakesNamedWithItsOwnDataScaledByDifficulty()
    {
        GameDifficulty.instance.currentDifficulty = GameDifficulty.DifficultyLevels.Unforgiving;
        var hero = Hero();
        // The agent is disabled here and checked again after 1.1f, by which time the actor has
        // turned it back on.
        var orc = Orc(new Vector3(0, 0, 5), a => { a.characterDefinition.maxHealth = 101; a.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false; });
        Engine.Frame();
        Assert.Equal($"Orc (id:{orc.gameObject.GetInstanceID()})", orc.name);
        Assert.NotSame(orc.characterDefinition, orc.character);
        // At Unforgiving, maxHealth 101 becomes 202 health, a factor of 2, read from character,
        // which is a separate object from characterDefinition.
        Assert.Equal(202, orc.character.health);
        Assert.Same(orc.transform, orc.effectTargetPoints.head);
        Assert.Same(hero, orc.activeTargetInfo.actor);
        Engine.Run(1.1f);
        Assert.True(orc.navigator.navMeshAgent.enabled);
    }

    [Fact]
    public void NpcSpotsAnEnemyInViewAndAlertsItsAllies()
    {
        var hero = Hero(new Vector3(0, 0, 8));
        var orc = Orc(Vector3.zero);
        // Turned 180 degrees about y, the ally faces the other way from the orc, so finding the
        // hero relies on the orc's alert.
        var ally = Orc(new Vector3(3, 0, 0), a => a.transform.rotation = Quaternion.Euler(0, 180, 0));
        Engine.Frame();
        // Deactivating the orc for a frame and reactivating it checks that spotting still works
        // after it has been disabled and enabled again.
        orc.gameObject.SetActive(false);
        Engine.Frame();
        orc.gameObject.SetActive(true);
        Engine.Run(0.5f);
        Assert.Contains($"{orc.name}: Spotted an enemy, '{hero.name}'!", Engine.log);
        foreach (var a in new[] { orc, ally })
            Assert.True(a.combatant.targetInfo.actor == hero && a.readinessState == States.Aggro);
    }

    [Fact]
    public void NpcAttacksWithItsAbilityAndItsArrowHitsTheHero()
    {
        var spark = Engine.Prefab("Spark");
        var arrow = Engine.Prefab("Arrow", g =>
        {
            g.transform.localScale = Vector3.one * 0.2f;
            g.AddComponent<Rigidbody>();
            g.AddComponent<Collider>();
            g.AddComponent<LucidProjectile>().impactEffect = spark;
            g.AddComponent<LucidDamageDealer>().damageType = DamageInfo.DamageType.Piercing;
        });
        var bite = Bite(b =>
        {
            (b.damageType, b.damageMin, b.damageMax) = (DamageInfo.DamageType.Piercing, 20, 21);
            // The arrow spawns at the orc's main hand, placed 0.8 ahead of it in the callback
            // below.
            b.activeAbilityEffects.Add(new ActorAbility.SpecialEffect { prefabObject = arrow, effectTransform = ActorAbility.EffectTransforms.Source_Mainhand });
        });
        var hero = Hero(new Vector3(0, 0, 2), a => a.characterDefinition.resistance = 0.5f);
        var orc = Orc(Vector3.zero, a =>
        {
            (a.characterDefinition.criticalChance, a.characterDefinition.criticalMultiplier) = (1, 3);
            a.effectTargetPoints.mainHand = a.Child("Hand", new Vector3(0, 0, 0.8f)).transform;
            a.GetComponent<LucidAudio>().attackSounds = Sounds();
            a.GetComponent<LucidCombatant>().combatAbilities.Add(new LucidCombatant.CombatAbility { ability = bite });
        });
        var twin = Orc(new Vector3(3, 0, 0), a => a.GetComponent<LucidCombatant>().combatAbilities.Add(new LucidCombatant.CombatAbility { ability = bite }));
        Engine.Frame();
        var asset = bite;
        // From here on, bite is the orc's own ability instance; the asset keeps owner null and
        // cooldown 0, and the twin holds a separate copy.
        bite = orc.combatant.abilities[0].ability;
        Assert.True(Engine.RunUntil(() => bite.cooldown > 0, 1));
        Assert.Same(orc, bite.owner);
        Assert.Same(twin, twin.combatant.abilities[0].ability.owner);
        Assert.True(asset.owner == null && asset.cooldown == 0);
        Assert.True(orc.GetComponent<Animator>().GetBool("Attack1"));
        Assert.True(orc.audio.IsPlaying);
        Engine.Frame();
        // 60 is 20 times the multiplier 3, so the roll between 20 and 21 gave 20.
        Assert.Equal(60, bite.damageInfo.damage);

        // The animation event is sent by hand to fire the ability's effect.
        orc.SendMessage("AnimationEventAbilityActivate");
        Engine.Run(0.05f);
        var shot = GameObject.Find("Arrow(Clone)");
        Assert.Same(orc, shot.GetComponent<LucidProjectile>().damageInfo.sourceActor);
        Assert.True(shot.GetComponent<Rigidbody>().velocity.z > 0);
        Engine.Run(0.5f);
        // Under Unity's equality a destroyed object compares equal to null, so this shows that the
        // arrow was destroyed when it hit, leaving its Spark behind.
        Assert.True(shot == null);
        Assert.NotNull(GameObject.Find("Spark(Clone)"));
        // The hero's 100 health loses 60 / (1 + 0.5) = 40, with resistance used as a divisor,
        // which leaves 60.
        Assert.Equal(60, hero.character.health);
        Assert.InRange(bite.cooldown, 0.3f, 0.6f);
    }

    [Fact]
    public void AFireboltsBlastHitsEachActorInReachWithTheRollLessItsOwnResistance()
    {
        var bolt = Engine.Prefab("Bolt", g =>
        {
            g.transform.localScale = Vector3.one * 0.2f;
            g.AddComponent<Rigidbody>();
            g.AddComponent<Collider>();
            g.AddComponent<LucidProjectile>();
            var blast = g.AddComponent<LucidDamageDealer>();
            (blast.damageType, blast.damageRadius, blast.layerMask) = (DamageInfo.DamageType.Fire, 1.5f, 1);
        });
        var firebolt = Bite(b =>
        {
            (b.name, b.damageType, b.damageMin, b.damageMax) = ("Firebolt", DamageInfo.DamageType.Fire, 20, 21);
            b.activeAbilityEffects.Add(new ActorAbility.SpecialEffect { prefabObject = bolt, effectTransform = ActorAbility.EffectTransforms.Source_Mainhand });
        });
        var hero = Hero(new Vector3(0, 0, 2.5f), a => a.characterDefinition.resistance = 0.5f);
        // beside stands 1 unit from the hero, inside the blast radius of 1.5.
        var beside = Orc(new Vector3(1, 0, 2.5f), a => a.characterDefinition.resistance = 0.5f);
        var orc = Orc(Vector3.zero, a =>
        {
            a.gameObject.layer = 8;
            a.effectTargetPoints.mainHand = a.Child("Hand", new Vector3(0, 0, 0.8f)).transform;
            a.GetComponent<LucidCombatant>().combatAbilities.Add(new LucidCombatant.CombatAbility { ability = firebolt });
        });
        Engine.Frame();
        firebolt = orc.combatant.abilities[0].ability;
        Assert.True(Engine.RunUntil(() => firebolt.cooldown > 0, 1));
        Engine.Frame();
        orc.SendMessage("AnimationEventAbilityActivate");
        Engine.Run(0.6f);
        // No critical hit is set here, so each target takes 20 / (1 + 0.5) ≈ 13.333 and keeps
        // about 86.667, compared to 3 decimals.
        Assert.Equal(100 - 20 / 1.5f, hero.character.health, 3);
        Assert.Equal(100 - 20 / 1.5f, beside.character.health, 3);
    }

    [Fact]
    public void HeroRegistersWithThePlayerManagerAndItsNewLevelClearsTheNpcs()
    {
        Engine.Build(() => Manager());
        var orc = Orc(new Vector3(0, 0, 5));
        var hero = Hero(default, a => a.invokeNewLevelEventOnStart = true);
        Engine.Frame();
        Assert.Same(hero, LocalGame.playerManager.actor);
        Assert.NotSame(hero.characterDefinition, hero.character);
        // orc == null relies on Unity's equality for destroyed objects: the hero's new-level event
        // removed the NPC.
        Assert.True(orc == null);
    }

    [Fact]
    public void NpcPicksUpItsTargetInHandThenLetsItGo()
    {
        // The hero gets an obstacle and a CharacterController, so the test can see the controller
        // switched off while the hero is carried and both components enabled after release.
        var hero = Hero(new Vector3(0, 0, 1), a => { a.Add<UnityEngine.AI.NavMeshObstacle>(); a.Add<CharacterController>(); });
        var orc = Orc(Vector3.zero, a => a.effectTargetPoints.mainHand = a.Child("Hand", new Vector3(0.5f, 1, 0)).transform);
        Engine.Frame();
        orc.combatant.SetTarget(new TargetInfo { actor = hero });
        orc.SendMessage("PickUpTarget", 2);
        Assert.Same(orc.effectTargetPoints.mainHand, hero.transform.parent);
        Assert.Equal(Vector3.zero, hero.transform.localPosition);
        Assert.False(hero.GetComponent<CharacterController>().enabled);
        // Resetting the target is what drops the held hero and takes away its parent.
        orc.combatant.ResetTarget();
        Assert.Null(hero.transform.parent);
        Assert.True(hero.GetComponent<CharacterController>().enabled && hero.GetComponent<UnityEngine.AI.NavMeshObstacle>().enabled);
    }

    [Fact]
    public void EnergyAndManaSpentBeyondWhatIsLeftStopAtZero()
    {
        var data = Asset<ActorCharacterData>("Hero", d => (d.energy, d.maxEnergy, d.mana, d.maxMana) = (0.5f, 10, 0.5f, 10));
        data.ApplyEnergy(-1);
        data.ApplyMana(-1);
        // Spending 1 from 0.5 stops at 0 rather than reaching -0.5, for both energy and mana.
        Assert.Equal((0f, 0f), (data.energy, data.mana));
    }

    [Fact]
    public void NpcRunsAfterItsTargetWhenItLeavesReachAfterAnAttack()
    {
        var hero = Hero(new Vector3(0, 0, 2));
        var orc = Orc(Vector3.zero, a => a.GetComponent<LucidCombatant>().combatAbilities.Add(new LucidCombatant.CombatAbility { ability = Bite() }));
        Assert.True(Engine.RunUntil(() => orc.animator.GetBool("Attack1"), 1));
        // The orc stands still while attacking and starts moving once the hero is moved out to z
        // 6.
        Assert.Equal(0, orc.navigator.speed);
        hero.transform.position = new Vector3(0, 0, 6);
        Assert.True(Engine.RunUntil(() => orc.navigator.speed > 0, 2));
    }

    [Fact]
    public void NpcCountsEachFriendInViewOnceAndStopsActingAtTheLevelsEnd()
    {
        var hero = Hero(new Vector3(0, 0, -8));
        var orc = Orc(Vector3.zero);
        Orc(new Vector3(0, 0, 5));
        Engine.Run(1);
        // Over a full 1 of running, the single friend is counted once, not once per frame.
        Assert.Single(orc.combatant.visibleFriendlyActors);
        GameEvents.eventReachLevelEndGoal.Invoke();
        // After the level-end event the hero is moved to (1, 0, 3), between the two orcs, yet the
        // orc takes no target.
        hero.transform.position = new Vector3(1, 0, 3);
        Engine.Run(1);
        Assert.False(orc.combatant.HasTarget());
    }

    [Fact]
    public void NpcWithAnAutoTargetTagTargetsTheActorThatCarriesIt()
    {
        var hero = Hero(new Vector3(0, 0, -8));
        var orc = Orc(Vector3.zero, a => a.GetComponent<LucidCombatant>().autoTargetTag = "Player");
        // Targeting the hero comes from the Player tag, the only setting this test changes.
        Assert.True(Engine.RunUntil(() => orc.combatant.targetInfo.actor == hero, 1));
    }
}
