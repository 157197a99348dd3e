/*
 * Shows the button, its graphic and its text only while at least one of the listed canvases is
 * enabled, rechecking every canvasPollRate seconds of real time so a zero time scale does not
 * stall it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Graphic))]
public class UserPrivacyPolicyButton : MonoBehaviour
{
    public Canvas[] canvases;
    public Text buttonText;
    public float canvasPollRate = 0.25f;

    private Button button;
    private Graphic graphic;

    private void OnEnable()
    {
        button = GetComponent<Button>();
        graphic = GetComponent<Graphic>();

        // Started by name so that OnDisable can stop it with StopCoroutine by name, which only
        // stops coroutines started that way.
        StartCoroutine("DisplayButton");
    }

    private void OnDisable()
    {
        StopCoroutine("DisplayButton");
    }

    private IEnumerator DisplayButton()
    {
        while (gameObject.activeSelf)
        {
            button.enabled = CheckForUserScreens();
            graphic.enabled = button.enabled;
            buttonText.enabled = button.enabled;

            yield return new WaitForSecondsRealtime(canvasPollRate);
        }
    }

    private bool CheckForUserScreens()
    {
        // An empty canvases array returns false and keeps the button hidden.
        for (int i = 0; i < canvases.Length; i++)
        {
            if (canvases[i].enabled)
            {
                return true;
            }
        }

        return false;
    }
}
