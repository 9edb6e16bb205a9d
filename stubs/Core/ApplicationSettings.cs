// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace MelriNo
{
    /// <summary>
    /// The application's settings, kept in an ini file: the file named by the environment variable
    /// MELRINO_SETTINGS, else MelriNo/MelriNo.ini in the user's application data folder.
    /// </summary>
    public static class ApplicationSettings
    {
        private static readonly object sync = new object();
        private static IniFile ini;

        /// <summary>
        /// The settings file. Select a section, then read and write its keys. A change of
        /// MELRINO_SETTINGS takes effect at the next access.
        /// </summary>
        public static IniFile Ini
        {
            get
            {
                string path = GetDefaultPath();
                lock (sync)
                {
                    if (ini == null || ini.FilePath != path)
                    {
                        ini = new IniFile(path);
                    }
                    return ini;
                }
            }
        }

        private static string GetDefaultPath()
        {
            string path = Environment.GetEnvironmentVariable("MELRINO_SETTINGS");
            if (!string.IsNullOrEmpty(path))
            {
                return path;
            }
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.GetTempPath();
            }
            return Path.Combine(Path.Combine(folder, "MelriNo"), "MelriNo.ini");
        }

        /// <summary>
        /// An ini file of sections with key=value lines. Every read looks at the file and every
        /// write goes to it at once, so other instances and later processes see the change. Keys
        /// and sections ignore case; a missing or unreadable value gives the default.
        /// </summary>
        public class IniFile
        {
            private const string DefaultSection = "General";

            private readonly object sync = new object();
            private string section = DefaultSection;

            public IniFile(string path)
            {
                FilePath = path;
            }

            /// <summary>
            /// Where the file is.
            /// </summary>
            public string FilePath { get; private set; }

            /// <summary>
            /// The section that the following reads and writes use.
            /// </summary>
            public void SelectSection(string sectionName)
            {
                lock (sync)
                {
                    section = string.IsNullOrEmpty(sectionName) ? DefaultSection : sectionName;
                }
            }

            public string ReadString(string key, string defaultValue)
            {
                string value;
                return TryRead(key, out value) ? value : defaultValue;
            }

            public void WriteString(string key, string value)
            {
                Write(key, value ?? "");
            }

            public int ReadInt32(string key, int defaultValue)
            {
                string text;
                int value;
                if (TryRead(key, out text) && int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                {
                    return value;
                }
                return defaultValue;
            }

            public void WriteInt32(string key, int value)
            {
                Write(key, value.ToString(CultureInfo.InvariantCulture));
            }

            public bool ReadBoolean(string key, bool defaultValue)
            {
                string text;
                bool value;
                if (TryRead(key, out text) && bool.TryParse(text.Trim(), out value))
                {
                    return value;
                }
                return defaultValue;
            }

            public void WriteBoolean(string key, bool value)
            {
                Write(key, value ? "true" : "false");
            }

            public double ReadDouble(string key, double defaultValue)
            {
                string text;
                double value;
                if (TryRead(key, out text) && double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    return value;
                }
                return defaultValue;
            }

            public void WriteDouble(string key, double value)
            {
                Write(key, value.ToString("R", CultureInfo.InvariantCulture));
            }

            /// <summary>
            /// An enum value stored by name (flags as "A, B") or number.
            /// </summary>
            public T ReadEnum<T>(string key, T defaultValue) where T : struct
            {
                string text;
                T value;
                if (TryRead(key, out text) && Enum.TryParse(text.Trim(), true, out value))
                {
                    return value;
                }
                return defaultValue;
            }

            public void WriteEnum<T>(string key, T value) where T : struct
            {
                Write(key, value.ToString());
            }

            private bool TryRead(string key, out string value)
            {
                lock (sync)
                {
                    List<string> lines = Load();
                    int start, end;
                    int index = FindKey(lines, section, key, out start, out end);
                    if (index < 0)
                    {
                        value = null;
                        return false;
                    }
                    string line = lines[index];
                    value = Unescape(line.Substring(line.IndexOf('=') + 1));
                    return true;
                }
            }

            private void Write(string key, string value)
            {
                if (string.IsNullOrEmpty(key) || key.IndexOf('=') >= 0 || key.Trim() != key)
                {
                    throw new ArgumentException("An ini key must be non-empty, without '=' or outer blanks.", "key");
                }
                lock (sync)
                {
                    List<string> lines = Load();
                    int start, end;
                    int index = FindKey(lines, section, key, out start, out end);
                    string line = key + "=" + Escape(value);
                    if (index >= 0)
                    {
                        lines[index] = line;
                    }
                    else if (start >= 0)
                    {
                        // After the section's last non-blank line.
                        int insert = end;
                        while (insert > start + 1 && lines[insert - 1].Trim().Length == 0)
                        {
                            insert--;
                        }
                        lines.Insert(insert, line);
                    }
                    else
                    {
                        if (lines.Count > 0 && lines[lines.Count - 1].Trim().Length > 0)
                        {
                            lines.Add("");
                        }
                        lines.Add("[" + section + "]");
                        lines.Add(line);
                    }
                    Save(lines);
                }
            }

            /// <summary>
            /// The line of the key in the section, or -1; start is the section's header line (-1
            /// when the section is missing) and end the line after the section.
            /// </summary>
            private static int FindKey(List<string> lines, string sectionName, string key, out int start, out int end)
            {
                start = -1;
                end = lines.Count;
                int found = -1;
                for (int i = 0; i < lines.Count; i++)
                {
                    string trimmed = lines[i].Trim();
                    if (trimmed.StartsWith("[") && trimmed.EndsWith("]"))
                    {
                        if (start >= 0)
                        {
                            end = i;
                            break;
                        }
                        string name = trimmed.Substring(1, trimmed.Length - 2).Trim();
                        if (string.Equals(name, sectionName, StringComparison.OrdinalIgnoreCase))
                        {
                            start = i;
                        }
                        continue;
                    }
                    if (start < 0 || found >= 0 || trimmed.StartsWith(";") || trimmed.StartsWith("#"))
                    {
                        continue;
                    }
                    int equals = lines[i].IndexOf('=');
                    if (equals > 0 && string.Equals(lines[i].Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        found = i;
                    }
                }
                return found;
            }

            private List<string> Load()
            {
                try
                {
                    if (File.Exists(FilePath))
                    {
                        return new List<string>(File.ReadAllLines(FilePath, Encoding.UTF8));
                    }
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
                return new List<string>();
            }

            private void Save(List<string> lines)
            {
                string directory = Path.GetDirectoryName(Path.GetFullPath(FilePath));
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                File.WriteAllLines(FilePath, lines.ToArray(), new UTF8Encoding(false));
            }

            // Line breaks and backslashes are escaped so that every value stays on its line.
            private static string Escape(string value)
            {
                return value.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
            }

            private static string Unescape(string text)
            {
                StringBuilder builder = new StringBuilder(text.Length);
                for (int i = 0; i < text.Length; i++)
                {
                    char c = text[i];
                    if (c == '\\' && i + 1 < text.Length)
                    {
                        char next = text[++i];
                        builder.Append(next == 'n' ? '\n' : next == 'r' ? '\r' : next);
                    }
                    else
                    {
                        builder.Append(c);
                    }
                }
                return builder.ToString();
            }
        }
    }
}
