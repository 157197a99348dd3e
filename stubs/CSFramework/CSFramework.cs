// Stand-in for the CSFramework slot-machine asset (not available here): a slot that takes a bet and paylines and counts its rounds.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CSFramework
{
    public class GameInfo
    {
        public int roundsCompleted;
    }

    public class LineManager
    {
        public readonly List<bool> lines = new List<bool>();

        public int activeLines => lines.FindAll(l => l).Count;

        public void DisableAllLines()
        {
            for (int i = 0; i < lines.Count; i++) lines[i] = false;
        }

        public void SwitchLine(int index, bool on, bool refresh, bool playSound)
        {
            while (lines.Count <= index) lines.Add(false);
            lines[index] = on;
        }
    }

    public class CustomSlot : MonoBehaviour
    {
        public List<int> betList = new List<int> { 1, 2, 5, 10 };
        public int bet { get; private set; } = 1;
        public readonly LineManager lineManager = new LineManager();
        public readonly GameInfo gameInfo = new GameInfo();

        public void SetBet(int value) => bet = value;

        public void Spin()
        {
            gameInfo.roundsCompleted++;
            Debug.Log("Slot spin " + gameInfo.roundsCompleted + ": bet " + bet + " on " + lineManager.activeLines + " lines");
        }
    }

    public class SlotGame : MonoBehaviour
    {
        public CustomSlot slot;
        public Text textMoney;
        public Text textRound;

        public void RefreshRoundInfo()
        {
            if (textRound) textRound.text = slot.gameInfo.roundsCompleted.ToString();
        }
    }
}
