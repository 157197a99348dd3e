/*
 * Exposes a single Image reference so other components can reach it through this one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageAccessor : MonoBehaviour
{
    public Image image;
}
