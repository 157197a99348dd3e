/*
 * When destroyed, removes its whole game object, whoever the destroyer was.
 */
using UnityEngine;

namespace SolvoNix.Actors
{
public class IDestructible : MonoBehaviour, I_Destructible
{
    public void OnDestruction(LucidActor destroyer)
    {
        Destroy(this.gameObject);
    }
}
}
