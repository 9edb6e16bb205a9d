/*
 * Lets the user edit the six header and footer positions of a PDF settings object in a modal
 * dialog whose two pages take turns. The overview page has one button per position; clicking one
 * loads that position's part into the detail page, makes it the current part, and enables only
 * Apply. Apply validates the detail page, writes the controls back into the current part and
 * returns to the overview with Ok enabled. Ok closes with Ok, and any other footer button closes
 * with Cancel.
 */
namespace MelriNo.Recording.Pdf.Forms
{
    using MelriNo;
    using MelriNo.Forms;
    using MelriNo.Io;
    using MelriNo.Recording.Presentation;
    using MelriNo.Recording.Presentation.Pdf;


    /// <summary>
    /// HeaderFooterDialog.
    /// </summary>
    public class HeaderFooterDialog
    {
        #region Constructor

        /// <summary>
        /// Constructor HeaderFooterDialog.
        /// </summary>
        /// <param name="name">The name of the dialog.</param>
        /// <param name="settings">Provide the HeaderFooterSettingsClass class.</param>
        public HeaderFooterDialog(string name, RecordingClass recording, HeaderFooterSettingsClass settings)
        {
            this.recording = recording;
            this.settings = settings;
            this.dialog = new DialogClass();

            this.dialog.Header.Caption = Texts.HfdCaption;
            this.dialog.Header.Icon = Resources.Pdf_32;

            this.overviewPage = CreateOverviewPage();
            this.detailPage = CreateDetailPage();
            this.dialog.PageBox.Add(overviewPage);
            this.dialog.PageBox.Add(detailPage);

            this.dialog.Footer.InsertStandardButton(FooterButtonEnum.Apply);
            this.dialog.Footer.InsertMessageButtons(MessageButtonsEnum.Ok);
            this.dialog.Footer.ButtonClick += new FooterEventHandler(this.FooterButtonClick);

            // With the page list hidden, the user moves between the two pages only through the
            // position buttons and Apply, which call PageBox.Select themselves.
            this.dialog.PageBox.ListVisibility = PageBoxClass.ListVisibilityEnum.Hidden;
            this.dialog.PageBox.Select(overviewPage.Name);	// second latest because of visibilty hidden
            // Apply starts disabled because there is no current part until a position button is
            // clicked; ShowDetailPage enables it and a successful Apply disables it again.
            this.dialog.Footer.SetEnabled(FooterButtonEnum.Apply, false);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Ok ends the dialog with Ok, Apply commits the detail page, and every button other than
        /// these two ends it with Cancel.
        /// </summary>
        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Ok)
            {
                this.dialog.CloseModal(MessageResultEnum.Ok);
            }
            else if (e.Button == FooterButtonEnum.Apply)
            {
                // On failure the detail page stays selected with Ok still disabled, so the user
                // must correct the input or cancel.
                if (this.ValidateDetailPageData())
                {
                    this.UpdateDetailPageData();
                    this.dialog.Footer.SetEnabled(FooterButtonEnum.Apply, false);
                    this.dialog.Footer.SetEnabled(FooterButtonEnum.Ok, true);
                    this.dialog.PageBox.Select(overviewPage.Name);
                }
                else
                {
                    this.dialog.PageBox.ShowErrorMessages();
                }
            }
            else // cancel
            {
                this.dialog.CloseModal(MessageResultEnum.Cancel);
            }
        }

        /// <summary>
        /// The combo index is cast straight to HeaderFooterPartTypeEnum, so the order of
        /// displayComboListBoxItems must match the enum values. Only the field of the chosen type
        /// is written; choosing any type other than UserGraphic or UserText leaves the stored
        /// graphic path and user text untouched.
        /// </summary>
        private void UpdateDetailPageData()
        {
            PageClass page = this.dialog.PageBox.CurrentPage;
            this.currentPart.PartType = (HeaderFooterPartTypeEnum)page.GetSelectedIndex("DisplayComboListBox");

            if (this.currentPart.PartType == HeaderFooterPartTypeEnum.UserGraphic)
            {
                this.currentPart.UserGraphic = page.GetText("UserGraphicTextBox");
            }
            else if (this.currentPart.PartType == HeaderFooterPartTypeEnum.UserText)
            {
                this.currentPart.UserText = this.detailPage.GetText("UserTextMultilineTextBox");
            }
        }

