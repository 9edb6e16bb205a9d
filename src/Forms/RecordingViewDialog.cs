/*
 * Builds a paged settings dialog for a recording view and writes the edited values back into that
 * view when the user confirms. The constructor adds the pages in a fixed order: a common page, an
 * optional comment page, a time page, and one page per channel, each filled from the view's
 * current values. Ok runs ValidateData, which writes error markers onto the pages. Only when the
 * page box reports no error does UpdateData copy the controls back inside BeginEdit/EndEdit
 * brackets. Pages and controls are found again by the string names given at creation. The
 * showCompleteSettings flag decides which optional controls exist, and every reader checks it
 * before touching them.
 */
using System;
using System.Drawing;

using MelriNo;
using MelriNo.Forms;
using MelriNo.Io;

using MelriNo.Recording.View;

namespace MelriNo.Recording.Forms
{
    /// <summary>
    /// a dialog used for viewing and editing recording view settings
    /// </summary>
    public class RecordingViewDialog
    {
        /// <summary>
        /// the recording view used for editing (cancelable editing)
        /// </summary>
        RecordingViewClass view;
        /// <summary>
        /// the number of this view
        /// </summary>
        int viewNumber;

        /// <summary>
        /// True only for view number 0; it adds the master suffix to the caption, and its negation
        /// is passed as the last argument of the comment text box.
        /// </summary>
        bool isMasterDialog;

        /// <summary>
        /// Decides whether time ranges are formatted and parsed as date/time values or as time
        /// spans; taken from the view when the time page is built, overwritten by TimeModeChanged,
        /// and read by ValidateTimeRange and GetTimeRange.
        /// </summary>
        bool timeIsAbsolute;
        DialogClass baseDialog;
        /// <summary>
        /// When false, the comment page, the min/max choices, the XY graphic controls and the
        /// current time range boxes are never created, so each method that reads them checks this
        /// flag first.
        /// </summary>
        bool showCompleteSettings;

        /// <summary>
        /// Texts of the current time range boxes right after SetTimeRange filled them;
        /// UpdateTimePageData compares the boxes against these so an unedited range is not parsed
        /// back from its formatted text.
        /// </summary>
        string originalCurrentTimeLowerValue;
        string originalCurrentTimeUpperValue;

        /// <summary>
        /// Read from the metadata on each use; the channel page names ChannelPage0, ChannelPage1
        /// and so on are built from this count in the constructor and looked up again with it in
        /// UpdateData and ValidateData.
        /// </summary>
        int ChannelCount { get { return view.Common.MetaData.ChannelCount; } }

        /// <summary>
        /// initializes the dialog and the appropriate recording view
        /// </summary>
        public RecordingViewDialog(RecordingViewClass view, int viewNumber, int pageIndex)
            : this(view, viewNumber, pageIndex, view.Common.MetaData.Caption, true)
        {
        }

        /// <summary>
        /// initializes the dialog and the appropriate recording view
        /// </summary>
        public RecordingViewDialog(RecordingViewClass view, int viewNumber, int pageIndex, string caption, bool showCompleteSettings)
        {
            this.view = view;
            this.viewNumber = viewNumber;
            this.showCompleteSettings = showCompleteSettings;
            this.isMasterDialog = viewNumber == 0;

            baseDialog = new DialogClass();

            // SetCaption reads viewNumber, isMasterDialog and baseDialog, so those three must be
            // assigned before this call.
            SetCaption(caption);
            baseDialog.Header.Icon = Icons.Settings_32;

            PageClass page = CreateCommonPage();
            baseDialog.PageBox.Add(page);

            if (showCompleteSettings)
            {
                // Called once by hand so the XChannel combo's enabled state matches the initial
                // XyGraphic checkbox value before any user click.
                XyGraphicClick(page, null);
                baseDialog.PageBox.Add(CreateCommentPage());
            }

            // The page order common, comment, time, channels is what the start index adjustment
            // below relies on.
            page = CreateTimePage();
            baseDialog.PageBox.Add(page);

            for (int channel = 0; channel < ChannelCount; channel++)
            {
                baseDialog.PageBox.Add(CreateChannelPage(channel));
            }

            baseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.Ok);
            // Validation and write-back both happen in FooterButtonClick.
            baseDialog.Footer.ButtonClick += FooterButtonClick;

