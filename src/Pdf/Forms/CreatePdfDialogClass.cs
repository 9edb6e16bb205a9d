/*
 * Collects PDF export options for a recording in a dialog, saves them to an ini section and runs a
 * background job that writes the PDF file. The constructor reads the stored options before it
 * builds the page, so the controls open with the saved values. It then starts the async launcher,
 * which is stopped again when the dialog closes. A Create click validates the folder and copies
 * the control values into the fields. It then works out the output path, checks user graphics and
 * the table size, schedules the job and locks the dialog until OnSuccess, OnError or OnCancel
 * unlocks it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using MelriNo;
using MelriNo.Forms;
using MelriNo.Io;
using MelriNo.Pdf;
using MelriNo.Pdf.Forms;
using MelriNo.Recording.Presentation;
using MelriNo.Recording.Presentation.Pdf;
using MelriNo.Recording.Presentation.Pdf.Jobs;

namespace MelriNo.Recording.Pdf.Forms {
  public class CreatePdfDialogClass : AsyncDialogClass {
    private RecordingClass recording;
    private PageSettingsClass pageSettings;
    private HeaderFooterSettingsClass headerFooterSettings;
    
    private TrackerClass tracker;
    private PathClass fileName;
    private bool showPdf;
    private PathClass folder;
    
    /// <summary>
    /// Index into the file name combo list. 0 builds the name from the recording and 1 asks for a
    /// new name, matching the item order in GetFileNameComboListBoxItems.
    /// </summary>
    private int fileNameIndex;
    /// <summary>
    /// Stored flag set used only to pre-check the part checkboxes and to persist the choice; the
    /// job itself gets a fresh value from GetPdfParts.
    /// </summary>
    private RecordingPdfPartEnum pdfParts;
    
    public override AsyncLauncherClass Launcher {
      get { return asyncLauncher; }
    }
    
    /// <summary>
    /// Returned by the Launcher override, so jobs passed to Schedule run through it; started in the
    /// constructor and stopped in BaseDialogClosing.
    /// </summary>
    private AsyncLauncherClass asyncLauncher = new AsyncLauncherClass();
    
    public CreatePdfDialogClass(string name, RecordingClass recording, TrackerClass tracker)
      : base(name, false) {
      this.recording = recording;
      this.tracker = tracker;
      
      BaseDialog.Header.Caption = Texts.CreatePdfCaption;
      BaseDialog.Header.Icon = Resources.Pdf_32;
      
      pageSettings = new PageSettingsClass();
      headerFooterSettings = new HeaderFooterSettingsClass();
      // Must run before CreatePage, which takes folder, fileNameIndex, showPdf and pdfParts as
      // initial control values. headerFooterSettings must already exist because the read fills
      // that instance.
      ReadFromApplicationSettings("CreatePdfDialog", "");
      BaseDialog.PageBox.Add(CreatePage());
      BaseDialog.Footer.InsertApplicationSpecificButton(Texts.SetupPage, FooterButtonEnum.ApplicationSpecific1);
      BaseDialog.Footer.InsertApplicationSpecificButton(Texts.EditHeaderFooter, FooterButtonEnum.ApplicationSpecific2);
      BaseDialog.Footer.InsertApplicationSpecificButton(Texts.ButtonCreate, FooterButtonEnum.ApplicationSpecific3);
      BaseDialog.Footer.Fix();
      BaseDialog.Footer.ButtonClick += FooterButtonClick;
      
      asyncLauncher.Start();
      
      BaseDialog.Closing += BaseDialogClosing;
    }
    
    private void BaseDialogClosing(DialogClass sender, DialogCancelEventArgs e) {
      asyncLauncher.Stop();
    }
    
    /// <summary>
    /// ApplicationSpecific3 is Create, 1 opens page setup, 2 opens header/footer editing, and any
    /// other footer button closes the dialog with No.
    /// </summary>
    private void FooterButtonClick(FooterClass sender, FooterEventArgs e) {
      if (e.Button == FooterButtonEnum.ApplicationSpecific3) {
        if (ValidateData()) {
          UpdateData();
          // The automatic name is folder plus the recording's file name with a .pdf extension. For
          // example, folder C:\Out\ and recording Run1.dat give C:\Out\Run1.pdf. This relies on
          // UpdateData having added the trailing backslash.
          if (fileNameIndex == 1) {
            fileName = StandardWindows.PromptForSave(folder, "pdf", Texts.PdfFilter);
          } else {
            fileName = folder + recording.FilePath.FileNameWithoutExtension + FileExtensions.WithDot("pdf");
          }
          // An empty file name skips generation, but the dialog still stays open and the settings
          // are still written.
          if (!PathClass.IsNullOrEmpty(fileName)) {
            // Checks the six header and footer slots. A path is reported only when its slot is of
            // type UserGraphic, the path is not empty and no file exists there.
            if (headerFooterSettings.WithGraphic) {
              List<PathClass> missingGraphics = new List<PathClass>();
              if (headerFooterSettings.Header.Left.PartType == HeaderFooterPartTypeEnum.UserGraphic) {
                if (!PathClass.IsNullOrEmpty(headerFooterSettings.Header.Left.UserGraphic)) {
                  if (!FileUtilities.Exists(headerFooterSettings.Header.Left.UserGraphic)) {
                    missingGraphics.Add(headerFooterSettings.Header.Left.UserGraphic);
                  }
                }
              }
              if (headerFooterSettings.Header.Middle.PartType == HeaderFooterPartTypeEnum.UserGraphic) {
                if (!PathClass.IsNullOrEmpty(headerFooterSettings.Header.Middle.UserGraphic)) {
                  if (!FileUtilities.Exists(headerFooterSettings.Header.Middle.UserGraphic)) {
                    missingGraphics.Add(headerFooterSettings.Header.Middle.UserGraphic);
                  }
                }
              }
              if (headerFooterSettings.Header.Right.PartType == HeaderFooterPartTypeEnum.UserGraphic) {
                if (!PathClass.IsNullOrEmpty(headerFooterSettings.Header.Right.UserGraphic)) {
                  if (!FileUtilities.Exists(headerFooterSettings.Header.Right.UserGraphic)) {
                    missingGraphics.Add(headerFooterSettings.Header.Right.UserGraphic);
                  }
                }
              }
              if (headerFooterSettings.Footer.Left.PartType == HeaderFooterPartTypeEnum.UserGraphic) {
                if (!PathClass.IsNullOrEmpty(headerFooterSettings.Footer.Left.UserGraphic)) {
                  if (!FileUtilities.Exists(headerFooterSettings.Footer.Left.UserGraphic)) {
                    missingGraphics.Add(headerFooterSettings.Footer.Left.UserGraphic);
                  }
                }
              }
              if (headerFooterSettings.Footer.Middle.PartType == HeaderFooterPartTypeEnum.UserGraphic) {
                if (!PathClass.IsNullOrEmpty(headerFooterSettings.Footer.Middle.UserGraphic)) {
                  if (!FileUtilities.Exists(headerFooterSettings.Footer.Middle.UserGraphic)) {
                    missingGraphics.Add(headerFooterSettings.Footer.Middle.UserGraphic);
                  }
                }
              }
              if (headerFooterSettings.Footer.Right.PartType == HeaderFooterPartTypeEnum.UserGraphic) {
                if (!PathClass.IsNullOrEmpty(headerFooterSettings.Footer.Right.UserGraphic)) {
                  if (!FileUtilities.Exists(headerFooterSettings.Footer.Right.UserGraphic)) {
                    missingGraphics.Add(headerFooterSettings.Footer.Right.UserGraphic);
                  }
                }
              }
              // Answering No keeps the dialog open and returns before the settings are written.
              // Yes goes on and creates the PDF despite the missing files.
              if (missingGraphics.Count > 0) {
                StringBuilder sb = new StringBuilder(Texts.ErrorUsergraphicNotFound);
                sb.AppendLine();
                sb.AppendLine();
                foreach (PathClass missingGraphic in missingGraphics) {
                  sb.AppendLine(missingGraphic);
                }
                sb.AppendLine();
                sb.AppendLine(Texts.ErrorUsergraphicNotFound2);
                if (StandardWindows.ShowMessage(MessageIconEnum.Question, Texts.ErrorUsergraphicNotFoundCaption, sb.ToString(), MessageButtonsEnum.YesNo) == MessageResultEnum.No) {
                  e.CloseDialog = false;
                  return;
                }
              }
            }
            // This local hides the pdfParts field and is read again from the checkboxes.
            RecordingPdfPartEnum pdfParts = GetPdfParts();
            bool go = true;
            if ((pdfParts & RecordingPdfPartEnum.Table) == RecordingPdfPartEnum.Table) {
              TableClass tableClass = new TableClass(recording.ViewManager.SelectedView, false);
              // Estimates the table pages as ceil(columns/8) times ceil(rows/17), using integer
              // division. For example, 20 columns and 100 rows give (27/8)=3 times (116/17)=6,
              // which is 18 pages. At 50 pages or more the user must confirm.
              int nrOfPages = ((tableClass.ColumnCount + 7) / 8) * ((tableClass.RowCount + 16) / 17);
              if (nrOfPages >= 50) {
                go = StandardWindows.ShowMessage(MessageIconEnum.Warning, "", string.Format(Texts.WarningTablePages, nrOfPages), MessageButtonsEnum.OkCancel) == MessageResultEnum.Ok;
              }
            }
            if (go) {
              // The dialog stays locked while the job runs; each of the three completion overrides
              // unlocks it.
              Schedule(new CreatePdfJobClass(pageSettings, headerFooterSettings, recording, pdfParts, fileName, tracker), ProgressSequenceEnum.Default);
              BaseDialog.Lock();
            }
          }
          // Create never closes the dialog, so several PDFs can be made in one session; settings
          // are saved on every valid Create that was not stopped at the missing-graphics prompt.
          e.CloseDialog = false;
          WriteToApplicationSettings("CreatePdfDialog", "");
        }
      } else if (e.Button == FooterButtonEnum.ApplicationSpecific1) {
        // The page settings dialog gets the pageSettings instance itself, and its ShowModal result
        // is not checked.
        PageSettingsDialog setupDialog = new PageSettingsDialog(pageSettings);
        setupDialog.ShowModal();
      } else if (e.Button == FooterButtonEnum.ApplicationSpecific2) {
        // Edits are made on a deep copy and kept only when that dialog returns Ok, so a cancelled
        // edit leaves the current settings unchanged.
        HeaderFooterSettingsClass newHfSettings = headerFooterSettings.DeepCopy();
        HeaderFooterDialog hfDialog = new HeaderFooterDialog("HeaderFooterDialog", recording, newHfSettings);
        if (hfDialog.ShowModal() == MessageResultEnum.Ok) {
          headerFooterSettings = newHfSettings;
        }
      } else {
        BaseDialog.CloseModal(MessageResultEnum.No);
      }
    }
    
    /// <summary>
    /// ORs in one flag per checked part checkbox; with none checked the result is None.
    /// </summary>
    private RecordingPdfPartEnum GetPdfParts() {
      RecordingPdfPartEnum ret = RecordingPdfPartEnum.None;
      PageClass page = BaseDialog.PageBox.CurrentPage;
      if (page.GetChecked("RecordingInfoCheckBox")) {
        ret = ret | RecordingPdfPartEnum.RecordingInfo;
      }
      if (page.GetChecked("CommentsCheckBox")) {
        ret = ret | RecordingPdfPartEnum.Comment;
      }
      if (page.GetChecked("GraphicCheckBox")) {
        ret = ret | RecordingPdfPartEnum.Graphic;
      }
      if (page.GetChecked("RemarksCheckBox")) {
        ret = ret | RecordingPdfPartEnum.Remarks;
      }
      if (page.GetChecked("TableCheckBox")) {
        ret = ret | RecordingPdfPartEnum.Table;
      }
      if (page.GetChecked("SummaryCheckBox")) {
        ret = ret | RecordingPdfPartEnum.Summary;
      }
      if (page.GetChecked("FavoritesCheckBox")) {
        ret = ret | RecordingPdfPartEnum.Favorites;
      }
      return ret;
    }
    
    /// <summary>
    /// Copies the control values into the fields used for the file name, for persistence and by
    /// OnSuccess. A missing trailing backslash is added, so C:\Out becomes C:\Out\ and can be
    /// joined directly with a file name.
    /// </summary>
    private void UpdateData() {
      PageClass page = BaseDialog.PageBox.CurrentPage;
      string folderString = page.GetText("FolderTextBox");
      if (!folderString.EndsWith("\\")) {
        folderString += "\\";
      }
      folder = folderString;
      fileNameIndex = page.GetSelectedIndex("FileNameComboListBox");
      showPdf = page.GetChecked("ShowPdfCheckBox");
      pdfParts = GetPdfParts();
    }
    
    /// <summary>
    /// Only the folder text box is validated. SetError stores that result's message on the control,
    /// and the return value is false if the page box reports any error.
    /// </summary>
    private bool ValidateData() {
      PageClass page = BaseDialog.PageBox.CurrentPage;
      ResultClass result = Validator.ValidateDirectory(page.GetText("FolderTextBox"));
      page.SetError("FolderTextBox", "", result.ErrorMessage);
      return !BaseDialog.PageBox.HasError();
    }
    
    /// <summary>
    /// Builds the single page from the current field values, so the settings must be loaded before
    /// this is called.
    /// </summary>
    private PageClass CreatePage() {
      PageClass ret = new PageClass("CreatePdfPage", "", 3);
      ret.InsertHeadLabel("", Texts.General);
      ret.NextRow();
      ret.InsertCaptionLabel("FolderCaptionLabel", Texts.Directory);
      {
        ret.InsertTextBox("FolderTextBox", folder, 35);
        ret.Anchor();
        ret.InsertButton("SelectFolderButton", "...");
        ret.AddClickEvent(SelectFolderButtonClick);
      }
      ret.InsertCaptionLabel("FileNameCaptionLabel", Texts.FileName);
      ret.InsertComboListBox<string>("FileNameComboListBox", fileNameIndex, 35, GetFileNameComboListBoxItems());
      ret.Fit();
      ret.Anchor();
      ret.NextRow();
      ret.InsertCheckBox("ShowPdfCheckBox", Texts.ViewPdf, showPdf);
      ret.NextRow();
      ret.InsertStretchedDivider();
      ret.BeginSubpanel("PdfPartsSubpanel", 3, 2);
      {
        ret.InsertCheckBox("SummaryCheckBox", Texts.Summary, (pdfParts & RecordingPdfPartEnum.Summary) == RecordingPdfPartEnum.Summary);
        ret.InsertCheckBox("RecordingInfoCheckBox", Texts.RecordingInfo, (pdfParts & RecordingPdfPartEnum.RecordingInfo) == RecordingPdfPartEnum.RecordingInfo);
        // The Comments and Remarks boxes start checked only if the stored flag is set and the
        // recording has a comment or at least one remark; otherwise they are also disabled.
        bool hasComment = recording.MetaData.Common.Comment != "";
        ret.InsertCheckBox("CommentsCheckBox", Texts.Comment, ((pdfParts & RecordingPdfPartEnum.Comment) == RecordingPdfPartEnum.Comment) && hasComment);
        ret.SetEnabled("CommentsCheckBox", hasComment);
        ret.InsertCheckBox("GraphicCheckBox", Texts.CurrentView, (pdfParts & RecordingPdfPartEnum.Graphic) == RecordingPdfPartEnum.Graphic);
        bool hasRemark = recording.Remarks.Count > 0;
        ret.InsertCheckBox("RemarksCheckBox", Texts.Remarks, ((pdfParts & RecordingPdfPartEnum.Remarks) == RecordingPdfPartEnum.Remarks) && hasRemark);
        ret.SetEnabled("RemarksCheckBox", hasRemark);
        ret.InsertCheckBox("TableCheckBox", Texts.Table, (pdfParts & RecordingPdfPartEnum.Table) == RecordingPdfPartEnum.Table);
        ret.InsertCheckBox("FavoritesCheckBox", Texts.FavoriteGraphicView, (pdfParts & RecordingPdfPartEnum.Favorites) == RecordingPdfPartEnum.Favorites);
      }
      ret.EndSubPanel();
      return ret;
    }
    
    /// <summary>
    /// Opens the folder browser at the typed folder if it validates, and at the last stored folder
    /// otherwise. The text box changes only when a non-empty folder comes back.
    /// </summary>
    private void SelectFolderButtonClick(PageClass sender, PageEventArgs e) {
      string dirString = sender.GetText("FolderTextBox");
      ResultClass dirResult = Validator.ValidateDirectory(dirString);
      PathClass startFolder;
      if (dirResult) {
        startFolder = dirString;
      } else {
        startFolder = folder;
      }
      PathClass selectedFolder = StandardWindows.PromptForFolder(startFolder, Texts.PleaseSelectDirectoryForPdf);
      if (!PathClass.IsNullOrEmpty(selectedFolder)) {
        sender.SetText("FolderTextBox", selectedFolder);
      }
    }
    
    /// <summary>
    /// The item order defines the indices stored in fileNameIndex.
    /// </summary>
    private IList<string> GetFileNameComboListBoxItems() {
      List<string> ret = new List<string>();
      ret.Add(Texts.FnFromRecording);
      ret.Add(Texts.FnNewName);
      return ret;
    }
    
    public MessageResultEnum ShowModal() {
      return BaseDialog.ShowModal();
    }
    
    /// <summary>
    /// Writes the fields under prefixed keys in the selected section; the page and header/footer
    /// settings are written under the same section and prefix.
    /// </summary>
    private void WriteToApplicationSettings(string sectionName, string prefix) {
      ApplicationSettings.Ini.SelectSection(sectionName);
      ApplicationSettings.Ini.WriteString(prefix + "Folder", folder);
      ApplicationSettings.Ini.WriteInt32(prefix + "FileName", fileNameIndex);
      ApplicationSettings.Ini.WriteBoolean(prefix + "ShowPdf", showPdf);
      ApplicationSettings.Ini.WriteEnum<RecordingPdfPartEnum>(prefix + "PdfParts", pdfParts);
      pageSettings.WriteToApplicationSettings(sectionName, prefix);
      headerFooterSettings.WriteToApplicationSettings(sectionName, prefix);
    }
    
    /// <summary>
    /// Defaults apply for missing keys: the current directory, name from recording, view PDF on,
    /// and Summary plus Graphic as parts.
    /// </summary>
    private void ReadFromApplicationSettings(string sectionName, string prefix) {
      // Replaces the instance created in the constructor with a fresh one, which is then filled
      // from the section.
      pageSettings = new PageSettingsClass();
      ApplicationSettings.Ini.SelectSection(sectionName);
      PathClass currentFolder;
      DirectoryUtilities.GetCurrentDirectory(out currentFolder);
      folder = ApplicationSettings.Ini.ReadString(prefix + "Folder", currentFolder);
      fileNameIndex = ApplicationSettings.Ini.ReadInt32(prefix + "FileName", 0);
      showPdf = ApplicationSettings.Ini.ReadBoolean(prefix + "ShowPdf", true);
      pdfParts = ApplicationSettings.Ini.ReadEnum<RecordingPdfPartEnum>(prefix + "PdfParts", RecordingPdfPartEnum.Summary | RecordingPdfPartEnum.Graphic);
      pageSettings.ReadFromApplicationSettings(sectionName, prefix);
      headerFooterSettings.ReadFromApplicationSettings(sectionName, prefix);
    }
    
    /// <summary>
    /// Opens the finished file with the shell's associated program, but only if viewing was chosen
    /// and the file now exists.
    /// </summary>
    protected override void OnSuccess() {
      BaseDialog.Unlock();
      if (showPdf && FileUtilities.Exists(fileName)) {
        System.Diagnostics.Process.Start(fileName);
      }
    }
    
    /// <summary>
    /// Unlocks without any further action, so the user can change the options and press Create
    /// again.
    /// </summary>
    protected override void OnError() {
      BaseDialog.Unlock();
    }
    
    protected override void OnCancel() {
      BaseDialog.Unlock();
    }
  }
}
