// The scenes of the build, made from the project's classes with blank placeholder art: 0 the boot,
// 3 the login, 4 the menu.
using System.Collections.Generic;
using BranoTia;
using BranoTia.SubmarineSlots.ScriptableObjects;
using SolvoNix;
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

            var loader = Add<SceneLoader>("SceneLoader");
            loader.gameObject.AddComponent<DontDestroyOnLoad>();
            loader.loadingCanvas = Ui<Canvas>("LoadingCanvas", loader.transform);
            loader.loadingCanvas.gameObject.AddComponent<CanvasGroup>();
            loader.loadingCanvas.enabled = false;
            loader.progressBar = Ui<Slider>("Progress", loader.loadingCanvas.transform);
            loader.eventLoadSuccess.AddListener(loader.OnHideLoadingScreen);

            Add<LocalizationManager>("LocalizationManager");

            var player = Add<PlayerManager>("PlayerManager");
            player.gameObject.AddComponent<PlayerInfo>();

            var game = Add<GameManager>("_GameManager");
            var mixer = new AudioMixer { name = "Mixer" };
            Set(game, "_mixer", mixer);
            Set(game, "_actionMixerGroup", new AudioMixerGroup { name = "Action" });
            Set(game, "_ambientMixerGroup", new AudioMixerGroup { name = "Ambient" });
            Set(game, "_musicMixerGroup", new AudioMixerGroup { name = "Music" });
            Set(game, "levels", Levels());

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
            foreach (var (name, cost) in new[] { ("Shallows", 0), ("Reef", 100), ("Trench", 500) })
            {
                var level = ScriptableObject.CreateInstance<LevelData>();
                level.name = level.Name = name;
                level.UnlockCost = cost;
                level.AmbientSounds = new[] { AudioClip.Create(name + " Ambience", 44100, 1, 44100, false) };
                level.MusicTrack = AudioClip.Create(name + " Music", 44100 * 60, 1, 44100, false);
                level.SpawnerSettings = ScriptableObject.CreateInstance<SpawnerSettings>();
                level.SpawnerSettings.Prefabs = new GameObject[0];
                level.TerrainPrefabs = new GameObject[0];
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

        /// <summary>The casino menu shown after a login.</summary>
        public static void BuildMenu()
        {
            var canvas = Ui<Canvas>("MenuCanvas", null);
            var menu = canvas.gameObject.AddComponent<MainMenu>();
            menu.MainMenuCanvas = canvas;
            var newGame = Ui<Button>("NewGame", canvas.transform);
            var button = newGame.gameObject.AddComponent<NewGameButton>();
            button.loadSceneIndex = 5;
            newGame.onClick.AddListener(button.OnClick);
        }
    }
}
