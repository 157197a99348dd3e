/*
 * Builds a MessageDialogManager whose dialog prefab is put together in code, then checks the
 * dialogs it makes. The checks cover title, body, type, hint key, which icon and controls show,
 * the recorded answer, and the delayed destroy. The prefab starts with its panel and hint toggle
 * hidden, so the tests can see the dialog turn them on.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UiHelpers;

public class MessageDialogTests : TestBase
{
    /// <summary>
    /// The part objects are named and placed under "Panel" so that Shown can reach them as
    /// "Panel/&lt;part&gt;". The title, body and hint are children of the root.
    /// </summary>
    static MessageDialogManager Manager() => Make<MessageDialogManager>(m => m.Set("messageDialogCanvasPrefab", Engine.Prefab("Dialog", g =>
    {
        g.AddComponent<Canvas>();
        var d = g.AddComponent<MessageDialog>();
        d.DialogWrapperPanel = Ui<RectTransform>("Panel", g.transform).gameObject;
        foreach (var part in new[] { "InfoIcon", "AlertIcon", "WarningIcon", "QuestionIcon", "MessageControls", "QuestionControls" })
            d.Set(part, Ui<RectTransform>(part, d.DialogWrapperPanel.transform).gameObject);
        d.Set("messageTitle", Ui<Text>("Title", g.transform)).Set("messageBody", Ui<Text>("Body", g.transform))
            .Set("DialogHintToggle", Ui<Toggle>("Hint", g.transform));
        d.DialogWrapperPanel.SetActive(false);
        g.transform.Find("Hint").gameObject.SetActive(false);
    })));

    static bool Shown(MessageDialog d, string part) => d.transform.Find("Panel/" + part).gameObject.activeSelf;

    [Fact]
    public void ManagerMakesADialogWithItsTitleMessageAndType()
    {
        var dialog = Manager().NewMessageDialog("Attention", "Quit the game?", MessageDialog.DialogTypes.Question, "quitHint");
        Assert.Equal("_DialogMessageCanvas", dialog.name);
        Assert.Equal("Attention", dialog.MessageTitle.text);
        // The body is stored with a trailing newline added to the given message.
        Assert.Equal("Quit the game?\n", dialog.MessageBody.text);
        Assert.Equal((MessageDialog.DialogTypes.Question, "quitHint"), (dialog.DialogType, dialog.HintKeyName));
        // A dialog with an empty title is not made; the manager returns null.
        Assert.Null(MessageDialogManager.Instance.NewMessageDialog("", "Quit the game?"));
    }

    [Fact]
    public void DialogShowsItsTypesIconAndControlsAndRecordsTheAnswer()
    {
        var dialog = Manager().NewMessageDialog("Attention", "Quit the game?", MessageDialog.DialogTypes.Question);
        Engine.Frame();
        Assert.True(dialog.DialogWrapperPanel.activeSelf);
        Assert.True(Shown(dialog, "QuestionIcon") && Shown(dialog, "QuestionControls"));
        Assert.False(Shown(dialog, "InfoIcon") || Shown(dialog, "MessageControls"));
        // The response is -1 until answered, and Yes records 1.
        Assert.Equal(-1, dialog.QuestionResponse);
        dialog.YesButtonClick();
        Assert.Equal(1, dialog.QuestionResponse);
        // Destroy(0.5f) hides the canvas at once. The object is still there at 0.4 s and gone by
        // 0.6 s.
        dialog.Destroy(0.5f);
        Assert.False(dialog.GetComponent<Canvas>().enabled);
        Engine.Run(0.4f);
        Assert.True(dialog);
        Engine.Run(0.2f);
        Assert.False(dialog);
    }

    [Fact]
    public void InfoDialogWithAHintKeyOffersTheHintToggle()
    {
        var dialog = Manager().NewMessageDialog("Saved", "Your game was saved.", MessageDialog.DialogTypes.Info, "saveHint");
        Engine.Frame();
        Assert.True(Shown(dialog, "InfoIcon") && Shown(dialog, "MessageControls"));
        Assert.False(Shown(dialog, "QuestionControls"));
        // An Info dialog given a hint key shows the hint toggle, which the prefab started hidden.
        Assert.True(dialog.transform.Find("Hint").gameObject.activeSelf);
    }
}
