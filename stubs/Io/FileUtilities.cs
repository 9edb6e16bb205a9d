// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;
using System.IO;

namespace MelriNo.Io
{
    /// <summary>
    /// File access that reports failures as results instead of exceptions.
    /// </summary>
    public static class FileUtilities
    {
        public static bool Exists(PathClass path)
        {
            return !PathClass.IsNullOrEmpty(path) && File.Exists(path);
        }

        /// <summary>
        /// Reads the whole file into a new stream positioned at its start.
        /// </summary>
        public static ResultClass ReadMemoryStream(PathClass path, out MemoryStream stream)
        {
            stream = null;
            try
            {
                byte[] bytes = File.ReadAllBytes(path);
                stream = new MemoryStream(bytes.Length);
                stream.Write(bytes, 0, bytes.Length);
                stream.Position = 0;
                return true;
            }
            catch (Exception exception)
            {
                return new ResultClass(string.Format("The file \"{0}\" could not be read: {1}", (string)path, exception.Message), exception);
            }
        }

        /// <summary>
        /// Writes the stream's whole content (whatever its position) to the file, replacing it.
        /// </summary>
        public static ResultClass WriteMemoryStream(PathClass path, MemoryStream stream)
        {
            try
            {
                File.WriteAllBytes(path, stream == null ? new byte[0] : stream.ToArray());
                return true;
            }
            catch (Exception exception)
            {
                return new ResultClass(string.Format("The file \"{0}\" could not be written: {1}", (string)path, exception.Message), exception);
            }
        }
    }
}
