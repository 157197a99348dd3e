// The scenes of the build, made from the project's classes with blank placeholder art: 0 the boot,
// 3 the login, 4 the menu.
using System;
using System.Collections.Generic;
using BranoTia;
using BranoTia.SubmarineSlots.ScriptableObjects;
using SolvoNix;
using SolvoNix.Audio;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static class Scenes
    {
        /// <summary>
        /// Build indices; the level select and level indices come from SubmarineScenes.
        /// </summary>
        public const int Boot = 0, Login = 3, Menu = 4;

        /// <summary>
        /// Program calls this before it loads Boot, so every index here has a builder when loading
        /// starts.
        /// </summary>
        public static void Declare()
        {
            Engine.AddScene(Boot, "Boot", BuildBoot);
            Engine.AddScene(Login, "Login", BuildLogin);
            Engine.AddScene(Menu, "Menu", BuildMenu);
            Engine.AddScene(SubmarineScenes.LevelSelect, "LevelSelect", SubmarineScenes.BuildLevelSelect);
            Engine.AddScene(SubmarineScenes.Level, "Level", SubmarineScenes.BuildLevel);
        }

        /// <summary>
        /// The game's persistent managers, then the splash, whose fade-out loads the login scene.
        /// </summary>
        public static void BuildBoot()
        {
            var camera = Add<Camera>("Main Camera");
            // The tag lets Camera.main find this camera.
            camera.tag = "MainCamera";
            camera.gameObject.AddComponent<DontDestroyOnLoad>();
            Add<InputController>("InputController").gameObject.AddComponent<DontDestroyOnLoad>();

            var loader = Add<SceneLoader>("SceneLoader");
            loader.gameObject.AddComponent<DontDestroyOnLoad>();
            loader.loadingCanvas = Ui<Canvas>("LoadingCanvas", loader.transform);
            loader.loadingCanvas.gameObject.AddComponent<CanvasGroup>();
            // The loading canvas starts disabled.
            loader.loadingCanvas.enabled = false;
            loader.progressBar = Ui<Slider>("Progress", loader.loadingCanvas.transform);
            loader.fadeTime = 0.5f;
            // Fade in is a straight line from 0 to 1 (tangents 1), fade out a straight line from 1
            // to 0 (tangents -1), each over fadeTime's half second.
            loader.fadeInCurve = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
            loader.fadeOutCurve = new AnimationCurve(new Keyframe(0, 1, -1, -1), new Keyframe(1, 0, -1, -1));
            loader.eventLoadSuccess.AddListener(loader.OnHideLoadingScreen);

            Add<LocalizationManager>("LocalizationManager");

            PlayerManagerParts(new GameObject("PlayerManager"));

            var game = AddGameManager();

            var splash = Ui<SplashScreen>("Splash", Ui<Canvas>("SplashCanvas", null).transform);
            // The splash's own Image is its only fade object.
            splash.fadeObjects.Add(splash.gameObject.AddComponent<Image>());
            splash.fadeInGradient = new Gradient();
            splash.fadeOutGradient = new Gradient();
            // The methods are named by strings, so the compiler doesn't check them against
            // SplashScreen or SceneLoader.
            splash.startupCalls.Add(Call(splash, "Begin"));
            splash.fadeOutCompleteCalls.Add(Call(loader, "LoadLoginScene"));
            // Set reaches the field by reflection, whatever its access.
            Set(game, "_splashScreen", splash);
        }

        /// <summary>
        /// The persistent PlayerManager with the player's wallet, inventory and actor; the menu's UI
        /// manager spawns the same when a scene starts without one.
        /// </summary>
        public static void PlayerManagerParts(GameObject player)
        {
            player.AddComponent<PlayerManager>();
            player.AddComponent<PlayerInfo>();
            player.AddComponent<PlayerInventory>();
            player.AddComponent<PlayerController>();
            var character = player.AddComponent<SolvoNix.Actors.LucidActor>();
            character.isPlayerCharacter = true;
            // A blank character definition, made fresh for each player object.
            character.characterDefinition = ScriptableObject.CreateInstance<SolvoNix.Actors.ActorCharacterData>();
        }

        /// <summary>
        /// The persistent GameManager with its mixer and levels; a scene that holds another copy
        /// (the login, reached again after a logout) keeps the first.
        /// </summary>
        public static GameManager AddGameManager()
        {
            // BuildBoot and BuildLogin both call this, so each load of the login scene builds a
            // new GameManager along with new levels and a new game over prefab.
            var game = Add<GameManager>("_GameManager");
            var mixer = new AudioMixer { name = "Mixer" };
            Set(game, "_mixer", mixer);
            // Each mixer group is a new, named object; none is taken from the mixer made above.
            Set(game, "_actionMixerGroup", new AudioMixerGroup { name = "Action" });
            Set(game, "_ambientMixerGroup", new AudioMixerGroup { name = "Ambient" });
            Set(game, "_musicMixerGroup", new AudioMixerGroup { name = "Music" });
            Set(game, "levels", Levels());
            Set(game, "_gameOverPrefab", SubmarineScenes.GameOverPrefab());
            return game;
        }

        /// <summary>The submarine game's levels, each with its spawner settings.</summary>
        public static LevelData[] Levels()
        {
            // The enemy and terrain prefabs are built once and shared by all three levels.
            var levels = new List<LevelData>();
            var enemy = SubmarineScenes.EnemyPrefab();
            var terrain = SubmarineScenes.TerrainPrefabs();
            // Unlock costs run 0, 100 and 500, in this order.
            foreach (var (name, cost) in new[] { ("Shallows", 0), ("Reef", 100), ("Trench", 500) })
            {
                var level = ScriptableObject.CreateInstance<LevelData>();
                // Sets both the asset's object name and the level's Name field.
                level.name = level.Name = name;
                level.UnlockCost = cost;
                // One second of ambience (44100 samples at 44100 Hz) and a sixty-second music
                // track per level.
                level.AmbientSounds = new[] { AudioClip.Create(name + " Ambience", 44100, 1, 44100, false) };
                level.MusicTrack = AudioClip.Create(name + " Music", 44100 * 60, 1, 44100, false);
                level.SpawnerSettings = ScriptableObject.CreateInstance<SpawnerSettings>();
                level.SpawnerSettings.Prefabs = new[] { enemy };
                level.TerrainPrefabs = terrain;
                levels.Add(level);
            }
            return levels.ToArray();
        }

        /// <summary>
        /// The login screen, and the account's screens that stay over the menu once the player is in
        /// (UserManager keeps its object across loads): the login, registration and password panels,
        /// the account screen, the leaderboard, news, custom data, friends, achievements and mail,
        /// dialogs, quit, privacy, the language selector and the loyalty points' rewards screen.
        /// </summary>
        public static void BuildLogin()
        {
            AddGameManager();
            var users = Ui<UserManager>("UserManager", null);
            users.gameObject.AddComponent<Canvas>();
            var root = users.transform;
            users.leaderboardFields = new LeaderboardFields();

            var board = Ui<MainMenuCanvas>("Leaderboard", root);
            ((RectTransform)board.transform).sizeDelta = new Vector2(600f, 700f);
            // One Loading object serves as both the manager's and the board's loading text.
            users.loadingText = board.leaderboardLoadingText = Ui<Text>("Loading", board.transform).gameObject;
            users.leaderboardEntryContainer = Ui<RectTransform>("Entries", board.transform).gameObject;
            // The entry stamp sits inside the entry container, gets its own placeholders, and is
            // hidden as a template.
            var stamp = Ui<LeaderboardEntry>("EntryStamp", users.leaderboardEntryContainer.transform);
            FillUi(stamp, stamp.transform);
            stamp.gameObject.SetActive(false);
            users.LeaderboardEntryStamp = stamp.gameObject;
            (users.firstPlaceIcon, users.secondPlaceIcon, users.thirdPlaceIcon) = (Art("First"), Art("Second"), Art("Third"));

            var reset = Ui<RectTransform>("ResetPasswordPanel", root);
            users.ResetPasswordPanel = reset.gameObject;
            users.RequestCodeButton = Click(reset, "RequestCode", users.RequestCode).gameObject;
            users.ChangePasswordButton = Click(reset, "ChangePassword", users.ChangePassword).gameObject;
            users.NewPassword = Ui<InputField>("NewPassword", reset);
            users.Code = Ui<InputField>("Code", reset);
            users.ChangePasswordUsername = Ui<InputField>("ChangePasswordUsername", reset);
            // Only the username field and RequestCode stay visible at first; the code, new
            // password and ChangePassword appear later.
            foreach (var hidden in new Component[] { users.NewPassword, users.Code, users.ChangePasswordButton.transform })
                hidden.gameObject.SetActive(false);

            // Runs after the explicit assignments above, so those fields keep their objects and
            // only the rest get placeholders; the lines below rely on it for registerPanel,
            // accountPanel, loginPanel, preLoginPanel, AutoLoginToggle, _LoginButton and
            // updateUserButton.
            FillUi(users, root);
            users.registerPanel.SetActive(false);
            users.accountPanel.SetActive(false);
            reset.gameObject.SetActive(false);
            users.AutoLoginToggle.onValueChanged.AddListener(_ => users.SetAutoToggle());
            Ui<TextMeshProUGUI>("ConnectionStatus", users.loginPanel.transform).gameObject.AddComponent<UserConnectionStatus>();
            Click(users.registerPanel.transform, "Register", users.UserRegister);
            // FillUi put the login button under the root; it moves into the login panel here.
            users._LoginButton.transform.SetParent(users.loginPanel.transform, false);
            users._LoginButton.onClick.AddListener(users.UserLogin);
            Click(users.loginPanel.transform, "ForgotPassword", users.OnResetPasswordButtonDown);
            Click(users.preLoginPanel.transform, "Guest", users.LogInGuestPlayer);
            Click(users.preLoginPanel.transform, "ShowRegister", users.ShowUserRegistration);
            // Each action gets a button of its name directly under the root.
            foreach (var (name, click) in new (string, UnityAction)[]
            {
                ("News", users.NewsLoad),
                ("CustomLoad", users.CustomDataLoad), ("CustomPost", users.CustomDataPost), ("Friends", users.UserFriends),
                ("AddFriend", users.UserFriendsAdd), ("RemoveFriend", users.UserFriendsRemove),
                ("Achievements", users.AchievementsLoad), ("PostProgress", users.AchievementsPost),
                ("Mail", users.MessagesLoad), ("SendMail", users.MessagesPost), ("PostScore", users.LeaderboardsPost),
            })
                Click(root, name, click);
            // The show listener is added after the clear, so the scores are cleared before board 1
            // is shown.
            Click(root, "ShowLeaderboard", users.ClearLeaderboardScores).onClick.AddListener(() => board.ShowLeaderboard(1));

            var account = Ui<PopulateAccountInfo>("AccountInfo", users.accountPanel.transform);
            // The account info and the user manager share one update button.
            Set(account, "updateAccountButton", users.updateUserButton);
            users.updateUserButton.onClick.AddListener(users.UpdatePlayerAccountInfo);
            // MyAccount opens the account screen from the root; AccountBack, inside the account
            // panel, is the back button.
            AccountButton("MyAccount", root, false);
            AccountButton("AccountBack", users.accountPanel.transform, true);
            Click(users.accountPanel.transform, "Logout", users.OnLogoutButtonDown);
            // Goes back to the pre-login panel with false as its argument.
            Click(users.accountPanel.transform, "ChangeUser", () => users.ShowPreLogin(false));
            Ui<QuitGameButton>("Quit", root);
            StoreKit.AddPrivacyButton(users.GetComponent<Canvas>());

            var dialogs = Ui<MessageDialogManager>("Dialogs", root);
            Set(dialogs, "messageDialogCanvasPrefab", Engine.Prefab("MessageDialogCanvas", DialogCanvas));

            var language = Ui<Dropdown>("Language", root);
            var actions = language.gameObject.AddComponent<LanguageSelectorActions>();
            // Both listeners ignore the chosen value.
            language.onValueChanged.AddListener(_ => actions.LocalizeHintText());
            language.onValueChanged.AddListener(_ => actions.LocalizeSlotsText());

            var rewards = Ui<VGRewardsManager>("Rewards", root);
            rewards.rewardsFlyNoticeDelay = 1f;
            rewards.rewardsFlyNoticePrefab = Engine.Prefab("RewardsFlyNotice", g =>
            {
                // Reads rewardpointsPerGame once, when this builder runs; later changes to the
                // field don't reach the text.
                g.AddComponent<TextMeshProUGUI>().text = "+§" + rewards.rewardpointsPerGame;
                // Each notice is built to remove itself after two seconds.
                g.AddComponent<DestroyOnTimer>().delayTime = 2f;
            });
            var screen = rewards.gameObject.AddComponent<VGRewardsUIController>();
            var details = Ui<VGRewardDetails>("Details", rewards.transform);
            FillUi(details, details.transform);
            // The details panel and its component are the same object, set through two fields.
            Set(screen, "_detailsPanel", details.gameObject);
            Set(screen, "_rewardDetails", details);
            var balance = Ui<VellanexMonitor>("Vellanex", rewards.transform);
            balance.audioClips = new[] { AudioClip.Create("Points", 22050, 1, 44100, false) };
            Set(screen, "_vellanex", balance.gameObject);
            screen.purchaseButton = Ui<RewardPurchaseMonitor>("Purchase", details.transform).GetComponent<Button>();
            screen.cancelButton = Ui<Button>("Cancel", details.transform);
            // Filled after the explicit fields so those are kept; the remaining fields'
            // placeholders go under the rewards object, which is also the screen's object.
            FillUi(screen, rewards.transform);
            screen.rewardsOptInToggle.onValueChanged.AddListener(_ => screen.OnRewardsOptInToggleChange(screen.rewardsOptInToggle));
            // Found by name because FillUi names each placeholder after its field; if
            // _rewardsPanel already held an object, this would return null.
            var catalogue = screen.transform.Find("_rewardsPanel");
            // Two catalogue rewards, priced 150 and 500.
            foreach (var (title, price, about) in new[] { ("Golden Hull", 150, "A gold-plated hull for your submarine."), ("Reef Pass", 500, "Opens the reef level for good.") })
            {
                var reward = ScriptableObject.CreateInstance<VGRewardObject>();
                (reward.name, reward.rewardTitle, reward.rewardPrice, reward.rewardDescription) = (title, title, price, about);
                reward.rewardImages.Add(Art(title));
                var tile = Ui<VGReward>(title, catalogue);
                FillUi(tile, tile.transform);
                // The tile's placeholders come first, then its reward object.
                Set(tile, "rewardObject", reward);
            }
            // The title, balance, catalogue and details all start hidden.
            foreach (var part in new[] { screen.rewardsTitle, screen.vellanex, catalogue.gameObject, details.gameObject })
                part.SetActive(false);
            Click(root, "OpenRewards", () => screen.ShowRewardsScreen(true));
            Click(rewards.transform, "CloseRewards", () => screen.ShowRewardsScreen(false));

            static Sprite Art(string name)
            {
                // A one-pixel sprite with its pivot at the lower left corner.
                var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero);
                sprite.name = name;
                return sprite;
            }

            static void AccountButton(string name, Transform parent, bool back)
            {
                var button = Ui<Button>(name, parent).gameObject.AddComponent<MyAccountButton>();
                button.isBackButton = back;
                // Both events are made non-null here.
                button.EventOnAccountButtonClick = new UnityEvent();
                button.EventOnBackButtonClick = new UnityEvent();
            }

            // The message dialog prefab: Yes and No record the answer and, as OK does, close the dialog
            // (a call set in the editor with its delay, which each copy keeps for itself).
            static void DialogCanvas(GameObject g)
            {
                g.AddComponent<Canvas>();
                var dialog = g.AddComponent<MessageDialog>();
                var panel = Ui<RectTransform>("Panel", g.transform);
                dialog.DialogWrapperPanel = panel.gameObject;
                foreach (var part in new[] { "InfoIcon", "AlertIcon", "WarningIcon", "QuestionIcon", "MessageControls", "QuestionControls" })
                    Set(dialog, part, Ui<RectTransform>(part, panel).gameObject);
                Set(dialog, "messageTitle", Ui<Text>("Title", panel));
                Set(dialog, "messageBody", Ui<Text>("Body", panel));
                Set(dialog, "DialogHintToggle", Ui<Toggle>("Hint", panel));
                // Binds the static CloseDialog's parameter to this dialog, giving a no-argument
                // UnityAction whose target is the dialog itself.
                var close = (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), dialog, ((Action<MessageDialog>)CloseDialog).Method);
                // The OK, Yes and No buttons go under the control groups made above, found by
                // their names.
                Click(panel.Find("MessageControls"), "OK", close);
                Click(panel.Find("QuestionControls"), "Yes", dialog.YesButtonClick).onClick.AddListener(close);
                Click(panel.Find("QuestionControls"), "No", dialog.NoButtonClick).onClick.AddListener(close);
                // The panel starts hidden.
                panel.gameObject.SetActive(false);
            }

            // The dialog is destroyed after a quarter of a second.
            static void CloseDialog(MessageDialog dialog) => dialog.Destroy(0.25f);
        }

        /// <summary>
        /// The menu shown after a login: the UI manager, which spawns the main menu, the menu music,
        /// the store, the settings kept in PlayerPrefs, and a fade from black once the music has started.
        /// </summary>
        public static void BuildMenu()
        {
            var ui = Add<UIManager>("UIManager");
            ui.mainMenuPrefab = MainMenuPrefab();
            ui.gameOverScreenPrefab = Engine.Prefab("GameOverScreen", g => g.AddComponent<Canvas>());
            // The UI manager's player prefab gets the same parts as the boot scene's player.
            ui.playerManagerPrefab = Engine.Prefab("PlayerManager", PlayerManagerParts);

            var music = Add<BGMClipPlayer>("BGMPlayer");
            var source = music.GetComponent<AudioSource>();
            source.playOnAwake = false;
            // When the menu loads with no GameManager, the source gets no mixer group;
            // mucicMixerGroup is the manager's field as named.
            source.outputAudioMixerGroup = GameManager.Instance ? GameManager.Instance.mucicMixerGroup : null;
            // Menu music runs 90 and 75 seconds, open-sea music 120, danger music 60.
            music.safezoneBGMClips.Add(Clip("Menu Theme", 90));
            music.safezoneBGMClips.Add(Clip("Harbour", 75));
            music.audioClips.Add(Clip("Open Sea", 120));
            music.dangerBGMClips.Add(Clip("Depths", 60));

            StoreKit.AddStore(ui);

            var settings = Ui<Canvas>("SettingsCanvas", null).transform;
            // Settings are keyed MusicOn, ActionSoundOn and ViewDistance, with their defaults
            // given as strings.
            var musicOn = Setting<Toggle, GameSettingControl>("Music", "MusicOn", "true", settings);
            var play = musicOn.gameObject.AddComponent<Music_Play>();
            musicOn.onValueChanged.AddListener(_ => play.OnToggleChange());
            var soundOn = Setting<Toggle, GameSettingControl>("ActionSound", "ActionSoundOn", "true", settings);
            var sound = soundOn.gameObject.AddComponent<Sound_Play>();
            soundOn.onValueChanged.AddListener(_ => sound.OnToggleChange());
            var view = Setting<Slider, GameSettingsControl>("ViewDistance", "ViewDistance", "500", settings);
            // The view distance slider goes up to 1000, with 500 as its default.
            view.maxValue = 1000;
            var distance = view.gameObject.AddComponent<View_Distance>();
            view.onValueChanged.AddListener(_ => distance.OnSliderChange());

            var preload = Ui<Canvas>("PreloadCanvas", null);
            var fade = Ui<Image>("Fade", Ui<Canvas>("FadeCanvas", null).transform);
            fade.color = Color.black;
            var fader = fade.gameObject.AddComponent<ScreenFadeInOut>();
            // The fade waits on the menu's music source, the same one the BGM player owns.
            Set(fader, "m_waitForAudioSource", true);
            Set(fader, "m_audioSource", source);
            Set(fader, "m_preloadCanvas", preload.transform);
            fader.DoFadeOut = false;
            // An empty next scene name.
            fader.NextScene = "";

            var prompter = Add<UserRatingPrompter>("RateUs");
            prompter.ratingURL = "https://store.example/rate";
            prompter.FeedBackURL = "https://example.com/feedback";
            prompter.rateUsStartPanel = Ui<RectTransform>("RateUsPanel", Ui<Canvas>("RateUsCanvas", null).transform).gameObject;
            UnityAction close = () => prompter.rateUsStartPanel.SetActive(false);
            // Each button runs its own action first, then hides the panel.
            Click(prompter.rateUsStartPanel.transform, "Review", prompter.LeaveReview).onClick.AddListener(close);
            Click(prompter.rateUsStartPanel.transform, "Feedback", prompter.LeaveFeedBack).onClick.AddListener(close);
            Click(prompter.rateUsStartPanel.transform, "NoThanks", prompter.DeclineFeedback).onClick.AddListener(close);
            // The panel stays hidden until CheckForRateUsPrompt runs on the UI manager's start.
            prompter.rateUsStartPanel.SetActive(false);
            ui.OnStart.AddListener(prompter.CheckForRateUsPrompt);
        }

        /// <summary>
        /// The main menu that the UI manager spawns: new game, play and continue buttons with their
        /// click sounds, and the store's buttons.
        /// </summary>
        public static GameObject MainMenuPrefab() => Engine.Prefab("MainMenu", go =>
        {
            var root = go.AddComponent<Canvas>();
            go.AddComponent<MainMenu>().MainMenuCanvas = root;
            var panel = Ui<Canvas>("Panel", go.transform);

            var newGame = Ui<Button>("NewGame", panel.transform);
            var button = newGame.gameObject.AddComponent<NewGameButton>();
            // New Game loads the level select scene.
            button.loadSceneIndex = SubmarineScenes.LevelSelect;
            newGame.onClick.AddListener(button.OnClick);

            var play = Ui<MainMenuPlayButton>("Play", panel.transform);
            ClickSound(play.gameObject.AddComponent<AudioSource>());
            // The play button's Animator is added but disabled.
            play.gameObject.AddComponent<Animator>().enabled = false;

            var resume = Ui<Button>("Continue", panel.transform);
            var cont = resume.gameObject.AddComponent<MainMenuContinueButton>();
            // ClickSound returns the source it set up, so the same source becomes the button's
            // active sound.
            cont.buttonActiveSound = ClickSound(resume.gameObject.AddComponent<AudioSource>());
            cont.mainMenuCanvasCanvas = root;
            cont.mainMenuCanvas = panel;
            resume.onClick.AddListener(cont.OnButtonClick);
            StoreKit.AddButtons(panel.transform);
        });

        static AudioSource ClickSound(AudioSource source)
        {
            source.playOnAwake = false;
            // 0.2 seconds, 8820 samples.
            source.clip = Clip("Click", 0.2f);
            return source;
        }

        /// <summary>
        /// Binds a new control to a PlayerPrefs key through three fields set by name; Set throws an
        /// ArgumentException if the binder type has none of them.
        /// </summary>
        static TControl Setting<TControl, TBinder>(string name, string key, string defaultValue, Transform parent)
            where TControl : Selectable where TBinder : Component
        {
            var control = Ui<TControl>(name, parent);
            var binder = control.gameObject.AddComponent<TBinder>();
            Set(binder, "selectable", control);
            Set(binder, "prefsKeyName", key);
            Set(binder, "defaultValue", defaultValue);
            return control;
        }
    }
}
