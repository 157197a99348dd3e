/*
 * Checks the player-side targeting flows on worlds built inside Engine.Build, so each component
 * wakes only after its fields are set. The first test puts a motionless sub with a gun in front of
 * a drone that carries a HUD tracker. It then follows the drone's reticle from placement and
 * colour, through mouse-and-Fire1 damage and an emissive flash, to release when a target-changed
 * event fires. The second test builds an AutoTarget rig with a detection volume and a jaws volume.
 * It follows pool membership, the colour-coded marker, the lock by button, capture into the attack
 * pool and the emptying of the target pool on a kill.
 */
using System.Collections.Generic;
using System.Linq;
using BranoTia;
using SolvoNix.Actors;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Arena;

public class TargetingTests : ArenaTest
{
    [Fact]
    public void TappingAHotReticleFiresAtItsTargetWhichFlashes()
    {
        // Both are assigned inside the Build callback, so they are declared null here and can only
        // be used once Build has returned.
        Player sub = null;
        DamageReceiver drone = null;
        Engine.Build(() =>
        {
            var manager = Manager();
            sub = new GameObject("Sub").AddComponent<Player>();
            (sub.transform.position, sub.speed) = (new Vector3(0, 0, -2), 0);
            sub.Add<Collider>();
            sub.weapon = sub.Child("Gun").Gun(Vector3.zero, manager);
            // A layer mask of 1 selects only layer 0, which is the default layer of every object
            // created here, including the drone's collider.
            var hud = new GameObject("Hud").AddComponent<Canvas>().Add<TargetingHUD>(h => h.layerMask = 1);
            // The reticle template gets a Canvas, a CanvasGroup with its transition, and two
            // Outline components that the HUD is expected to switch.
            var template = hud.Child("Reticle");
            template.AddComponent<Image>();
            template.AddComponent<Canvas>();
            template.AddComponent<CanvasGroup>();
            template.AddComponent<CanvasGroupTransition>().alphaCurve = new AnimationCurve();
            template.AddComponent<TargetingHUDReticle>();
            // The first Outline is left enabled and the second disabled, while after one frame the
            // test expects the reverse, false then true. That swap is how the test sees that the
            // HUD has reacted to the drone.
            template.AddComponent<Outline>();
            template.AddComponent<Outline>().enabled = false;
            // The template is kept inactive, and the HUD gets it as targetReticlePrefab, so only
            // the instance made from it is read below.
            template.SetActive(false);
            hud.targetReticlePrefab = template;
            drone = new GameObject("Drone").AddComponent<DamageReceiver>();
            (drone.transform.position, drone.health) = (new Vector3(0, 0, 20), 100);
            drone.Add<Collider>();
            drone.Child("Body").AddComponent<SkinnedMeshRenderer>();
            // The active gradient runs from black to red, and the first-frame assertion expects
            // the reticle Image to show red, the gradient's end colour.
            drone.Add<Targetable>(t => t.activeGradient = UiHelpers.Gradient(Color.black, Color.red));
            drone.Add<TargetingHUDTracker>();
        });
        sub.Begin();
        Engine.Frame();
        var reticle = drone.GetComponent<TargetingHUDTracker>().reticleInstance;
        // The point (960, 540) is half of 1920 by 1080, the screen centre, where a target on the
        // sub's own axis lands.
        Assert.Equal(new Vector3(960, 540, 20), reticle.transform.position);
        Assert.Equal(Color.red, reticle.GetComponent<Image>().color);
        Assert.Equal(new[] { false, true }, reticle.GetComponents<Outline>().Select(o => o.enabled));

        Input.SetMousePosition(new Vector3(960, 540));
        Input.SetButton("Fire1", true);
        Engine.Run(0.1f);
        // Holding Fire1 for 0.1 s on the reticle should take 10 to 14 points off 100; the range
        // allows for frame timing.
        Assert.InRange(drone.health, 86, 90);
        var glow = drone.GetComponentInChildren<SkinnedMeshRenderer>();
        // Each wait gets up to 1.5 s. First the red emission must rise above 0.9, then it must
        // fall back below 0.1, which proves the hit flash both peaks and decays.
        Assert.True(Engine.RunUntil(() => DynamicGI.GetEmissive(glow).r > 0.9f, 1.5f));
        Assert.True(Engine.RunUntil(() => DynamicGI.GetEmissive(glow).r < 0.1f, 1.5f));
        Engine.Run(0.3f);
        // Fire1 is released for one frame before it is pressed again, so the shots that follow
        // come from a new press rather than a held button.
        Input.SetButton("Fire1", false);
        Engine.Frame();
        Input.SetButton("Fire1", true);
        Engine.Run(0.3f);
        Assert.True(drone.GetComponent<Targetable>().isActiveTarget);
        // Raising the target-changed event with the sub's own transform must clear isActiveTarget
        // on the drone within one frame. The glow is then expected mid-fade, between 0.2 and 0.4,
        // and fully black 0.4 s later.
        GameEvents.eventPlayerTargetChanged.Invoke(sub.transform);
        Engine.Frame();
        Assert.False(drone.GetComponent<Targetable>().isActiveTarget);
        Assert.InRange(DynamicGI.GetEmissive(glow).r, 0.2f, 0.4f);
        Engine.Run(0.4f);
        Assert.Equal(Color.black, DynamicGI.GetEmissive(glow));
    }