            // Without complete settings the comment page is never added, so every later page sits
            // one index earlier. For example, a requested index 2 (the first channel) becomes 1,
            // while the common page keeps index 0.
            if (!showCompleteSettings && pageIndex > 0)
            {
                pageIndex--;
            }
            baseDialog.PageBox.StartIndex = pageIndex;
        }

        /// <summary>
        /// Exists only with complete settings; its text is length-checked by ValidateData and
        /// stored trimmed by UpdateCommentPageData.
        /// </summary>
        PageClass CreateCommentPage()
        {
            PageClass page = new PageClass("CommentPage", Texts.RvdComment, 1);

            page.InsertLabel("CommentCaption", Texts.RvdCommentCaption);

            page.InsertMultilineTextBox("Comment",
                view.Common.MetaData.Comment, 30, 5, !isMasterDialog);
            page.Stretch();
            page.AnchorVertical();

            return page;
        }

        /// <summary>
        /// The control names used here are the keys that UpdateChannelPageData, ValidateChannel and
        /// ValidateRange read. The measuring range boxes are only displayed, while the visible
        /// range boxes are parsed back on Ok.
        /// </summary>
        PageClass CreateChannelPage(int index)
        {
            ChannelViewClass channel = view.GetChannel(index);

            // Page title is the channel id and the name joined by a colon, for example id 3 named
            // Pressure gives "3: Pressure".
            PageClass page = new PageClass("ChannelPage" + FormatExtensions.Format(index),
                channel.MetaData.ChannelId + ": " + channel.MetaData.Name, 5);


            page.InsertCaptionLabel("NameCaption", Texts.RvdChannelName);
            page.InsertTextBox("Name", channel.MetaData.Name, 25);
            page.Stretch();

            page.NextRow();

            page.InsertStretchedDivider();

            page.InsertCaptionLabel("FullRangeCaption", Texts.RvdFullRangeCaption);
            page.InsertTextBox("FullRangeLowerValue",
                channel.MetaData.MeasuringRange.LowerValue.ToString(), 12, true);

            page.InsertCaptionLabel("RangeToCaption", Texts.RvTill);
            page.InsertTextBox("FullRangeUpperValue",
                channel.MetaData.MeasuringRange.UpperValue.ToString(), 12, true);
            page.InsertCaptionLabel("", channel.MetaData.Unit);

            page.InsertCaptionLabel("", Texts.RvVisibleRange);
            page.InsertTextBox("CurrentRangeLowerValue",
                channel.CurrentRange.LowerValue.ToString(), 12);
            page.InsertCaptionLabel("", Texts.RvTill);
            page.InsertTextBox("CurrentRangeUpperValue",
                channel.CurrentRange.UpperValue.ToString(), 12);
            page.InsertCaptionLabel("", channel.MetaData.Unit);

            page.InsertStretchedDivider();

            page.InsertCaptionLabel("IsVisibleCaption", Texts.RvdIsVisibleCaption);
            page.InsertCheckBox("IsVisible", "", channel.IsVisible);

            page.NextRow();

            page.InsertCaptionLabel("ColorCaption", Texts.RvdColorCaption);
            // Filled from channel.Color and read back as a 32-bit value by
            // GetSelectedColorAsUint32.
            page.InsertColorComboBox("Color", channel.Color, 10);
            page.Stretch();

            if (showCompleteSettings)
            {
                if (view.Common.MetaData.HasMinMaxValues)
                {
                    page.InsertCaptionLabel("ShowMinMaxCaption", Texts.RvdShowMinMax);
                    // The selected index is cast from and back to MinMaxVisibleEnum, so these
                    // three entries must follow the enum order; the common page offers a fourth
                    // entry.
                    page.InsertComboListBox<string>("ShowMinMax", (int)channel.MinMaxValues, 30,
                        new string[] { Texts.RvdMinMax0, Texts.RvdMinMax1, Texts.RvdMinMax2 });
                    page.Stretch();
                }
            }


            return page;
        }

