// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
namespace MelriNo.Io
{
    /// <summary>
    /// Helpers for file name extensions.
    /// </summary>
    public static class FileExtensions
    {
        /// <summary>
        /// The extension with a leading dot: "herf4" gives ".herf4" (".herf4" stays as it is).
        /// </summary>
        public static string WithDot(string extension)
        {
            if (string.IsNullOrEmpty(extension))
            {
                return "";
            }
            return extension[0] == '.' ? extension : "." + extension;
        }
    }
}
