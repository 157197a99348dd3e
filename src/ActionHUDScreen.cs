using UnityEngine;

/// <summary>
/// The action game's heads-up screen; its notice tells the player a slot machine is in reach.
/// </summary>
public class ActionHUDScreen : MonoBehaviour
{
    public GameObject SLOTNoticeText;
}