        PageClass CreateTimePage()
        {
            PageClass page = new PageClass("TimePage", Texts.RvdTimePage, 2);

            TimeViewClass time = view.Time;
            // Captured before any control is built, so the first SetTimeRange calls and the
            // validators use the view's stored mode.
            timeIsAbsolute = time.Absolute;

            // Without times, none of the mode, format or full range controls exist; SetTimeRange,
            // GetTimeRange and ValidateTimeRange then treat ranges as plain numbers.
            if (time.MetaData.HasTimes)
            {
                int selectedIndex;

                if (time.MetaData.AbsolutFormatIsPossible)
                {

                    //time mode
                    page.InsertCaptionLabel("TimeModeCaption", Texts.RvdTimeMode);

                    // Index 0 is running time and 1 is date/time, matching TimeModeText.
                    selectedIndex = timeIsAbsolute ? 1 : 0;

                    page.InsertComboListBox<string>("TimeMode", selectedIndex, 20, TimeModeText);
                    page.AddIndexChangedEvent(TimeModeChanged);
                    page.Stretch();
                }

                //time format
                page.InsertCaptionLabel("TimeFormatModeCaption", Texts.RvdTimeFormat);

                // Index 0 means automatic formatting and 1 means manual; the format and decimals
                // choices are stored only in manual mode.
                selectedIndex = time.Automatic ? 0 : 1;


                page.InsertComboListBox<string>("TimeFormatMode", selectedIndex, 20,
                    new string[] { Texts.RvdTimeFormat0, Texts.RvdTimeFormat1 });
                page.AddIndexChangedEvent(TimeFormatModeChanged);
                page.Stretch();

                page.InsertCaptionLabel("TimeFormatCaption", Texts.RvdTimeFormatCaption);

                // The combo index is the enum value, so the list from GetTimeSpanFormatList must
                // follow TimeSpanFormatEnum order because UpdateTimePageData casts the index back.
                selectedIndex = (int)time.TimeSpanFormat;
                page.InsertComboListBox<string>("TimeFormat", selectedIndex, 20,
                    ValueUtilities.GetTimeSpanFormatList());
                page.Stretch();

                page.InsertCaptionLabel("TimeFormatDecimalsCaption", Texts.RvdDecimalsCaption);
                // The decimals count is used directly as the index into DecimalsText, covering 0
                // to 4 decimals.
                page.InsertComboListBox<string>("TimeFormatDecimals", time.Decimals, 20, DecimalsText);
                page.Stretch();

                page.InsertStretchedDivider();


                //full Time Range
                page.InsertLabel("FullTimeRangeCaption", Texts.RvdFullTimeRange);
                page.Stretch();

                page.InsertCaptionLabel("TimeLowerFullRangeCaption", Texts.RvdTimeLowerFullRange);
                page.InsertReadOnlyTextBox("TimeLowerFullRangeValue", "", 20);
                page.Stretch();

                page.InsertCaptionLabel("TimeUpperFullRangeCaption", Texts.RvdTimeUpperFullRange);
                page.InsertReadOnlyTextBox("TimeUpperFullRangeValue", "", 20);
                page.Stretch();

                // The full range is display only; TimeModeChanged reformats it when the mode
                // switches.
                SetTimeRange(page, "TimeLowerFullRangeValue", "TimeUpperFullRangeValue",
                    time.FullRange);

                page.InsertStretchedDivider();

                // Called by hand with a synthetic event so TimeFormat and TimeFormatDecimals start
                // with the right enabled state; the TimeMode combo must already exist at this
                // point, because the handler reads it when absolute format is possible.
                TimeFormatModeChanged(page, new PageEventArgs("TimeFormatMode"));
            }


            if (showCompleteSettings)
            {
                //current Time Range
                page.InsertLabel("TimeRangeCaption", Texts.RvdTimeRangeCaption);
                page.Stretch();

                page.InsertCaptionLabel("RangeFromCaption", Texts.RvdRangeFromCaption);
                // Created empty and then filled by SetTimeRange, so the text follows the current
                // time mode.
                page.InsertTextBox("TimeCurrentRangeLowerValue", "", 16);
                page.Anchor();

                page.InsertCaptionLabel("RangeToCaption", Texts.RvdRangeToCaption);
                page.InsertTextBox("TimeCurrentRangeUpperValue", "", 16);
                page.Anchor();
                SetTimeRange(page, "TimeCurrentRangeLowerValue", "TimeCurrentRangeUpperValue",
                    time.CurrentRange);
                // Captured after formatting, so an untouched box compares equal in
                // UpdateTimePageData.
                originalCurrentTimeLowerValue = page.GetText("TimeCurrentRangeLowerValue");
                originalCurrentTimeUpperValue = page.GetText("TimeCurrentRangeUpperValue");
            }
            return page;
        }

