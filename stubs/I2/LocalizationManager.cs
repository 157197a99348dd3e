// Stand-in for I2 Localization's LocalizationManager (the asset is not available here): terms read from the game's term table, Resources/I2Languages.csv beside the program (a Key column, then one column per language; the first language is the current one).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static Dictionary<string, string> s_Terms;

        public static string GetTermTranslation(string Term, bool FixForRTL = true)
        {
            s_Terms ??= Load(Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv"));
            return Term != null && s_Terms.TryGetValue(Term, out var text) ? text : null;
        }

        static Dictionary<string, string> Load(string path)
        {
            var terms = new Dictionary<string, string>();
            if (!File.Exists(path)) { UnityEngine.Debug.LogError("I2 Localization: no term table at " + path); return terms; }
            foreach (var line in File.ReadAllLines(path)[1..])
            {
                var cells = Cells(line);
                if (cells.Count > 1 && cells[0] != "") terms[cells[0]] = cells[1];
            }
            return terms;
        }

        static List<string> Cells(string line)
        {
            var cells = new List<string>();
            var cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
                else if (c == '"') quoted = !quoted;
                else if (c == ',' && !quoted) { cells.Add(cell.ToString()); cell.Clear(); }
                else cell.Append(c);
            }
            cells.Add(cell.ToString());
            return cells;
        }
    }
}
