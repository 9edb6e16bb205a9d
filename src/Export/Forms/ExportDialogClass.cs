/*
 * Builds the data export dialog, loads its fields from saved application settings and turns the
 * user's choices back into an ExportSettingsClass that is handed to an asynchronous export job.
 * The constructor lays out one page of controls, fills them through RefreshData and starts the
 * async launcher, which is stopped again when the dialog closes. Changing the mode or data format
 * presets dependent fields and then RefreshControls enables or disables them. On the export
 * button, ValidateData runs first, then UpdateData copies the controls into the settings and saves
 * them. The mode may then prompt for a file or folder before ExportJobClass is scheduled and the
 * dialog stays locked until the job ends.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using MelriNo;
using MelriNo.Document;
using MelriNo.Forms;
using MelriNo.Io;
using MelriNo.Recording;
using MelriNo.Recording.Export.Jobs;

namespace MelriNo.Recording.Export.Forms
{
    /// <summary>
    /// Dialog that owns one ExportSettingsClass instance for its lifetime, reading it from and
    /// writing it back to the "Export"/"E01" application settings.
    /// </summary>
    public class ExportDialogClass : AsyncDialogClass
    {
        #region Member

        /// <summary>
        /// Shared with the caller; UpdateData overwrites its fields in place and the same object is
        /// passed to the scheduled export job.
        /// </summary>
        private ExportSettingsClass exportSettings;

        private PageClass page;

        /// <summary>
        /// Started in the constructor and stopped in BaseDialogClosing; exposed through Launcher so
        /// the base class can run scheduled jobs on it.
        /// </summary>
        private AsyncLauncherClass asyncLauncher = new AsyncLauncherClass();

        private DocumentManagerClass documentManager;

        /// <summary>
        /// Holds the typed column width parsed by ValidateData; UpdateData copies it, so it is only
        /// current when ValidateData ran just before.
        /// </summary>
        private int columnWidth;

        /// <summary>
        /// Entry positions are cast directly to and from ModeEnum, so this order must match that
        /// enum's values.
        /// </summary>
        private List<string> exportModusList = new List<string>{
            Texts.CurrentRecording,
            Texts.AllOpenRecordings,
            Texts.Folder};
        
        private List<string> exportRangeList = new List<string>{
            Texts.CompleteRecording,
            Texts.OnlySelectedData};
        
        /// <summary>
        /// Positions are cast to DataFormatEnum in UpdateData and the change handler, so the order
        /// Text, CSV, formatted text, Tdms, own formatting must match the enum.
        /// </summary>
        private List<string> dataFormatList = new List<string>{
            Texts.FormatText,
            Texts.FormatCSV,
            Texts.FormatFormattedText,
            Texts.Tdms,
            Texts.FormatOwnFormatting};

        /// <summary>
        /// Index 0 means no quotation mark; when an entry is selected UpdateData replaces the shown
        /// text with ExportSettingsClass.GetQuotationFromIndex.
        /// </summary>
        private List<string> quotationList = new List<string>{
            string.Format("<{0}>", Texts.Without),
            "'",
            "\""};

        /// <summary>
        /// DataFormatComboListBoxIndexChanged selects these entries by position: 1 for text, 2 for
        /// formatted text, 3 for CSV. The last entry shows the current culture's list separator,
        /// for example "," under en-US and ";" under de-DE.
        /// </summary>
        private List<string> delimiterList = new List<string>{
            Texts.NoDelimiter,
            Texts.Tabulator,
            Texts.Blank,
            string.Format("{0} (\"{1}\")", Texts.SystemDelimiter, CultureInfo.CurrentCulture.TextInfo.ListSeparator)};

        /// <summary>
        /// Only index 0 and 1 are fixed choices; any typed text leaves the selected index at -1 and
        /// must parse as an integer.
        /// </summary>
        private List<string> columnWidthList = new List<string>{
            Texts.NoFixedWidth,
            Texts.IdealWidth};

        private List<string> unitList = new List<string>{
            Texts.WithoutUnit,
            Texts.UnitBehindName,
            Texts.UnitInOwnRow};

        private List<string> timeList = new List<string>{ 
            Texts.OnlySeconds,
            Texts.TimeAsText,
            Texts.TimeInWindowsFormat};

        /// <summary>
        /// The selected position is stored as EncodingIndex, not as the encoding name.
        /// </summary>
        private List<string> codingList = new List<string>{
            @"UTF-8",
            @"ANSI"};

        /// <summary>
        /// Order must match FileNameEnum, since indexes are cast to it.
        /// </summary>
        private List<string> fileNameList = new List<string>{
            Texts.NameFromRecording,
            Texts.AskForNewFilename};

        #endregion // Member

        /// <summary>
        /// Builds the page top to bottom, so the insertion order here is the on-screen order; each
        /// caption label is followed by its control and a Stretch.
        /// </summary>
        public ExportDialogClass(DocumentManagerClass manager, ExportSettingsClass exportSettings)
            : base("ExportDialog", false)
        {
            this.exportSettings = exportSettings;

            // Loads the last saved choices before any control exists, so RefreshData further down
            // can show them.
            exportSettings.ReadFromApplicationSettings("Export", "E01");

            BaseDialog.Header.Caption = Texts.DataExport;
            BaseDialog.Header.Icon = Recording.Resources.Export_32;
            BaseDialog.Form.Text = Texts.DataExport;

            page = new PageClass("ExportPage", Texts.DataExport, 3);
            page.InsertCaptionLabel("", Texts.Mode);
            page.SetWidthGroup("CaptionLabels");
            // Handlers below read the changed control through e.Name, not a fixed control name.
            page.InsertComboListBox<string>("ModeComboListBox", -1, 25, exportModusList);
            page.AddIndexChangedEvent(ModeComboListBoxIndexChanged);
            page.Stretch();

            page.InsertCaptionLabel("", Texts.Range);
            page.InsertComboListBox<string>("ExportRangeComboListBox", 1, 25, exportRangeList);
            page.Stretch();

            page.InsertCaptionLabel("", Texts.DataFormat);
            page.InsertComboListBox<string>("DataFormatComboListBox", -1, 25, dataFormatList);
            page.Stretch();
            page.AddSelectionChangedEvent(DataFormatComboListBoxIndexChanged);

            page.InsertCaptionLabel("", Texts.Quotation);
            page.InsertComboBox("QuotationComboBox", "", 25, quotationList);
            page.Stretch();

            page.InsertCaptionLabel("", Texts.Delimiter);
            page.InsertComboBox("DelimiterComboBox", "", 25, delimiterList);
            page.Stretch();

            page.InsertCaptionLabel("", Texts.ColumnWidth);
            page.InsertComboBox("ColumnWidthComboBox", "", 25, columnWidthList);
            page.Stretch();

            page.InsertCaptionLabel("", Texts.Units);
            page.InsertComboListBox<string>("UnitComboListBox", -1, 25, unitList);
            page.Stretch();

            page.InsertCaptionLabel("", Texts.TimeDesignation);
            page.InsertComboListBox<string>("TimeComboListBox", -1, 25, timeList);
            page.Stretch();

            page.InsertCaptionLabel("", Texts.Coding);
            page.InsertComboListBox<string>("EncodingComboListBox", 0, 25, codingList);
            page.Stretch();

            page.InsertCaptionLabel("", Texts.DateTimeIfPossible);
            page.SetWidthGroup("CaptionLabels");
            page.InsertCheckBox("DateCheckBox", "", false);
            page.Stretch();

            page.InsertCaptionLabel("", Texts.OutputDirectory);
            page.SetWidthGroup("CaptionLabels");
            page.InsertTextBox("ExportFolderTextBox", "", 25);
            page.InsertButton("SelectExportFolderButton", "...");
            page.AddClickEvent(SelectExportFolderButtonClick);

            page.InsertCaptionLabel("", Texts.FileName);
            page.InsertComboListBox<string>("FileNameComboListBox", -1, 25, fileNameList);
            page.Stretch();

            page.InsertCaptionLabel("", Texts.FileExtension);
            page.InsertTextBox("FileExtensionTextBox", "", 25);
            page.Stretch();
                        
            // The page must be added before RefreshData writes values into its controls.
            BaseDialog.PageBox.Add(page);

            BaseDialog.Footer.InsertApplicationSpecificButton(Texts.EdExport, FooterButtonEnum.Ok);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Cancel);
            // Both footer buttons are routed to FooterButtonClickEvent, which returns at once for
            // Cancel.
            BaseDialog.Footer.ButtonClick += FooterButtonClickEvent;

            documentManager = manager;

            // Pushes the loaded settings into the controls; it runs after documentManager is
            // assigned because it reads the open document count.
            RefreshData();

            // The launcher must run before the export button can schedule a job.
            asyncLauncher.Start();
            BaseDialog.Closing += BaseDialogClosing;
        }

        /// <summary>
        /// Stops the launcher whenever the dialog closes; the close is never cancelled here.
        /// </summary>
        private void BaseDialogClosing(DialogClass sender, DialogCancelEventArgs e)
        {
            asyncLauncher.Stop();
        }

        /// <summary>
        /// Starts the folder prompt at the folder currently typed and keeps the old text when the
        /// prompt returns no path.
        /// </summary>
        private void SelectExportFolderButtonClick(PageClass sender, PageEventArgs e)
        {
            PathClass directoryName = StandardWindows.PromptForFolder(sender.GetText("ExportFolderTextBox"), Texts.SelectExportSaveDirectory);
            if (!PathClass.IsNullOrEmpty(directoryName))
            {
                sender.SetText("ExportFolderTextBox", directoryName);
            }
        }

        /// <summary>
        /// Any mode other than the current document forces the automatic file name, because
        /// RefreshControls then disables the file name box and a save prompt per recording is not
        /// offered.
        /// </summary>
        private void ModeComboListBoxIndexChanged(PageClass sender, PageEventArgs e)
        {
            if (sender.GetSelectedIndex(e.Name) != (int)ModeEnum.CurrentDocument)
            {
                sender.SetSelectedIndex("FileNameComboListBox", (int)FileNameEnum.NameFromRecording);
            }
            RefreshControls();
        }

        /// <summary>
        /// Runs the export: validation, saving settings, the mode-specific prompt and scheduling
        /// the job. Each early return inside skips the job and leaves the settings already saved by
        /// UpdateData.
        /// </summary>
        private void FooterButtonClickEvent(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Cancel) { return; }
            
            // Must run before UpdateData, since it sets columnWidth and may create the output
            // directory.
            ValidateData();
            if (!page.HasError())
            {
                UpdateData();

                // For the current recording the file name is the output folder plus the
                // recording's name without extension; in all-open-recordings mode no prompt is
                // shown and the job is scheduled directly.
                if (exportSettings.Mode == ModeEnum.CurrentDocument)
                {
                    if (exportSettings.FileNameSettings == FileNameEnum.AskForNewFilename)
                    {
                        //--- Open file dialog ---
                        PathClass fileName = StandardWindows.PromptForSave(
                            (string)exportSettings.Path + (documentManager.SelectedDocument as RecordingClass).FilePath.FileNameWithoutExtension,
                            exportSettings.Extension,
                            string.Format(Texts.EdFilter, exportSettings.Extension, exportSettings.Extension));

                        // Cancelling the save prompt returns without scheduling an export.
                        if (!PathClass.IsNullOrEmpty(fileName))
                        {
                            exportSettings.Path = fileName;
                        }
                        else { return; }
                    }
                    else
                    {
                        // Example: path "C:\Data\", recording "Run1.rec" and extension "csv" give
                        // "C:\Data\Run1.csv"; Path already ends in a backslash from UpdateData.
                        PathClass fileName = (string)exportSettings.Path + (documentManager.SelectedDocument as RecordingClass).FilePath.FileNameWithoutExtension + "." + exportSettings.Extension;

                        // Only an existing target needs confirmation; any answer but Yes leaves
                        // the dialog open without exporting.
                        if (FileUtilities.Exists(fileName))
                        {
                            MessageResultEnum result = StandardWindows.ShowMessage(MessageIconEnum.Question,
                                BaseDialog.Header.Caption,
                                string.Format(Texts.FileExists, fileName),
                                MessageButtonsEnum.YesNo);

                            if (result != MessageResultEnum.Yes) { return; }
                        }
                    }
                }
                else if (exportSettings.Mode == ModeEnum.FolderOfRecordings)
                {
                    //--- Open folder dialog ---
                    PathClass directoryName = StandardWindows.PromptForFolder("", Texts.SelectExportDirectory);

                    if (!PathClass.IsNullOrEmpty(directoryName))
                    {
                        // The warning depends on whether the directory in exportSettings.Path
                        // exists, and any answer but Ok stops the export.
                        if (DirectoryUtilities.Exists(exportSettings.Path))
                        {
                            MessageResultEnum result = StandardWindows.ShowMessage(MessageIconEnum.Warning,
                                BaseDialog.Header.Caption,
                                string.Format(Texts.DirectoryExists, exportSettings.Path),
                                MessageButtonsEnum.OkCancel);

                            if (result != MessageResultEnum.Ok) { return; }
                        }

                        // The folder picked in the prompt is stored as ExportFolder, separate from
                        // Path.
                        exportSettings.ExportFolder = directoryName;
                    }
                    else { return; }
                }

                // The job receives the same settings object the dialog keeps editing, and its
                // progress display is delayed.
                Schedule(new ExportJobClass(exportSettings), ProgressSequenceEnum.Delayed);
                // Keeps the dialog locked while the job runs; OnSuccess, OnCancel and OnError each
                // unlock it.
                BaseDialog.Lock();
            }
            else
            {
                // Errors set by ValidateData are listed, and clearing CloseDialog keeps the dialog
                // open so the user can correct them.
                BaseDialog.PageBox.ShowErrorMessages();
                e.CloseDialog = false;
            }
        }

        /// <summary>
        /// Copies exportSettings into the controls; enum values are cast to list positions.
        /// </summary>
        private void RefreshData()
        {
            // With no open recordings only folder mode makes sense, so the mode is forced and the
            // mode box is disabled.
            if (documentManager.OpenDocuments.Count == 0)
            {
                exportSettings.Mode = ModeEnum.FolderOfRecordings;
            }
            page.SetEnabled("ModeComboListBox", documentManager.OpenDocuments.Count > 0);
            page.SetSelectedIndex("ModeComboListBox", (int)exportSettings.Mode);

            page.SetText("FileExtensionTextBox", exportSettings.Extension);
            page.SetSelectedIndex("ExportRangeComboListBox", (int)exportSettings.ExportRange);
            page.SetSelectedIndex("DataFormatComboListBox", (int)exportSettings.DataFormat);

            // A saved index of -1 means the user typed a custom value, so the stored text is
            // written back instead of a selection.
            page.SetSelectedIndex("DelimiterComboBox", exportSettings.DelimiterIndex);
            if (exportSettings.DelimiterIndex == -1) { page.SetText("DelimiterComboBox", exportSettings.Delimiter); }

            page.SetSelectedIndex("QuotationComboBox", exportSettings.QuotationIndex);
            if (exportSettings.QuotationIndex == -1) { page.SetText("QuotationComboBox", exportSettings.Quotation); }

            // Same rule for the column width: -1 restores the typed number, otherwise a fixed
            // choice is selected.
            if (exportSettings.ColumnWidthIndex == -1)
            {
                page.SetText("ColumnWidthComboBox", exportSettings.ColumnWidth.ToString());
            }
            else
            {
                page.SetSelectedIndex("ColumnWidthComboBox", exportSettings.ColumnWidthIndex);
            }

            page.SetSelectedIndex("UnitComboListBox", (int)exportSettings.UnitSettings);
            page.SetSelectedIndex("TimeComboListBox", (int)exportSettings.TimeSettings);
            page.SetSelectedIndex("EncodingComboListBox", exportSettings.EncodingIndex);

            page.SetChecked("DateCheckBox", exportSettings.WithDate);

            // Only the directory part of Path is shown, so a file name stored there by the save
            // prompt is dropped.
            page.SetText("ExportFolderTextBox", exportSettings.Path.Directory);
            page.SetSelectedIndex("FileNameComboListBox", (int)exportSettings.FileNameSettings);
        }

        /// <summary>
        /// Reads every control into exportSettings and persists the result; it assumes ValidateData
        /// already accepted the input.
        /// </summary>
        public void UpdateData()
        {
            exportSettings.Mode = (ModeEnum)page.GetSelectedIndex("ModeComboListBox");
            exportSettings.DocumentManager = documentManager;

            exportSettings.ExportRange = (ExportRangeEnum)page.GetSelectedIndex("ExportRangeComboListBox");
            exportSettings.DataFormat = (DataFormatEnum)page.GetSelectedIndex("DataFormatComboListBox");

            // Text and index are stored together so RefreshData can restore either a selection or
            // a typed value.
            exportSettings.Delimiter = page.GetText("DelimiterComboBox");
            exportSettings.DelimiterIndex = page.GetSelectedIndex("DelimiterComboBox");

            exportSettings.Quotation = page.GetText("QuotationComboBox");
            exportSettings.QuotationIndex = page.GetSelectedIndex("QuotationComboBox");

            // Comes from ValidateData; when a fixed width choice is selected it keeps whatever
            // value the field last held.
            exportSettings.ColumnWidth = columnWidth;
            exportSettings.ColumnWidthIndex = page.GetSelectedIndex("ColumnWidthComboBox");

            exportSettings.UnitSettings = (UnitSettingsEnum)page.GetSelectedIndex("UnitComboListBox");
            exportSettings.TimeSettings = (TimeSettingsEnum)page.GetSelectedIndex("TimeComboListBox");
            exportSettings.WithDate = page.GetChecked("DateCheckBox");
            exportSettings.EncodingIndex = page.GetSelectedIndex("EncodingComboListBox");

            // A selected quotation entry is replaced by its real character from
            // GetQuotationFromIndex; typed text is kept as typed. The delimiter below follows the
            // same rule.
            int index = page.GetSelectedIndex("QuotationComboBox");
            if (index != -1)
            {
                exportSettings.Quotation = ExportSettingsClass.GetQuotationFromIndex(index);
            }
            index = page.GetSelectedIndex("DelimiterComboBox");
            if (index != -1)
            {
                exportSettings.Delimiter = ExportSettingsClass.GetDelimiterFromIndex(index);
            }

            exportSettings.FileNameSettings = (FileNameEnum)page.GetSelectedIndex("FileNameComboListBox");

            // Ensures a trailing backslash so file names can be appended directly, for example
            // "C:\Data" becomes "C:\Data\".
            string directoryName = page.GetText("ExportFolderTextBox");
            if (!directoryName.EndsWith("\\"))
            {
                directoryName += "\\";
            }
            exportSettings.Path = directoryName;

            exportSettings.Extension = page.GetText("FileExtensionTextBox");

            // Settings are saved before any prompt, so a later cancel still keeps them for the
            // next opening.
            exportSettings.WriteToApplicationSettings("Export", "E01");
        }

        /// <summary>
        /// Sets which controls are editable from the current data format and mode.
        /// </summary>
        private void RefreshControls() 
        {
            bool enabled;

            // Tdms needs none of the text options, so every text-related control is disabled.
            if (page.GetSelectedIndex("DataFormatComboListBox") == (int)DataFormatEnum.Tdms)
            {
                enabled = false;
                page.SetEnabled("QuotationComboBox", enabled);
                page.SetEnabled("DelimiterComboBox", enabled);
                page.SetEnabled("ColumnWidthComboBox", enabled);
                page.SetEnabled("TimeComboListBox", enabled);
                page.SetEnabled("UnitComboListBox", enabled);
                page.SetEnabled("EncodingComboListBox", enabled);
                page.SetEnabled("FileExtensionTextBox", enabled);
            }
            else
            {
                enabled = true;
                page.SetEnabled("TimeComboListBox", enabled);
                page.SetEnabled("UnitComboListBox", enabled);
                page.SetEnabled("EncodingComboListBox", enabled);
            }
            
            // This block must stay after the one above: it overrides the enable state of these
            // four controls for every format. Only own formatting lets the user edit them. The
            // other text formats get fixed values from DataFormatComboListBoxIndexChanged.
            enabled = page.GetSelectedIndex("DataFormatComboListBox") == (int)DataFormatEnum.OwnFormatting;
            page.SetEnabled("QuotationComboBox", enabled);
            page.SetEnabled("DelimiterComboBox", enabled);
            page.SetEnabled("ColumnWidthComboBox", enabled);
            page.SetEnabled("FileExtensionTextBox", enabled);

            // The file name choice only applies to a single recording; other modes always use the
            // recording names.
            enabled = page.GetSelectedIndex("ModeComboListBox") == (int)ModeEnum.CurrentDocument;
            page.SetEnabled("FileNameComboListBox", enabled);
        }

        /// <summary>
        /// Applies the fixed presets of each text format, then updates enabled states.
        /// </summary>
        private void DataFormatComboListBoxIndexChanged(PageClass sender, PageEventArgs e)
        {
            // Uses page rather than sender; both refer to the single page of this dialog.
            DataFormatEnum dataFormat = (DataFormatEnum)page.GetSelectedIndex(e.Name);
            if (dataFormat == DataFormatEnum.Text)
            {
                page.SetSelectedIndex("QuotationComboBox", 0);
                page.SetSelectedIndex("DelimiterComboBox", 1);
                page.SetSelectedIndex("ColumnWidthComboBox", 0);
                page.SetText("FileExtensionTextBox", "txt");
            }
            else if (dataFormat == DataFormatEnum.Csv)
            {
                page.SetSelectedIndex("QuotationComboBox", 0);
                page.SetSelectedIndex("DelimiterComboBox", 3);
                page.SetSelectedIndex("ColumnWidthComboBox", 0);
                page.SetText("FileExtensionTextBox", "csv");
            }
            else if (dataFormat == DataFormatEnum.FormattedText)
            {
                page.SetSelectedIndex("QuotationComboBox", 0);
                page.SetSelectedIndex("DelimiterComboBox", 2);
                page.SetSelectedIndex("ColumnWidthComboBox", 1);
                page.SetText("FileExtensionTextBox", "prn");
            }
            else if (dataFormat == DataFormatEnum.Tdms)
            {
                // Tdms only changes the extension; own formatting keeps the current values so the
                // user can edit them.
                page.SetText("FileExtensionTextBox", "tdms");
            }
            RefreshControls();
        }

        /// <summary>
        /// Checks the typed column width, the output folder and the extension, setting or clearing
        /// an error on each control; FooterButtonClickEvent then asks page.HasError.
        /// </summary>
        private void ValidateData()
        {
            int index = page.GetSelectedIndex("ColumnWidthComboBox");
            if (index == -1)
            {
                // Only typed text is parsed, and a successful parse stores the number in
                // columnWidth for UpdateData.
                if (ParseExtensions.TryParseInt32(page.GetText("ColumnWidthComboBox"), out columnWidth, false))
                {
                    page.ClearError("ColumnWidthComboBox");
                }
                else
                {
                    page.SetError("ColumnWidthComboBox", "", Texts.EdInvalidValue);
                }
            }
            else
            {
                page.ClearError("ColumnWidthComboBox");
            }

            ResultClass result;
            // The folder is checked except when a single recording is saved through the save
            // prompt, which supplies its own path.
            if ((ModeEnum)page.GetSelectedIndex("ModeComboListBox") != ModeEnum.CurrentDocument || (FileNameEnum)page.GetSelectedIndex("FileNameComboListBox") != FileNameEnum.AskForNewFilename)
            {
                page.ClearError("ExportFolderTextBox");

                PathClass directory = page.GetText("ExportFolderTextBox");
                result = Validator.ValidateDirectory(directory);
                // The error text is taken from the validation result.
                page.SetError("ExportFolderTextBox", "", result.ErrorMessage);
                if (result)
                {
                    // A valid but missing folder is offered for creation; a failed creation or a
                    // No answer leaves an error on the folder box.
                    if (!DirectoryUtilities.Exists(directory))
                    {
                        MessageResultEnum messageResult = StandardWindows.ShowMessage(MessageIconEnum.Information, Texts.CreateDirectoryCaption, Texts.CreateDirectoryMessage, MessageButtonsEnum.YesNo);
                        if (messageResult == MessageResultEnum.Yes)
                        {
                            result = DirectoryUtilities.CreateDirectory(directory);
                            if (!result)
                            {
                                page.SetError("ExportFolderTextBox", "", Texts.CouldNotCreateDirectory);
                            }
                        }
                        else
                        {
                            page.SetError("ExportFolderTextBox", "", Texts.DirectoryNotExists);
                        }
                    }
                }
            }

            // The extension is validated with the same rules as a file name.
            string extension = page.GetText("FileExtensionTextBox");
            result = Validator.ValidateFileName(extension);
            page.SetError("FileExtensionTextBox", "", result.ErrorMessage);
        }

        #region Public

        /// <summary>
        /// Shows the dialog without blocking the caller.
        /// </summary>
        public void Show()
        {
            BaseDialog.Show();
        }

        /// <summary>
        /// Blocks until the dialog closes and returns its result.
        /// </summary>
        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }

        #endregion

        #region Protected

        #region Abstract // -------------

        /// <summary>
        /// Invoked when the scheduled job has finished successfully.
        /// </summary>
        protected override void OnSuccess()
        {
            // Releases the lock set after scheduling the job.
            BaseDialog.Unlock();
        }

        /// <summary> 
        /// Invoked when the scheduled job has been canceled by the user.
        /// </summary>
        protected override void OnCancel()
        {
            BaseDialog.Unlock();
        }

        /// <summary> 
        /// Invoked when the scheduled job has canceled by an unexpected error.
        /// </summary>
        protected override void OnError()
        {
            BaseDialog.Unlock();
        }

        #endregion

        #endregion // Protected

        #region Properties // ------------

        /// <summary>
        /// Asynchronous launcher for this dialog.
        /// </summary>
        public override AsyncLauncherClass Launcher
        {
            // Returns the launcher started in the constructor.
            get { return asyncLauncher; }
        }

        #endregion // Properties
    }
}
