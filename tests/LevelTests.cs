/*
 * Plays the submarine levels end to end. PlayLevel seeds the save, loads the selected level and
 * returns the player. Helpers such as Enemy, Tap, Click, Die and Until spawn enemies, fire, press
 * buttons and wait on conditions. Tests check scene loading, level setup from its data, terrain
 * streaming, combat rewards, lane moves, and the pause and game-over flows. They also check what
 * reaches the save file, the Combu account and the leaderboard, with some flows logging out and in
 * or restarting between steps.
 */
using System.IO;
using System.Linq;
using BranoTia;
using BranoTia.SubmarineSlots.Components;
using BranoTia.SubmarineSlots.Core;
using ControlFreak2;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SubmarineTestBase
{
    [Fact]
    public void PlayLoadsTheSelectedLevelAndUnloadsTheLevelSelect()
    {
        int started = 0;
        // Counting eventStartNewGame lets the test wait until the level has started;
        // LastLevelSelected 1 loads the Reef level and unloads LevelSelect.
        GameEvents.eventStartNewGame.AddListener(() => started++);
        PlayLevel(s => { s.LifetimeCredits = 100; s.LastLevelSelected = 1; });
        Assert.True(Until(() => started == 1, 2f));
        Assert.Equal("Level", Scene);
        Assert.False(SceneManager.GetSceneByBuildIndex(Example.SubmarineScenes.LevelSelect).isLoaded);
        Assert.Equal("Reef", GameManager.CurrentLevel.Name);
        Assert.Equal(1, GameManager.CurrentLevelIndex);
        Assert.Contains("Playing level Reef", Engine.log);
    }

    [Fact]
    public void TheLevelIsSetUpFromItsDataAndStarts()
    {
        var player = PlayLevel();
        var data = GameManager.CurrentLevel;
        var level = Find<LevelManager>();
        // Light intensity, fog density, player height and music come from the current level's
        // data. Both AudioSources on the level manager play and loop, and at least two terrain
        // pieces are queued before any time passes.
        Assert.Equal(data.LightIntensity, Find<Light>().intensity);
        Assert.Equal(data.FogDensity, RenderSettings.fogDensity);
        Assert.Equal(data.PlayerHeight, player.transform.position.y);
        Assert.False(player.SpotLight.activeSelf);
        Assert.Equal(data.MusicTrack, level.musicSource.clip);
        Assert.True(level.GetComponents<AudioSource>().All(a => a.isPlaying && a.loop));
        Assert.Equal(2, level.GetComponents<AudioSource>().Length);
        Assert.True(Find<TerrainGenerator>().TerrainQueue.Count() >= 2);
        // One second of running takes the player past z 15, and an enemy appears some time later.
        Engine.Run(1f);
        Assert.True(player.transform.position.z > 15f);
        Assert.True(Until(() => Find<SimpleEnemy>()));
    }

    [Fact]
    public void TerrainIsMadeAheadOfTheTrackerAndDroppedBehindIt()
    {
        var tracker = new GameObject("Tracker").AddComponent<Rigidbody>();
        var piece = Engine.Prefab("Rock");
        // The generator follows the tracker's transform; Setup places pieces 1000 apart, at z 0
        // and 1000.
        var terrain = Make<TerrainGenerator>(t => t.Set("_tracker", tracker.transform));
        terrain.TerrainPrefabs = new[] { piece };
        terrain.Setup();
        Assert.Equal(new[] { 0f, 1000f }, terrain.TerrainQueue.Select(p => p.position.z));
        tracker.velocity = new Vector3(0f, 0f, 500f);
        // At 500 units per second for 10 s the tracker reaches about z 5000. The last piece must
        // then be at least 5000 + 1500 − 1000 = 5500 and the first at least 2500, so pieces are
        // added ahead and removed behind. The z values are joined into the failure message.
        Engine.Run(10f);
        var z = terrain.TerrainQueue.Select(p => p.position.z).ToArray();
        Assert.True(z.Last() >= 5000f + 1500f - 1000f && z.First() >= 5000f - 2500f, string.Join(",", z));
    }

    [Fact]
    public void TorpedoesKillAnEnemyForScoreAndACredit()
    {
        var player = PlayLevel();
        player.transform.position += Vector3.forward * 500f;
        int spins = 0;
        GameEvents.eventSpinSlotReel.AddListener(() => spins++);
        // The first shot leaves 6 to 10 health, and the meter shows health / 20, so full health is
        // 20; the second shot, 0.3 s later, kills the enemy.
        var enemy = Enemy(60f);
        var health = enemy.GetComponent<DamageReceiver>();
        Engine.Frame();
        Click("Fire");
        Engine.Run(0.1f);
        Assert.InRange(health.health, 6, 10);
        Assert.Equal(health.health / 20f, health.healthMeterImage.fillAmount);
        Assert.True(GameObject.Find("Impact(Clone)").transform.position.z > player.transform.position.z);
        Engine.Run(0.2f);
        Click("Fire");
        Engine.Run(0.1f);
        Assert.False(enemy);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        // A kill gives 100 score and one credit and spins the slot reel once; after 1.1 s the
        // round counter reads 1.
        Assert.Equal(100, GameManager.CurrentScore);
        Assert.Equal((1, 1, 1), (Save.Credits, Save.LifetimeCredits, spins));
        Engine.Run(1.1f);
        Assert.Equal(1, LocalGame.gameManager.currentRound);
    }

    [Fact]
    public void AfterLogoutsFromTheLevelSelectAndTheMenuAKillSpinsTheSlotOnceAndPaysOneCredit()
    {
        // After two log-out and log-in cycles, a kill must still give one round and exactly one
        // credit, with no logged errors.
        ToLevelSelect();
        LogOutAndIn("Guest", "guest");
        LogOutAndIn("Guest", "guest");
        NewGame();
        Play();
        var enemy = Enemy(60f);
        Tap(enemy);
        Tap(enemy);
        Engine.Run(1.1f);
        Assert.Equal((1, 1), (LocalGame.gameManager.currentRound, Save.Credits));
        NoErrors();
    }

    [Fact]
    public void AnExplodableBlowsUpAndSetsOffItsNeighbour()
    {
        var boom = Engine.Prefab("Boom");
        // Barrels stand at x 0, 5, 50, 3 and −3. The first takes 250 damage against durability 200
        // and blows up, which sets off the three nearby barrels of durability 5. The one at x 50
        // remains, leaving four Boom effects.
        Explodable Barrel(float x, float durability) => Make<Explodable>(e =>
        {
            e.gameObject.AddComponent<Collider>();
            e.transform.position = new Vector3(x, 0f, 0f);
            (e.durability, e.ExplosionEffect, e.LayersAffected) = (durability, boom, ~0);
        });
        var (first, second, far, third, fourth) = (Barrel(0f, 200f), Barrel(5f, 5f), Barrel(50f, 5f), Barrel(3f, 5f), Barrel(-3f, 5f));
        first.TakeDamage(250f);
        Engine.Run(0.2f);
        Assert.False(first || second || third || fourth);
        Assert.True(far);
        Assert.Equal(4, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Boom(Clone)"));
    }

    [Fact]
    public void EachLanePressMovesTheSubmarineToItsLane()
    {
        var sub = PlayLevel().transform;
        // Right, right, left ends in lane 2, and the sub must settle exactly at x 1.95 and height
        // 68.
        Click("LaneRight");
        Engine.Run(0.5f);
        Click("LaneRight");
        Engine.Run(0.5f);
        Click("LaneLeft");
        Assert.True(Engine.RunUntil(() => sub.position.x == 1.95f, 10f), sub.position.x.ToString());
        Assert.Equal((2, 68f), (Find<LaneSnap>().currentLane, sub.position.y));
    }

    [Fact]
    public void TappingAnEnemysReticleFiresAtIt()
    {
        PlayLevel();
        Assert.True(Until(() => Find<SimpleEnemy>()));
        var enemy = Find<SimpleEnemy>().gameObject;
        // Each tap on the enemy fires at it: after one tap health is 6 to 10, and after two the
        // enemy is destroyed.
        Tap(enemy);
        Assert.InRange(enemy.GetComponent<DamageReceiver>().health, 6, 10);
        Tap(enemy);
        Assert.False(enemy);
    }

    [Fact]
    public void AKillsScoreIsPostedToTheLeaderboardOnceHoweverOftenItIsShown()
    {
        // The score is posted and the leaderboard shown twice, 1.5 s apart. Only one row appears:
        // alice, rank 1, score 100, with the First sprite, and the loading text is hidden.
        PlayLevel(logIn: () => LogIn("alice", "pw"));
        var enemy = Enemy(60f);
        Tap(enemy);
        Tap(enemy);
        Click("PostScore");
        Click("ShowLeaderboard");
        Engine.Run(1.5f);
        Click("ShowLeaderboard");
        Engine.Run(1.5f);
        var users = LocalGame.userManager;
        var row = Assert.Single(users.leaderboardEntryContainer.GetComponentsInChildren<LeaderboardEntry>());
        Assert.Equal(("1", "alice", "100"), (row.rankField.text, row.nameField.text, row.scoreField.text));
        Assert.Equal("First", row.topMarker.sprite.name);
        Assert.False(users.loadingText.activeSelf);
    }

    [Fact]
    public void PauseStopsTimeSavesAudioSettingsResumesAndQuits()
    {
        PlayLevel();
        Click("Pause");
        Engine.Run(0.5f);
        // While paused, timeScale is 0 and the pause panel is fully shown. Turning music off
        // stores musicOn false and brings the mixer's Music Volume below −100. The sfx slider
        // value 0.5 is written to subs_settings.json immediately.
        var pause = Find<PauseScreen>().GetComponent<CanvasGroup>();
        Assert.Equal((0f, 1f), (Time.timeScale, pause.alpha));
        Click("On", GameObject.Find("_musicSlider").transform);
        GameObject.Find("_sfxSlider").transform.Find("_slider").GetComponent<Slider>().value = 0.5f;
        Assert.False(SubSaveDataManager.instance.SettingsData.musicOn);
        Assert.Contains("\"soundFXVolume\": 0.5", File.ReadAllText(Path.Combine(dataPath, "subs_settings.json")));
        GameManager.Instance.Mixer.GetFloat("Music Volume", out float music);
        Assert.True(music < -100f);
        Click("_resumeButton");
        Engine.Run(0.5f);
        Assert.Equal((1f, 0f), (Time.timeScale, pause.alpha));
        Click("Pause");
        Click("_quitButton");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void OnThePausedLevelLogoutAndQuitAnsweredYesSaveTheAccountAndLogOut()
    {
        PlayLevel(logIn: () => LogIn("ann", "pw"));
        Click("Pause");
        // After logging out and in from the pause menu, a new game's kill gives 100 score.
        // Quitting with Yes logs the account out, and the score appears again after Restart and a
        // fresh login.
        LogOutAndIn("ann", "pw");
        NewGame();
        Play();
        Enemy(200f).GetComponent<DamageReceiver>().Die(null);
        Click("Pause");
        Click("Quit", LocalGame.userManager);
        Answer("Yes");
        Assert.True(Engine.RunUntil(() => Engine.quitRequested, 2f));
        Assert.False(Combu.CombuManager.localUser.authenticated);
        Restart();
        LogIn("ann", "pw");
        Assert.True(Until(() => Scene == "Menu"));
        Assert.Equal(100, LocalGame.playerManager.playerInfo.score);
    }

    [Fact]
    public void MainMenuFromPauseGoesBackToTheLevelSelectKeepingEarnedCredits()
    {
        PlayLevel();
        // Die(null) kills the enemy directly. Leaving through the main menu restores timeScale 1,
        // clears the current level and shows the cursor, while the save keeps the earned credit
        // and the Combu account keeps score 100.
        Enemy(200f).GetComponent<DamageReceiver>().Die(null);
        Click("Pause");
        Click("_mainMenuButton");
        Assert.True(Until(() => Scene == "LevelSelect" && !SceneManager.GetSceneByBuildIndex(Example.SubmarineScenes.Level).isLoaded));
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameManager.CurrentLevel);
        Assert.True(CFCursor.visible);
        Assert.Contains("\"Credits\": 1,", Saved);
        Assert.Equal(100, Combu.CombuManager.localUser.customData["score"]);
    }

    [Fact]
    public void RammedByAnEnemyTheGameIsOverAndTheBestScoreSaved()
    {
        PlayLevel();
        var hud = GameObject.Find("HUD");
        bool over = false;
        GameEvents.eventGameOver.AddListener(() => over = true);
        // Score 1500 appears as 1.5K on the game-over screen and is stored as the first level's
        // best, and the HUD is hidden. A second later the music volume has faded to about 0.8.
        GameManager.CurrentScore = 1500;
        var screen = Die();
        Assert.Equal("Score: 1.5K", screen.GetComponentInChildren<TMP_Text>().text);
        Assert.True(over);
        Assert.False(hud.activeSelf);
        Assert.Equal(1500, Save.LevelScore[0]);
        Assert.Contains("1500", Saved);
        Engine.Run(1f);
        Assert.InRange(Find<LevelManager>().musicSource.volume, 0.75f, 0.85f);
    }

    [Fact]
    public void PlayAgainReloadsTheLevelAndALowerScoreKeepsTheBest()
    {
        PlayLevel();
        GameManager.CurrentScore = 300;
        Die();
        // Play again must create a new Player that is running, with the game-over screen gone. A
        // later score of 200 is below the stored 300, so 300 stays the best, while the kill's
        // credit is still saved.
        var first = Player.Instance;
        Click("PlayAgain");
        Assert.True(Until(() => Player.Instance != first && Player.Instance.IsRunning && !Find<GameOverScreen>()));
        Assert.Equal("Shallows", GameManager.CurrentLevel.Name);
        Assert.Contains("Relaoding level Shallows", Engine.log);
        Enemy(200f).GetComponent<SimpleEnemy>().Kill();
        GameManager.CurrentScore = 200;
        Die();
        Assert.Equal(300, Save.LevelScore[0]);
        Assert.Contains("\"Credits\": 1,", Saved);
    }

    [Fact]
    public void MainMenuFromGameOverGoesBackToTheLevelSelect()
    {
        PlayLevel();
        GameManager.CurrentScore = 300;
        Die();
        // Returning to the menu resets the current score to 0, and the first level button shows
        // the best of 300 as 300m.
        Click("MainMenu");
        Assert.True(Until(() => Scene == "LevelSelect" && GameManager.CurrentScore == 0));
        Assert.Null(Find<GameOverScreen>());
        Assert.Equal("300m", Object.FindObjectsOfType<LevelButton>()[0].Score);
    }
}
