/*
 * Pause menu view that loads the saved audio settings into three toggle sliders and writes every
 * change back to the settings save at once. OnShow pauses the game and makes new DOTween tweens
 * ignore time scale. ResumeGame undoes both and hides the view, and the main menu and quit actions
 * go through GameManager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using BranoTia.Extensions;
using BranoTia.FreshUI;
using BranoTia.SubmarineSlots.Components;
using BranoTia.SubmarineSlots.Core;
    
[RequireComponent(typeof(CanvasGroup))]
public class PauseScreen : UIView {
    [SerializeField] protected ToggleSlider _musicSlider;
    [SerializeField] protected ToggleSlider _ambientSlider;
    [SerializeField] protected ToggleSlider _sfxSlider;
    [SerializeField] protected Button _resumeButton;
    [SerializeField] protected Button _mainMenuButton;
    [SerializeField] protected Button _quitButton;

    private void Start() {
        // Values are set before the listeners are added below, so loading them does not trigger
        // any save.
        var settings = SubSaveDataManager.instance.SettingsData;
        _ambientSlider.IsOn = settings.ambientOn;
        _musicSlider.IsOn = settings.musicOn;
        _sfxSlider.IsOn = settings.soundFXOn;
        _ambientSlider.value = settings.ambientVolume;
        _musicSlider.value = settings.musicVolume;
        _sfxSlider.value = settings.soundFXVolume;

        _ambientSlider.OnToggle.AddListener(OnAmbientToggle);
        _musicSlider.OnToggle.AddListener(OnMusicToggle);
        _sfxSlider.OnToggle.AddListener(OnSFXToggle);

        _ambientSlider.OnSlider.AddListener(OnAmbientSlider);
        _musicSlider.OnSlider.AddListener(OnMusicSlider);
        _sfxSlider.OnSlider.AddListener(OnSFXSlider);

        _resumeButton.onClick.AddListener(ResumeGame);
        _mainMenuButton.onClick.AddListener(GotoMainMenu);
        _quitButton.onClick.AddListener(QuitGame);
    }

    /// <summary>
    /// Each handler writes one field and saves right away, so a change persists even if the menu is
    /// never hidden.
    /// </summary>
    private void OnSFXSlider(float value) {
        SubSaveDataManager.instance.SettingsData.soundFXVolume = value;
        SubSaveDataManager.instance.SaveSettings();
    }

    private void OnAmbientSlider(float value) {
        SubSaveDataManager.instance.SettingsData.ambientVolume = value;
        SubSaveDataManager.instance.SaveSettings();
    }

    private void OnMusicSlider(float value) {
        SubSaveDataManager.instance.SettingsData.musicVolume = value;
        SubSaveDataManager.instance.SaveSettings();
    }

    private void OnSFXToggle(bool isOn) {
        SubSaveDataManager.instance.SettingsData.soundFXOn = isOn;
        SubSaveDataManager.instance.SaveSettings();
    }

    private void OnMusicToggle(bool isOn) {
        SubSaveDataManager.instance.SettingsData.musicOn = isOn;
        SubSaveDataManager.instance.SaveSettings();
    }

    private void OnAmbientToggle(bool isOn) {
        SubSaveDataManager.instance.SettingsData.ambientOn = isOn;
        SubSaveDataManager.instance.SaveSettings();
    }

    /// <summary>
    /// Tweens created from now on ignore Time.timeScale, until ResumeGame switches the default
    /// back.
    /// </summary>
    private void OnShow() {
        GameManager.PauseGame();
        DOTween.defaultTimeScaleIndependent = true;
    }

    /// <summary>
    /// Saves once more on hide, although each handler has already saved.
    /// </summary>
    private void OnHide() {
        SubSaveDataManager.instance.SaveSettings();
    }

    private void QuitGame() {
        GameManager.QuitGame();
    }

    /// <summary>
    /// Passes ResumeGame as the callback, which resets the pause state and the tween default and
    /// hides this view.
    /// </summary>
    private void GotoMainMenu() {
        GameManager.GotoMainMenu(callback:ResumeGame).Forget();
    }

    private void ResumeGame() {
        GameManager.ResumeGame();
        DOTween.defaultTimeScaleIndependent = false;
        DoHide();
    }
}
