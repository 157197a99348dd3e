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
        Player sub = null;
        GameObject template = null;
        DamageReceiver drone = null;
        Engine.Build(() =>
        {
            var manager = new GameObject("PlayerManager").AddComponent<PlayerManager>();
            sub = new GameObject("Sub").AddComponent<Player>();
            (sub.transform.position, sub.speed) = (new Vector3(0, 0, -2), 0);
            sub.Add<Collider>();
            sub.weapon = sub.Gun(Vector3.zero, manager);
            var hud = new GameObject("Hud").AddComponent<Canvas>().Add<TargetingHUD>(h => h.layerMask = 1);
            template = hud.Child("Reticle");
            template.AddComponent<Image>();
            template.AddComponent<Canvas>();
            template.AddComponent<CanvasGroup>();
            template.AddComponent<CanvasGroupTransition>().alphaCurve = new AnimationCurve();
            template.AddComponent<TargetingHUDReticle>();
            template.AddComponent<Outline>();
            template.AddComponent<Outline>().enabled = false;
            template.SetActive(false);
            hud.targetReticlePrefab = template;
            drone = new GameObject("Drone").AddComponent<DamageReceiver>();
            (drone.transform.position, drone.health) = (new Vector3(0, 0, 20), 100);
            drone.Add<Collider>();
            drone.Child("Body").AddComponent<SkinnedMeshRenderer>();
            drone.Add<Targetable>(t => t.activeGradient = UiHelpers.Gradient(Color.black, Color.red));
            drone.Add<TargetingHUDTracker>();
        });
        sub.Begin();
        Engine.Frame();
        var reticle = drone.GetComponent<TargetingHUDTracker>().reticleInstance;
        Assert.Equal(new Vector3(960, 540, 20), reticle.transform.position);
        Assert.Equal(Color.red, reticle.GetComponent<Image>().color);
        Assert.Equal(new[] { false, true }, reticle.GetComponents<Outline>().Select(o => o.enabled));

        Input.SetMousePosition(new Vector3(960, 540));
        Input.SetButton("Fire1", true);
        Engine.Run(0.1f);
        Assert.InRange(drone.health, 86, 90);
        var glow = drone.GetComponentInChildren<SkinnedMeshRenderer>();
        Assert.True(Engine.RunUntil(() => DynamicGI.GetEmissive(glow).r > 0.9f, 1.5f));
        Assert.True(Engine.RunUntil(() => DynamicGI.GetEmissive(glow).r < 0.1f, 1.5f));
        Assert.True(drone.GetComponent<Targetable>().isActiveTarget);
        GameEvents.eventPlayerTargetChanged.Invoke(sub.transform);
        Engine.Frame();
        Assert.False(drone.GetComponent<Targetable>().isActiveTarget);
        Assert.Equal(Color.black, DynamicGI.GetEmissive(glow));
    }
}
