// The scenes of the build, made from the project's classes with blank placeholder art: 0 the boot,
// 3 the login, 4 the menu.
using System.Collections.Generic;
using BranoTia;
using BranoTia.SubmarineSlots.ScriptableObjects;
using SolvoNix;
using SolvoNix.Audio;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static class Scenes
    {
        public const int Boot = 0, Login = 3, Menu = 4;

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
            camera.tag = "MainCamera";
            camera.gameObject.AddComponent<DontDestroyOnLoad>();
            Add<InputController>("InputController").gameObject.AddComponent<DontDestroyOnLoad>();

            var loader = Add<SceneLoader>("SceneLoader");
            loader.gameObject.AddComponent<DontDestroyOnLoad>();
            loader.loadingCanvas = Ui<Canvas>("LoadingCanvas", loader.transform);
            loader.loadingCanvas.gameObject.AddComponent<CanvasGroup>();
            loader.loadingCanvas.enabled = false;
            loader.progressBar = Ui<Slider>("Progress", loader.loadingCanvas.transform);
            loader.fadeTime = 0.5f;
            loader.fadeInCurve = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
            loader.fadeOutCurve = new AnimationCurve(new Keyframe(0, 1, -1, -1), new Keyframe(1, 0, -1, -1));
            loader.eventLoadSuccess.AddListener(loader.OnHideLoadingScreen);

            Add<LocalizationManager>("LocalizationManager");

            var player = Add<PlayerManager>("PlayerManager");
            player.gameObject.AddComponent<PlayerInfo>();
            player.gameObject.AddComponent<PlayerInventory>();

            var game = Add<GameManager>("_GameManager");
            var mixer = new AudioMixer { name = "Mixer" };
            Set(game, "_mixer", mixer);
            Set(game, "_actionMixerGroup", new AudioMixerGroup { name = "Action" });
            Set(game, "_ambientMixerGroup", new AudioMixerGroup { name = "Ambient" });
            Set(game, "_musicMixerGroup", new AudioMixerGroup { name = "Music" });
            Set(game, "levels", Levels());
            Set(game, "_gameOverPrefab", SubmarineScenes.GameOverPrefab());

            var splash = Ui<SplashScreen>("Splash", Ui<Canvas>("SplashCanvas", null).transform);
            splash.fadeObjects.Add(splash.gameObject.AddComponent<Image>());
            splash.fadeInGradient = new Gradient();
            splash.fadeOutGradient = new Gradient();
            splash.startupCalls.Add(Call(splash, "Begin"));
            splash.fadeOutCompleteCalls.Add(Call(loader, "LoadLoginScene"));
            Set(game, "_splashScreen", splash);
        }

        /// <summary>The submarine game's levels, each with its spawner settings.</summary>
        public static LevelData[] Levels()
        {
            var levels = new List<LevelData>();
            var enemy = SubmarineScenes.EnemyPrefab();
            var terrain = SubmarineScenes.TerrainPrefabs();
            foreach (var (name, cost) in new[] { ("Shallows", 0), ("Reef", 100), ("Trench", 500) })
            {
                var level = ScriptableObject.CreateInstance<LevelData>();
                level.name = level.Name = name;
                level.UnlockCost = cost;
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
        /// The login screen: UserManager with its panels and fields, the account screen's filler.
        /// </summary>
        public static void BuildLogin()
        {
            var canvas = Ui<Canvas>("LoginCanvas", null);
            var users = Ui<UserManager>("UserManager", canvas.transform);
            users.leaderboardFields = new LeaderboardFields();
            FillUi(users, users.transform);
            users.leaderboardFields.leaderboardEntryContainer = users.leaderboardEntryContainer;
            users.registerPanel.SetActive(false);
            users.accountPanel.SetActive(false);
            users.ResetPasswordPanel.SetActive(false);
            var account = Ui<PopulateAccountInfo>("AccountInfo", users.accountPanel.transform);
            FillUi(account, account.transform);
        }

        /// <summary>
        /// The menu shown after a login: the UI manager, which spawns the main menu, the menu music,
        /// the settings kept in PlayerPrefs, and a fade from black once the music has started.
        /// </summary>
        public static void BuildMenu()
        {
            var ui = Add<UIManager>("UIManager");
            ui.mainMenuPrefab = MainMenuPrefab();
            ui.gameOverScreenPrefab = Engine.Prefab("GameOverScreen", g => g.AddComponent<Canvas>());
            ui.playerManagerPrefab = Engine.Prefab("PlayerManager", g => g.AddComponent<PlayerManager>().gameObject.AddComponent<PlayerInfo>());

            var music = Add<BGMClipPlayer>("BGMPlayer");
            var source = music.GetComponent<AudioSource>();
            source.playOnAwake = false;
            source.outputAudioMixerGroup = GameManager.Instance ? GameManager.Instance.mucicMixerGroup : null;
            music.safezoneBGMClips.Add(Clip("Menu Theme", 90));
            music.safezoneBGMClips.Add(Clip("Harbour", 75));
            music.audioClips.Add(Clip("Open Sea", 120));
            music.dangerBGMClips.Add(Clip("Depths", 60));

            var settings = Ui<Canvas>("SettingsCanvas", null).transform;
            var musicOn = Setting<Toggle, GameSettingControl>("Music", "MusicOn", "true", settings);
            var play = musicOn.gameObject.AddComponent<Music_Play>();
            musicOn.onValueChanged.AddListener(_ => play.OnToggleChange());
            var soundOn = Setting<Toggle, GameSettingControl>("ActionSound", "ActionSoundOn", "true", settings);
            var sound = soundOn.gameObject.AddComponent<Sound_Play>();
            soundOn.onValueChanged.AddListener(_ => sound.OnToggleChange());
            var view = Setting<Slider, GameSettingsControl>("ViewDistance", "ViewDistance", "500", settings);
            view.maxValue = 1000;
            var distance = view.gameObject.AddComponent<View_Distance>();
            view.onValueChanged.AddListener(_ => distance.OnSliderChange());

            var preload = Ui<Canvas>("PreloadCanvas", null);
            var fade = Ui<Image>("Fade", Ui<Canvas>("FadeCanvas", null).transform);
            fade.color = Color.black;
            var fader = fade.gameObject.AddComponent<ScreenFadeInOut>();
            Set(fader, "m_waitForAudioSource", true);
            Set(fader, "m_audioSource", source);
            Set(fader, "m_preloadCanvas", preload.transform);
            fader.DoFadeOut = false;
            fader.NextScene = "";
        }

        /// <summary>
        /// The main menu that the UI manager spawns: new game, play and continue buttons with their
        /// click sounds.
        /// </summary>
        public static GameObject MainMenuPrefab() => Engine.Prefab("MainMenu", go =>
        {
            var root = go.AddComponent<Canvas>();
            go.AddComponent<MainMenu>().MainMenuCanvas = root;
            var panel = Ui<Canvas>("Panel", go.transform);

            var newGame = Ui<Button>("NewGame", panel.transform);
            var button = newGame.gameObject.AddComponent<NewGameButton>();
            button.loadSceneIndex = 5;
            newGame.onClick.AddListener(button.OnClick);

            var play = Ui<MainMenuPlayButton>("Play", panel.transform);
            Click(play.gameObject.AddComponent<AudioSource>());
            play.gameObject.AddComponent<Animator>().enabled = false;

            var resume = Ui<Button>("Continue", panel.transform);
            var cont = resume.gameObject.AddComponent<MainMenuContinueButton>();
            cont.buttonActiveSound = Click(resume.gameObject.AddComponent<AudioSource>());
            cont.mainMenuCanvasCanvas = root;
            cont.mainMenuCanvas = panel;
            resume.onClick.AddListener(cont.OnButtonClick);
        });

        static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(44100 * seconds), 2, 44100, false);

        static AudioSource Click(AudioSource source)
        {
            source.playOnAwake = false;
            source.clip = Clip("Click", 0.2f);
            return source;
        }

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
