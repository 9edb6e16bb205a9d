/*
 * Drives the recording program's favourites, remark, attachment, reference and scale dialogs the
 * way a user would, then checks what they did. Each test writes a fresh two-channel recording into
 * a new temp folder. It opens a dialog either from a GraphicViewForm tool button or through
 * Example.Main with a command word and the path. It works that dialog inside a Ui.Drive callback
 * and usually reopens the file with Ui.Open to see what was saved. Message boxes and file prompts
 * take their answers from the queue given to Ui.Answer, so that call must come before the action
 * that raises them; its returned list records each prompt so tests can count and inspect them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelriNo.Forms;
using MelriNo.Recording.Data;
using MelriNo.Recording.Forms;
using MelriNo.Recording.View;
using Xunit;

namespace MelriNo.Recording.Tests
{
    /// <summary>
    /// Favourites, remarks, attachments, the reference recording and the scale settings.
    /// </summary>
    public class RecordingPartsTests
    {
        /// <summary>
        /// BeginEdit and EndEdit bracket the change to channel 0's current range, the same way the
        /// reference test brackets its edits.
        /// </summary>
        private static void SetRange(RecordingViewClass view, double lower, double upper)
        {
            view.BeginEdit();
            view.GetChannel(0).CurrentRange = new RangeStruct(lower, upper);
            view.EndEdit();
        }

        /// <summary>
        /// Favourites come back with the number the dialog puts in front of each name, for example
        /// "1. zoomed".
        /// </summary>
        private static string[] Items(Form form, string name)
        {
            return Ui.Find<ListBox>(form, name).Items.Cast<object>().Select(item => item.ToString()).ToArray();
        }

        [Fact]
        public void FavouriteKeepsTheViewAndShowReturnsToIt()
        {
            string path = Ui.WriteRecording(Ui.TempFolder());
            RecordingClass recording = Program.Open(path);
            RecordingViewClass view = recording.ViewManager[0];
            GraphicViewForm form = new GraphicViewForm(recording);
            form.Show();
            // The favourite taken next stores this 2 to 4 range, which the later Show must bring
            // back.
            SetRange(view, 2, 4);
            // Ui.Answer also resets the static answer hook left by earlier tests; with no answers
            // queued, each message box counts as cancelled but is still recorded in asked.
            var asked = Ui.Answer();
            Ui.Drive(() => Ui.ClickTool(form, "toolBookmarkItem"), dialog =>
            {
                Ui.SetText(dialog, "NameTextBox", "");
                Ui.Click(dialog, "Ok");
                Ui.SetText(dialog, "NameTextBox", new string('x', 64));
                Ui.Click(dialog, "Ok");
                // Both the empty name and the 64-character name are rejected, and each rejection
                // shows one message box, which gives the count of 2 checked below.
                Assert.True(dialog.Visible, "a wrong name keeps the dialog open");
                Ui.SetText(dialog, "NameTextBox", "zoomed");
                Ui.Click(dialog, "Ok");
            });
            Assert.Equal(2, asked.Count);
            // Moves the range away from the favourite so that applying it has a visible effect.
            SetRange(view, -10, 10);

            string[] listed = null;
            Ui.Drive(() => Ui.ClickTool(form, "toolBookmarkListItem"), dialog =>
            {
                listed = Items(dialog, "EntryListBox");
                Ui.Find<ListBox>(dialog, "EntryListBox").SetSelected(0, true);
                // ApplicationSpecific1 applies the selected favourite to the view, so the upper
                // value returns from 10 to 4.
                Ui.Click(dialog, "ApplicationSpecific1");
                Ui.Click(dialog, "Close");
            });
            Assert.Equal(new[] { "1. zoomed" }, listed);
            Assert.Equal(4, view.GetChannel(0).CurrentRange.UpperValue);
            // Queues No for whatever prompt closing the changed form raises, since an unanswered
            // prompt would count as cancelled.
            Ui.Answer(MessageResultEnum.No);
            form.Close();
        }

        [Fact]
        public void FavouritesManagerAddsRenamesDeletesRenumbersAndTheyAreSaved()
        {
            string path = Ui.WriteRecording(Ui.TempFolder());
            string[] afterAdd = null, afterDelete = null;
            // Resets the answer queue so the message for the rejected empty rename is answered as
            // cancelled.
            Ui.Answer();
            Ui.Drive(() => Example.Main(new[] { "favorites", path }), dialog =>
            {
                foreach (string name in new[] { "first", "second", "third" })
                {
                    // Each add opens its own name dialog, so a nested Drive works it before the
                    // next name is added.
                    Ui.Drive(() => Ui.Click(dialog, "ApplicationSpecific4"), add =>
                    {
                        Ui.SetText(add, "NameTextBox", name);
                        Ui.Click(add, "Ok");
                    });
                }
                afterAdd = Items(dialog, "EntryListBox");
                ListBox list = Ui.Find<ListBox>(dialog, "EntryListBox");
                // Index 1 is "second", the entry the rename dialog changes.
                list.SetSelected(1, true);
                Ui.Drive(() => Ui.Click(dialog, "ApplicationSpecific3"), rename =>
                {
                    Ui.SetText(rename, "NameTextBox", "");
                    Ui.Click(rename, "Ok");
                    Assert.True(rename.Visible, "an empty name keeps the dialog open");
                    Ui.SetText(rename, "NameTextBox", "renamed");
                    Ui.Click(rename, "Ok");
                });
                // Only the first and third entries must be selected for the delete, so any
                // selection left from the rename is cleared first; "renamed" surviving alone as
                // "1. renamed" shows the remaining entry is renumbered.
                list.ClearSelected();
                list.SetSelected(0, true);
                list.SetSelected(2, true);
                Ui.Click(dialog, "ApplicationSpecific2");
                afterDelete = Items(dialog, "EntryListBox");
                Ui.Click(dialog, "Close");
            });
            Assert.Equal(new[] { "1. first", "2. second", "3. third" }, afterAdd);
            Assert.Equal(new[] { "1. renamed" }, afterDelete);
            // Reopening the file shows the dialog wrote its changes when it closed, with no
            // explicit save in the test.
            Assert.Equal("renamed", Ui.Open(path).Favorites.Entries.Single().Name);
        }

        [Fact]
        public void RenamingAloneIsSaved()
        {
            string path = Ui.WriteRecording(Ui.TempFolder());
            RecordingClass recording = Ui.Open(path);
            // Ui.Open reads the file through a memory stream, so the path must be set again before
            // SaveToFile can write back.
            recording.FilePath = path;
            // The favourite holds the view's state as the stream GetMemoryStream returns, just as
            // a bookmark taken in the viewer does.
            recording.Favorites.Add("old", recording.ViewManager[0].GetMemoryStream());
            Assert.True(recording.SaveToFile());
            // Only a rename is done here, with no add or delete, to check that a rename by itself
            // marks the favourites for saving.
            Ui.Drive(() => Example.Main(new[] { "favorites", path }), dialog =>
            {
                Ui.Find<ListBox>(dialog, "EntryListBox").SetSelected(0, true);
                Ui.Drive(() => Ui.Click(dialog, "ApplicationSpecific3"), rename =>
                {
                    Ui.SetText(rename, "NameTextBox", "new");
                    Ui.Click(rename, "Ok");
                });
                Ui.Click(dialog, "Close");
            });
            Assert.Equal("new", Ui.Open(path).Favorites.Entries.Single().Name);
        }

        [Fact]
        public void RemarkIsKeptOnOkWithItsSettingsAndRemovedOnCancel()
        {
            string path = Ui.WriteRecording(Ui.TempFolder());
            string time = null;
            bool channelEnabledForNone = true;
            var asked = Ui.Answer();
            // The third argument picks record 2; counted from 0 over the times 0, 0.5, 1, 1.5, 2,
            // that record is at 1.0 s, which the time box must show.
            Ui.Drive(() => Example.Main(new[] { "remark", path, "2" }), dialog =>
            {
                time = Ui.Find<TextBox>(dialog, "TimeTextBox").Text;
                // Option 0 must disable the channel box; the enabled state is read before
                // switching to option 1, the one-channel option.
                Ui.Find<ComboBox>(dialog, "ChannelOptionComboListBox").SelectedIndex = 0;
                channelEnabledForNone = Ui.Find<ComboBox>(dialog, "ChannelComboListBox").Enabled;
                Ui.Find<ComboBox>(dialog, "ChannelOptionComboListBox").SelectedIndex = 1;
                Ui.Find<ComboBox>(dialog, "ChannelComboListBox").SelectedIndex = 1;
                Ui.Find<ComboBox>(dialog, "DisplayComboListBox").SelectedIndex = 1;
                // 82 characters is one over the 81 that the dialog accepts, so Ok must leave it
                // open and show one message.
                Ui.SetText(dialog, "TextMultilineTextBox", new string('x', 82));
                Ui.Click(dialog, "Ok");
                Assert.True(dialog.Visible, "a text over 81 characters keeps the dialog open");
                Ui.SetText(dialog, "TextMultilineTextBox", "peak");
                Ui.Click(dialog, "Ok");
            });
            Assert.Single(asked);
            Assert.False(channelEnabledForNone);
            RecordingClass recording = Ui.Open(path);
            Assert.Equal(recording.ViewManager[0].Time.ValueToString(1.0, true), time);
            RemarkClass remark = recording.Remarks[0];
            Assert.Equal(new object[] { 1, 2, ChannelOptionEnum.OneChannel, 1, "peak" },
                         new object[] { recording.Remarks.Count, remark.RecordNumber1, remark.ChannelOption, remark.Channel, remark.Text });
            // Display index 1 is stored on the view as RemarkDisplayEnum.Text for remark 0.
            Assert.Equal(RemarkDisplayEnum.Text, recording.ViewManager[0].Remarks.GetDisplay(0));

            // Cancel on a second remark, at record 3, must leave the count at the one saved above.
            Ui.Drive(() => Example.Main(new[] { "remark", path, "3" }), dialog => Ui.Click(dialog, "Cancel"));
            Assert.Equal(1, Ui.Open(path).Remarks.Count);
        }

        [Fact]
        public void AttachmentsAreAddedUpToTheLimitSavedViewedAndDeleted()
        {
            string folder = Ui.TempFolder();
            string path = Ui.WriteRecording(folder);
            string a = Path.Combine(folder, "a.txt"), b = Path.Combine(folder, "b.txt"), big = Path.Combine(folder, "big.bin"), c = Path.Combine(folder, "c.txt");
            File.WriteAllText(a, "alpha");
            File.WriteAllText(b, "beta");
            File.WriteAllText(c, "gamma");
            // An 11 MiB file, which the dialog refuses when adding and names in its message.
            File.WriteAllBytes(big, new byte[11 * 1024 * 1024]);
            string saveFolder = Path.Combine(folder, "single"), multiFolder = Path.Combine(folder, "multi");
            Directory.CreateDirectory(saveFolder);
            // A directory already named b.txt in the target folder makes saving b.txt there fail,
            // so the result message must name it.
            Directory.CreateDirectory(Path.Combine(multiFolder, "b.txt"));
            // The answers go out in order: the open prompt gets the four files, the message about
            // big.bin gets null, the single save-as gets a file path and the multi-file save gets
            // a folder.
            var asked = Ui.Answer(new[] { a, b, big, c }, null, Path.Combine(saveFolder, "copy.txt"), multiFolder);
            string[] listed = null;
            Ui.Drive(() => Example.Main(new[] { "attachments", path }), dialog =>
            {
                Ui.Click(dialog, "Add");
                listed = Items(dialog, "AttachmentsListBox");
                ListBox list = Ui.Find<ListBox>(dialog, "AttachmentsListBox");
                list.SetSelected(0, true);
                // Button states follow the selection only when an idle event runs, and Ui.Click
                // fails on a disabled button, so idle is raised after each selection change.
                Application.RaiseIdle(EventArgs.Empty);
                Ui.Click(dialog, "SaveAs");
                // The first entry stays selected, so this SaveAs saves both entries into a folder
                // instead of to a single file.
                list.SetSelected(1, true);
                Application.RaiseIdle(EventArgs.Empty);
                Ui.Click(dialog, "SaveAs");
                list.ClearSelected();
                list.SetSelected(1, true);
                Application.RaiseIdle(EventArgs.Empty);
                Ui.Click(dialog, "Delete");
                // The delete of b.txt is found in the reopened file even though the dialog is
                // closed with Cancel.
                Ui.Click(dialog, "Cancel");
            });
            Assert.Equal(new[] { "a.txt", "b.txt" }, listed);
            Assert.StartsWith("ShowMessage", asked[1]);
            Assert.Contains("big.bin", asked[1]);
            // c.txt is not named in the message, yet only a.txt and b.txt appear in the list.
            Assert.DoesNotContain("c.txt", asked[1]);
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(saveFolder, "copy.txt")));
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(multiFolder, "a.txt")));
            Assert.StartsWith("ShowResultMessage", asked[4]);
            Assert.Contains("b.txt", asked[4]);
            Assert.Equal("a.txt", Ui.Open(path).Attachments.GetAttachmentList().Single().Name);

            // With nothing queued the save-as prompt is cancelled; its recorded text is only
            // checked for the folder of the earlier single-file save, which therefore carries over
            // between openings of the dialog.
            asked = Ui.Answer();
            Ui.Drive(() => Example.Main(new[] { "attachments", path }), dialog =>
            {
                Ui.Find<ListBox>(dialog, "AttachmentsListBox").SetSelected(0, true);
                Application.RaiseIdle(EventArgs.Empty);
                Ui.Click(dialog, "SaveAs");
                Ui.Click(dialog, "Cancel");
            });
            Assert.Contains(saveFolder, asked[0]);
        }

        [Fact]
        public void AttachmentViewWritesTheContentToATempFile()
        {
            string folder = Ui.TempFolder();
            string path = Ui.WriteRecording(folder);
            // A unique name keeps the temp file written by View apart from files left by other
            // runs.
            string name = Guid.NewGuid().ToString("N") + ".txt";
            File.WriteAllText(Path.Combine(folder, name), "shown");
            Ui.Answer(new[] { Path.Combine(folder, name) });
            Form shown = null;
            Ui.Drive(() => Example.Main(new[] { "attachments", path }), dialog =>
            {
                shown = dialog;
                Ui.Click(dialog, "Add");
                Ui.Find<ListBox>(dialog, "AttachmentsListBox").SetSelected(0, true);
                Application.RaiseIdle(EventArgs.Empty);
                Ui.Click(dialog, "View");
                Ui.Click(dialog, "Cancel");
            });
            // View writes the attachment under its own name into the system temp folder.
            Assert.Equal("shown", File.ReadAllText(Path.Combine(Path.GetTempPath(), name)));
            // After the dialog has closed, the selection is cleared and idle is raised to check
            // the View button that the idle handler updates.
            Ui.Find<ListBox>(shown, "AttachmentsListBox").ClearSelected();
            Application.RaiseIdle(EventArgs.Empty);
            Assert.True(Ui.Find<Button>(shown, "View").Enabled, "the closed dialog still follows the idle loop");
        }

        [Fact]
        public void ReferenceGivesTheTickedSettingsToCurrentAndAllRecordings()
        {
            string folder = Ui.TempFolder();
            // Three recordings: a is the reference, and b and c receive its settings.
            string reference = Ui.WriteRecording(folder, "a.herf4"), current = Ui.WriteRecording(folder, "b.herf4"), other = Ui.WriteRecording(folder, "c.herf4");
            RecordingClass referenceRecording = Program.Open(reference);
            RecordingViewClass view = referenceRecording.ViewManager[0];
            view.BeginEdit();
            view.MetaData.BeginEdit();
            view.GetChannel(0).MetaData.Name = "Reference U";
            view.GetChannel(0).CurrentRange = new RangeStruct(1, 2);
            // Channel 1 is also hidden, but visibility is left unticked below, so both targets
            // must keep it visible.
            view.GetChannel(1).Color = 0x123456;
            view.GetChannel(1).IsVisible = false;
            view.Time.CurrentRange = new RangeStruct(0.5, 1);
            view.MetaData.EndEdit();
            view.EndEdit();
            Assert.True(referenceRecording.SaveToFile());

            // Answers the file prompt that LoadReferenceRecordingButton opens with the reference
            // path.
            Ui.Answer(reference);
            // The arguments name the current recording, the reference and one more recording for
            // the apply-to-all button.
            Ui.Drive(() => Example.Main(new[] { "reference", current, reference, other }), dialog =>
            {
                Ui.Click(dialog, "LoadReferenceRecordingButton");
                foreach (string box in new[] { "UseChannelNameCheckBox", "UseChannelCurrentRangeCheckBox", "UseChannelColorCheckBox", "UseTimeSettingsCheckBox" })
                {
                    Ui.Find<CheckBox>(dialog, box).Checked = true;
                }
                Ui.Find<CheckBox>(dialog, "UseChannelVisibilityCheckBox").Checked = false;
                Ui.Click(dialog, "ApplyToAllRecordingsButton");
                Ui.Click(dialog, "ApplyToCurrentRecordingButton");
                Ui.Click(dialog, "Ok");
            });
            foreach (string path in new[] { current, other })
            {
                RecordingViewClass applied = Ui.Open(path).ViewManager[0];
                Assert.Equal("Reference U", applied.GetChannel(0).MetaData.Name);
                Assert.Equal(2, applied.GetChannel(0).CurrentRange.UpperValue);
                Assert.Equal(0x123456u, applied.GetChannel(1).Color);
                Assert.True(applied.GetChannel(1).IsVisible);
                Assert.Equal(0.5, applied.Time.CurrentRange.LowerValue);
            }
        }

        [Fact]
        public void ScaleSettingsStoreTheIndexesAndShowOnlyWhatApplies()
        {
            string path = Ui.WriteRecording(Ui.TempFolder());
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            // The scale dialog reports the stored indexes on the console, so output is captured
            // here and restored in finally even when the dialog fails.
            Console.SetOut(output);
            bool gridForZero = true, commonForOne = true;
            try
            {
                Ui.Drive(() => Example.Main(new[] { "scale", path }), dialog =>
                {
                    Ui.Find<ComboBox>(dialog, "TimeScalingComboListBox").SelectedIndex = 1;
                    // Value scaling 0 must hide the grid box and 1 must hide the common-mode box,
                    // so visibility is read after each choice before moving on.
                    Ui.Find<ComboBox>(dialog, "ValueScalingComboListBox").SelectedIndex = 0;
                    gridForZero = Ui.Find<ComboBox>(dialog, "GridComboListBox").Visible;
                    Ui.Find<ComboBox>(dialog, "ValueScalingComboListBox").SelectedIndex = 1;
                    commonForOne = Ui.Find<ComboBox>(dialog, "CommonModeComboListBox").Visible;
                    // Value scaling 2 leaves both boxes available, so grid and common mode can be
                    // set before Ok.
                    Ui.Find<ComboBox>(dialog, "ValueScalingComboListBox").SelectedIndex = 2;
                    Ui.Find<ComboBox>(dialog, "GridComboListBox").SelectedIndex = 2;
                    Ui.Find<ComboBox>(dialog, "CommonModeComboListBox").SelectedIndex = 3;
                    Ui.Click(dialog, "Ok");
                });
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.False(gridForZero);
            Assert.False(commonForOne);
            Assert.Contains("time scaling 1 value scaling 2 grid 2 common mode 3", output.ToString());
        }
    }
}
