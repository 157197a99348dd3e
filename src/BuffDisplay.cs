using UnityEngine;
using UnityEngine.UI;

public class BuffDisplay : MonoBehaviour
{
    public GridLayoutGroup buffGrid;

    /// <summary>
    /// Returns the first child buff of the given type, or null; this includes inactive children as
    /// well.
    /// </summary>
    public PlayerBuff HasBuff(PlayerBuff.BuffTypes buffType)
    {
        PlayerBuff[] buffs = GetComponentsInChildren<PlayerBuff>();

        foreach (PlayerBuff buff in buffs)
        {
            if (buff.buffType == buffType)
            {
                return buff;
            }
        }
        return null;
    }
}
