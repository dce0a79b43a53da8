using System;
using System.Collections.Generic;
using System.IO;

namespace DCv2
{
    //*********************************************
    //* IniFile class
    //*********************************************
    /// <summary>
    /// Reads and writes "key=value" entries under "[section]" lines; section and key names
    /// compare case-insensitively, as in Windows' own ini functions.
    /// </summary>
    public class IniFile
    {
        private string path;

        public IniFile(string INIPath)
        {
            path = INIPath;
        }

        /// <summary>
        /// "" when the file, the section or the key is absent.
        /// </summary>
        public string IniReadValue(string Section, string Key)
        {
            if (!File.Exists(path))
                return "";
            string[] lines = File.ReadAllLines(path);
            int index = Find_Key(lines, Section, Key, out _);
            return index < 0 ? "" : lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Sets the key, adding the section, the key or the file where missing; other entries are
        /// kept.
        /// </summary>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
            int sectionEnd;
            int index = Find_Key(lines.ToArray(), Section, Key, out sectionEnd);
            if (index >= 0)
                lines[index] = Key + "=" + Value;
            else if (sectionEnd >= 0)
                lines.Insert(sectionEnd, Key + "=" + Value);
            else
            {
                lines.Add("[" + Section + "]");
                lines.Add(Key + "=" + Value);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, lines);
        }

        /// <summary>
        /// Line index of the key in the section, or -1; sectionEnd is the line after the section's
        /// last entry, or -1 when the section is absent.
        /// </summary>
        private static int Find_Key(string[] lines, string Section, string Key, out int sectionEnd)
        {
            sectionEnd = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = line.Substring(1, line.Length - 2).Trim().Equals(Section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                        sectionEnd = i + 1;
                    continue;
                }
                if (!inSection || line == "")
                    continue;
                sectionEnd = i + 1;
                int equal = line.IndexOf('=');
                if (equal > 0 && line.Substring(0, equal).Trim().Equals(Key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
