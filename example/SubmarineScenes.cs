// The submarine game's scenes, made from the project's classes with blank placeholder art: 5 the
// level select (level buttons, upgrade menu, stat panel), 6 the level (submarine, spawner, terrain,
// light, pause screen, targeting HUD; its enemy, terrain and game-over prefabs).
using System.Collections.Generic;
using BranoTia;
using BranoTia.FreshUI;
using UIManager = BranoTia.FreshUI.UIManager;
using BranoTia.SubmarineSlots.Components;
using BranoTia.Utility;
using RangedFloat = SolvoNix.RangedFloat;
using SolvoNix.Audio;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    /// <summary>
    /// Builds the two scenes in code; each Build method creates its objects and fills their
    /// serialized fields, and the prefab methods make the templates put into those fields.
    /// </summary>
    public static class SubmarineScenes
    {
        /// <summary>
        /// Scene indices as in the header, plus the physics layer every enemy is put on; the
        /// torpedo mask 1 &lt;&lt; 9 = 512 selects that layer alone.
        /// </summary>
        public const int LevelSelect = 5, Level = 6, EnemyLayer = 9;

        /// <summary>
        /// The level select: one button per level, play, upgrades with their stat panel, the
        /// dialogs they open, and the debug save buttons.
        /// </summary>
        public static void BuildLevelSelect()
        {
            var canvas = Ui<Canvas>("LevelSelectCanvas", null);
            var screen = canvas.gameObject.AddComponent<MainMenuScreen>();
            // Set names the serialized field by string, so the compiler can't check it; the string
            // must match MainMenuScreen's field exactly as written.
            Set(screen, "_levelsParent", Ui<RectTransform>("Levels", canvas.transform));
            Set(screen, "_levelButtonPrefab", LevelButtonPrefab());
            // Part makes a child named after the field and fills that field; this button gets no
            // click handler here.
            Part<Button>(screen, "_upgradeButton");
            Set(screen, "_upgradeMenu", UpgradeMenu(canvas.transform));
            Set(screen, "_cameraRotator", Add<AutoRotate>("MenuCamera"));
            Set(screen, "_animTime", 0.5f);
            Part<ParticleSystem>(screen, "_levelLoadParticles");
            var music = Part<AudioSource>(screen, "_music");
            music.clip = Clip("Menu Music", 60);
            music.loop = true;
            Click(canvas.transform, "Play", screen.StartLevel);
            // These four buttons call the screen's DEBUG_ methods.
            Click(canvas.transform, "ResetSave", screen.DEBUG_ResetSaveData);
            Click(canvas.transform, "UnlockEverything", screen.DEBUG_UnlockEverything);
            Click(canvas.transform, "FreeCredits", screen.DEBUG_10FreeCredits);
            Click(canvas.transform, "UnlockLevels", screen.DEBUG_UnlockLevels);

            // UIManager instantiates modals and notifications under its own transform, a child of
            // this canvas, and its Awake makes it UIManager.Instance.
            var dialogs = Ui<UIManager>("Dialogs", canvas.transform);
            Set(dialogs, "_modalPrefab", ModalPrefab());
            Set(dialogs, "_notificationPrefab", NotificationPrefab());
        }

        /// <summary>
        /// The level: LevelManager with the submarine, spawner, terrain and light, the HUD, the
        /// targeting HUD and the pause screen, and the casino whose slot the kills spin.
        /// </summary>
        public static void BuildLevel()
        {
            // The submarine comes first because the level manager's _player and the terrain
            // generator's _tracker both take it.
            var player = Submarine();
            var level = Add<LevelManager>("LevelManager");
            Set(level, "_player", player);
            Part<Spawner>(level, "_spawner");
            Part<Light>(level, "_light");
            Set(Part<TerrainGenerator>(level, "_terrainGenerator"), "_tracker", player.transform);

            var hud = Ui<Canvas>("HUD", null);
            hud.gameObject.AddComponent<DisableOnGameOver>();
            // Lane snapping sits on the submarine itself; LaneLeft and LaneRight step its current
            // lane down or up.
            var lanes = player.gameObject.AddComponent<LaneSnap>();
            lanes.playerTransform = player.transform;
            Click(hud.transform, "LaneLeft", lanes.CurrentLaneDecrease);
            Click(hud.transform, "LaneRight", lanes.CurrentLaneIncrease);
            var fire = Ui<FireWeaponButton>("Fire", hud.transform);
            // The Button goes on the Fire object itself, so a tap calls that object's
            // FireWeaponShooter.
            fire.gameObject.AddComponent<Button>().onClick.AddListener(fire.FireWeaponShooter);
            // PauseScreen() builds the pause screen on its own canvas; only its DoShow is wired
            // here.
            Click(hud.transform, "Pause", PauseScreen().DoShow);
            TargetingHud();
            CasinoKit.AddCasino(new Vector3(0f, 68f, 50f));
        }

        /// <summary>The targeting HUD: each enemy's tracker clones its reticle, whose tap fires at that enemy.</summary>
        static void TargetingHud()
        {
            var targeting = Ui<TargetingHUD>("TargetingHUD", Ui<Canvas>("TargetingCanvas", null).transform);
            // Mask 1 is 1 << 0, Unity's Default layer only.
            targeting.layerMask = 1;
            var reticle = Ui<TargetingHUDReticle>("Reticle", targeting.transform);
            reticle.gameObject.AddComponent<Image>();
            reticle.gameObject.AddComponent<Canvas>();
            reticle.gameObject.AddComponent<CanvasGroup>();
            // The CanvasGroupTransition is fetched, not added, so it must already be on the
            // reticle or this assignment throws; the curve runs alpha from 0 at time 0 to 1 at
            // time 1.
            reticle.GetComponent<CanvasGroupTransition>().alphaCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            reticle.gameObject.AddComponent<Outline>();
            // Of the two Outlines, only the second starts disabled.
            reticle.gameObject.AddComponent<Outline>().enabled = false;
            // Deactivated before it becomes targetReticlePrefab, so the template the trackers
            // clone stays hidden itself.
            reticle.gameObject.SetActive(false);
            targeting.targetReticlePrefab = reticle.gameObject;
        }

        public static GameObject[] TerrainPrefabs() => new[] { Engine.Prefab("Rocks"), Engine.Prefab("Wreck") };

        static Player Submarine()
        {
            var player = Add<Player>("Submarine");
            player.tag = "LocalPlayer";
            // The Rigidbody is fetched, not added; with gravity off it isn't pulled downward.
            player.GetComponent<Rigidbody>().useGravity = false;
            // Radius 3, against the enemy's 4.
            player.gameObject.AddComponent<SphereCollider>().radius = 3f;
            player.SpotLight = Add<Light>("SpotLight", player.transform).gameObject;
            var weapon = player.weapon = Add<WeaponShooter>("Torpedoes", player.transform);
            // LocalGame.playerManager is read once, at build time; a null there stays null in the
            // weapon.
            weapon.playerHandler = LocalGame.playerManager;
            weapon.muzzlePoint = Add<Transform>("Muzzle", weapon.transform);
            // The muzzle sits 4 units ahead along the submarine's local z axis.
            weapon.muzzlePoint.localPosition = new Vector3(0f, 0f, 4f);
            weapon.projectilePrefab = Engine.Prefab("Torpedo", g =>
            {
                var torpedo = g.AddComponent<Projectile>();
                // Only layer 9, the one EnemyPrefab puts every enemy on.
                torpedo.layerMask = 1 << EnemyLayer;
                torpedo.audioEffect = Engine.Prefab("TorpedoSound", s =>
                {
                    var audio = s.AddComponent<OneShotAudio>();
                    audio.audioClipPlaylist = Playlist("Torpedo");
                    // The sound object destroys itself once its one-shot finishes.
                    audio.destroyOnFinish = true;
                }).GetComponent<OneShotAudio>();
                torpedo.muzzleFlashPrefab = Effect("MuzzleFlash", 0.1f);
                torpedo.stoneImpactPrefab = Effect("Impact", 1f);
            });
            return player;
        }

        public static GameObject EnemyPrefab() => Engine.Prefab("Enemy", g =>
        {
            // Layer 9 is the only layer inside the torpedo's mask.
            g.layer = EnemyLayer;
            g.AddComponent<SimpleEnemy>().speed = 25f;
            g.AddComponent<SphereCollider>().radius = 4f;
            var health = g.AddComponent<DamageReceiver>();
            health.health = 20;
            // This ties the kill to the casino slot; GameManager counts each eventSpinSlotReel as
            // one queued spin and plays them one per slotReelQueueTick, or every 0.5 without a
            // PlayerManager.
            health.spinSlotsOnDeath = true;
            health.deathspawnPrefabs.Add(Effect("Explosion", 2f));
            // The ImageAccessor points at the Image on the same object.
            health.healthBarPrefab = Engine.Prefab("HealthBar", b => b.AddComponent<ImageAccessor>().image = b.AddComponent<Image>());
            // The tracker gives this enemy its reticle on the targeting HUD.
            g.AddComponent<TargetingHUDTracker>();
        });

        public static GameObject GameOverPrefab() => Engine.Prefab("GameOver", g =>
        {
            var screen = g.AddComponent<GameOverScreen>();
            g.GetComponent<Rigidbody>().useGravity = false;
            Part<TextMeshProUGUI>(screen, "_score");
            Click(g.transform, "PlayAgain", screen.UI_PlayAgain);
            Click(g.transform, "MainMenu", screen.UI_MainMenu);
        });

        static PauseScreen PauseScreen()
        {
            // ToggleSlider's Awake reads its ButtonGroups' buttons, so those are made, and wake, first.
            var groups = new Queue<ButtonGroup>();
            // Six groups serve three sliders with two sides each: even i is On and odd i is Off,
            // so in dequeue order slider one takes i=0 as On and i=1 as Off, slider two 2 and 3,
            // slider three 4 and 5.
            for (int i = 0; i < 6; i++) groups.Enqueue(Ui<ButtonGroup>(i % 2 == 0 ? "On" : "Off", null));
            var pause = Ui<PauseScreen>("PauseScreen", Ui<Canvas>("PauseCanvas", null).transform);
            pause.gameObject.AddComponent<UIViewHideOnStart>();
            foreach (var field in new[] { "_musicSlider", "_ambientSlider", "_sfxSlider" })
            {
                var toggle = Part<ToggleSlider>(pause, field);
                // Part returns the toggle, so its own _slider is filled beneath it.
                Part<Slider>(toggle, "_slider");
                foreach (var side in new[] { "_onButton", "_offButton" })
                {
                    var group = groups.Dequeue();
                    // With worldPositionStays false the group keeps its local position, rotation
                    // and scale under the toggle.
                    group.transform.SetParent(toggle.transform, false);
                    Set(toggle, side, group);
                }
            }
            // These three buttons are only assigned; no click handler is added here.
            foreach (var field in new[] { "_resumeButton", "_mainMenuButton", "_quitButton" }) Part<Button>(pause, field);
            return pause;
        }

        static UpgradeMenu UpgradeMenu(Transform parent)
        {
            var menu = Ui<UpgradeMenu>("UpgradeMenu", parent);
            menu.gameObject.AddComponent<UIViewHideOnStart>();
            foreach (var field in new[] { "_upgradeSound", "_cancelSound", "_errorSound" })
            {
                var sound = Part<AudioSource>(menu, field);
                // With playOnAwake off, the sounds stay silent when the menu wakes; each clip is
                // named after its field.
                sound.playOnAwake = false;
                sound.clip = Clip(field, 1);
            }
            foreach (var field in new[] { "_subSpeedButton", "_subStrengthButton", "_subTargettingButton", "_torpedoDamageButton",
                "_torpedoTrackingButton", "_torpedoSpeedButton", "_torpedoCountButton", "_rechargingHealthButton" })
            {
                var button = Part<UpgradeButton>(menu, field);
                // baseCost and creditsLabel carry no underscore; every string must match
                // UpgradeButton's fields as written.
                Set(button, "baseCost", 1);
                Part<TextMeshProUGUI>(button, "creditsLabel");
                Part<CanvasGroup>(button, "_inactiveGroup");
                Part<CanvasGroup>(button, "_activeGroup");
            }
            Click(menu.transform, "Close", menu.DoHide);

            var stats = Ui<PlayerStatGroup>("Stats", menu.transform);
            // These strings must match PlayerStatGroup's field names exactly as written.
            foreach (var field in new[] { "_creditsMeter", "_torpedoesMeter", "_strengthMeter", "_targettingMeter", "_speedMeter",
                "_toprpedoDamageMeter", "_toprpedoTrackingMeter", "_toprpedoSpeedMeter" })
            {
                var meter = Part<StatMeter>(stats, field);
                Part<Image>(meter, "_valueMask");
                Part<TextMeshProUGUI>(meter, "_countLabel");
                // Only the credits meter gets a _maxValue, 100000; the rest keep StatMeter's own
                // value.
                if (field == "_creditsMeter") Set(meter, "_maxValue", 100000);
            }
            return menu;
        }

        /// <summary>
        /// Template given to MainMenuScreen as _levelButtonPrefab; each part is a child named after
        /// its field.
        /// </summary>
        static GameObject LevelButtonPrefab() => Engine.Prefab("LevelButton", g =>
        {
            var button = g.AddComponent<LevelButton>();
            foreach (var field in new[] { "_title", "_loadingLabel", "_scoreLabel" }) Part<TextMeshProUGUI>(button, field);
            foreach (var field in new[] { "_activeGroup", "_lockedGroup", "_selectedGroup" }) Part<CanvasGroup>(button, field);
            foreach (var field in new[] { "_unlockMeter", "_icon" }) Part<Image>(button, field);
        });

        static Modal ModalPrefab()
        {
            // The text block and both button prefabs are made before the modal's callback, which
            // only links them.
            var text = Engine.Prefab("TextBlock", g => g.AddComponent<TextMeshProUGUI>());
            GameObject ButtonPrefab(string name) => Engine.Prefab(name, g => Ui<TextMeshProUGUI>("Label", g.AddComponent<Button>().transform));
            var action = ButtonPrefab("ActionButton");
            var cancel = ButtonPrefab("CancelButton");
            // UIManager.CreateOKCancelModal instantiates this and calls TextBlock, ActionButton
            // and CancelButton on the copy, whose fields hold these prefabs.
            return Engine.Prefab("Modal", g =>
            {
                var modal = g.AddComponent<Modal>();
                Part<TextMeshProUGUI>(modal, "_title");
                Part<RectTransform>(modal, "_objectParent");
                Set(modal, "_textBlockPrefab", text);
                Set(modal, "_actionButtonPrefab", action);
                Set(modal, "_cancelButtonPrefab", cancel);
            }).GetComponent<Modal>();
        }

        static Notification NotificationPrefab() => Engine.Prefab("Notification", g =>
        {
            var note = g.AddComponent<Notification>();
            Part<TextMeshProUGUI>(note, "_message");
            // The Button sits on the root object, beside the Notification.
            Set(note, "_button", g.AddComponent<Button>());
        }).GetComponent<Notification>();

        static T Part<T>(Component owner, string field) where T : Component
        {
            var part = Ui<T>(field, owner.transform);
            Set(owner, field, part);
            return part;
        }

        /// <summary>
        /// DestroyOnTimer's delayTime is the lifetime, e.g. 0.1 for the muzzle flash and 2 for the
        /// explosion.
        /// </summary>
        static GameObject Effect(string name, float lifetime) => Engine.Prefab(name, g => g.AddComponent<DestroyOnTimer>().delayTime = lifetime);

        static AudioClipPlaylist Playlist(string name)
        {
            // A runtime ScriptableObject instance, not a saved asset, holding one clip; volume and
            // pitch each get the pair 1, 1.
            var playlist = ScriptableObject.CreateInstance<AudioClipPlaylist>();
            playlist.clips = new List<AudioClip> { Clip(name, 1) };
            playlist.volume = new RangedFloat(1f, 1f);
            playlist.pitch = new RangedFloat(1f, 1f);
            return playlist;
        }
    }
}
