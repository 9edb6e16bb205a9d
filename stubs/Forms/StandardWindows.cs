// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelriNo.Io;

namespace MelriNo.Forms
{
    /// <summary>
    /// The standard windows: message boxes and file/folder prompts. A cancelled prompt returns an
    /// empty path or an empty list.
    /// </summary>
    public static class StandardWindows
    {
        /// <summary>
        /// Test seam. When set, no window opens: each call asks TestAnswer(kind, text) instead, where
        /// kind is the method's name ("ShowMessage", "ShowMemoMessage", "ShowResultMessage",
        /// "PromptForSave", "PromptForSingleOpen", "PromptForMultipleOpen", "PromptForFolder") and text
        /// is the caption and message (joined by a line break), or the start path (save, folder) or the
        /// filter (open). Answer a MessageResultEnum for a message; a string or PathClass for a single
        /// path; a sequence of those for PromptForMultipleOpen. Null means the window was cancelled:
        /// an empty path or list, and for a message Cancel (No for Yes/No, Ok for a lone Ok).
        /// </summary>
        public static Func<string, string, object> TestAnswer;

        public static MessageResultEnum ShowMessage(MessageIconEnum icon, string caption, string text, MessageButtonsEnum buttons)
        {
            return Message("ShowMessage", icon, caption, text, buttons);
        }

        /// <summary>A message with a longer text.</summary>
        public static MessageResultEnum ShowMemoMessage(MessageIconEnum icon, string caption, string text, MessageButtonsEnum buttons)
        {
            return Message("ShowMemoMessage", icon, caption, text, buttons);
        }

        /// <summary>Shows the error of a failed result (nothing for a good one).</summary>
        public static void ShowResultMessage(ResultClass result)
        {
            if (result == null || result) return;
            string text = result.ErrorMessage;
            string detail = result.Exception?.Message;
            if (!string.IsNullOrEmpty(detail) && detail != text) text += Environment.NewLine + Environment.NewLine + detail;
            Message("ShowResultMessage", MessageIconEnum.Error, "Error", text, MessageButtonsEnum.Ok);
        }

        /// <summary>Asks for a file to save, starting at path; extension is the default extension.</summary>
        public static PathClass PromptForSave(PathClass path, string extension, string filter)
        {
            if (TestAnswer != null) return ToPath(TestAnswer("PromptForSave", (string)path ?? ""));
            using (SaveFileDialog dialog = new SaveFileDialog { OverwritePrompt = true })
            {
                Prepare(dialog, extension, filter);
                if (!PathClass.IsNullOrEmpty(path))
                {
                    dialog.InitialDirectory = path.Directory;
                    dialog.FileName = path.FileName;
                }
                return dialog.ShowDialog() == DialogResult.OK ? (PathClass)dialog.FileName : (PathClass)"";
            }
        }

        public static PathClass PromptForSingleOpen(string extension, string filter)
        {
            return PromptForSingleOpen(null, extension, filter);
        }

        /// <summary>Asks for a file to open, starting in the folder path.</summary>
        public static PathClass PromptForSingleOpen(PathClass path, string extension, string filter)
        {
            return PromptForOpen("PromptForSingleOpen", path, extension, filter, false).FirstOrDefault() ?? (PathClass)"";
        }

        public static IList<PathClass> PromptForMultipleOpen(string extension, string filter)
        {
            return PromptForOpen("PromptForMultipleOpen", null, extension, filter, true);
        }

        /// <summary>Asks for a folder, starting at path.</summary>
        public static PathClass PromptForFolder(string path, string description)
        {
            if (TestAnswer != null) return ToPath(TestAnswer("PromptForFolder", path ?? ""));
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { Description = description ?? "", SelectedPath = path ?? "" })
            {
                return dialog.ShowDialog() == DialogResult.OK ? (PathClass)dialog.SelectedPath : (PathClass)"";
            }
        }

        private static IList<PathClass> PromptForOpen(string kind, PathClass path, string extension, string filter, bool multiple)
        {
            if (TestAnswer != null)
            {
                object answer = TestAnswer(kind, filter ?? "");
                IEnumerable many = answer is string || answer is PathClass ? new[] { answer } : answer as IEnumerable;
                return (many ?? new object[0]).Cast<object>().Select(ToPath).Where(p => !PathClass.IsNullOrEmpty(p)).ToList();
            }
            using (OpenFileDialog dialog = new OpenFileDialog { Multiselect = multiple, CheckFileExists = true, InitialDirectory = (string)path ?? "" })
            {
                Prepare(dialog, extension, filter);
                return dialog.ShowDialog() == DialogResult.OK
                    ? dialog.FileNames.Select(f => (PathClass)f).ToList() : new List<PathClass>();
            }
        }

        private static void Prepare(FileDialog dialog, string extension, string filter)
        {
            extension = (extension ?? "").TrimStart('.');
            if (extension.Length > 0 && extension.IndexOfAny(new[] { '*', '?' }) < 0) dialog.DefaultExt = extension;
            try { dialog.Filter = string.IsNullOrEmpty(filter) ? "*.*|*.*" : filter; }
            catch (ArgumentException) { dialog.Filter = "*.*|*.*"; }
        }

        private static PathClass ToPath(object answer)
        {
            return answer is PathClass path ? path : (PathClass)(answer as string ?? "");
        }

        private static MessageResultEnum Message(string kind, MessageIconEnum icon, string caption, string text, MessageButtonsEnum buttons)
        {
            MessageBoxButtons boxButtons = ToBoxButtons(buttons);
            if (TestAnswer != null)
            {
                object answer = TestAnswer(kind, (caption ?? "") + "\n" + (text ?? ""));
                if (answer is MessageResultEnum result) return result;
                return boxButtons == MessageBoxButtons.OK ? MessageResultEnum.Ok
                    : boxButtons == MessageBoxButtons.YesNo ? MessageResultEnum.No : MessageResultEnum.Cancel;
            }
            MessageBoxIcon boxIcon = icon == MessageIconEnum.Information ? MessageBoxIcon.Information
                : icon == MessageIconEnum.Question ? MessageBoxIcon.Question
                : icon == MessageIconEnum.Warning ? MessageBoxIcon.Warning
                : icon == MessageIconEnum.Error ? MessageBoxIcon.Error : MessageBoxIcon.None;
            switch (MessageBox.Show(text ?? "", caption ?? "", boxButtons, boxIcon))
            {
                case DialogResult.OK: return MessageResultEnum.Ok;
                case DialogResult.Yes: return MessageResultEnum.Yes;
                case DialogResult.No: return MessageResultEnum.No;
                default: return MessageResultEnum.Cancel;
            }
        }

        /// <summary>The buttons of a set.</summary>
        internal static MessageBoxButtons ToBoxButtons(MessageButtonsEnum buttons)
        {
            if (buttons == MessageButtonsEnum.YesNoCancel) return MessageBoxButtons.YesNoCancel;
            if (buttons == MessageButtonsEnum.YesNo) return MessageBoxButtons.YesNo;
            if (buttons == MessageButtonsEnum.OkCancel) return MessageBoxButtons.OKCancel;
            return MessageBoxButtons.OK;
        }
    }
}
