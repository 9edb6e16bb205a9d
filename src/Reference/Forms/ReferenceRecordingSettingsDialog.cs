/*
 * Edits the reference recording settings taken from a manager and lets the user apply them right
 * away. Initial values come from manager.Settings and from the document manager's selected
 * document, which becomes the current recording if it is a recording. A chosen reference path is
 * written into the settings at once, while the check boxes are copied only by UpdateData, which Ok
 * and each action button call before handing work to the manager. The action buttons are enabled
 * from whether a current recording exists, whether it is already the reference, and how many
 * documents are open.
 */
namespace MelriNo.Recording.Reference.Forms
{
    using System;
    using MelriNo;
    using MelriNo.Forms;
    using MelriNo.Io;
    using MelriNo.Document;
    using MelriNo.Recording;
    using MelriNo.Recording.Presentation;


    /// <summary>
    /// ReferenceRecordingSettingsDialog.
    /// </summary>
    public class ReferenceRecordingSettingsDialog : ManagedDialogClass
    {
        #region Constructor

        /// <summary>
        /// Constructor ReferenceRecordingSettingsDialog.
        /// </summary>
        /// <param name="name">The name of the dialog.</param>
        /// <param name="manager">The managing class object.</param>
        public ReferenceRecordingSettingsDialog(string name, ReferenceRecordingManagerClass manager, DocumentManagerClass documentManager, GraphicClass currentGraphic)
        : base(name)
        {
            this.manager = manager;
            this.settings = manager.Settings;
            this.documentManager = documentManager;
            // The as cast leaves currentRecording null when nothing is selected or the selection
            // is another document type; both current-recording buttons are then disabled.
            this.currentRecording = documentManager.SelectedDocument as RecordingClass;
            this.currentGraphic = currentGraphic;
            this.BaseDialog.Header.Caption = Texts.RrsdCaption;
            this.BaseDialog.Header.Icon = Resources.ReferenceRecording_32;

            this.page = CreatePage();
            this.BaseDialog.PageBox.Add(page);

            this.BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
            this.BaseDialog.Footer.ButtonClick += new FooterEventHandler(this.FooterButtonClick);
            // Enabled only with at least two open documents; the count includes documents that are
            // not recordings.
            page.SetEnabled("ApplyToAllRecordingsButton", this.documentManager.OpenDocuments.Count > 1);
        }
        #endregion
        #region Private methods

