/*
 * Drives the comment dialog of the example through Ui and reads the recording file back
 * afterwards. One test saves a padded two-line comment, checks that it was stored trimmed, reopens
 * the dialog to see it shown again, then clears it with a blank box; the other cancels and
 * compares the file's bytes.
 */
using System.IO;
using MelriNo.Forms;
using Xunit;

namespace MelriNo.Recording.Tests
{
    /// <summary>
    /// The library dialogs, opened through the example as the main application opens them.
    /// </summary>
    public class DialogTests
    {
        [Fact]
        public void CommentIsStoredTrimmedSavedAndClearedByAnEmptyBox()
        {
            string path = Ui.WriteRecording(Ui.TempFolder());
            Ui.Drive(() => Example.Main(new[] { "comment", path }), form =>
            {
                Ui.SetText(form, "CommentTextBox", "  first line\r\nsecond line  ");
                Ui.Click(form, "Ok");
            });
            // Only the outer spaces are gone; the line break inside the comment stays.
            Assert.Equal("first line\r\nsecond line", Ui.Open(path).MetaData.Common.Comment);

            string shown = null;
            Ui.Drive(() => Example.Main(new[] { "comment", path }), form =>
            {
                shown = Ui.Find<System.Windows.Forms.TextBox>(form, "CommentTextBox").Text;
                Ui.SetText(form, "CommentTextBox", "   ");
                Ui.Click(form, "Ok");
            });
            Assert.Equal("first line\r\nsecond line", shown);
            Assert.Equal("", Ui.Open(path).MetaData.Common.Comment);
        }

        [Fact]
        public void CommentCancelKeepsTheFile()
        {
            string path = Ui.WriteRecording(Ui.TempFolder());
            byte[] before = File.ReadAllBytes(path);
            Ui.Drive(() => Example.Main(new[] { "comment", path }), form =>
            {
                Ui.SetText(form, "CommentTextBox", "dropped");
                Ui.Click(form, "Cancel");
            });
            // Cancel must leave every byte of the file as it was, not only the comment.
            Assert.Equal(before, File.ReadAllBytes(path));
        }
    }
}
