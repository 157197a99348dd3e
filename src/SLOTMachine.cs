/*
 * Trigger zone for the object tagged LocalPlayer: entering shows the slot screen and its HUD
 * notice and allows inventory access. Leaving hides the notice, blocks the inventory and
 * re-enables the screen's fader.
 */
using UnityEngine;

public class SLOTMachine : MonoBehaviour
{
    public GameObject SLOTScreen;
    CanvasGroupTransition SLOTFader;

    private void Awake()
    {
        SLOTFader = SLOTScreen.GetComponent<CanvasGroupTransition>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("LocalPlayer"))
        {
            // Exit re-enables the fader instead of deactivating the screen.
            SLOTFader.enabled = false;
            SLOTScreen.SetActive(true);
            FindObjectOfType<ActionHUDScreen>().SLOTNoticeText.SetActive(true);
            LocalGame.playerManager.inventory.isInventoryAccessable = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("LocalPlayer"))
        {
            SLOTFader.enabled = true;
            FindObjectOfType<ActionHUDScreen>().SLOTNoticeText.SetActive(false);
            LocalGame.playerManager.inventory.isInventoryAccessable = false;
        }
    }
}
