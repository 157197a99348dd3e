/*
 * Keeps the label's colour matching the button each frame: the button's normal colour while
 * interactable, its disabled colour otherwise. Nothing happens when no label is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class WatchRewardAdButton : MonoBehaviour
{
    [SerializeField]
    private Text labelText;

    private Button thisButton;

    void Start()
    {
        thisButton = GetComponent<Button>();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateTextColor();
    }

    private void UpdateTextColor()
    {
        if (labelText != null)
        {
            if (GetComponent<Button>().interactable)
            {
                labelText.color = thisButton.colors.normalColor;
            }
            else
            {
                labelText.color = thisButton.colors.disabledColor;
            }
        }
    }

}
