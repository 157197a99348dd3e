/*
 * Drives a prefab-based message window that is configured through its setters, most often by
 * MessageDialogManager right after it is instantiated. In Dialog mode, Update reapplies the icon,
 * control row, body font size and panel visibility every frame, so a type or hint key set after
 * creation shows on the next frame. Question answers are only stored, so callers poll
 * QuestionResponse. Destroy hides the canvas at once, stops that per-frame work and removes the
 * object after a delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MessageDialog : MonoBehaviour
{
    public enum DialogTypes { None, Info, Alert, Warning, Question }
    public enum MessageTypes { Dialog, Fullscreen }
    public MessageTypes MessageType;

    [Header("Dialog Settings")]
    public GameObject DialogWrapperPanel;
    public DialogTypes DialogType = DialogTypes.Info;
    [SerializeField]
    private GameObject InfoIcon;
    [SerializeField]
    private GameObject AlertIcon;
    [SerializeField]
    private GameObject WarningIcon;
    [SerializeField]
    private GameObject QuestionIcon;

    [Header("Message Settings")]
    [SerializeField]
    private Text messageTitle;
    public Text MessageTitle
    {
        get
        {

            return messageTitle;
        }
    }

    [SerializeField]
    private Text messageBody;
    public Text MessageBody
    {
        get
        {
            return messageBody;
        }
    }

    /// <summary>
    /// The slider limits come from float bounds on an int field. Update copies this value onto the
    /// body text every frame, so setting messageBody.fontSize directly is overwritten.
    /// </summary>
    [Range(10.0f, 96.0f)]
    public int MessageFontSize = 42;
    [SerializeField]
    private GameObject MessageControls;
    [SerializeField]
    private GameObject QuestionControls;
    public Text ConfirmationText;

    [Header("Hint Toggle Settings")]
    [SerializeField]
    private string hintKeyName = "";
    public string HintKeyName
    {
        get
        {
            return hintKeyName;
        }
    }


    [SerializeField]
    private Toggle DialogHintToggle;
    [SerializeField]
    private Toggle FullscreenHintToggle;

    /// <summary>
    /// Holds -1 until a button is pressed; Yes sets 1 and No sets 0. Nothing here sets it back to
    /// -1.
    /// </summary>
    int questionResponse = -1;
    public int QuestionResponse
    {
        get
        {
            return questionResponse;
        }
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Set by Destroy. Once it is true, Update stops refreshing the dialog while the canvas stays
    /// hidden.
    /// </summary>
    bool doDestruction = false;

    // Update is called once per frame
    void Update()
    {
        if (doDestruction)
        {
            return;
        }


        // Fullscreen messages get no per-frame work here, and the wrapper panel is not activated
        // for them.
        if (MessageType == MessageTypes.Dialog)
        {
            DisplayTypeIcon();
            DisplayControls();
            messageBody.fontSize = MessageFontSize;
            DialogWrapperPanel.SetActive(true);
        }
    }

    private void DisplayTypeIcon()
    {
        // None matches no case, so the icons keep whatever state they already had.
        switch (DialogType)
        {
            case DialogTypes.Alert:
                InfoIcon.SetActive(false);
                AlertIcon.SetActive(true);
                QuestionIcon.SetActive(false);
                WarningIcon.SetActive(false);
                break;
            case DialogTypes.Info:
                InfoIcon.SetActive(true);
                AlertIcon.SetActive(false);
                QuestionIcon.SetActive(false);
                WarningIcon.SetActive(false);
                break;
            case DialogTypes.Question:
                InfoIcon.SetActive(false);
                AlertIcon.SetActive(false);
                QuestionIcon.SetActive(true);
                WarningIcon.SetActive(false);
                break;
            case DialogTypes.Warning:
                InfoIcon.SetActive(false);
                AlertIcon.SetActive(false);
                QuestionIcon.SetActive(false);
                WarningIcon.SetActive(true);
                break;
        }
    }
    private void DisplayControls()
    {

        switch (DialogType)
        {
            case DialogTypes.Info:
            case DialogTypes.Warning:
            case DialogTypes.Alert:
                {
                    QuestionControls.SetActive(false);
                    MessageControls.SetActive(true);
                    // The hint toggle appears only when a hint key is set. A Question dialog
                    // leaves the toggle untouched.
                    if (hintKeyName.Length > 0)
                    {
                        DialogHintToggle.gameObject.SetActive(true);
                    }
                    else
                    {
                        DialogHintToggle.gameObject.SetActive(false);
                    }
                }
                break;
            case DialogTypes.Question:
                MessageControls.SetActive(false);
                QuestionControls.SetActive(true);
                break;
            default:
                // None leaves both control rows as they were.
                return;
        }

    }

    public void DialogSetType(DialogTypes type)
    {
        if (type != DialogType)
        {
            DialogType = type;
        }
    }
    public void DialogSetTitle(string title)
    {
        if (title != messageTitle.text)
        {
            messageTitle.text = title;
        }
    }
    /// <summary>
    /// Swaps the Text component the dialog writes to, rather than changing the title's text.
    /// </summary>
    public void DialogSetTitle(Text t)
    {
        if (MessageTitle != t)
        {
            messageTitle = t;
        }
    }
    public void DialogSetMessage(string message)
    {
        // The stored body always ends in "\n", so passing the same message again still differs.
        // For example, "Saved" is stored as "Saved\n", the next call compares "Saved" with
        // "Saved\n" and writes "Saved\n" again.
        if (message != MessageBody.text)
        {
            messageBody.text = message + "\n";
        }
    }

    public void DialogSetHintKey(string key)
    {
        if (key != hintKeyName)
        {
            hintKeyName = key;
        }
    }

    /// <summary>
    /// Dialog mode activates the panel every frame anyway, so this call matters mostly for
    /// Fullscreen messages.
    /// </summary>
    public void DialogShow()
    {
        DialogWrapperPanel.SetActive(true);
    }

    public void YesButtonClick()
    {
        questionResponse = 1;
    }

    public void NoButtonClick()
    {
        questionResponse = 0;

    }

    /// <summary>
    /// This overload takes only a float, so calling Destroy with a GameObject, as SelfDestruct
    /// does, still reaches UnityEngine.Object.Destroy.
    /// </summary>
    public void Destroy(float delay = 1.0f)
    {
        // Needs a Canvas on the same object. Hiding it here makes the dialog vanish at once while
        // the object lives on until the delay passes.
        GetComponent<Canvas>().enabled = false;
        doDestruction = true;
        StartCoroutine(SelfDestruct(delay));
    }

    IEnumerator SelfDestruct(float delay)
    {
        // With zero or a negative delay there is no yield, so the destroy is requested during the
        // Destroy call itself.
        if(delay > 0.0f)
        {
            yield return new WaitForSeconds(delay);
        }
        
        Destroy(gameObject);
    }

    void DefaultDelagate()
    {
    }
}