    [Fact]
    public void AutoTargetMarksTheNearestEnemyInColourAndTheMatchingButtonLocksIt()
    {
        // The marker prefab starts with the inner marker showing and the outer marker hidden with
        // its Animator off; the lock step below expects all three to flip.
        var reticle = Engine.Prefab("Reticle", g =>
        {
            var marker = g.AddComponent<TargetMarker>();
            (marker.innerMarker, marker.outerMarker) = (g.Child("Inner"), g.Child("Outer"));
            marker.innerMarker.AddComponent<SpriteRenderer>();
            marker.outerMarker.AddComponent<SpriteRenderer>();
            marker.outerMarker.AddComponent<Animator>().enabled = false;
            marker.outerMarker.SetActive(false);
        });
        AutoTarget auto = null;
        Engine.Build(() =>
        {
            Manager();
            new GameObject("Input").AddComponent<InputController>();
            var sub = new GameObject("Sub");
            sub.Child("Source").AddComponent<AutoTargetSource>();
            var volume = sub.Child("Volume").AddComponent<CollisionForwarder>();
            // Scaled by 20, the detection volume reaches 10 units either way on z. That takes in
            // the enemies at 3, 6 and -2 but not the one at 40.
            volume.transform.localScale = Vector3.one * 20;
            var jaws = sub.Child("Jaws", new Vector3(0, 0, -5)).AddComponent<CollisionForwarder>();
            auto = sub.AddComponent<AutoTarget>();
            (auto.volumeTrigger, auto.volumeForwarder, auto.attackTrigger, auto.attackForwarder) = (volume.GetComponent<Collider>(), volume, jaws.GetComponent<Collider>(), jaws);
            (auto.useTargetingReticle, auto.targetReticlePrefab, auto.maxTargetPoolCount, auto.requireLineOfSight, auto.layerMask) = (true, reticle, 1, true, 1);
            var other = new GameObject("OtherRigsVolume").AddComponent<CollisionForwarder>().GetComponent<Collider>();
            (other.transform.position, other.isTrigger) = (new Vector3(0, 0, 40), true);
            // Index 0 is white. The marker colour must map to index 1 or 2, and that index picks
            // the button to press, so white never shows.
            auto.reticleColors = new[] { Color.white, Color.red, Color.blue };
        });
        var hero = Hero(new Vector3(0, 0, -30));
        // This local factory makes an Orc tagged "Enemy" with a skinned body and a Targetable,
        // placed at the given z.
        LucidActor Enemy(float z) => Orc(new Vector3(0, 0, z), a => { a.tag = "Enemy"; a.Child("Body").AddComponent<SkinnedMeshRenderer>(); a.Add<Targetable>(); });
        var near = Enemy(3);
        var far = Enemy(6);
        var stranger = Enemy(40);
        var hidden = Enemy(-2);
        var wall = new GameObject("Wall").AddComponent<Collider>().transform;
        (wall.position, wall.localScale) = (new Vector3(0, 0, -1), new Vector3(4, 4, 0.2f));
        // Listing far's character definition in dragActors is what lets far be pulled into the
        // jaws once it moves to z = -5.
        auto.dragActors = new List<ActorCharacterData> { far.characterDefinition };
        // The reticle has up to one second to become a child of the nearest enemy, the one at z =
        // 3.
        Assert.True(Engine.RunUntil(() => auto.targetReticle && auto.targetReticle.transform.parent == near.transform, 1));
        Assert.DoesNotContain(stranger, auto.targetsPool);
        Assert.Contains(hidden, auto.targetsPool);
        var inner = auto.targetReticle.GetComponentInChildren<SpriteRenderer>();
        // The button number is the index of the marker colour in reticleColors. For example, red
        // gives index 1, so "Button1" is pressed.
        int button = System.Array.IndexOf(auto.reticleColors, inner.color);
        Assert.InRange(button, 1, 2);

        Input.SetButton("Button" + button, true);
        Engine.Frame();
        // The matching button locks near as the only entry in targetPool and counts one player
        // attack.
        Assert.Equal(new[] { near }, auto.targetPool);
        Assert.Equal(1, LocalGame.playerManager.playerInfo.playerAttacks);
        var outer = auto.targetReticle.GetComponent<TargetMarker>().outerMarker;
        // Locking shows the outer marker with its Animator running and hides the inner one, and
        // the outer marker takes the inner marker's colour.
        Assert.True(outer.activeSelf && !inner.gameObject.activeSelf && outer.GetComponent<Animator>().enabled);
        Assert.Equal(inner.color, outer.GetComponent<SpriteRenderer>().color);

        // Moving far to z = -5 puts it on the jaws' attack volume. Far must then enter attackPool,
        // become a child of the attack trigger and turn kinematic.
        far.transform.position = new Vector3(0, 0, -5);
        Engine.Frame();
        Assert.Equal(new[] { far }, auto.attackPool);
        Assert.True(far.transform.parent == auto.attackTrigger.transform && far.rigidBody.isKinematic);
        // A 500-point hit from the hero on the locked enemy must empty targetPool at once, with no
        // frame in between.
        ActorEvents.eventDamageDealt.Invoke(Hit(500, hero, near));
        Assert.Empty(auto.targetPool);
        auto.targetReticle.GetComponent<TargetMarker>().HideMarkers();
        Assert.False(auto.targetReticle.activeSelf);
    }
}
