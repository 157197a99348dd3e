/*
 * Mirrors a master Text's content and alignment onto this Text each frame, including in edit mode.
 * It colors itself with the sibling Shadow's effect color. References are fetched in OnEnable, and
 * updates stop while the master text is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolvoNix
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Text))]
    [RequireComponent(typeof(Shadow))]

    public class ShadowText : MonoBehaviour {

        [SerializeField]
        Text MasterText;

        Text myText;
        Shadow myShadow;

        // Use this for initialization
        void OnEnable () {
            myText = GetComponent<Text>();
            myShadow = GetComponent<Shadow>();
        }

        // Update is called once per frame
        void Update()
        {
            if (myText == null || MasterText == null)
                return;

            myText.alignment = MasterText.alignment;
            myText.text = MasterText.text;
            myText.color = myShadow.effectColor;
        }
    }
}
