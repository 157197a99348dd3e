/*
 * Sets the text to StartColor on enable or on request, waits FadeDelay seconds, and then eases the
 * color toward FadeColor every frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SolvoNix
{
    [RequireComponent(typeof(Text))]
    public class TextColorFade : MonoBehaviour
    {
        public float FadeDelay = 1;
        public Color StartColor = Color.white;
        public Color FadeColor = new Color(1, 0, 0.5f, 0);
        public float FadeSpeed = 1;

        Text myText;
        bool doFade;

        void Awake ()
        {
            myText = GetComponent<Text> ();
        }

        void OnEnable()
        {
            ResetColor();
        }
        
        void Update()
        {
            if (doFade)
            {
                // Lerping from the current color moves a fixed share of the remaining gap each
                // frame. At FadeSpeed 1 and 60 fps that share is about 1.7%, so the color
                // approaches FadeColor but never quite reaches it.
                myText.color = Color.Lerp(myText.color, FadeColor, FadeSpeed * Time.deltaTime);
            }
        }

        public void ResetColor()
        {
            StartCoroutine(DoFadeReset());
        }

        IEnumerator DoFadeReset()
        {
            // Stop any fade that is running before restoring the start color, so Update does not
            // pull it away straight after.
            doFade = false;
            myText.color = StartColor;

            yield return new WaitForSeconds(FadeDelay);

            doFade = true;

        }
    }
}
