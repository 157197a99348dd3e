/*
 * Tests the turret, the player weapon and the random spawner in arenas built inside Engine.Build.
 * After the clock runs, the tests read back the effects. Shots are counted as children of the
 * muzzle, impacts are found by object name, and damage is read from health on the receiver. The
 * spawner test moves the LocalPlayer-tagged rig to block and then allow spawning.
 */
using System.Linq;
using SolvoNix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Arena;

public class ShooterTests : ArenaTest
{
    [Fact]
    public void TurretTurnsToThePlayerInRangeAndFiresAtItsRefireRate()
    {
        GameObject sub = null;
        AITurret turret = null;
        Engine.Build(() =>
        {
            sub = new GameObject("Sub") { tag = "Player" };
            sub.AddComponent<Collider>();
            var aim = new GameObject("Aim").transform;
            aim.position = new Vector3(0, 0, 10);
            // The turret stands at the aim point, 10 units along +z from the sub at the origin, so
            // it must turn to face -z.
            turret = new GameObject("Turret").AddComponent<Collider>().Add<AITurret>(t => (t.aimTransform, t.aimSpeed) = (aim, 10));
            turret.transform.position = aim.position;
            turret.gameObject.Gun(new Vector3(0, 0, 1));
        });
        var muzzle = turret.weaponShooter.muzzlePoint;
        Engine.Run(1.5f);
        Assert.True(Vector3.Angle(turret.transform.forward, Vector3.back) < 1);
        int shots = muzzle.childCount;
        // 1.5 s of turning and refiring allows three to six shots.
        Assert.InRange(shots, 3, 6);
        // At least one impact lands exactly on the sub's position.
        Assert.Contains(sub.transform.position, Object.FindObjectsOfType<Transform>().Where(t => t.name == "Impact(Clone)").Select(t => t.position));
        // Moved to 30 units behind the turret and out of range, the sub draws no new shots, so the
        // count stays fixed.
        sub.transform.position = new Vector3(0, 0, -20);
        Engine.Run(1);
        Assert.Equal(shots, muzzle.childCount);
    }

    [Fact]
    public void PlayerWeaponFiresAtItsAimFromSpaceOrTheFireButtonOncePerRefire()
    {
        DamageReceiver drone = null;
        Button fire = null;
        WeaponShooter gun = null;
        Engine.Build(() =>
        {
            fire = new GameObject("Fire").AddComponent<Button>();
            fire.onClick.AddListener(fire.Add<FireWeaponButton>().FireWeaponShooter);
            drone = new GameObject("Drone").AddComponent<Collider>().Add<DamageReceiver>(d => (d.transform.position, d.health) = (new Vector3(0, 5, 20), 100));
            var manager = Manager();
            (gun = manager.Child("Gun").Gun(new Vector3(0, 0, 1), manager)).aimPoint = drone.transform;
        });
        // Holding Space for 0.6 s should fire three shots of 10 to 14 damage each, leaving health
        // between 58 and 70.
        Input.SetKey(KeyCode.Space, true);
        Engine.Run(0.6f);
        Input.SetKey(KeyCode.Space, false);
        Engine.Run(0.3f);
        Assert.InRange(drone.health, 100 - 3 * 14, 100 - 3 * 10);
        int left = drone.health;
        // Two clicks in one frame give one shot because of the refire delay.
        fire.onClick.Invoke();
        fire.onClick.Invoke();
        Engine.Frame();
        Assert.InRange(drone.health, left - 14, left - 10);

        (gun.aimPoint, gun.spawnAsPlayerChild, drone.transform.position) = (null, true, new Vector3(20, 0, 0));
        gun.playerHandler.transform.rotation = Quaternion.Euler(0, 90, 0);
        Engine.Run(0.3f);
        fire.onClick.Invoke();
        Engine.Frame();
        // After 0.3 s the weapon is ready again, and one click takes a further 10 to 14.
        Assert.InRange(drone.health, left - 28, left - 20);
    }

    [Fact]
    public void SpawnerKeepsClearOfThePlayerAnnouncesItsSpawnAndRespawnsAfterADeath()
    {
        var hud = Messages();
        var hero = Hero(new Vector3(0, 0, -50));
        var camera = new GameObject("Rig") { tag = "LocalPlayer" }.transform;
        camera.position = new Vector3(10, 0, 5);
        var spawner = Make<RandomSpawner>(s =>
        {
            (s.transform.position, s.spawnsAreActors, s.respawnTime) = (new Vector3(10, 0, 0), true, 2);
            s.spawnables.Add(new RandomSpawner.Spawnable { prefab = OrcPrefab(), spawnChance = 1 });
            s.Add<SpawnAnouncer>(a => a.anounceText = "{0} has appeared!");
        });
        var crates = Make<RandomSpawner>(s =>
        {
            (s.transform.position, s.spawnsAreActors, s.safePlayerRange) = (new Vector3(-10, 0, 0), true, 0);
            s.spawnables.Add(new RandomSpawner.Spawnable { prefab = Engine.Prefab("Crate"), spawnChance = 1 });
        });
        // The rig is 5 units from the orc spawner, so nothing spawns. The crate spawner, with
        // safePlayerRange 0, is not held back.
        Engine.Run(1.2f);
        Assert.Null(spawner.spawnObject);
        camera.position = new Vector3(0, 0, -50);
        Engine.Run(3.2f);
        var orc = spawner.spawnActor;
        // The spawned orc is expected to navigate toward the spawner itself and to appear at its
        // position.
        Assert.Same(spawner.transform, orc.navigator.targetInfo.transform);
        Assert.Equal(spawner.transform.position, orc.transform.position);
        Assert.Contains("Orc has appeared!", Shown(hud));
        // A 500-damage hit from the hero kills the orc. Within 3.2 s, past the 2 s respawnTime, a
        // different actor takes its place.
        SolvoNix.Actors.ActorEvents.eventDamageDealt.Invoke(Hit(500, hero, orc));
        Engine.Run(3.2f);
        Assert.NotSame(orc, spawner.spawnActor);
        Assert.NotNull(spawner.spawnActor);
        Assert.Equal("Crate(Clone)", crates.spawnObject.name);
    }
}
