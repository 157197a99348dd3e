/*
 * Runs an add-money button. Each frame it shows the add-money prompt while the player has no
 * credits, otherwise the optional select-game prompt, and labels the button with the
 * denomination's whole amount; InsertCredits adds that same amount to the player's credits.
 */
using BranoTia;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class AddCredits : MonoBehaviour
{
    public PlayerManager.CurrencyDenomination denomination = PlayerManager.CurrencyDenomination.Ten;

    public GameObject addMoneyText;
    public GameObject selectGameText;
    private TextMeshProUGUI buttonText;

    void Start()
    {
        buttonText = GetComponentInChildren<TextMeshProUGUI>();
    }

    void Update()
    {
        if(LocalGame.playerManager.currentCredits > 0){
            addMoneyText.SetActive(false);
            if(selectGameText)
                selectGameText.SetActive(true);
        }
        else
        {
            addMoneyText.SetActive(true);
            if(selectGameText)
                selectGameText.SetActive(false);
        }

        // The enum's numeric value is the amount itself, so Ten reads "Add $10".
        buttonText.text = "Add $" + (int)denomination;
    }

    public void InsertCredits(){
        LocalGame.playerManager.playerInfo.AddCredits((int)denomination);
    }
}
