/*
 * Builds the level-select menu from the game manager's level list and the saved player data, and
 * starts the chosen level. Awake creates one button per level, subscribes to save changes and
 * selects the last saved level. OnPlayerData re-checks lock states whenever the save changes.
 * StartLevel runs an async load sequence, and the debug methods edit the save directly.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BranoTia.SubmarineSlots.Components;
using System;
using DG.Tweening;
using BranoTia.Extensions;
using BranoTia.SubmarineSlots.Core;
using BranoTia.SubmarineSlots.ScriptableObjects;
using BranoTia.Utility;
using Random = UnityEngine.Random;
    
[RequireComponent(typeof(CanvasGroup))]
public class MainMenuScreen : MonoBehaviour {

    [SerializeField] protected Button _upgradeButton;
    [SerializeField] protected UpgradeMenu _upgradeMenu;
    [SerializeField] protected RectTransform _levelsParent;
    [SerializeField] protected GameObject _levelButtonPrefab;
    private LevelButton _selectedLevelButton;
    protected List<LevelButton> _levelButtons = new List<LevelButton>();

    [SerializeField, Range(0, 10)] protected float submergeDrag = 5.0f;
    [SerializeField] protected AutoRotate _cameraRotator;
    [SerializeField] protected float _cameraResetTime = 1.0f;
    [SerializeField] protected float _animTime = 1.0f;
    [SerializeField] protected ParticleSystem _levelLoadParticles;
    [SerializeField] protected AudioSource _music;

    protected CanvasGroup _group;

    private void Awake() {
        _group = GetComponent<CanvasGroup>();
        _upgradeButton.onClick.AddListener(ShowUpgradeMenu);

        // Level index i reads save.LevelScore[i], so the save arrays must be at least as long as
        // Levels.
        PlayerSaveData save = SubSaveDataManager.instance.playerData;

        SubSaveDataManager.instance.OnPlayerDataChanged += OnPlayerData;

        for (var i = 0; i < GameManager.Instance.Levels.Length; i++) {
            LevelData data = GameManager.Instance.Levels[i];
            var lvlButton = Instantiate(_levelButtonPrefab, _levelsParent).GetComponent<LevelButton>();
            lvlButton.OnClick += SelectedLevelButton;
            lvlButton.Level = data;
            lvlButton.Score = save.LevelScore[i].FriendlyNumber();
            lvlButton.Index = i;
            lvlButton.Setup(save.LifetimeCredits);
            _levelButtons.Add(lvlButton);
        }

        // Restores the saved selection; if that level is locked, SelectedLevelButton does nothing
        // and _selectedLevelButton stays null.
        SelectedLevelButton(_levelButtons[save.LastLevelSelected]);
    }

    private void OnDestroy() {
        SubSaveDataManager.instance.OnPlayerDataChanged -= OnPlayerData;
    }

    /// <summary>
    /// Locked buttons are ignored. Otherwise the highlight moves from the previous button, and the
    /// index is saved only when it changed, so picking the same level again does not save.
    /// </summary>
    private void SelectedLevelButton(LevelButton button) {
        if (button.Unlocked) {
            if (_selectedLevelButton != null) _selectedLevelButton.Selected = false;
            button.Selected = true;
            _selectedLevelButton = button;

            PlayerSaveData save = SubSaveDataManager.instance.playerData;

            if (save.LastLevelSelected != button.Index) {
                save.LastLevelSelected = button.Index;
                SubSaveDataManager.instance.SavePlayerData();
            }
        }
    }

    /// <summary>
    /// Refreshes each button's lock state from lifetime credits and sets LevelUnlocked for any
    /// button whose state flipped, then saves once after the loop instead of once per button.
    /// </summary>
    private void OnPlayerData() {
        PlayerSaveData save = SubSaveDataManager.instance.playerData;
        var dirty = false;
        for (var i = 0; i < _levelButtons.Count; i++) {
            LevelButton lvlButton = _levelButtons[i];
            var wasUnlocked = lvlButton.Unlocked;
            lvlButton.UpdateLocked(save.LifetimeCredits);
            if (wasUnlocked != lvlButton.Unlocked) {
                save.LevelUnlocked[i] = true;
                dirty = true;
            }
        }

        if (dirty) {
            SubSaveDataManager.instance.SavePlayerData();
        }
    }

    #region Screens

    private void ShowUpgradeMenu() {
        _upgradeMenu.Show();
    }

    #endregion

    #region Button exposure

    public void StartLevel() {
        LoadAndPlayLevel().Forget();
    }

    /// <summary>
    /// Disables the menu and stops camera rotation by destroying its component. It plays the
    /// particles and waits _animTime seconds (1.0 gives 1000 ms), fades the music over half a
    /// second, then awaits the level load before raising the new-game event.
    /// </summary>
    private async Task LoadAndPlayLevel() {
        _group.interactable = false;

        Destroy(_cameraRotator);
        
        if (_levelLoadParticles) _levelLoadParticles?.Play();

        await Task.Delay(Mathf.CeilToInt(_animTime * 1000));
        
        _music.DOFade(0, 0.5f);

        // Needs a selected level; it is null if the saved level was locked and none was picked
        // since.
        await GameManager.PlayLevel(_selectedLevelButton.Level);
        GameEvents.eventStartNewGame.Invoke();
    }

    public void DEBUG_ResetSaveData() {
        SubSaveDataManager.instance.ResetPlayerData();
    }

    public void DEBUG_UnlockEverything() {
        SubSaveDataManager.instance.MaxOutPlayerData();
    }

    public void DEBUG_10FreeCredits() {
        PlayerSaveData playerData = SubSaveDataManager.instance.playerData;
        playerData.Credits += 10;
        playerData.LifetimeCredits += 10;
        SubSaveDataManager.instance.SavePlayerData();
    }

    /// <summary>
    /// Adds value to both Credits and LifetimeCredits, then saves.
    /// </summary>
    public void DEBUG_FreeCredits(int value) {
        PlayerSaveData playerData = SubSaveDataManager.instance.playerData;
        playerData.Credits += value;
        playerData.LifetimeCredits += value;
        SubSaveDataManager.instance.SavePlayerData();
    }

    /// <summary>
    /// Raises only LifetimeCredits by 500 and leaves Credits unchanged.
    /// </summary>
    public void DEBUG_UnlockLevels() {
        SubSaveDataManager.instance.playerData.LifetimeCredits += 500;
        SubSaveDataManager.instance.SavePlayerData();
    }

    #endregion
}
