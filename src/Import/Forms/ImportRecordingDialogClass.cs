/*
 * Shows a preview of delimited text data being imported and lets the user pick the column
 * delimiter and how time is derived. On OK it converts the parsed data into a new recording. Every
 * option change reparses the imported data, stores the outcome in pageResult and calls Draw. Draw
 * repaints the preview and enables OK only when the parse succeeded and no field has an error.
 * PagePaintEvent draws either a table of the parsed values or, after a failed parse, the raw
 * lines. On OK the data is written to a memory stream and imported into a fresh RecordingClass,
 * which the Recording property exposes.
 */
using System;
using System.Linq;

using MelriNo.Forms;
using MelriNo.Graphic;

namespace MelriNo.Recording.Import.Forms
{
	public class ImportRecordingDialogClass : ManagedDialogClass
	{
		#region Private Fields

		private ImportRecordingClass importedRecording;
		private PageClass page;
		private RecordingClass recording;
		/// <summary>
		/// Decides whether the preview shows a table or the raw lines, and, with the page's field
		/// errors, whether OK is enabled.
		/// </summary>
		private ResultClass pageResult = false;

		#endregion /* Private Fields */

		#region Public Properties

		/// <summary>
		/// This is null until OK produces a successful import, and it is reset to null when the
		/// import fails.
		/// </summary>
		public RecordingClass Recording
		{
			get
			{
				return recording;
			}
		}

		#endregion /* Public Properties */

		#region Constructor

		public ImportRecordingDialogClass(string name, ImportRecordingClass importedRecording)
			: base(name)
		{
			this.importedRecording = importedRecording;

			base.BaseDialog.Header.Caption = Texts.IrdCaption;
			base.BaseDialog.Header.Icon = Resources.Import_32;

			base.BaseDialog.PageBox.Add(CreatePage());

			base.BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
			base.BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);
		}

		#endregion /* Constructor */

		#region Private Methods

		private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
		{
			if (e.Button == FooterButtonEnum.Ok)
			{
				// The imported data reaches the new recording by being serialised to an in-memory
				// binary stream and then imported from that stream.
				System.IO.Stream stream = new System.IO.MemoryStream();
				importedRecording.SaveToBinaryStream(stream);

				recording = new RecordingClass();

				ResultClass result = recording.ImportBinary(stream);
				if (result)
				{
					// The new recording takes the source file name with its extension replaced by
					// herf4.
					recording.FilePath = importedRecording.FileName.ReplaceExtension("herf4");
				}
				else
				{
					StandardWindows.ShowResultMessage(result);

					// On failure the message is shown, Recording stays null and the dialog remains
					// open so other options can be tried.
					recording = null;
					e.CloseDialog = false;
				}
			}
		}

