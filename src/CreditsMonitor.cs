/*
 * Mirrors the player's credit total into a Text or TextMeshPro label every frame and, when credits
 * rise during play, spawns a "+amount" message and plays a sound.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CreditsMonitor : MonoBehaviour
{
    public GameObject gainsFlyTextPrefab;

    public AudioSource audioSource;

    private Text text;
    private TextMeshProUGUI tmPro;

    private int lastValue = 0;

    void Awake()
    {
        text = GetComponent<Text>();
        tmPro = GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        if(LocalGame.playerManager)
            UpdateDisplay(LocalGame.playerManager.currentCredits);
    }

    public void UpdateDisplay(int value)
    {
        // Without either label the method returns before lastValue is updated.
        if(!text && !tmPro)
            return;

        if(lastValue != value){
            // A rise from 0 shows no message, nor does any rise outside RUNNING or PAUSED; a
            // missing gameManager makes both state checks false. Example: going from 500 to 750
            // shows "+250".
            if(lastValue < value && lastValue > 0 &&
            (LocalGame.gameManager?.currentGameState == BranoTia.GameState.RUNNING ||
            LocalGame.gameManager?.currentGameState == BranoTia.GameState.PAUSED)){
                //WinningsFlyText
                int winnings = value - lastValue;

                GameObject instantiatedObject = Instantiate(gainsFlyTextPrefab,
                LocalGame.osmMachine.targetCanvas.transform);

                instantiatedObject.GetComponent<OnScreenMessage>().
                SetMessage("+" + string.Format("{0}", winnings.ToString("N0")));
                audioSource.Play();

            }
            lastValue = value;
        }


        if(text)
            text.text = value.ToString("N0");
        if(tmPro)
            tmPro.text = value.ToString("N0");
    }
}
