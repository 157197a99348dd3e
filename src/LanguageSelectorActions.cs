/*
 * Gives UI hooks that each start a coroutine, so the work runs after a one-frame wait rather than
 * inside the caller's frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LanguageSelectorActions : MonoBehaviour
{

    public void LocalizeInventoryItemNameText()
    {
        StartCoroutine(LocalizeInventoryItemNames());
    }

    IEnumerator LocalizeInventoryItemNames()
    {
        // Two of these coroutines do nothing after this wait.
        yield return null; //fire at least once before attempt


        //all done
    }

 


    public void LocalizeIAP()
    {
        StartCoroutine(LocalizeIAPStandaloneWebGL());
    }

    IEnumerator LocalizeIAPStandaloneWebGL()
    {
        yield return null; //fire at least once before attempt


        //all done
    }


    public void LocalizeHintText()
    {
        StartCoroutine(LocalizeUserHints());
    }

    IEnumerator LocalizeUserHints()
    {
        yield return null;


        // GetLocalizedText returns null when a term has no translation, so the label is then set
        // to null rather than keeping its old text.
        LocalGame.userManager.LoginStatusText.text = LocalizationManager.Instance.GetLocalizedText("hint_loginMessage");
        LocalGame.userManager.RegisterStatusText.text = LocalizationManager.Instance.GetLocalizedText("hint_registerMessage");
        LocalGame.userManager.AccountPasswordInfo.text = LocalizationManager.Instance.GetLocalizedText("hint_passwordNormal");

    }



    public void LocalizeSlotsText()
    {
        StartCoroutine(LocalizeSlotHints());
    }

    IEnumerator LocalizeSlotHints()
    {
        yield return null;

        // When no slots game is set, the refresh is skipped.
        if(LocalGame.gameManager.slotsGame!= null)
        {
            LocalGame.gameManager.slotsGame.RefreshRoundInfo();
        }

    }

}
