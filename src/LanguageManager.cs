using System.Collections.Generic;
using System.IO;

namespace DalvaRia.Sidebar
{
    /// <summary>
    /// The program's texts, read from the English language file beside the program: one
    /// "key=text" a line.
    /// </summary>
    internal static class LanguageManager
    {
        private const string LANGUAGE_FILE = "English.lang";

        private static Dictionary<string, string> _texts;

        /// <summary>
        /// A key the file lacks gives the key itself, so a missing text still shows something.
        /// </summary>
        internal static string GetValue(string key)
        {
            if (_texts == null)
                _texts = Load();

            string text;
            return _texts.TryGetValue(key, out text) ? text : key;
        }

        private static Dictionary<string, string> Load()
        {
            Dictionary<string, string> texts = new Dictionary<string, string>();
            string path = Path.Combine(Path.GetDirectoryName(typeof(LanguageManager).Assembly.Location), LANGUAGE_FILE);

            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int split = line.IndexOf('=');
                    if (split > 0)
                        texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim().Replace("\\n", "\n");
                }
            }
            return texts;
        }
    }
}
