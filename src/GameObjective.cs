/*
 * Abstract asset base for objectives. Subclasses implement ObjectiveComplete, and the hidden
 * fields hold the runtime owner and completion state.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "SolvoNix/Game Elements/General/New Game Objective")]
public abstract class GameObjective : ScriptableObject
{
    public bool isOptional;

    [HideInInspector] public MonoBehaviour owner;

    [HideInInspector] public bool objectiveIsComplete;
    [HideInInspector] public bool objectiveSuccess;

    public abstract void ObjectiveComplete(bool value);
}
