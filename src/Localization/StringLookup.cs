using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Localization
{
    /// <summary>
    /// Captions, messages, names and other texts of the program by id, read from the data file
    /// Strings.txt (lines "id&lt;TAB&gt;text", "\n" standing for a line break) embedded in the program.
    /// </summary>
    internal static class StringLookup
    {
        private static readonly object loadLock = new object();
        private static Dictionary<int, string> texts;

        /// <summary>
        /// Reads the data file once; later calls return at once.
        /// </summary>
        internal static void Load()
        {
            lock (loadLock)
            {
                if (texts != null) return;
                var table = new Dictionary<int, string>();
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Localization.Strings.txt"))
                using (var reader = new StreamReader(stream))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        int tab = line.IndexOf('\t');
                        if (tab <= 0) continue;
                        table[int.Parse(line.Substring(0, tab))] = line.Substring(tab + 1).Replace("\\n", "\n");
                    }
                }
                texts = table;
            }
        }

        public static string GetString(int id)
        {
            Load();
            string text;
            return texts.TryGetValue(id, out text) ? text : "";
        }

        public static string cpi(int id)
        {
            return GetString(id);
        }
    }
}