		private PageClass CreatePage()
		{
			page = new PageClass("OptionReadTxtData", "", 4);
			// The first parse runs with the imported recording's own settings; its delimiter and
			// time column then decide which radio buttons start checked.
			pageResult = importedRecording.Parse();
			char defaultDelimiter = importedRecording.Delimiter;


			#region "Trennung"

			page.BeginSubpanel("sub1", 4, 3);

			page.InsertCaptionLabel("columnDivide", Texts.IrdDelimiterCaption);

			page.NextRow();
			// Only a default delimiter of tab, comma or semicolon preselects a button; any other
			// leaves all delimiter buttons unchecked.
			page.InsertRadioButton("tabButton", Texts.IrdTabulator, defaultDelimiter == '\t');
			page.AddCheckedChangedEvent(new PageEventHandler(DelimiterCheckedChanged));

			page.InsertRadioButton("othersButton", Texts.IrdsOtherDelimiter, false);
			page.AddCheckedChangedEvent(new PageEventHandler(DelimiterCheckedChanged));
			page.InsertTextBox("othersTxt", "", 3, false);
			// This holds no usable delimiter until OtherDelimiterTextChanged stores the typed
			// character.
			page.SetHiddenData<char>("othersButton", '\0');
			page.AddTextChangedEvent(new PageEventHandler(OtherDelimiterTextChanged));

			page.InsertRadioButton("commaButton", Texts.IrdsComma, defaultDelimiter == ',');
			page.AddCheckedChangedEvent(new PageEventHandler(DelimiterCheckedChanged));

			page.InsertRadioButton("semicolonButton", Texts.IrdsSemicolon, defaultDelimiter == ';');
			page.AddCheckedChangedEvent(new PageEventHandler(DelimiterCheckedChanged));

			page.NextRow();
			page.InsertRadioButton("fixedWidthButton", Texts.IrdsFixedWith, false);
			page.AddCheckedChangedEvent(new PageEventHandler(DelimiterCheckedChanged));

			// DelimiterCheckedChanged passes this hidden character to Parse. Fixed width uses a
			// space plus the fixed-width flag.
			page.SetHiddenData<char>("tabButton", '\t');
			page.SetHiddenData<char>("commaButton", ',');
			page.SetHiddenData<char>("semicolonButton", ';');
			page.SetHiddenData<char>("fixedWidthButton", ' ');


			page.EndSubPanel();

			#endregion /* "Trennung" */

			page.InsertStretchedDivider();

			#region "Zeitreferenz"

			page.BeginSubpanel("sub2", 4, 3);

			page.InsertCaptionLabel("timeInterpretation", Texts.IrdsTimeCaption);

			page.NextRow();
			// The time options start from the TimeColumn found by the first parse; the add-time
			// option always starts unchecked with an offset text of 1.
			page.InsertRadioButton("noTimeReferenceButton", Texts.IrdsNoTimeReference, importedRecording.TimeColumn == TimeColumnEnum.NoTimeReference);
			page.AddCheckedChangedEvent(new PageEventHandler(TimeReferenceCheckedChanged));
			page.SetTooltip("noTimeReferenceButton", Texts.IrdsNoTimeReferenceTooltip);

			page.InsertRadioButton("addTimeButton", Texts.IrdAddTime, false);
			page.AddCheckedChangedEvent(new PageEventHandler(TimeReferenceCheckedChanged));
			page.SetTooltip("addTimeButton", Texts.IrdAddTimeTooltip);
			page.InsertTextBox("timeTxt", "1", 3);
			page.SetTooltip("timeTxt", Texts.IrdAddTimeTooltip);
			page.AddTextChangedEvent(new PageEventHandler(AddTimeTextChanged));

			page.InsertRadioButton("firstColumnDateTimeButton", Texts.IrdFirstColumnDateTime, importedRecording.TimeColumn == TimeColumnEnum.FirstColumnDateTime);
			page.AddCheckedChangedEvent(new PageEventHandler(TimeReferenceCheckedChanged));
			page.SetTooltip("firstColumnDateTimeButton", Texts.IrdFirstColumnDateTimeTooltip);

			page.InsertRadioButton("firstColumnSecsButton", Texts.IrdFirstColumnSec, importedRecording.TimeColumn == TimeColumnEnum.FirstColumnSeconds);
			page.AddCheckedChangedEvent(new PageEventHandler(TimeReferenceCheckedChanged));
			page.SetTooltip("firstColumnSecsButton", Texts.IrdFirstColumnSecTooltip);

			page.NextRow();

			page.InsertStretchedDivider();

			page.EndSubPanel();

			#endregion /* "Zeitreferenz" */

			#region "Preview"

			page.BeginSubpanel("PreviewCsvData", 4, 2);
			page.InsertLabel("Preview", Texts.IrdPreview);
			// This empty label receives the parse error messages through SetError in the
			// checked-changed handlers.
			page.InsertLabel("Error", "");
			page.EndSubPanel();

			#endregion /* "Preview" */

			page.InsertPictureBox("CsvValues", 350, 200);
			page.AnchorVertical();
			page.Anchor();
			// The picture box is painted by PagePaintEvent; Draw only invalidates it.
			page.AddPaintEvent(new PagePaintEventHandler(PagePaintEvent));

			// Draw runs once here so that the OK button reflects the first parse before the dialog
			// is shown.
			Draw();

			return page;
		}

		#region "Methods for Trennzeichen"

		private void OtherDelimiterTextChanged(PageClass sender, PageEventArgs e)
		{
			string text = page.GetText("othersTxt");

			// The other delimiter must be exactly one character; with any other length, the stored
			// character and the parse are left unchanged.
			ResultClass lengthResult = Validator.ValidateInputLength(text, 1, 1);
			page.SetError("othersTxt", "", lengthResult.ErrorMessage);
			if (lengthResult)
			{
				page.SetHiddenData<char>("othersButton", text[0]);

				// If the button is already checked, the reparse is started directly; otherwise the
				// button is checked, and its registered DelimiterCheckedChanged handler does the
				// reparse.
				if (page.GetChecked("othersButton"))
				{
					DelimiterCheckedChanged(sender, new PageEventArgs("othersButton"));
				}
				else
				{
					page.SetChecked("othersButton", true);
				}
			}
			Draw();
		}

		private void DelimiterCheckedChanged(PageClass sender, PageEventArgs e)
		{
			// In a radio group the button losing its check also raises this event; only the newly
			// checked one reparses.
			if (sender.GetChecked(e.Name) == false)
				return;

			if (e.Name == "fixedWidthButton")
			{
				// Fixed width passes its hidden space with the flag set; every other button passes
				// only its hidden delimiter.
				pageResult = importedRecording.Parse(sender.GetHiddenData<char>(e.Name), true);
			}
			else
			{
				pageResult = importedRecording.Parse(sender.GetHiddenData<char>(e.Name));
			}
			page.SetError("Error", "", pageResult.ErrorMessage);

			Draw();
		}

