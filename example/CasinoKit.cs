// The casino's objects for a level scene: the slot engine's wrapper with its casino game and action
// canvas prefabs, the slots camera, and the slot machine's trigger zone with its screen (bets,
// paylines, credits, cash out).
using System.Collections.Generic;
using CSFramework;
using SolvoNix;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    /// <summary>
    /// Builds the casino's objects for a level scene from blank placeholders and wires the screen's
    /// buttons to their components; nothing here runs game logic itself.
    /// </summary>
    public static class CasinoKit
    {
        /// <summary>
        /// The bet amounts, shared by the screen's toggles (one "Bet N" toggle per entry, in this
        /// order) and the slot's bet list in CasinoGamePrefab, which takes its own copy, so both
        /// see the same four values in the same order.
        /// </summary>
        static readonly int[] Bets = { 1, 2, 5, 10 };

        /// <summary>
        /// Handles to the objects AddCasino creates, so the caller can reach them; AddCasino fills
        /// every field before it returns.
        /// </summary>
        public class Casino
        {
            public _3DSlotsWrapper wrapper;
            public SlotsCamera camera;
            public SLOTMachine machine;
            public ToggleGroup bets;
            public TMP_Dropdown paylines;
            public Button betButton, addCredits, cashOut;
            public Text credits;
        }

        /// <summary>
        /// Adds the casino at <paramref name="position"/>; call it inside a scene build (or Engine.Build). With no game manager in the game yet, pass
        /// <paramref name="gameManagerPrefab"/> for the wrapper to make one.
        /// </summary>
        public static Casino AddCasino(Vector3 position, bool multiDisplay = false, GameObject gameManagerPrefab = null)
        {
            var casino = new Casino();
            // The wrapper sits at the scene root, not under the casino root, so the position
            // passed in doesn't move it; gameManagerPrefab may stay null.
            var wrapper = casino.wrapper = Add<_3DSlotsWrapper>("_3DSlotsWrapper");
            wrapper.useMultiDisplay = multiDisplay;
            wrapper.casinoGamePrefab = CasinoGamePrefab();
            wrapper.actionCanvasPrefab = ActionCanvasPrefab();
            wrapper.gameManagerPrefab = gameManagerPrefab;

            // Only the camera and the machine go under this root, so they follow position; the
            // machine's screen is made at the scene root.
            var root = new GameObject("Casino").transform;
            root.position = position;
            var camera = casino.camera = Add<SlotsCamera>("SlotsCamera", root);
            // Display 1 only when multi-display is asked for and more than one display is
            // connected; with multiDisplay true but a single display, the camera stays on display
            // 0.
            camera.GetComponent<Camera>().targetDisplay = multiDisplay && Display.displays.Length > 1 ? 1 : 0;
            camera.gameObject.AddComponent<CasinoGameDisplay>();
            camera.slotsBackground = new GameObject("SlotsBackground");
            // Parenting with worldPositionStays false leaves the background at the camera's local
            // origin.
            camera.slotsBackground.transform.SetParent(camera.transform, false);
            camera.multiScreenPosition = new Vector3(0, 0, 2);
            camera.singleScreenPosition = new Vector3(0, 0.5f, 4);
            // Only the single-display camera gets a render texture; with multiDisplay it stays
            // unset.
            if (!multiDisplay) camera.renderTexture = new RenderTexture { name = "SlotsScreen" };

            var machine = casino.machine = Add<SLOTMachine>("SLOTMachine", root);
            machine.transform.localScale = new Vector3(6, 4, 6);
            machine.gameObject.AddComponent<Collider>().isTrigger = true;
            var screen = Ui<CanvasGroup>("SLOTScreen", null);
            var fader = screen.gameObject.AddComponent<CanvasGroupTransition>();
            // A straight alpha ramp from 0 at time 0 to 1 at time 1.
            fader.alphaCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            screen.gameObject.AddComponent<Canvas>();
            machine.SLOTScreen = screen.gameObject;

            casino.bets = Ui<ToggleGroup>("Bets", screen.transform);
            // Lets the player clear every toggle, so no bet may be selected when PlaceBet is
            // clicked.
            casino.bets.allowSwitchOff = true;
            foreach (int bet in Bets)
                Ui<Toggle>("Bet " + bet, casino.bets.transform).group = casino.bets;
            casino.paylines = Ui<TMP_Dropdown>("Paylines", screen.transform);
            casino.betButton = Ui<Button>("PlaceBet", screen.transform);
            var watcher = casino.betButton.gameObject.AddComponent<BetWatcher>();
            watcher.betsToggleGroup = casino.bets;
            // The watcher holds the group as a field and is also handed it on each click.
            casino.betButton.onClick.AddListener(() => watcher.SetCasinoBet(casino.bets));

            casino.addCredits = Ui<Button>("AddCredits", screen.transform);
            Ui<TextMeshProUGUI>("Label", casino.addCredits.transform);
            var add = casino.addCredits.gameObject.AddComponent<AddCredits>();
            // Both prompts are siblings on the screen, not children of the AddCredits button.
            add.addMoneyText = Label("InsertMoney", "Insert money to play", screen.transform).gameObject;
            add.selectGameText = Label("SelectGame", "Choose your bet", screen.transform).gameObject;
            casino.addCredits.onClick.AddListener(add.InsertCredits);

            casino.cashOut = Ui<Button>("CashOut", screen.transform);
            casino.cashOut.onClick.AddListener(casino.cashOut.gameObject.AddComponent<CashOut>().ClearCredits);
            casino.credits = Ui<Text>("Credits", screen.transform);
            casino.credits.gameObject.AddComponent<PlayerCurrencyDisplay>();
            // The screen is built fully, then hidden; its children stay inactive until the screen
            // object is activated again.
            screen.gameObject.SetActive(false);
            return casino;
        }

        static TextMeshProUGUI Label(string name, string text, Transform parent)
        {
            var label = Ui<TextMeshProUGUI>(name, parent);
            label.text = text;
            return label;
        }

        /// <summary>The slot machine: a slot game, its money and round labels, its reels' slot one level down.</summary>
        public static GameObject CasinoGamePrefab() => Engine.Prefab("CasinoGame", go =>
        {
            var game = go.AddComponent<SlotGame>();
            game.slot = Add<CustomSlot>("Slot", go.transform);
            // A new list copied from Bets, so changing the slot's list leaves the toggles' values
            // alone.
            game.slot.betList = new List<int>(Bets);
            game.textMoney = Ui<Text>("Money", go.transform);
            game.textRound = Ui<Text>("Round", go.transform);
        });

        /// <summary>The action game's HUD: the slot notice, the credits with their fly text, the round and the slot's money.</summary>
        public static GameObject ActionCanvasPrefab() => Engine.Prefab("ActionCanvas", go =>
        {
            var canvas = go.AddComponent<Canvas>();
            // One fly-text prefab is shared by the message machine and the credits monitor below.
            var flyText = Engine.Prefab("GainsFlyText", f => { f.AddComponent<TextMeshProUGUI>(); f.AddComponent<OnScreenMessage>(); });
            var osm = go.AddComponent<OSMMachine>();
            osm.targetCanvas = canvas;
            osm.OSMPrefab = flyText;
            var hud = go.AddComponent<ActionHUDScreen>();
            hud.SLOTNoticeText = Label("SLOTNotice", "Slot machine nearby", go.transform).gameObject;
            // The nearby notice starts hidden.
            hud.SLOTNoticeText.SetActive(false);

            var credits = Ui<CreditsMonitor>("Credits", go.transform);
            credits.gameObject.AddComponent<TextMeshProUGUI>();
            credits.gainsFlyTextPrefab = flyText;
            credits.audioSource = credits.gameObject.AddComponent<AudioSource>();
            // 22050 samples at 44100 Hz in one channel make a half-second coin clip.
            credits.audioSource.clip = AudioClip.Create("Coins", 22050, 1, 44100, false);
            Ui<TextMeshProUGUI>("Round", go.transform).gameObject.AddComponent<RoundWatcher>();
            Ui<SlotScoreWatcher>("SlotMoney", go.transform);
        });
    }
}
