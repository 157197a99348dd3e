/*
 * Copies the Slider value on this object into the player's view distance setting when the slider
 * changes, provided a user manager is registered.
 */
using UnityEngine;
using UnityEngine.UI;

public class View_Distance : MonoBehaviour
{
    public void OnSliderChange()
    {
        if (!LocalGame.userManager)
        {
            return;
        }

        LocalGame.playerManager.playerInfo.viewDistance = GetComponent<Slider>().value;
    }
}
