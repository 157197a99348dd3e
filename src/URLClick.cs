/*
 * Opens the URL field with the system handler when the Button on this object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class URLClick : MonoBehaviour
{
    public string URL;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OpenLink);
    }

    public void OpenLink()
    {
        Application.OpenURL(URL);
    }
}
