using System;
using System.IO;
using System.Windows.Forms;
using MelriNo.Forms;
using MelriNo.Io;
using MelriNo.Recording.Import;
using MelriNo.Recording.Import.Forms;

namespace MelriNo.Recording.Forms
{
    /// <summary>
    /// Opens a recording and shows it in the viewer: no argument gives a new, unnamed recording,
    /// a herf4 path opens that file, any other file is imported as delimited text.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            RecordingClass recording = new RecordingClass();
            if (args.Length > 0)
            {
                recording = Open((PathClass)args[0]);
                if (recording == null)
                {
                    return 1;
                }
            }
            Application.Run(new GraphicViewForm(recording));
            return 0;
        }

        /// <summary>
        /// Reads a herf4 file, or runs the import dialog on any other file; null when the file
        /// can't be read (the error is shown) or the import is cancelled.
        /// </summary>
        public static RecordingClass Open(PathClass path)
        {
            if (path.Extension.ToLower() != FileExtensions.WithDot("herf4"))
            {
                ImportRecordingDialogClass dialog = new ImportRecordingDialogClass("ImportRecordingDialog", new ImportRecordingClass(path));
                return dialog.ShowModal() == MessageResultEnum.Ok ? dialog.Recording : null;
            }
            MemoryStream stream;
            ResultClass result = FileUtilities.ReadMemoryStream(path, out stream);
            if (result)
            {
                RecordingClass recording = new RecordingClass();
                result = recording.ImportBinary(stream);
                if (result)
                {
                    recording.FilePath = path;
                    return recording;
                }
            }
            StandardWindows.ShowResultMessage(result);
            return null;
        }
    }
}
