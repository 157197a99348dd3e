/*
 * Each frame, copies the parent image's alpha onto the optional text and button image while
 * keeping their own RGB. parentImage must be assigned, because it is read whenever either target
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolvoNix
{
public class MatchImageAlpha : MonoBehaviour {

    [SerializeField]
    Image parentImage;

    [SerializeField] private Text textObject;
    [SerializeField] private Image buttonObject;
	
	// Update is called once per frame
	void Update () {

        if(textObject != null)
        {
            textObject.color = new Color(textObject.color.r, textObject.color.g, textObject.color.b, parentImage.color.a);
        }
        if (buttonObject != null)
        {
            buttonObject.color = new Color(buttonObject.color.r, buttonObject.color.g, buttonObject.color.b, parentImage.color.a);
        }


    }
}
}
