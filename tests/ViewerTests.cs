/*
 * Drives the viewer's startup, its save and save-as tools, its close prompt and its
 * recording-information dialog through the real forms. Each test builds a recording file in a
 * fresh temporary folder with the Ui helpers. It queues the answers for the prompts the viewer
 * will raise, then acts on the form. The test then checks the window title, the file on disk and
 * the prompts raised. Each entry in the list Ui.Answer returns starts with the prompt's name
 * before a colon.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelriNo.Forms;
using MelriNo.Recording.Forms;
using Xunit;

namespace MelriNo.Recording.Tests
{
    /// <summary>
    /// The start, saving and closing of the viewer window, and the recording information.
    /// </summary>
    public class ViewerTests
    {
        [Fact]
        public void StartWithoutFileShowsUnnamedRecording()
        {
            string title = null;
            // The callback reads the title once the form exists and closes it, so Main returns and
            // its exit code can be checked.
            int exit = Ui.Drive(() => Program.Main(new string[0]), form => { title = form.Text; form.Close(); });
            Assert.Equal(0, exit);
            Assert.Equal(Texts.GvfUnnamed, title);
        }

        [Fact]
        public void StartWithRecordingShowsItsPath()
        {
            string path = Ui.WriteRecording(Ui.TempFolder());
            string title = null;
            Ui.Drive(() => Program.Main(new[] { path }), form => { title = form.Text; form.Close(); });
            Assert.Equal(path, title);
        }

        [Fact]
        public void StartWithUnreadableFileShowsErrorAndEnds()
        {
            string path = Path.Combine(Ui.TempFolder(), "broken.herf4");
            File.WriteAllText(path, "no recording");
            var asked = Ui.Answer();
            // An unreadable file makes Main report exactly one result message and return 1 without
            // opening a window.
            Assert.Equal(1, Program.Main(new[] { path }));
            Assert.Single(asked);
            Assert.StartsWith("ShowResultMessage", asked[0]);
        }

        [Fact]
        public void SaveOfUnnamedRecordingGoesThroughSaveAs()
        {
            string folder = Ui.TempFolder();
            string target = Path.Combine(folder, "saved.herf4");
            RecordingClass recording = new RecordingClass();
            recording.MetaData.Common.Comment = "kept";
            GraphicViewForm form = new GraphicViewForm(recording);
            form.Show();
            // Answers are queued before the click, so the save prompt for a recording without a
            // path is answered with the target file.
            var asked = Ui.Answer(target);
            Ui.ClickTool(form, "toolSaveItem");
            Assert.StartsWith("PromptForSave", asked[0]);
            Assert.Equal(target, form.Text);
            Assert.Equal("kept", Ui.Open(target).MetaData.Common.Comment);
            form.Close();
        }

        [Fact]
        public void SaveAsWritesTheChosenFileAndCancelChangesNothing()
        {
            string folder = Ui.TempFolder();
            string path = Ui.WriteRecording(folder);
            string other = Path.Combine(folder, "other.herf4");
            RecordingClass recording = Program.Open(path);
            GraphicViewForm form = new GraphicViewForm(recording);
            form.Show();
            // Casting null to object passes one null answer, which stands for a cancelled save
            // dialog, instead of a null answer array.
            Ui.Answer((object)null);
            Ui.ClickTool(form, "toolSaveAsItem");
            Assert.Equal(path, form.Text);
            Assert.False(File.Exists(other));

            Ui.Answer(other);
            Ui.ClickTool(form, "toolSaveAsItem");
            Assert.Equal(other, form.Text);
            // Two channels are expected because the recording written by Ui.WriteRecording has two
            // channels, as the information test also checks.
            Assert.Equal(2, Ui.Open(other).MetaData.Common.ChannelCount);
            form.Close();
        }

        [Theory]
        [InlineData(MessageResultEnum.Yes, true, true)]
        [InlineData(MessageResultEnum.No, true, false)]
        [InlineData(MessageResultEnum.Cancel, false, false)]
        public void ClosingModifiedRecordingAsksToSave(MessageResultEnum answer, bool closes, bool saves)
        {
            string path = Ui.WriteRecording(Ui.TempFolder());
            RecordingClass recording = Program.Open(path);
            // The edit is wrapped in BeginEdit and EndEdit so the recording counts as modified and
            // closing asks about saving.
            recording.MetaData.BeginEdit();
            recording.MetaData.Common.Comment = "changed";
            recording.MetaData.EndEdit();
            GraphicViewForm form = new GraphicViewForm(recording);
            form.Show();
            var asked = Ui.Answer(answer);
            form.Close();
            // Pending window messages are processed so that the close, or its cancellation, has
            // finished before the checks.
            Application.DoEvents();
            Assert.StartsWith("ShowMemoMessage", asked[0]);
            // A closed window is either disposed or hidden, so either state counts as closed.
            Assert.Equal(closes, form.IsDisposed || !form.Visible);
            // The file on disk only gets the new comment when the answer was Yes; otherwise its
            // comment is expected to stay empty.
            Assert.Equal(saves ? "changed" : "", Ui.Open(path).MetaData.Common.Comment);
            if (!closes)
            {
                // A window kept open by Cancel is closed with No, so it neither stays open nor
                // saves.
                Ui.Answer(MessageResultEnum.No);
                form.Close();
            }
        }

        [Fact]
        public void FailedSaveShowsTheErrorAndClosingWithYesKeepsTheWindow()
        {
            string folder = Ui.TempFolder();
            RecordingClass recording = Program.Open(Ui.WriteRecording(folder));
            // The recording points into a folder that does not exist, so every save attempt fails.
            recording.FilePath = Path.Combine(folder, "missing", "rec.herf4");
            recording.MetaData.BeginEdit();
            recording.MetaData.Common.Comment = "changed";
            recording.MetaData.EndEdit();
            GraphicViewForm form = new GraphicViewForm(recording);
            form.Show();
            // The answers are used in order: the failed save's error, Yes on close, the error from
            // that second failed save, then No on the final close.
            var asked = Ui.Answer(null, MessageResultEnum.Yes, null, MessageResultEnum.No);
            Ui.ClickTool(form, "toolSaveItem");
            form.Close();
            Application.DoEvents();
            // Answering Yes saves before closing, and that save fails, so the window must stay
            // open.
            Assert.True(form.Visible, "the unsaved recording's window closed");
            form.Close();
            Assert.Equal(new[] { "ShowResultMessage", "ShowMemoMessage", "ShowResultMessage", "ShowMemoMessage" }, asked.Select(text => text.Split(':')[0]));
        }

        [Fact]
        public void InformationShowsInfoTextOrTheBuiltOne()
        {
            string path = Ui.WriteRecording(Ui.TempFolder());
            RecordingClass recording = Program.Open(path);
            int built = InkOfInformation(recording);
            recording.MetaData.Common.Info = "One line";
            int own = InkOfInformation(recording);
            Assert.True(own > 0, "the info text is drawn");
            // Ink reaching further down the picture means more text lines, so the built text must
            // give a larger value than the one-line info.
            Assert.True(built > own, "the built text has more lines than the one-line info text");
        }

        private static int InkOfInformation(RecordingClass recording)
        {
            GraphicViewForm form = new GraphicViewForm(recording);
            form.Show();
            Ui.ClickTool(form, "toolRecordingInformationsItem");
            // The newest open form is taken to be the information dialog, and it must differ from
            // the viewer itself.
            Form dialog = Application.OpenForms[Application.OpenForms.Count - 1];
            Assert.NotSame(form, dialog);
            int ink = Ui.LowestInk(Ui.Find<PictureBox>(dialog, "RecordingInfoPictureBox"));
            dialog.Close();
            form.Close();
            return ink;
        }

        [Fact]
        public void CreateInfosListsStartTimeBaseAndChannels()
        {
            RecordingClass recording = Ui.Open(Ui.WriteRecording(Ui.TempFolder()));
            string infos = recording.MetaData.Common.CreateInfos();
            Assert.Contains("2026-01-02 03:04:05", infos);
            Assert.Contains(string.Format(Texts.RiIsochronousMask, 0.5), infos);
            Assert.Contains(string.Format(Texts.RiChannelCountMask2, 2), infos);
            Assert.Contains(string.Format(Texts.RiChannelMask, 2, "I", "A"), infos);
        }
    }
}
