/*
 * Raises the show-inventory event, but only once a UI manager is registered on LocalGame.
 */
using UnityEngine;

public class InventoryScreenButton : MonoBehaviour
{
    public void OnClick()
    {
        if (LocalGame.uiManager)
        {
            GameEvents.eventShowInventoryCanvas.Invoke();
        }
    }
}