        /// <summary>
        /// Returns false when the page box reports any error. Only the user graphic type has
        /// checks: an empty or all-blank path passes, and otherwise the checks stop at the first
        /// failure in the order file name, directory, extension, existence.
        /// </summary>
        private bool ValidateDetailPageData()
        {
            PageClass page = this.dialog.PageBox.CurrentPage;
            HeaderFooterPartTypeEnum partType = (HeaderFooterPartTypeEnum)page.GetSelectedIndex("DisplayComboListBox");

            if (partType == HeaderFooterPartTypeEnum.UserGraphic)
            {
                string filename = page.GetText("UserGraphicTextBox").Trim();
                ResultClass result = true;

                if (filename != "")
                {
                    // check filename, directory and extensions
                    PathClass path = filename;

                    if (!PathClass.IsValidFileName(path.FileName))
                    {
                        result.ErrorMessage = Texts.HfdErrorUgFilename;
                    }
                    else if (!PathClass.IsValidDirectory(path.Directory))
                    {
                        result.ErrorMessage = Texts.HfdErrorUgDirectory;
                    }
                    else
                    {
                        // Lowercasing lets names such as photo.PNG or photo.Jpg pass, while the
                        // error message still shows the extension as typed.
                        string extension = path.Extension.ToLower();

                        if (extension != FileExtensions.WithDot("bmp") && extension != FileExtensions.WithDot("jpg")
                            && extension != FileExtensions.WithDot("png"))
                        {
                            result.ErrorMessage = string.Format(Texts.HfdErrorUgExtension, path.Extension);
                        }

                        // if no error present, check existence
                        if (result)
                        {
                            // Reached only when the extension check left no error message, so a
                            // bad extension is reported instead of a missing file.
                            if (!FileUtilities.Exists(path))
                            {
                                result.ErrorMessage = Texts.HfdErrorUgNotAvailable;
                            }
                        }
                    }
                }

                // Called after every graphic validation, whether or not a check failed, so each
                // Apply sets the text box error from the latest outcome.
                page.SetError("UserGraphicTextBox", "", result.ErrorMessage);
            }
            else if (partType == HeaderFooterPartTypeEnum.UserText)
            {
                // nothing to do, editing is always valid (empty is possible)
            }

            // Any error held by the page box counts, not only the one set above; the other types
            // set no error here.
            return !this.dialog.PageBox.HasError();
        }

        private PageClass CreateOverviewPage()
        {
            // Three columns: a head label and then a row of three position buttons, once for the
            // header and once for the footer.
            PageClass result = new PageClass("OverviewPage", "", 3);

            result.InsertHeadLabel("", Texts.HfdHeader);
            result.Stretch();
            result.InsertButton("LeftHeaderButton", Texts.HfdLeft);
            // All six buttons join the width group Buttons so they share one width; each click
            // handler is added right after its button is inserted.
            result.SetWidthGroup("Buttons");
            result.AddClickEvent(new PageEventHandler(this.LeftHeaderButtonClick));
            result.InsertButton("MiddleHeaderButton", Texts.HfdMiddle);
            result.SetWidthGroup("Buttons");
            result.AddClickEvent(new PageEventHandler(this.MiddleHeaderButtonClick));
            result.InsertButton("RightHeaderButton", Texts.HfdRight);
            result.SetWidthGroup("Buttons");
            result.AddClickEvent(new PageEventHandler(this.RightHeaderButtonClick));
            result.InsertStretchedDivider();

            result.InsertHeadLabel("", Texts.HfdFooter);
            result.Stretch();
            result.InsertButton("LeftFooterButton", Texts.HfdLeft);
            result.AddClickEvent(new PageEventHandler(this.LeftFooterButtonClick));
            result.SetWidthGroup("Buttons");
            result.InsertButton("MiddleFooterButton", Texts.HfdMiddle);
            result.AddClickEvent(new PageEventHandler(this.MiddleFooterButtonClick));
            result.SetWidthGroup("Buttons");
            result.InsertButton("RightFooterButton", Texts.HfdRight);
            result.AddClickEvent(new PageEventHandler(this.RightFooterButtonClick));
            result.SetWidthGroup("Buttons");

            return result;
        }

        /// <summary>
        /// Both the graphic path and the user text are filled whatever the type, so switching the
        /// combo shows values stored earlier rather than empty boxes.
        /// </summary>
        private void RefreshDetailPage(HeaderFooterPartClass part)
        {
            this.currentPart = part;
            this.detailPage.SetSelectedIndex("DisplayComboListBox", (int)part.PartType);
            this.detailPage.SetText("UserGraphicTextBox", part.UserGraphic);
            this.detailPage.SetText("UserTextMultilineTextBox", part.UserText);
        }

        /// <summary>
        /// Disabling Ok means the dialog cannot be confirmed while a part is being edited; the user
        /// must finish with Apply or cancel.
        /// </summary>
        private void ShowDetailPage(HeaderFooterPartClass part)
        {
            this.RefreshDetailPage(part);

            this.dialog.Footer.SetEnabled(FooterButtonEnum.Ok, false);
            this.dialog.Footer.SetEnabled(FooterButtonEnum.Apply, true);
            this.dialog.PageBox.Select(detailPage.Name);
        }

        #region Page events

        /// <summary>
        /// Each of the six position handlers passes the matching part of settings.Header or
        /// settings.Footer to ShowDetailPage.
        /// </summary>
        private void LeftFooterButtonClick(PageClass sender, PageEventArgs e)
        {
            this.ShowDetailPage(this.settings.Footer.Left);
        }

        private void RightHeaderButtonClick(PageClass sender, PageEventArgs e)
        {
            this.ShowDetailPage(this.settings.Header.Right);
        }

