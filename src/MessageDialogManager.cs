/*
 * Gives a single Instance that builds dialogs from a prefab and fills them through MessageDialog's
 * setters.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageDialogManager : MonoBehaviour
{
    [SerializeField]
    private GameObject messageDialogCanvasPrefab;

    public GameObject MessageDialogCanvasPrefab
    {
        get
        {
            return messageDialogCanvasPrefab;
        }
    }

    public static MessageDialogManager Instance;

    private void Awake()
    {
        // Each Awake overwrites Instance, so the last manager to wake is the one used.
        Instance = this;
    }

    public MessageDialog NewMessageDialog(string title = "", string message = "", MessageDialog.DialogTypes type = MessageDialog.DialogTypes.Info, string key ="")
    {
        // Both a title and a message are required. Without them no dialog is made and callers get
        // null.
        if (string.IsNullOrEmpty(title) || string.IsNullOrEmpty(message))
        {
            return null;
        }

        GameObject d = Instantiate(messageDialogCanvasPrefab);
        d.name = "_DialogMessageCanvas";
        // The prefab's root must carry MessageDialog, or the setter calls that follow fail.
        MessageDialog md = d.GetComponent<MessageDialog>();
       
        md.DialogSetType(type);
        md.DialogSetTitle(title);
        md.DialogSetMessage(message);
        md.DialogSetHintKey(key);
        return md;


    }
}
