/*
 * Stores string settings in one tab-separated text file in the per-user, per-assembly isolated
 * store, one "key<TAB>value" line per key. Nothing is cached: every get reads and parses the whole
 * file. Every set or delete loads the whole file, changes the dictionary and rewrites it. The int
 * and bool overloads go through the string ones, so a stored value that does not parse falls back
 * to the caller's default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;

namespace JLib
{
    /// <summary>
    /// Keeps settings as key/value lines in a file of the user's isolated storage, so they are
    /// there again after a restart.
    /// </summary>
    public static class JIsoStor
    {
        const string fileName = "JIsoStor.settings";

        static IsolatedStorageFile store()
        {
            // The store is opened anew on each call, and each caller disposes it with its own
            // using block.
            return IsolatedStorageFile.GetUserStoreForAssembly();
        }

        static Dictionary<string, string> load()
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            using (IsolatedStorageFile s = store())
            {
                if (!s.FileExists(fileName))
                    return d;
                using (StreamReader r = new StreamReader(s.OpenFile(fileName, FileMode.Open, FileAccess.Read)))
                {
                    string line;
                    while ((line = r.ReadLine()) != null)
                    {
                        // The line is split at the first tab only, so a value may contain tabs. A
                        // line without a tab, or one starting with a tab (an empty key), is
                        // skipped, and a later line for the same key overwrites an earlier one.
                        int i = line.IndexOf('\t');
                        if (i > 0)
                            d[line.Substring(0, i)] = line.Substring(i + 1);
                    }
                }
            }
            return d;
        }

        static void save(Dictionary<string, string> d)
        {
            // FileMode.Create truncates any old file, so the file ends up holding exactly the keys
            // of d.
            using (IsolatedStorageFile s = store())
            using (StreamWriter w = new StreamWriter(s.OpenFile(fileName, FileMode.Create, FileAccess.Write)))
                foreach (KeyValuePair<string, string> kv in d)
                    w.WriteLine(kv.Key + "\t" + kv.Value);
        }

        public static string getSetting(string key, string defaultValue)
        {
            string v;
            return load().TryGetValue(key, out v) ? v : defaultValue;
        }

        public static int getSetting(string key, int defaultValue)
        {
            int v;
            // A missing key reads as "", which fails to parse and gives defaultValue; a stored
            // "12" gives 12, and "abc" gives the default.
            return int.TryParse(getSetting(key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static bool getSetting(string key, bool defaultValue)
        {
            bool v;
            return bool.TryParse(getSetting(key, ""), out v) ? v : defaultValue;
        }

        public static void setSetting(string key, string value)
        {
            Dictionary<string, string> d = load();
            // Line breaks become spaces because load reads one line per entry. A key must not
            // contain a tab or a line break, since load would split it differently.
            d[key] = (value ?? "").Replace("\r", " ").Replace("\n", " ");
            save(d);
        }

        public static void setSetting(string key, int value)
        {
            setSetting(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void setSetting(string key, bool value)
        {
            setSetting(key, value.ToString());
        }

        public static void delSetting(string key)
        {
            Dictionary<string, string> d = load();
            // The file is rewritten only when the key was really present.
            if (d.Remove(key))
                save(d);
        }

        public static void delAllSettings()
        {
            using (IsolatedStorageFile s = store())
                if (s.FileExists(fileName))
                    s.DeleteFile(fileName);
        }
    }
}
