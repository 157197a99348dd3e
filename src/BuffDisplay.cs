using UnityEngine;
using UnityEngine.UI;

public class BuffDisplay : MonoBehaviour
{
    public GridLayoutGroup buffGrid;

    private void Awake()
    {
        GameEvents.eventApplyBuff.AddListener(OnApplyBuff);
    }

    private void OnDestroy()
    {
        GameEvents.eventApplyBuff.RemoveListener(OnApplyBuff);
    }

    /// <summary>
    /// A pickup hands on its buff prefab, which is shown in the grid; the buffs shown here raise
    /// the same event on each tick.
    /// </summary>
    private void OnApplyBuff(PlayerBuff buff, int value)
    {
        if (!buff.transform.IsChildOf(transform))
        {
            Instantiate(buff, buffGrid ? buffGrid.transform : transform);
        }
    }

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
