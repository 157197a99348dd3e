/*
 * Tests the FreshUI views, the modal builder and the notification, along with the promise helpers
 * that wrap coroutines. Views and modals are built with Make and Set, and modal parts come from
 * small prefabs made by Labelled and Engine.Prefab. Asynchronous results are read from the
 * returned promises after advancing the Engine clock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AOFL.Promises.V1.Interfaces;
using AOFL.Promises.V1.States;
using BranoTia.Extensions;
using BranoTia.FreshUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UiHelpers;

public class FreshUiTests : TestBase
{
    /// <summary>
    /// Receives the OnShow and OnHide messages that a view sends to its children and records them
    /// in order.
    /// </summary>
    class Recorder : MonoBehaviour
    {
        public readonly List<string> calls = new List<string>();
        void OnShow() => calls.Add("show");
        void OnHide() => calls.Add("hide");
    }

    /// <summary>
    /// Promise stub for Runner: value stays -1 until Resolve stores the result.
    /// </summary>
    class Result : IPromise<int>
    {
        public int value = -1;
        public void Resolve(int v) => value = v;
    }

    /// <summary>
    /// Prefab holding the given component plus a child TextMeshProUGUI named Label. The modal
    /// writes the button or toggle text into that label.
    /// </summary>
    static GameObject Labelled<T>(string name) where T : Component =>
        Engine.Prefab(name, g => { g.AddComponent<T>(); Ui<TextMeshProUGUI>("Label", g.transform); });

    static Modal MakeModal() => Make<Modal>(m => m
        .Set("_title", Ui<TextMeshProUGUI>("Title", m))
        .Set("_objectParent", Ui<RectTransform>("Content", m))
        .Set("_textBlockPrefab", Engine.Prefab("Text", g => g.AddComponent<TextMeshProUGUI>()))
        .Set("_actionButtonPrefab", Labelled<Button>("Action"))
        .Set("_normalButtonPrefab", Labelled<Button>("Button"))
        .Set("_cancelButtonPrefab", Labelled<Button>("Cancel"))
        .Set("_togglePrefab", Labelled<Toggle>("Toggle"))
        .Set("_radioPrefab", Labelled<Toggle>("Radio"))
        .Set("_sliderPrefab", Engine.Prefab("Slider", g => g.AddComponent<Slider>()))
        .Set("_inputFieldPrefab", Engine.Prefab("Input", g => g.AddComponent<TMP_InputField>()))
        .Set("_horizontalGroupPrefab", Engine.Prefab("Row", g => { g.AddComponent<HorizontalLayoutGroup>(); g.AddComponent<ToggleGroup>(); })));

    [Fact]
    public void ViewFadesInAndOutTellingItsChildrenAndCanDestroyItself()
    {
        var view = Make<UIView>(v => Ui<Recorder>("Child", v));
        var group = view.GetComponent<CanvasGroup>();
        var child = view.GetComponentInChildren<Recorder>();
        view.HideInstant();
        Assert.Equal((0f, false, false), (group.alpha, group.interactable, group.blocksRaycasts));
        var shown = view.Show();
        Engine.Run(0.15f);
        Assert.False(shown.IsCompleted);
        // Show takes longer than 0.15 s but completes within the following second. The group is
        // then visible and takes input.
        Assert.True(Engine.RunUntil(() => shown.IsCompleted, 1f));
        Assert.Equal((1f, true, true), (group.alpha, group.interactable, group.blocksRaycasts));
        var waiting = view.WaitForHide();
        view.HideAndDestroy();
        // HideAndDestroy settles the WaitForHide promise at once, before the fade. The child has
        // heard hide, show, hide, and the object is destroyed within a second at alpha 0.
        Assert.True(waiting.IsCompleted);
        Assert.Equal(new[] { "hide", "show", "hide" }, child.calls);
        Assert.True(Engine.RunUntil(() => !view, 1f));
        Assert.Equal(0f, group.alpha);
    }

    [Fact]
    public void ViewHiddenOnStartBeginsInvisible()
    {
        var hider = Make<UIViewHideOnStart>(v => Ui<Recorder>("Child", v));
        Engine.Frame();
        Assert.Equal(0f, hider.GetComponent<CanvasGroup>().alpha);
        // UIViewHideOnStart hides on its first frame and sends its children a single hide.
        Assert.Equal(new[] { "hide" }, hider.GetComponentInChildren<Recorder>().calls);
    }

    [Fact]
    public void ModalReturnsTheButtonThePlayerClicks()
    {
        var modal = MakeModal();
        modal.SetTitle("Confirm Purchase");
        modal.TextBlock("Upgrade Torpedo Speed?");
        var upgrade = modal.ActionButton("Upgrade");
        modal.CancelButton("Cancel");
        UIObject heard = null;
        modal.OnInput(o => heard = o);
        var input = modal.AwaitInput();
        Engine.Frame();
        Assert.False(input.IsCompleted);
        upgrade.button.onClick.Invoke();
        Assert.Same(upgrade, heard);
        Assert.True(Await(input));
        // The clicked button's key, object name and label all equal the text it was created with.
        Assert.Equal("Upgrade", input.Result.key);
        Assert.Equal("Upgrade", upgrade.gameObject.name);
        Assert.Equal("Upgrade", upgrade.gameObject.GetComponentInChildren<TMP_Text>().text);
        Assert.Equal("Confirm Purchase", modal.Title);
    }

    [Fact]
    public void ModalFieldsAreSavedToAndLoadedFromPlayerPrefs()
    {
        var modal = MakeModal();
        var name = modal.InputField("name", "Ada");
        var music = modal.Toggle("Music", true);
        var volume = modal.Slider("volume", new Vector2(0f, 10f), 3f);
        modal.SaveToPrefs();
        // The toggle is stored as the string True, while the slider is stored as a float.
        Assert.Equal(("Ada", "True", 3f), (PlayerPrefs.GetString("name"), PlayerPrefs.GetString("Music"), PlayerPrefs.GetFloat("volume")));
        name.inputField.text = "Bob";
        music.toggle.isOn = false;
        volume.slider.value = 9f;
        modal.LoadFromPrefs();
        // Loading overwrites the edited values with the saved ones.
        Assert.Equal(("Ada", true, 3f), (name.inputField.text, music.toggle.isOn, volume.slider.value));
    }

    [Fact]
    public void RadiosGroupedInAModalTurnEachOtherOff()
    {
        var modal = MakeModal();
        var easy = modal.Radio("Easy", true);
        var hard = modal.Radio("Hard");
        modal.HorizontalGroup("Difficulty", easy, hard);
        hard.toggle.isOn = true;
        Assert.False(easy.toggle.isOn);
        // HorizontalGroup moves both radios into one row, whose ToggleGroup makes them exclusive.
        Assert.Same(hard.transform.parent, easy.transform.parent);
    }

    [Fact]
    public void SpacerGivenItsGapBeforeItsParentTakesItAlongTheRow()
    {
        var spacer = new UIObject(Ui<LayoutElement>("Space").gameObject, null);
        spacer.SetSpace(20f);
        spacer.SetParent(Ui<HorizontalLayoutGroup>("Row").transform);
        // The gap set before the spacer has a parent is applied as a min width once the spacer
        // joins a horizontal row.
        Assert.Equal(20f, spacer.layoutElement.minWidth);
    }

    [Fact]
    public void ModalKeysAreUniqueAndLookedUpStrictly()
    {
        var modal = MakeModal();
        modal.Button("OK");
        modal.Button("OK");
        // A duplicate key is logged rather than thrown, whereas looking up an unknown key throws.
        Assert.Contains("Error: Error adding OK, key already in use", Engine.log);
        Assert.Throws<Exception>(() => modal.GetObject("Back"));
    }

    [Fact]
    public void NotificationReportsClicksAndHidesAfterItsTimeout()
    {
        var note = Make<Notification>(n => n.Set("_message", Ui<TextMeshProUGUI>("Message", n)).Set("_button", Ui<Button>("Button", n)));
        Notification clicked = null, hidden = null;
        note.Message = "Torpedo Speed Upgraded";
        note.OnClick(n => clicked = n);
        note.OnHide(n => hidden = n);
        note.Show();
        // Timeout and MinWidth return the notification itself, so the calls can be chained.
        Assert.Same(note, note.Timeout(1f).MinWidth(300f));
        note.GetComponentInChildren<Button>().onClick.Invoke();
        Assert.Same(note, clicked);
        Engine.Run(0.9f);
        Assert.Null(hidden);
        Assert.Equal(1f, note.GetComponent<CanvasGroup>().alpha);
        Engine.Run(0.5f);
        // With a 1 s timeout, the note is still fully shown at 0.9 s. By 1.4 s it is hidden and
        // OnHide has been called.
        Assert.Same(note, hidden);
        Assert.Equal(0f, note.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(300f, note.GetComponent<LayoutElement>().minWidth);
        Assert.Equal("Torpedo Speed Upgraded", note.Message);
    }

    static IEnumerator Steps()
    {
        yield return new WaitForSeconds(0.5f);
        yield return null;
    }

    static IEnumerator Numbers()
    {
        yield return 1;
        yield return 2;
    }

    [Fact]
    public void CoroutinesAndWaitsSettleTheirPromises()
    {
        var mb = Make<Recorder>();
        var ran = mb.StartCoroutineAsPromise(Steps());
        var wait = mb.Wait(1f);
        var result = new Result();
        mb.StartCoroutine(mb.Runner<int>(Numbers(), result));
        Engine.Run(0.6f);
        Assert.Equal(PromiseState.Resolved, ran.State);
        Assert.Equal(PromiseState.Pending, wait.State);
        // Steps ends after 0.5 s plus one frame, so it has resolved by 0.6 s while the 1 s wait is
        // still pending. Runner resolves with the last value yielded, 2.
        Assert.Equal(2, result.value);
        Engine.Run(0.5f);
        Assert.Equal(PromiseState.Resolved, wait.State);
    }
}
