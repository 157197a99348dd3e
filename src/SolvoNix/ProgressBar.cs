/*
 * Shows an image's fill amount as a whole-number percentage and lets callers set the fill on
 * either a 0–1 or a 0–100 scale. ExecuteInEditMode keeps the label updated in the editor too.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolvoNix
{
    [ExecuteInEditMode]
    public class ProgressBar : MonoBehaviour
    {
        [SerializeField]
        private Image loadingProgressBar;

        [SerializeField]
        private Text loadingProgressValue;

        public Image LoadingProgressBar { get { return loadingProgressBar; } }

        public Text LoadingProgressValue { get { return loadingProgressValue; } }

        void Update()
        {
            UpdateProgressText();
        }

        private void UpdateProgressText()
        {
            // The cast truncates rather than rounds, so a fill of 0.999 shows "99%".
            loadingProgressValue.text = (int)(loadingProgressBar.fillAmount * 100.0f) + "%";
        }

        public void SetPercentage(float percent)
        {
            // allow for 0-100% scale of counting by referencing the 0.0-1.0 scale
            if (percent > 1.0f)
                percent = percent / 100.0f;

            loadingProgressBar.fillAmount = percent;
        }

        public void Reset()
        {
            loadingProgressBar.fillAmount = 0;
        }
    }
}