        private void MiddleHeaderButtonClick(PageClass sender, PageEventArgs e)
        {
            this.ShowDetailPage(this.settings.Header.Middle);
        }

        private void LeftHeaderButtonClick(PageClass sender, PageEventArgs e)
        {
            this.ShowDetailPage(this.settings.Header.Left);
        }

        private void MiddleFooterButtonClick(PageClass sender, PageEventArgs e)
        {
            this.ShowDetailPage(this.settings.Footer.Middle);
        }

        private void RightFooterButtonClick(PageClass sender, PageEventArgs e)
        {
            this.ShowDetailPage(this.settings.Footer.Right);
        }
        #endregion

        private PageClass CreateDetailPage()
        {
            // Two columns: the display combo on top, then the graphic and text subpanels, whose
            // visibility follows the combo.
            PageClass result = new PageClass("DetailPage", "", 2);

            result.InsertCaptionLabel("", Texts.HfdDisplay);
            // The items are the nine entries of displayComboListBoxItems, whose positions are the
            // enum values read back by casting the index.
            result.InsertComboListBox<string>("DisplayComboListBox", -1, 30, displayComboListBoxItems);
            result.AddIndexChangedEvent(new PageEventHandler(DisplayComboListBoxIndexChanged));
            result.Stretch();

            result.BeginCoveredSubpanel("UserGraphicSubpanel", 2, 3);
            result.InsertCaptionLabel("", Texts.HfdUserGraphic);
            result.InsertTextBox("UserGraphicTextBox", "", 45);
            result.InsertButton("LoadUserGraphicButton", "...");
            result.AddClickEvent(new PageEventHandler(this.LoadUserGraphicButtonClick));
            result.Stretch();
            result.InsertLabel("UserGraphicInfoLabel", Texts.HfdUserGraphicInfo);
            result.Stretch();
            result.EndSubPanel();

            result.BeginSubpanel("UserTextSubpanel", 2, 2);
            result.InsertCaptionLabel("", Texts.HfdUserText);
            result.InsertMultilineTextBox("UserTextMultilineTextBox", "", 40, 4);
            result.Stretch();
            result.EndSubPanel();

            return result;
        }

        #region Page events

        /// <summary>
        /// When the box already holds a path, its file name is replaced with an empty one so only
        /// its directory part is passed to the prompt; an empty box prompts without a start path.
        /// The box is overwritten only when the prompt returns a non-empty path.
        /// </summary>
        private void LoadUserGraphicButtonClick(PageClass sender, PageEventArgs e)
        {
            PathClass path = sender.GetText("UserGraphicTextBox");
            PathClass filename;

            if (!PathClass.IsNullOrEmpty(path))
            {
                path = path.ReplaceFileName("");
                filename = StandardWindows.PromptForSingleOpen(path, "jpg",
                    string.Format(Texts.HfdFilter, FileExtensions.WithDot("jpg"), FileExtensions.WithDot("bmp"), FileExtensions.WithDot("png")));
            }
            else
            {
                filename = StandardWindows.PromptForSingleOpen("jpg",
                    string.Format(Texts.HfdFilter, FileExtensions.WithDot("jpg"), FileExtensions.WithDot("bmp"), FileExtensions.WithDot("png")));
            }

            if (!PathClass.IsNullOrEmpty(filename))
            {
                sender.SetText("UserGraphicTextBox", filename);
            }
        }

        /// <summary>
        /// The graphic subpanel is shown only for the UserGraphic index and the text subpanel only
        /// for UserText; every other index hides both.
        /// </summary>
        private void DisplayComboListBoxIndexChanged(PageClass sender, PageEventArgs e)
        {
            this.detailPage.SetVisibility("UserGraphicSubpanel", sender.GetSelectedIndex(e.Name) == (int)HeaderFooterPartTypeEnum.UserGraphic);
            this.detailPage.SetVisibility("UserTextSubpanel", sender.GetSelectedIndex(e.Name) == (int)HeaderFooterPartTypeEnum.UserText);
        }
        #endregion

        #endregion
        #region Public methods

        /// <summary>
        /// Shows the modal dialog.
        /// </summary>
        public MessageResultEnum ShowModal()
        {
            return dialog.ShowModal();
        }
        #endregion

        #region Private fields    

        // arrays
        private static string[] displayComboListBoxItems = new string[]
        {
            Texts.HfdNo,
            Texts.HfdUserGraphic,
            Texts.HfdUserText,
			Texts.HfdPageCaption,
			Texts.HfdFilename,
			Texts.HfdRecordingStartTime,
			Texts.HfdCurrentDateTime,
			Texts.HfdPageCount,
            Texts.HfdFirstCommentLine
        };

        // GUI objects
        private DialogClass dialog;

        private RecordingClass recording;
        private PageClass overviewPage;
        private PageClass detailPage;

        private HeaderFooterSettingsClass settings;
        /// <summary>
        /// Set by RefreshDetailPage and written by UpdateDetailPageData; null until the first
        /// position button is clicked, which is why Apply starts disabled.
        /// </summary>
        private HeaderFooterPartClass currentPart;
        #endregion
    }
}
