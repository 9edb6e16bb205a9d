/*
 * Shows a modal dialog that lists a recording's attachments and lets the user view, save, add and
 * delete them. The constructor builds the header, a single list-box page and the footer buttons,
 * loads the last-used save folders from the settings file, and fills the list from
 * recording.Attachments. Footer clicks and list double-clicks both go through FooterButtonClick,
 * whose branches read the current selection and call RefreshData after changing the attachments.
 * While ShowModal runs, an idle handler keeps button enabling in step with the selection, and
 * closing writes the folders back and detaches that handler.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Diagnostics;
using MelriNo;
using MelriNo.Io;
using MelriNo.Forms;
using MelriNo.Recording.Attachments;

namespace MelriNo.Recording.Attachments.Forms
{
    public class AttachmentsDialogClass : ManagedDialogClass
    {
        private RecordingClass recording;
        private PageClass page;
        /// <summary>
        /// Last folders used for saving several attachments and a single one; read from settings in
        /// the constructor, replaced after each prompt the user does not cancel, and written back
        /// when the dialog closes.
        /// </summary>
        private PathClass defaultMultiSaveFolder, defaultSaveFolder;
    
        public AttachmentsDialogClass(string name, RecordingClass recording) : base(name)
        {
            this.recording = recording;

            {// Header 
                base.BaseDialog.Header.Caption = Texts.AdCaption;
                base.BaseDialog.Header.Icon = Resources.Attachment_32;
            }
            {// Page
                // The page must exist before RefreshData below, which fills its list box.
                page = CreatePage();
                base.BaseDialog.PageBox.Add(page);
            }
            {// Footer
                base.BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.SaveAs);
                base.BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.View);
                base.BaseDialog.Footer.InsertApplicationSpecificButton(Texts.AdButtonAdd, FooterButtonEnum.Add);
                base.BaseDialog.Footer.InsertApplicationSpecificButton(Texts.AdButtonDelete, FooterButtonEnum.Delete);
                base.BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Cancel);
                // Every footer button, including Cancel, reaches the one handler, which ignores
                // buttons it has no branch for.
                base.BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);            
            }

            ReadFromApplicationSettings();

            base.BaseDialog.Closing += new DialogCancelEventHandler(OnClosing);

            RefreshData();
        }

        private void OnClosing(DialogClass sender, DialogCancelEventArgs e)
        {
            WriteToApplicationSettings();
            // A new delegate built from the same instance method compares equal to the one
            // ShowModal attached, so this removes it.
            System.Windows.Forms.Application.Idle -= new EventHandler(OnIdle);
        }

        private void OnIdle(object sender, EventArgs e)
        {
            UpdateControls();
        }

        private void UpdateControls()
        {
            // The two flags together mean one or more selected: with 0 selected all three buttons
            // are disabled, with 1 all are enabled, with 3 only View is disabled.
            bool isOne = page.GetSelectedItems<AttachmentClass>("AttachmentsListBox").Count == 1;
            bool isMultiple = page.GetSelectedItems<AttachmentClass>("AttachmentsListBox").Count > 1;

            base.BaseDialog.Footer.SetEnabled(FooterButtonEnum.SaveAs, isOne | isMultiple);
            base.BaseDialog.Footer.SetEnabled(FooterButtonEnum.View, isOne);
            base.BaseDialog.Footer.SetEnabled(FooterButtonEnum.Delete, isOne | isMultiple);
        }
        private void RefreshData()
        {
            // Replaces the whole list content with the current attachments, so added and deleted
            // items appear after this call.
            page.SetListItems<AttachmentClass>("AttachmentsListBox", recording.Attachments.GetAttachmentList());
        }

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.View)
            {
                IList<AttachmentClass> attachments = page.GetSelectedItems<AttachmentClass>("AttachmentsListBox");
                if (attachments.Count == 1)
                {
                    try
                    {
                        // The attachment is written into the temp folder under its own file name
                        // and then handed to the system to open with its associated program.
                        PathClass tempFile = DirectoryUtilities.GetTempPath();
                        tempFile = tempFile.ReplaceFileName(GetAttachmentFileName(attachments[0].Name));

                        ResultClass result = FileUtilities.WriteMemoryStream(tempFile, attachments[0].Content);
                        if (result)
                        {
                            Process.Start(tempFile);
                        }
                        else
                        {
                            // A failed write is reported and nothing is opened.
                            StandardWindows.ShowResultMessage(result);
                        }
                    }
                    catch (Exception exception)
                    {
                        // Exceptions from building the path, writing or starting the program end
                        // up here.
                        ResultClass result = new ResultClass(Texts.AdErrorCreateTempFile, exception); 
                        StandardWindows.ShowResultMessage(result);
                    }
                }
            }
            else if (e.Button == FooterButtonEnum.SaveAs)
            {
                IList<AttachmentClass> attachments = page.GetSelectedItems<AttachmentClass>("AttachmentsListBox");
                
                if (attachments.Count == 1)
                {
                    // Suggests the attachment's file name inside the last single-save folder, and
                    // the prompt uses the file's own extension.
                    PathClass file = GetAttachmentFileName(attachments[0].Name);
                    file = file.ReplaceDirectory(defaultSaveFolder);
                    file = StandardWindows.PromptForSave(file, file.Extension, "*.*|*.*");

                    // An empty path means the prompt was cancelled, so the remembered folder stays
                    // unchanged.
                    if (!MelriNo.Io.PathClass.IsNullOrEmpty(file))
                    {
                        // The folder is remembered before writing, so it is kept even if the write
                        // fails.
                        defaultSaveFolder = file.Directory;
                        ResultClass result = FileUtilities.WriteMemoryStream(file, attachments[0].Content);
                        if (!result)
                        {
                            StandardWindows.ShowResultMessage(result);
                        }
                    }
                }
                else if (attachments.Count > 1)
                {
                    // For several attachments only a folder is asked for; each attachment is then
                    // written there under its own file name.
                    PathClass file = MelriNo.Forms.StandardWindows.PromptForFolder(defaultMultiSaveFolder, "");

                    if (!MelriNo.Io.PathClass.IsNullOrEmpty(file))
                    {
                        // Stored before the loop because file is reused below as the path of each
                        // attachment.
                        defaultMultiSaveFolder = file;
                        for (int scan = 0; scan < attachments.Count; scan++)
                        {
                            // Replace only the filename within the path "file" with the name of the
                            // current attachment.
                            file = file.ReplaceFileName(GetAttachmentFileName(attachments[scan].Name));
                            ResultClass result = FileUtilities.WriteMemoryStream(file, attachments[scan].Content);
                            if (!result)
                            {
                                // A failed write is reported and the loop goes on with the next
                                // attachment.
                                StandardWindows.ShowResultMessage(result);
                            }
                        }
                    }
                }
            }
            else if (e.Button == FooterButtonEnum.Add)
            {
                // Each chosen file is read fully into memory and added under its file name without
                // directory.
                IList<PathClass> files = MelriNo.Forms.StandardWindows.PromptForMultipleOpen("*.*", "*.*|*.*");
                if (files.Count > 0)
                {   
                    System.IO.MemoryStream stream;
                    List<PathClass> notAdded = new List<PathClass>();

                    for (int scan = 0; scan < files.Count; scan++)
                    {
                        ResultClass result = FileUtilities.ReadMemoryStream(files[scan], out stream);
                        if (result)
                        {
                            if (recording.Attachments.MaxSizeNotReached(stream.Length))
                            {
                                recording.Attachments.Add(files[scan].FileName, stream);
                            }
                            else
                            {   // Break the loop when max size is exceeded.
                                notAdded.Add(files[scan].FileName);
                                break;
                            }
                        }
                        else
                        {   // Refresh list box to display all added items.
                            // A read failure shows its error and returns, skipping the remaining
                            // files and the size warning.
                            RefreshData();
                            StandardWindows.ShowResultMessage(result);
                            return;
                        }
                    }
                    // Add every file we were able to add into the list box.
                    RefreshData();

                    if (notAdded.Count > 0)
                    {
                        // The warning text is followed by an empty line and then one file name per
                        // line.
                        StringBuilder builder = new StringBuilder(Texts.AdErrorAdd);
                        builder.AppendLine();
                        builder.AppendLine();
                        for (int scan = 0; scan < notAdded.Count; scan++)
                        {
                            builder.AppendLine(notAdded[scan]);
                        }
                        StandardWindows.ShowMessage(MessageIconEnum.Warning, Texts.AdErrorAddCaption, 
                            builder.ToString(), MessageButtonsEnum.Ok);
                    }
                }
            }
            else if (e.Button == FooterButtonEnum.Delete)
            {
                IList<AttachmentClass> attachments = page.GetSelectedItems<AttachmentClass>("AttachmentsListBox");
                for (int scan = 0; scan < attachments.Count; scan++)
                {                    
                    // Deletes every selected attachment; the list is refreshed once afterwards,
                    // and only if anything was selected.
                    recording.Attachments.Delete(attachments[scan]);
                }
                if (attachments.Count > 0)
                {
                    RefreshData();
                }

            }
            else
            {
                // Do nothing here, leave the buttons OK and Cancel and others that we do not use here.
            }
        }

        /// <summary>
        /// Example: a stored name of "C:\docs\a.txt" gives "a.txt", so a saved or temp file never
        /// takes the stored directory.
        /// </summary>
        private static string GetAttachmentFileName(string name)
        {
            // Use only the file name part of the stored attachment name.
            return System.IO.Path.GetFileName(name);
        }

        private PageClass CreatePage()
        {
            PageClass page = new PageClass("AttachmentsPage", "", 1);
            {// ListBox
                page.InsertListBox<string>("AttachmentsListBox", 50, 10, null, true);
                page.AddDoubleClickEvent(new PageEventHandler(AttachmentsListViewDoubleClick));
                page.Stretch();
                page.AnchorVertical();
            }
            return page;
        }

        private void AttachmentsListViewDoubleClick(PageClass sender, PageEventArgs e)
        {
            // Double-clicking reuses the View branch, which does nothing unless exactly one item
            // is selected.
            FooterButtonClick(base.BaseDialog.Footer, new FooterEventArgs(base.BaseDialog, FooterButtonEnum.View, false));
        }


        /// <summary>
        /// Callers must open the dialog through this method rather than BaseDialog.ShowModal, or
        /// the footer buttons are never updated.
        /// </summary>
        public MessageResultEnum ShowModal()
        {
            // Button enabling is recomputed whenever the message queue runs empty, so it follows
            // selection changes without any list event. OnClosing removes the handler again.
            System.Windows.Forms.Application.Idle += new EventHandler(OnIdle);
            return base.BaseDialog.ShowModal();
        }

        private void WriteToApplicationSettings()
        {
            // The section is selected first because the reads and writes that follow are made
            // against the selected section.
            ApplicationSettings.Ini.SelectSection("AttachmentsDialog");
            ApplicationSettings.Ini.WriteString("DefaultMultiSaveFolder", defaultMultiSaveFolder);
            ApplicationSettings.Ini.WriteString("DefaultSaveFolder", defaultSaveFolder);
        }

        private void ReadFromApplicationSettings()
        {
            ApplicationSettings.Ini.SelectSection("AttachmentsDialog");
            // A missing key gives an empty path, which is then passed to the save prompts as their
            // starting folder.
            defaultMultiSaveFolder = ApplicationSettings.Ini.ReadString("DefaultMultiSaveFolder", "");
            defaultSaveFolder = ApplicationSettings.Ini.ReadString("DefaultSaveFolder", "");
        }

    }
}
