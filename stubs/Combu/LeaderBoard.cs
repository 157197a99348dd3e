// Stand-in for Combu's leaderboards (the asset is not available here): a board of the account server, the best score of each account, ranked.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Combu.LeaderBoards
{
    internal sealed class LeaderBoard
    {
        public sealed class Entry { public long account; public string name; public long value; public DateTime date; }

        public List<Entry> entries = new List<Entry>();

        public void Report(long account, string name, long value)
        {
            var entry = entries.FirstOrDefault(e => e.account == account);
            if (entry == null) entries.Add(entry = new Entry { account = account, value = long.MinValue });
            entry.name = name;
            if (value > entry.value) { entry.value = value; entry.date = DateTime.Now; }
        }

        public IEnumerable<(Entry entry, int rank)> Ranked() =>
            entries.OrderByDescending(e => e.value).ThenBy(e => e.date).Select((e, i) => (e, i + 1));
    }
}
