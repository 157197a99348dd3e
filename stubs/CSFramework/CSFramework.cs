// Stand-in for the CSFramework slot-machine asset (not available here): a slot that takes a bet and paylines, spins against its money and counts its rounds.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CSFramework
{
    public class GameInfo
    {
        public int roundsCompleted;
        public int balance;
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
        const int Reels = 3, Symbols = 4, LinePayout = 10;
        public int bet { get; private set; } = 1;
        public readonly LineManager lineManager = new LineManager();
        public readonly GameInfo gameInfo = new GameInfo();

        public void SetBet(int value) => bet = value;

        public void Spin()
        {
            int cost = bet * lineManager.activeLines;
            if (cost > gameInfo.balance)
            {
                Debug.Log("Slot: not enough money for a bet of " + cost);
                return;
            }
            gameInfo.balance -= cost;
            int won = 0;
            for (int line = 0; line < lineManager.activeLines; line++)
            {
                int first = Random.Range(0, Symbols), same = 1;
                for (int r = 1; r < Reels; r++) if (Random.Range(0, Symbols) == first) same++;
                if (same == Reels) won += bet * LinePayout;
            }
            gameInfo.balance += won;
            gameInfo.roundsCompleted++;
            Debug.Log("Slot spin " + gameInfo.roundsCompleted + ": bet " + bet + " on " + lineManager.activeLines + " lines, won " + won);
        }
    }

    public class SlotGame : MonoBehaviour
    {
        public CustomSlot slot;
        public Text textMoney;
        public Text textRound;

        void Start() => RefreshRoundInfo();

        public void RefreshRoundInfo()
        {
            if (textRound) textRound.text = slot.gameInfo.roundsCompleted.ToString();
            if (textMoney) textMoney.text = slot.gameInfo.balance.ToString("N0");
        }
    }
}
