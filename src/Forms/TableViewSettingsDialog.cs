/*
 * Builds a modal dialog that edits a table view's sort order and its time display settings. Each
 * combo box starts at an index taken from the current values on the table or on view.Time. Nothing
 * is written back until Ok, when UpdateData turns the indices into settings. TimeFormatModeChanged
 * enables or disables the format combos from the other choices, and it runs once during
 * construction so that the first display is consistent. Cancel closes the dialog without writing
 * anything.
 */
using System;
using System.Collections.Generic;

namespace MelriNo.Recording.Forms
{
    public class TableViewSettingsDialog
    {
        private MelriNo.Forms.DialogClass baseDialog;
        private MelriNo.Forms.PageClass page;
        private View.RecordingViewClass view;
        private Presentation.TableClass tableView;

        public TableViewSettingsDialog(Presentation.TableClass tableView)
        {
            this.view = tableView.RecordingView;
            this.tableView = tableView;

            this.baseDialog = new MelriNo.Forms.DialogClass();
            this.baseDialog.Header.Caption = Texts.TableViewSettingsCaption;
            this.baseDialog.Header.Icon = MelriNo.Forms.Icons.Settings_32;

            this.page = new MelriNo.Forms.PageClass("TableViewSettingsPage", "", 3);

            this.page.InsertCaptionLabel("SortModeCaption", Texts.SortMode);
            this.page.SetWidthGroup("CaptionLabels");

            // The SortMode enum value is used directly as the index, so the list order Up, Down
            // has to match the enum, because UpdateData casts the index back.
            this.page.InsertComboListBox<string>("SortModeComboListBox",
                (int)tableView.SortMode, 25, new List<string>() { Texts.SortModeUp, Texts.SortModeDown });
            this.page.Stretch();

            // The TimeMode combo exists only when this holds, and every later read of TimeMode is
            // guarded by the same check.
            if (this.view.Time.MetaData.AbsolutFormatIsPossible)
            {
                this.page.InsertCaptionLabel("TimeModeCaption", Texts.RvdTimeMode);
                this.page.SetWidthGroup("CaptionLabels");

                // Index 0 means running time and 1 means date time, and UpdateData treats any
                // index above 0 as absolute.
                this.page.InsertComboListBox<string>("TimeMode",
                    this.view.Time.Absolute ? 1 : 0, 20, new List<string>(){Texts.RunningTime,Texts.DateTime});
                this.page.AddIndexChangedEvent(this.TimeFormatModeChanged);
                this.page.Stretch();
            }

            this.page.InsertCaptionLabel("TimeFormatModeCaption", Texts.RvdTimeFormat);
            this.page.SetWidthGroup("CaptionLabels");
            // Index 0 means automatic and 1 means a fixed format.
            this.page.InsertComboListBox<string>("TimeFormatMode",
                this.view.Time.Automatic ? 0 : 1, 20,
                new string[]{Texts.RvdTimeFormat0, Texts.RvdTimeFormat1});
            this.page.AddIndexChangedEvent(this.TimeFormatModeChanged);
            this.page.Stretch();

            this.page.InsertCaptionLabel("TimeFormatCaption", Texts.RvdTimeFormatCaption);
            this.page.SetWidthGroup("CaptionLabels");
            // The enum value is used as an index into GetTimeSpanFormatList, so that list's order
            // has to match TimeSpanFormatEnum.
            this.page.InsertComboListBox<string>("TimeFormat",
                (int)this.view.Time.TimeSpanFormat,
                20,
                ValueUtilities.GetTimeSpanFormatList());
            this.page.Stretch();

            this.page.InsertCaptionLabel("TimeFormatDecimalsCaption", Texts.RvdDecimalsCaption);
            this.page.SetWidthGroup("CaptionLabels");
            // The decimals count is itself the index, so 0 selects no decimals and 4 selects four.
            this.page.InsertComboListBox<string>("TimeFormatDecimals",
                this.view.Time.Decimals,
                20,
                new string[] { Texts.WithoutDecimals, Texts.OneDecimal, Texts.TwoDecimal, Texts.ThreeDecimal, Texts.FourDecimal });
            this.page.Stretch();

            // Called once by hand with a constructed event so that the enabled states match the
            // initial selections before the user changes anything.
            this.TimeFormatModeChanged(this.page, new MelriNo.Forms.PageEventArgs("TimeFormatMode"));

            this.baseDialog.PageBox.Add(this.page);

            this.baseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
            this.baseDialog.Footer.ButtonClick += this.FooterButtonClick;
        }

        /// <summary>
        /// Only Cancel and Ok are handled; Ok writes the settings before the dialog closes.
        /// </summary>
        private void FooterButtonClick(MelriNo.Forms.FooterClass sender, MelriNo.Forms.FooterEventArgs e)
        {
            if (e.Button == MelriNo.Forms.FooterButtonEnum.Cancel)
            {
                this.baseDialog.CloseModal(MessageResultEnum.Cancel);
            }
            else if (e.Button == MelriNo.Forms.FooterButtonEnum.Ok)
            {
                this.UpdateData();
                this.baseDialog.CloseModal(MessageResultEnum.Ok);
            }
        }

        /// <summary>
        /// Changes of "TimeFormatMode" and "TimeMode" call this; both choices set the enabled
        /// state.
        /// </summary>
        private void TimeFormatModeChanged(MelriNo.Forms.PageClass sender, MelriNo.Forms.PageEventArgs e)
        {
            // For example, a fixed format with date time enables Decimals but disables TimeFormat,
            // while an automatic format disables both.
            bool timespan = sender.GetSelectedIndex("TimeFormatMode") == 1;
            bool dateTime = false;
            if (this.view.Time.MetaData.AbsolutFormatIsPossible)
            {
                dateTime = sender.GetSelectedIndex("TimeMode") > 0;
            }
            sender.SetEnabled("TimeFormat", timespan && !dateTime);
            sender.SetEnabled("TimeFormatDecimals", timespan);
        }

        /// <summary>
        /// Automatic is assigned before it is tested, so choosing automatic leaves TimeSpanFormat
        /// and Decimals at their old values even if those combos were changed.
        /// </summary>
        public void UpdateData()
        {
            this.tableView.SortMode = (SortModeEnum)this.page.GetSelectedIndex("SortModeComboListBox");
            if (this.view.Time.MetaData.AbsolutFormatIsPossible)
            {
                this.view.Time.Absolute = this.page.GetSelectedIndex("TimeMode") > 0;
            }
            this.view.Time.Automatic = this.page.GetSelectedIndex("TimeFormatMode") == 0;
            if (!this.view.Time.Automatic)
            {
                this.view.Time.TimeSpanFormat = (MelriNo.TimeSpanFormatEnum)this.page.GetSelectedIndex("TimeFormat");
                this.view.Time.Decimals = this.page.GetSelectedIndex("TimeFormatDecimals");
            }
        }

        public MessageResultEnum ShowModal()
        {
            return this.baseDialog.ShowModal();
        }
    }
}