        PageClass CreateCommonPage()
        {
            PageClass page = new PageClass("CommonPage", Texts.RvdCommonPage, 2);

            if (showCompleteSettings)
            {
                if (view.Common.MetaData.HasMinMaxValues)
                {
                    page.InsertCaptionLabel("ShowMinMaxCaption", Texts.RvdShowMinMax);
                    // Four entries here against three on the channel pages; the index is cast to
                    // MinMaxVisibleEnum in UpdateCommonPageData.
                    page.InsertComboListBox<string>("CommonShowMinMax", (int)view.Common.MinMaxValues,
                        30, new string[] { Texts.RvdMinMax0, Texts.RvdMinMax1,
                        Texts.RvdMinMax2, Texts.RvdMinMax3 });
                    page.Stretch();
                    page.InsertStretchedDivider();
                }
            }
            // One name list is shared by both scale lists and the X channel combo, so item i
            // always stands for channel i.
            string[] channels = new string[ChannelCount];
            for (int i = 0; i < ChannelCount; i++)
            {
                channels[i] = view.GetChannel(i).MetaData.Name;
            }

            //left scales
            page.InsertCaptionLabel("LeftYAxisCaption", Texts.RvdLeftYAxisCaption);
            // Items are checked by position; UpdateCommonPageData reads the same positions back
            // into each channel.
            page.InsertCheckedListBox<string>("LeftYAxis", 20, 6, channels);
            for (int i = 0; i < ChannelCount; i++)
            {
                if (view.GetChannel(i).ShowLeftScale)
                {
                    page.SetItemChecked("LeftYAxis", i, true);
                }
            }

            page.Anchor();

            //right scales
            page.InsertCaptionLabel("RightYAxisCaption", Texts.RvdRightYAxisCaption);
            page.InsertCheckedListBox<string>("RightYAxis", 20, 6, channels);
            for (int i = 0; i < ChannelCount; i++)
            {
                if (view.GetChannel(i).ShowRightScale)
                {
                    page.SetItemChecked("RightYAxis", i, true);
                }
            }

            page.Anchor();

            page.InsertStretchedDivider();

            //Xy-Graphic
            if (showCompleteSettings)
            {
                page.InsertCaptionLabel("XAxisCaption", Texts.RvdXAxisCaption);
                page.InsertCheckBox("XyGraphic", Texts.RvdXyGraphic, view.Common.XyGraphic);
                page.AddCheckedChangedEvent(XyGraphicClick);

                page.InsertCaptionLabel("XChannelCaption", Texts.RvdXChannelCaption);
                // view.Common.XChannel is stored as the selected channel index.
                page.InsertComboListBox<string>("XChannel", view.Common.XChannel, 20, channels);
                page.Anchor();
            }
            return page;
        }