		#endregion /* Methods for Trennzeichen */

		#region "Methods for Zeitreferenz"

		private void AddTimeTextChanged(PageClass sender, PageEventArgs e)
		{
			double dValue;

			string text = page.GetText("timeTxt");
			// Accepts 1 to 5 characters. lengthResult is then reused for the number parse, so the
			// final SetError shows either failure; for example, "abc" passes the length check but
			// fails as a double.
			ResultClass lengthResult = Validator.ValidateInputLength(text, 1, 5);
			page.SetError("timeTxt", "", lengthResult.ErrorMessage);

			// The add-time option is applied only when the text has a valid length and parses as a
			// double.
			if (lengthResult)
			{
				lengthResult = ParseExtensions.TryParseDouble(text, out dValue);
			}
			if (lengthResult)
			{
				// As with the other delimiter, an already checked button is reparsed directly, and
				// otherwise checking it starts the reparse.
				if (page.GetChecked("addTimeButton"))
				{
					TimeReferenceCheckedChanged(sender, new PageEventArgs("addTimeButton"));
				}
				else
				{
					page.SetChecked("addTimeButton", true);
				}
			}

			page.SetError("timeTxt", "", lengthResult.ErrorMessage);
			Draw();
		}

		private void TimeReferenceCheckedChanged(PageClass sender, PageEventArgs e)
		{
			if (sender.GetChecked(e.Name) == false)
				return;

			// The time option is read from the page state rather than from e.Name, so it also
			// works when called directly from AddTimeTextChanged.
			if (page.GetChecked("noTimeReferenceButton"))
			{
				pageResult = importedRecording.Parse(TimeColumnEnum.NoTimeReference);
			}
			else if (page.GetChecked("addTimeButton"))
			{
				string s = page.GetText("timeTxt");
				// The offset text is parsed here as well, because this handler also runs when the
				// button itself is clicked, not only after AddTimeTextChanged.
				double fAdd = ParseExtensions.ParseDouble(s);
				pageResult = importedRecording.Parse(TimeColumnEnum.CreateTimeReference, fAdd);
			}
			else if (page.GetChecked("firstColumnDateTimeButton"))
			{
				pageResult = importedRecording.Parse(TimeColumnEnum.FirstColumnDateTime);
			}
			else if (page.GetChecked("firstColumnSecsButton"))
			{
				pageResult = importedRecording.Parse(TimeColumnEnum.FirstColumnSeconds);
			}
			// pageResult now holds the result of the time-reference parse, and its message is
			// passed to the Error label.
			page.SetError("Error", "", pageResult.ErrorMessage);

			Draw();
		}

		#endregion /* Methods for Zeitreferenz */


		private void Draw()
		{
			// Both the repaint and the OK state depend on pageResult and on the page's field
			// errors; for example, a two-character other delimiter disables OK even after a good
			// parse.
			page.GetControl("CsvValues").Invalidate();

			//Refresh Messages
			base.BaseDialog.Footer.SetEnabled(FooterButtonEnum.Ok, !page.HasError() && pageResult);
		}