        /// <summary>
        /// Only Ok is handled here. The reference path is not read back because
        /// UpdateReferenceRecording has already stored it.
        /// </summary>
        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Ok)
            {
                this.UpdateData();
                this.BaseDialog.CloseModal(MessageResultEnum.Ok);
            }
        }

        /// <summary>
        /// Every control is initialised from settings, so the page opens showing the manager's
        /// current values.
        /// </summary>
        private PageClass CreatePage()
        {
            PageClass page = new PageClass("ReferenceRecordingSettingsPage", "", 2);

            // reference recording
            page.InsertHeadLabel("ReferenceRecordingLabel", Texts.RrsdReferenceRecordingCaption);
            page.NextRow();
            // Read-only, so the path changes only through the browse button or the use-current
            // button, and both go through UpdateReferenceRecording.
            page.InsertReadOnlyTextBox("ReferenceRecordingTextBox", settings.ReferenceRecordingPath, 80);
            page.Anchor();
            page.InsertButton("LoadReferenceRecordingButton", "...");
            page.AddClickEvent(new PageEventHandler(LoadReferenceRecordingButtonClick));

            page.BeginSubpanel("Sub0", 2, 1);
            page.InsertButton("UseCurrentRecordingAsReferenceRecordingButton", Texts.RrsdUseCurrentRecordingAsReferenceRecording);
            page.Stretch();
            page.AddClickEvent(new PageEventHandler(UseCurrentRecordingAsReferenceRecordingButtonClick));
            // Offered only when a current recording exists and it is not already the reference;
            // the apply-to-current button below uses the same rule.
            page.SetEnabled("UseCurrentRecordingAsReferenceRecordingButton", this.currentRecording != null && this.currentRecording.FilePath != settings.ReferenceRecordingPath);
            page.NextRow();
            page.EndSubPanel();

            page.BeginSubpanel("Sub1", 2, 2);
            // common reference settings
            page.InsertHeadLabel("CommonReferenceSettingsLabel", Texts.RrsdCommonReferenceSettingsCaption);
            page.Span(2);
            page.InsertCheckBox("UseTimeSettingsCheckBox", Texts.RrsdUseTimeSettings, settings.UseTimeSettings);
            page.InsertCheckBox("UseAxisSettingsCheckBox", Texts.RrsdUseAxisSettings, settings.UseAxisSettings);
            page.NextRow();

            // channel reference settings
            page.InsertHeadLabel("ChannelReferenceSettingsLabel", Texts.RrsdChannelReferenceSettingsCaption);
            page.Span(2);
            page.InsertCheckBox("UseChannelNameCheckBox", Texts.RrsdUseChannelName, settings.UseChannelName);
            page.InsertCheckBox("UseChannelCurrentRangeCheckBox", Texts.RrsdUseChannelCurrentRange, settings.UseChannelCurrentRange);
            page.NextRow();
            page.InsertCheckBox("UseChannelVisibilityCheckBox", Texts.RrsdUseChannelVisibility, settings.UseChannelVisibility);
            page.InsertCheckBox("UseChannelColorCheckBox", Texts.RrsdUseChannelColor, settings.UseChannelColor);
            page.NextRow();

            // apply to
            page.InsertHeadLabel("ApplyToLabel", Texts.RrsdApplyToCaption);
            page.Span(2);
            page.InsertCheckBox("ApplyWhileOpeningCheckBox", Texts.RrsdApplyAutomatic, settings.ApplyReferenceRecordingAutomatic);
            page.NextRow();

            // apply to current/all
            page.EndSubPanel();
            page.BeginSubpanel("Sub2", 2, 1);
            page.InsertButton("ApplyToCurrentRecordingButton", Texts.RrsdApplyToCurrentRecording);
            page.Stretch();
            page.AddClickEvent(new PageEventHandler(ApplyToCurrentRecordingButtonClick));
            page.SetEnabled("ApplyToCurrentRecordingButton", this.currentRecording != null && this.currentRecording.FilePath != settings.ReferenceRecordingPath);
            page.InsertButton("ApplyToAllRecordingsButton", Texts.RrsdApplyToAllOpenedRecordings);
            page.Stretch();
            page.AddClickEvent(new PageEventHandler(ApplyToAllRecordingsButtonClick));
            page.EndSubPanel();

            return page;
        }

        /// <summary>
        /// Stores the path, shows it, and re-evaluates the apply-to-current button, because the
        /// current recording may now be, or stop being, the reference. For example, after using the
        /// current recording as reference that button becomes disabled.
        /// </summary>
        private void UpdateReferenceRecording(string path)
        {
            settings.ReferenceRecordingPath = path;
            page.SetText("ReferenceRecordingTextBox", path);
            page.SetEnabled("ApplyToCurrentRecordingButton", this.currentRecording != null && this.currentRecording.FilePath != settings.ReferenceRecordingPath);
        }

        #region Page events

        /// <summary>
        /// A non-empty choice becomes the reference; the use-current button is re-evaluated only
        /// when a current recording exists, since otherwise it stays disabled from CreatePage.
        /// </summary>
        private void LoadReferenceRecordingButtonClick(PageClass sender, PageEventArgs e)
        {
            PathClass filename = StandardWindows.PromptForSingleOpen("herf4",
                String.Format("{0}|*.herf4", Texts.RrsdLoadReferenceFilter));

            if (!PathClass.IsNullOrEmpty(filename))
            {
                UpdateReferenceRecording(filename);

                if (null != this.currentRecording)
                {
                    page.SetEnabled("UseCurrentRecordingAsReferenceRecordingButton", this.currentRecording.FilePath != filename);
                }
            }
        }

        /// <summary>
        /// UpdateData runs first so the manager sees the check boxes as shown, and the path is set
        /// before SetReferenceRecording receives the recording. Reachable only with a non-null
        /// currentRecording, because the button is disabled otherwise.
        /// </summary>
        private void UseCurrentRecordingAsReferenceRecordingButtonClick(PageClass sender, PageEventArgs e)
        {
            this.UpdateData();
            this.UpdateReferenceRecording(this.currentRecording.FilePath);
            this.manager.SetReferenceRecording(this.currentRecording);
        }

        /// <summary>
        /// Copies the check boxes, applies the reference to the current recording, then refreshes
        /// the graphic passed to the constructor.
        /// </summary>
        private void ApplyToCurrentRecordingButtonClick(PageClass sender, PageEventArgs e)
        {
            this.UpdateData();
            this.manager.ApplyReference(this.currentRecording);
            this.currentGraphic.Refresh();
        }

        /// <summary>
        /// Non-recording documents fail the cast and are skipped, as is the reference itself by
        /// path. With three open recordings of which one is the reference, ApplyReference runs
        /// twice.
        /// </summary>
        private void ApplyToAllRecordingsButtonClick(PageClass sender, PageEventArgs e)
        {
            this.UpdateData();
            for (int i=0; i<this.documentManager.OpenDocuments.Count; i++)
            {
                RecordingClass recording = this.documentManager.OpenDocuments[i] as RecordingClass;
                if (recording != null)
                {
                    if (recording.FilePath !=settings.ReferenceRecordingPath)
                    {
                        this.manager.ApplyReference(recording);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Copies every check box into the settings object. It runs on Ok and before each
        /// apply action.
        /// </summary>
        private void UpdateData()
        {
            // Only the check boxes are read here; the reference path is written to settings as
            // soon as it is chosen.
            settings.UseTimeSettings = page.GetChecked("UseTimeSettingsCheckBox");
            settings.UseAxisSettings = page.GetChecked("UseAxisSettingsCheckBox");
            settings.UseChannelName = page.GetChecked("UseChannelNameCheckBox");
            settings.UseChannelCurrentRange = page.GetChecked("UseChannelCurrentRangeCheckBox");
            settings.UseChannelVisibility = page.GetChecked("UseChannelVisibilityCheckBox");
            settings.UseChannelColor = page.GetChecked("UseChannelColorCheckBox");
            settings.ApplyReferenceRecordingAutomatic = page.GetChecked("ApplyWhileOpeningCheckBox");
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Shows the modal dialog.
        /// </summary>
        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }
        #endregion

        #region Private fields

        // GUI objects
        private PageClass page;

        /// <summary>
        /// Taken from manager.Settings in the constructor; both UpdateData and
        /// UpdateReferenceRecording write into it.
        /// </summary>
        private ReferenceRecordingSettingsClass settings;
        private ReferenceRecordingManagerClass manager;
        /// <summary>
        /// Null when the selected document was not a recording; it decides the enabled state of
        /// both current-recording buttons.
        /// </summary>
        private RecordingClass currentRecording;
        private GraphicClass currentGraphic;
        private DocumentManagerClass documentManager;
        #endregion
    }
}