        void SetCaption(string name)
        {
            string caption = name;

            // A blank or whitespace caption falls back to the recording's file name without
            // extension when a path exists; otherwise it stays blank.
            if (caption.Trim() == "")
            {
                if (!PathClass.IsNullOrEmpty(view.MetaData.Common.Parent.Recording.FilePath))
                {
                    caption = view.MetaData.Common.Parent.Recording.FilePath.FileNameWithoutExtension;
                }
            }

            // The view number is shown one-based, so viewNumber 0 appears as 1.
            caption += "\r\nAnsicht " + FormatExtensions.Format(viewNumber + 1);

            if (isMasterDialog)
            {
                caption += " (Master)";
            }
            // The header keeps the line break, while the window title gets it replaced by a space
            // so the title stays on one line.
            baseDialog.Header.Caption = caption;
            caption = caption.Replace("\r\n", " ");
            baseDialog.Form.Text = caption;
        }

        void XyGraphicClick(PageClass sender, PageEventArgs e)
        {
            // Enables the X channel choice only while the XY graphic checkbox is checked.
            sender.SetEnabled("XChannel", sender.GetChecked("XyGraphic"));
        }

        void TimeModeChanged(PageClass sender, PageEventArgs e)
        {
            // Any index above 0 counts as absolute time.
            timeIsAbsolute = sender.GetSelectedIndex("TimeMode") > 0;
            bool isManualFormat = sender.GetSelectedIndex("TimeFormatMode") == 1;

            sender.SetEnabled("TimeFormat", (isManualFormat) && (!timeIsAbsolute));

            // The mode is written into the view at once, before Ok, and the range boxes below are
            // then reformatted through the view's time object.
            view.Time.Absolute = timeIsAbsolute;

            SetTimeRange(sender, "TimeLowerFullRangeValue",
                "TimeUpperFullRangeValue", view.Time.FullRange);

            if (showCompleteSettings)
            {
                // These rewritten texts are not captured as new originals, so after a mode switch
                // they usually differ from the stored ones, and UpdateTimePageData parses the
                // range again on Ok.
                SetTimeRange(sender, "TimeCurrentRangeLowerValue",
                    "TimeCurrentRangeUpperValue", view.Time.CurrentRange);
            }
        }

        void TimeFormatModeChanged(PageClass sender, PageEventArgs e)
        {
            // e.Name is the TimeFormatMode combo, both for user changes and for the synthetic call
            // from CreateTimePage.
            bool enabled = sender.GetSelectedIndex(e.Name) == 1;
            bool absolutFormat = false;
            if (view.Time.MetaData.AbsolutFormatIsPossible)
            {
                // The TimeMode combo is read only when it was created, which CreateTimePage ties
                // to AbsolutFormatIsPossible.
                absolutFormat = sender.GetSelectedIndex("TimeMode") > 0;
            }

            sender.SetEnabled("TimeFormat", enabled && (!absolutFormat));
            // Decimals are editable in any manual mode, but the span format only when time is not
            // absolute, the same rule TimeModeChanged applies.
            sender.SetEnabled("TimeFormatDecimals", enabled);
        }

        /// <summary>
        /// Parses without checking; used for channel ranges only after ValidateData has passed.
        /// </summary>
        RangeStruct GetRange(PageClass page, string lowerName, string upperName)
        {
            double lower = page.GetText(lowerName).ParseDouble();
            double upper = page.GetText(upperName).ParseDouble();

            return new RangeStruct(lower, upper);
        }

        /// <summary>
        /// Runs only after validation passed. The view and then its metadata are opened for
        /// editing, and they are closed in the reverse order after every page has been copied.
        /// </summary>
        void UpdateData()
        {
            view.BeginEdit();
            view.MetaData.BeginEdit();
            UpdateCommonPageData(baseDialog.PageBox["CommonPage"]);

            if (showCompleteSettings)
            {
                UpdateCommentPageData(baseDialog.PageBox["CommentPage"]);
            }
            UpdateTimePageData(baseDialog.PageBox["TimePage"]);

            for (int channel = 0; channel < ChannelCount; channel++)
            {
                UpdateChannelPageData(baseDialog.PageBox["ChannelPage"
                    + FormatExtensions.Format(channel)], channel);
            }
            view.MetaData.EndEdit();
            view.EndEdit();
        }