		private void PagePaintEvent(PageClass sender, PagePaintEventArgs e)
		{
			CanvasClass c = e.Canvas;

			// A successful parse draws a grid of captions and values; a failed one falls back to
			// the raw text lines.
			if (pageResult)
			{
				// Each cell is 4 units taller than the text. A column is as wide as its caption or
				// its widest value across all records, even though at most 15 rows are drawn.
				float rowHeight = c.GetTextHeight() + 4;
				float[] colWidth = new float[importedRecording.ColumnCount];

				for (int col = 0; col < importedRecording.ColumnCount; col++)
				{
					if (page.GetChecked("addTimeButton"))
					{
						colWidth[col] = c.GetTextWidth(importedRecording.GetCaption(col));
					}
					else
					{
						colWidth[col] = c.GetTextWidth(importedRecording.GetCaption(col));
					}


					for (int row = 0; row < importedRecording.RecordCount; row++)
					{
						float w = c.GetTextWidth(importedRecording.GetTextValue(col, row));
						if (w > colWidth[col])
						{
							colWidth[col] = w;
						}
					}
				}

				float x = 0;
				float y = 0;
				c.TextAlignment = AlignmentEnum.MiddleCenter;

				for (int col = 0; col < importedRecording.ColumnCount; col++)
				{
					c.ForeGroundColor = 0x808080;
					// Cells are inset 3 units with a 3-unit gap between them: for widths 40 and
					// 60, the first header spans 3 to 46 and the second starts at 49.
					c.DrawFilledRectangle(x + 3, y, colWidth[col] + 3, rowHeight);
					c.ForeGroundColor = 0;
					if (page.GetChecked("addTimeButton"))
					{
						c.DrawText(x + 3, y, colWidth[col] + 3, rowHeight, importedRecording.GetCaption(col));
					}
					else
					{
						c.DrawText(x + 3, y, colWidth[col] + 3, rowHeight, importedRecording.GetCaption(col));
					}

					x += colWidth[col] + 6;
				}

				y += rowHeight;

				// The preview shows at most 15 data rows below the header row.
				int rowCount = Math.Min(15, importedRecording.RecordCount);
				for (int row = 0; row < rowCount; row++)
				{
					x = 0;
					c.TextAlignment = AlignmentEnum.MiddleLeft;
					for (int col = 0; col < importedRecording.ColumnCount; col++)
					{
						c.ForeGroundColor = 0xE0E0E0;
						c.DrawFilledRectangle(x + 3, y, colWidth[col] + 3, rowHeight);

						c.ForeGroundColor = 0;
						c.DrawText(x + 3, y, colWidth[col] + 3, rowHeight, importedRecording.GetTextValue(col, row));
						x += colWidth[col] + 6;
					}
					y += rowHeight;
				}
			}
			else
			{
				float maxWidth = 0;
				float maxHeight = 0;
				// The number of lines drawn is capped by both RowCount and the length of CsvData.
				int csvCount = Math.Min(importedRecording.RowCount, importedRecording.CsvData.Length);

				for (int i = 0; i < csvCount; i++)
				{
					float height = e.Canvas.GetTextHeight(importedRecording.CsvData[i]);
					float width = e.Canvas.GetTextWidth(importedRecording.CsvData[i]);

					if (maxWidth < width)
					{
						maxWidth = width;
					}

					if (maxHeight < height)
					{
						maxHeight = height;
					}

				}

				float mX = 5;
				float mY = 5;

				csvCount = Math.Min(importedRecording.RowCount, importedRecording.CsvData.Length);

				for (int i = 0; i < csvCount; i++)
				{
					e.Canvas.TextAlignment = AlignmentEnum.TopLeft;
					// Every raw line gets the same box of the largest line width and height,
					// stacked with 5 units between lines and starting at (5, 5).
					e.Canvas.DrawText(mX, mY, maxWidth, maxHeight, importedRecording.CsvData[i]);
					mY = mY + maxHeight + 5;
				}
			}
		}

		/// <summary>
		/// Returns the max height for the text in the column
		/// </summary>
		private float GetRowHeight(int column, int row, CanvasClass canvas)
		{
			// Scans rows 0 to row minus 1 of the column, so row 0 returns 0; any exception while
			// reading replaces the result with 10.
			float maxHeigth = 0;
			float defaultHeigth = 10;

			try
			{
				for (int i = 0; i < row; i++)
				{
					string s = importedRecording.GetTextValue(column, i);
					float height = canvas.GetTextHeight(s);
					if (maxHeigth < height)
					{
						maxHeigth = height;
					}
				}
			}
			catch
			{
				maxHeigth = defaultHeigth;
			}
			return maxHeigth;
		}

		/// <summary>
		/// Returns the max width for the text in the column
		/// </summary>
		private float GetColumnWidth(int column, int row, CanvasClass canvas)
		{
			// This is the same scan as GetRowHeight but for widths, and any exception gives 25.
			float maxWidth = 0;
			float defaultWidth = 25;

			try
			{
				for (int i = 0; i < row; i++)
				{
					string s = importedRecording.GetTextValue(column, i);
					float width = canvas.GetTextWidth(s);
					if (maxWidth < width)
					{
						maxWidth = width;
					}
				}
			}
			catch
			{
				maxWidth = defaultWidth;
			}
			return maxWidth;
		}

		#endregion /* Private Methods */

		#region Public Methods

		/// <summary>
		/// Refreshs the content of the CSV-Window.
		/// </summary>
		public void RefreshData()
		{
			
			//Trennzeichen auf der Page richtig setzen, sonst wird "fester Abstand" als Standard angezeigt
			if (importedRecording.Delimiter == ';')
			{
				// Only a semicolon delimiter is synced here; other delimiters keep the radio
				// states set when the page was built.
				page.SetChecked("semicolonButton", true);
			}

		}

		/// <summary>
		/// Shows a modal dialog.
		/// </summary>
		/// <seealso cref="DialogClass.ShowModal"/>
		public MessageResultEnum ShowModal()
		{
			return base.BaseDialog.ShowModal();
		}

		#endregion /* Public Methods */
	}
}
