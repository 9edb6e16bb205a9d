// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;
using System.IO;
using System.Text;

namespace MelriNo.Io
{
    /// <summary>
    /// A file or directory path. Converts to and from string; both '\' and '/' are accepted as
    /// separators and stored as the platform's separator. A path that ends with a separator
    /// names a directory.
    /// </summary>
    public class PathClass
    {
        // The characters Windows forbids in a file name; used on every platform so that names
        // stay portable.
        private static readonly char[] invalidFileNameChars = "<>:\"/\\|?*".ToCharArray();

        private readonly string path;

        public PathClass(string path)
        {
            this.path = Normalize(path ?? "");
        }

        public static implicit operator string(PathClass path)
        {
            return path?.path;
        }

        public static implicit operator PathClass(string path)
        {
            return path == null ? null : new PathClass(path);
        }

        public static bool IsNullOrEmpty(PathClass path)
        {
            return path == null || path.path.Length == 0;
        }

        /// <summary>
        /// The part after the last separator, e.g. "data.herf4"; empty for a directory path.
        /// </summary>
        public string FileName
        {
            get
            {
                int index = path.LastIndexOf(Path.DirectorySeparatorChar);
                return index < 0 ? path : path.Substring(index + 1);
            }
        }

        /// <summary>
        /// The file name without its extension, e.g. "data".
        /// </summary>
        public string FileNameWithoutExtension
        {
            get
            {
                string name = FileName;
                int dot = name.LastIndexOf('.');
                return dot <= 0 ? name : name.Substring(0, dot);
            }
        }

        /// <summary>
        /// The extension with its dot, e.g. ".herf4"; empty when the file name has none.
        /// </summary>
        public string Extension
        {
            get
            {
                string name = FileName;
                int dot = name.LastIndexOf('.');
                return dot <= 0 ? "" : name.Substring(dot);
            }
        }

        /// <summary>
        /// The directory part, ending with a separator (e.g. "/home/user/"), so that a file name can
        /// be appended directly; empty for a bare file name.
        /// </summary>
        public PathClass Directory
        {
            get
            {
                int index = path.LastIndexOf(Path.DirectorySeparatorChar);
                return new PathClass(index < 0 ? "" : path.Substring(0, index + 1));
            }
        }

        /// <summary>
        /// The same path with another file name. A path that ends with a separator or names an
        /// existing directory keeps all of itself as the directory.
        /// </summary>
        public PathClass ReplaceFileName(string fileName)
        {
            return new PathClass(DirectoryPart() + (fileName ?? ""));
        }

        /// <summary>
        /// The same path with another extension ("herf4" or ".herf4"); an empty one removes it.
        /// </summary>
        public PathClass ReplaceExtension(string extension)
        {
            string withoutExtension = path.Substring(0, path.Length - Extension.Length);
            return new PathClass(withoutExtension + FileExtensions.WithDot(extension));
        }

        /// <summary>
        /// The same file name in another directory.
        /// </summary>
        public PathClass ReplaceDirectory(PathClass directory)
        {
            string dir = directory?.path ?? "";
            if (dir.Length > 0 && dir[dir.Length - 1] != Path.DirectorySeparatorChar)
            {
                dir += Path.DirectorySeparatorChar;
            }
            return new PathClass(dir + FileName);
        }

        /// <summary>
        /// True when the name can be used as a file name: not empty, no separators or characters
        /// that file systems forbid.
        /// </summary>
        public static bool IsValidFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || fileName.Trim().Length == 0)
            {
                return false;
            }
            if (fileName == "." || fileName == "..")
            {
                return false;
            }
            foreach (char c in fileName)
            {
                if (c < ' ' || Array.IndexOf(invalidFileNameChars, c) >= 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when the text is well-formed as a directory path (whether it exists is not checked).
        /// </summary>
        public static bool IsValidDirectory(string directory)
        {
            if (string.IsNullOrEmpty(directory) || directory.Trim().Length == 0)
            {
                return false;
            }
            string normalized = Normalize(directory);
            string[] parts = normalized.Split(Path.DirectorySeparatorChar);
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i];
                if (part.Length == 0 || part == "." || part == "..")
                {
                    continue;
                }
                // A drive ("C:") may start the path.
                if (i == 0 && part.Length == 2 && part[1] == ':' && char.IsLetter(part[0]))
                {
                    continue;
                }
                if (!IsValidFileName(part))
                {
                    return false;
                }
            }
            return true;
        }

        public override string ToString()
        {
            return path;
        }

        /// <summary>
        /// Two paths are equal when their texts are (ignoring case where the file system does).
        /// </summary>
        public static bool operator ==(PathClass a, PathClass b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return false;
            }
            return string.Equals(a.path, b.path, Comparison);
        }

        public static bool operator !=(PathClass a, PathClass b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == (obj as PathClass);
        }

        public override int GetHashCode()
        {
            return Comparison == StringComparison.Ordinal ? path.GetHashCode() : path.ToUpperInvariant().GetHashCode();
        }

        private static StringComparison Comparison
        {
            get { return Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal; }
        }

        private string DirectoryPart()
        {
            if (path.Length == 0)
            {
                return "";
            }
            if (path[path.Length - 1] == Path.DirectorySeparatorChar)
            {
                return path;
            }
            if (System.IO.Directory.Exists(path))
            {
                return path + Path.DirectorySeparatorChar;
            }
            return Directory.path;
        }

        private static string Normalize(string text)
        {
            char separator = Path.DirectorySeparatorChar;
            StringBuilder builder = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' || c == '/')
                {
                    // Doubled separators collapse to one, except a leading pair on Windows (UNC).
                    bool previousIsSeparator = builder.Length > 0 && builder[builder.Length - 1] == separator;
                    bool uncStart = builder.Length == 1 && separator == '\\';
                    if (previousIsSeparator && !uncStart)
                    {
                        continue;
                    }
                    builder.Append(separator);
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