        void UpdateChannelPageData(PageClass page, int index)
        {
            ChannelViewClass channel = view.GetChannel(index);

            channel.MetaData.Name = page.GetText("Name");
            // Only the visible range is stored; the measuring range shown on the page is left
            // unchanged.
            channel.CurrentRange = GetRange(page, "CurrentRangeLowerValue", "CurrentRangeUpperValue");
            channel.IsVisible = page.GetChecked("IsVisible");

            channel.Color = page.GetSelectedColorAsUint32("Color");

            if (showCompleteSettings && view.Common.MetaData.HasMinMaxValues)
            {
                channel.MinMaxValues = (MinMaxVisibleEnum)page.GetSelectedIndex("ShowMinMax");
            }
        }

        void UpdateTimePageData(PageClass page)
        {
            TimeViewClass time = view.Time;
            if (showCompleteSettings)
            {
                bool currentRangeChanged = page.GetText("TimeCurrentRangeLowerValue")
                    != originalCurrentTimeLowerValue || page.GetText("TimeCurrentRangeUpperValue")
                    != originalCurrentTimeUpperValue;

                // Only an edited range is parsed and stored, keeping the view's exact stored range
                // when the boxes were not touched.
                if (currentRangeChanged)
                {
                    time.CurrentRange = GetTimeRange(page,
                        "TimeCurrentRangeLowerValue", "TimeCurrentRangeUpperValue");
                }
            }

            if (time.MetaData.HasTimes)
            {
                if (time.MetaData.AbsolutFormatIsPossible)
                {
                    // Set only when the TimeMode combo exists.
                    time.Absolute = page.GetSelectedIndex("TimeMode") > 0;
                }

                time.Automatic = page.GetSelectedIndex("TimeFormatMode") == 0;

                // In automatic mode the stored span format and decimals are kept as they were.
                if (!time.Automatic)
                {
                    time.TimeSpanFormat = (TimeSpanFormatEnum)page.GetSelectedIndex("TimeFormat");
                    time.Decimals = page.GetSelectedIndex("TimeFormatDecimals");
                }
            }
        }

        void UpdateCommonPageData(PageClass page)
        {
            if (showCompleteSettings)
            {
                if (view.Common.MetaData.HasMinMaxValues)
                {
                    view.Common.MinMaxValues = (MinMaxVisibleEnum)page.GetSelectedIndex("CommonShowMinMax");
                }
            }

            //update left scales
            for (int channel = 0; channel < ChannelCount; channel++)
            {
                // Checked state at position i goes to channel i, matching the order of the name
                // list built in CreateCommonPage.
                view.GetChannel(channel).ShowLeftScale = page.GetItemChecked(
                    "LeftYAxis", channel);
            }

            //update right scales
            for (int channel = 0; channel < ChannelCount; channel++)
            {
                view.GetChannel(channel).ShowRightScale = page.GetItemChecked(
                    "RightYAxis", channel);
            }

            //update Xy-Graph
            if (showCompleteSettings)
            {
                view.Common.XyGraphic = page.GetChecked("XyGraphic");
                view.Common.XChannel = page.GetSelectedIndex("XChannel");
            }
        }

        void UpdateCommentPageData(PageClass page)
        {
            // Stored trimmed, while ValidateData checks the length of the untrimmed text.
            view.Common.MetaData.Comment = page.GetText("Comment").Trim();
        }

        /// <summary>
        /// Each bound is checked and its error message set separately; the order check runs only
        /// when both parse. Equal bounds pass, for example 5 to 5, while 6 to 5 marks the upper
        /// box.
        /// </summary>
        void ValidateRange(PageClass page, string lowerName, string upperName)
		{
			string input1 = page.GetText(lowerName);
			ResultClass result1 = Validator.ValidateFloatInput(input1, double.MinValue, double.MaxValue);
			page.SetError(lowerName, "", result1.ErrorMessage);

			string input2 = page.GetText(upperName);
            ResultClass result2 = Validator.ValidateFloatInput(input2, double.MinValue, double.MaxValue);
			page.SetError(upperName, "", result2.ErrorMessage);

			// ResultClass is used as a truth value here, true when the input was accepted.
			if (result1 && result2)
			{
                double floatLower = input1.ParseDouble();
                double floatUpper = input2.ParseDouble();

				if (floatLower > floatUpper)
				{
					page.SetError(upperName, "", Texts.RvRangeErrorUpperSmallerLower);
				}
			}
		}

