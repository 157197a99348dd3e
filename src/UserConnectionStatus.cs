/*
 * Shows login failure text from the user manager's event on a TextMeshPro label, taking the label
 * from this object when none is assigned.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UserConnectionStatus : MonoBehaviour
{
    public TextMeshProUGUI statusText;
    // Start is called before the first frame update
    void Start()
    {
        if (!statusText)
            statusText = GetComponent<TextMeshProUGUI>();

        LocalGame.userManager.eventUserLoginFail.AddListener(OnEventUserLoginFail);
        

        


    }

    private void OnDisable()
    {
        StopCoroutine("RelayConnectionStatus");
    }

    void OnEventUserLoginFail(string error)
    {
        statusText.text = error;
    }
}
