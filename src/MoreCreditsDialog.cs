/*
 * Declares a component whose only member is an empty parameterless constructor, so it adds no
 * behaviour.
 */
using Combu;
using Combu.AccountManagement.Enums;
using Combu.Extensions;
using Combu.LeaderBoards;
using Combu.LeaderBoards.Enums;

using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MoreCreditsDialog : MonoBehaviour {
    public MoreCreditsDialog() { }
}