        /// <summary>
        /// Parses the current time range by the active mode: date/time offsets from DateTimeAtZero
        /// in absolute mode, time spans in relative mode, and integer input without times. Then it
        /// checks the range against the recording's full range.
        /// </summary>
        void ValidateTimeRange(PageClass page, string lowerName, string upperName)
        {
            TimeViewClass time = view.Time;

            string input1 = page.GetText("TimeCurrentRangeLowerValue");
            string input2 = page.GetText("TimeCurrentRangeUpperValue");


            ResultClass result1, result2;
            double lower = 0, upper = 0;

            if (time.MetaData.HasTimes)
            {
                if (timeIsAbsolute)
                {
                    result1 = Validator.ValidateDateTimeInput(input1);
                    page.SetError(lowerName, "", result1.ErrorMessage);
                    if (result1)
                    {
                        lower = ValueUtilities.GetTimeSpan(view.Time.MetaData.DateTimeAtZero,
                            input1.ParseDateTime());
                    }

                    result2 = Validator.ValidateDateTimeInput(input2);
                    page.SetError(upperName, "", result2.ErrorMessage);
                    if (result2)
                    {
                        upper = ValueUtilities.GetTimeSpan(view.Time.MetaData.DateTimeAtZero,
                            input2.ParseDateTime());
                    }
                }
                else
                {
                    result1 = Validator.ValidateTimeSpanInput(input1, double.MinValue, double.MaxValue);
                    page.SetError(lowerName, "", result1.ErrorMessage);
                    if (result1)
                    {
                        lower = input1.ParseTimeSpan();
                    }

                    result2 = Validator.ValidateTimeSpanInput(input2, double.MinValue, double.MaxValue);
                    page.SetError(upperName, "", result2.ErrorMessage);
                    if (result2)
                    {
                        upper = input2.ParseTimeSpan();
                    }

                }
            }
            else
            {
                result1 = Validator.ValidateIntegerInput(input1, int.MinValue, int.MaxValue);
                page.SetError(lowerName, "", result1.ErrorMessage);
                if (result1)
                {
                    lower = input1.ParseDouble();
                }

                result2 = Validator.ValidateIntegerInput(input2, int.MinValue, int.MaxValue);
                page.SetError(upperName, "", result2.ErrorMessage);
                if (result2)
                {
                    upper = input2.ParseDouble();
                }

            }
            // HasError covers every error already set on the time page, so the range checks run
            // only when both bounds parsed.
            if (!page.HasError())
            {
                // Only the first failing check is reported. With a full range of 0 to 100, an
                // upper bound of -5 marks the upper box, a lower bound of 150 marks the lower box,
                // and 50 to 50 fails the strict order check that ValidateRange would accept.
                if (upper < time.FullRange.LowerValue)
                {
                    page.SetError(upperName, "", Texts.RvRangeErrorUpperSmallerRecordingRange);
                }
                else if (lower > time.FullRange.UpperValue)
                {
                    page.SetError(lowerName, "", Texts.RvRangeErrorLowerBiggerRecordingRange);
                }
                else if (lower >= upper)
                {
                    page.SetError(upperName, "", Texts.RvRangeErrorUpperMustBiggerLower);
                }
            }
        }

