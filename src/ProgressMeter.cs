/*
 * Every frame, writes the meter image's fill amount as a whole percentage into a label, so a fill
 * of 0.456 shows "46".
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressMeter : MonoBehaviour {
    public Image MeterImage;
    public Text MeterLabel;
    float currentValue;
    private float previousValue = -1;
    float maxValue = 100;
    void Start () {
    }

    void Update () {
        UpdateValueLabel();
    }

    void UpdateValueLabel() {
        if (currentValue == previousValue)
            return;

        MeterLabel.text = (MeterImage.fillAmount * 100).ToString("0");
    }
}
