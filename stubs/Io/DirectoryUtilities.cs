// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;
using System.IO;

namespace MelriNo.Io
{
    /// <summary>
    /// Folder access that reports failures as results. Folder paths end with a separator, so
    /// that a file name can be appended.
    /// </summary>
    public static class DirectoryUtilities
    {
        public static ResultClass GetCurrentDirectory(out PathClass path)
        {
            try
            {
                path = WithSeparator(Directory.GetCurrentDirectory());
                return true;
            }
            catch (Exception exception)
            {
                path = "";
                return new ResultClass("The current folder could not be read: " + exception.Message, exception);
            }
        }

        public static bool Exists(PathClass path)
        {
            return !PathClass.IsNullOrEmpty(path) && Directory.Exists(path);
        }

        /// <summary>
        /// Creates the folder and any missing parents.
        /// </summary>
        public static ResultClass CreateDirectory(PathClass path)
        {
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception exception)
            {
                return new ResultClass(string.Format("The folder \"{0}\" could not be created: {1}", (string)path, exception.Message), exception);
            }
        }

        /// <summary>
        /// The user's folder for temporary files.
        /// </summary>
        public static PathClass GetTempPath()
        {
            return WithSeparator(Path.GetTempPath());
        }

        private static PathClass WithSeparator(string folder)
        {
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()) && !folder.EndsWith("/"))
            {
                folder += Path.DirectorySeparatorChar;
            }
            return folder;
        }
    }
}