        /// <summary>
        /// Errors accumulate on the pages; FooterButtonClick inspects the whole page box
        /// afterwards.
        /// </summary>
        void ValidateData()
        {
            PageClass page;

            //validate the time range within the channels
            for (int channel = 0; channel < ChannelCount; channel++)
            {
                page = baseDialog.PageBox["ChannelPage" + FormatExtensions.Format(channel)];
                ValidateChannel(page);
                ValidateRange(page, "CurrentRangeLowerValue", "CurrentRangeUpperValue");
            }

            if (showCompleteSettings)
            {
                //validate the time range and the time format
                page = baseDialog.PageBox["TimePage"];
                ValidateTimeRange(page, "TimeCurrentRangeLowerValue", "TimeCurrentRangeUpperValue");
                //validate the comment
                page = baseDialog.PageBox["CommentPage"];
                // Comments may hold 0 to 32767 characters.
                ResultClass result = Validator.ValidateInputLength(page.GetText("Comment"), 0, 32767);
                page.SetError("Comment", "", result.ErrorMessage);
            }
        }

        void ValidateChannel(PageClass page)
        {
            // Channel names may hold 0 to 31 characters.
            ResultClass result = Validator.ValidateInputLength(page.GetText("Name"), 0, 31);
            page.SetError("Name", "", result.ErrorMessage);
        }

        /// <summary>
        /// Uses the same per-mode parsing as ValidateTimeRange, but without checks, so it relies on
        /// ValidateData having passed.
        /// </summary>
        RangeStruct GetTimeRange(PageClass page, string lowerName, string upperName)
        {
            TimeViewClass time = view.Time;

            string lowerText = page.GetText(lowerName);
            string upperText = page.GetText(upperName);

            double lower = 0;
            double upper = 0;

            if (time.MetaData.HasTimes)
            {
                if (timeIsAbsolute)
                {
                    lower = ValueUtilities.GetTimeSpan(view.Time.MetaData.DateTimeAtZero,
                            lowerText.ParseDateTime());
                    upper = ValueUtilities.GetTimeSpan(view.Time.MetaData.DateTimeAtZero,
                            upperText.ParseDateTime());
                }
                else
                {
                    lower = lowerText.ParseTimeSpan();
                    upper = upperText.ParseTimeSpan();
                }
            }
            else
            {
                lower = lowerText.ParseDouble();
                upper = upperText.ParseDouble();
            }

            return new RangeStruct(lower, upper);
        }

        /// <summary>
        /// The inverse of GetTimeRange: with times, the view's time object formats each bound;
        /// without them, FormatExtensions.Format is used.
        /// </summary>
        void SetTimeRange(PageClass page, string lowerName, string upperName, RangeStruct range)
        {
            TimeViewClass time = view.Time;

            if (time.MetaData.HasTimes)
            {
                page.SetText(lowerName, time.ValueToString(range.LowerValue, true));
                page.SetText(upperName, time.ValueToString(range.UpperValue, true));
            }
            else
            {
                page.SetText(lowerName, FormatExtensions.Format(range.LowerValue, 0));
                page.SetText(upperName, FormatExtensions.Format(range.UpperValue, 0));
            }
        }

        void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Ok)
            {
                // Nothing is written to the view unless validation left no error on any page.
                ValidateData();
                if (baseDialog.PageBox.HasError())
                {
                    // Keeps the dialog open so the user can correct the marked fields.
                    e.CloseDialog = false;
                    baseDialog.PageBox.ShowErrorMessages();
                }
                else
                {
                    UpdateData();
                }
            }
        }

        /// <summary>
        /// The array order gives each index its meaning: TimeMode index 0 is running time and 1 is
        /// date/time, and a DecimalsText index equals the number of decimals, 0 to 4.
        /// </summary>
        static string[] TimeModeText = new string[] { Texts.RunningTime, Texts.DateTime };
        static string[] DecimalsText = new string[] { Texts.WithoutDecimals, Texts.OneDecimal,
            Texts.TwoDecimal, Texts.ThreeDecimal, Texts.FourDecimal };

        /// <summary>
        /// shows the dialog modal
        /// </summary>
        public MessageResultEnum ShowModal()
        {
            // Any accepted changes have already been written to the view by the Ok handler when
            // this returns.
            return baseDialog.ShowModal();
        }
    }
}
