// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;
using System.Globalization;
using MelriNo.Forms;

namespace MelriNo.Pdf.Forms
{
    /// <summary>
    /// Edits a PageSettingsClass: paper size, orientation and the four margins in millimetres. OK
    /// checks the margins and writes everything back; Cancel leaves the settings untouched.
    /// </summary>
    public class PageSettingsDialog
    {
        private static readonly string[] marginNames = { "LeftMargin", "TopMargin", "RightMargin", "BottomMargin" };
        private static readonly string[] marginCaptions = { "Left margin (mm)", "Top margin (mm)", "Right margin (mm)", "Bottom margin (mm)" };
        private readonly PageSettingsClass settings;
        private readonly DialogClass dialog = new DialogClass();
        private readonly PageClass page = new PageClass("PageSettingsPage", "", 2);

        public PageSettingsDialog(PageSettingsClass settings)
        {
            this.settings = settings;
            dialog.Form.Name = "PageSettingsDialog";
            dialog.Header.Caption = "Page setup";
            dialog.Header.Icon = Icons.Settings_32;

            page.InsertCaptionLabel("PaperSizeCaption", "Paper size");
            page.SetWidthGroup("Captions");
            page.InsertComboListBox<string>("PaperSizeComboListBox", (int)settings.PaperSize, 20, Enum.GetNames(typeof(PaperSizeEnum)));
            page.Stretch();
            page.InsertCaptionLabel("OrientationCaption", "Orientation");
            page.SetWidthGroup("Captions");
            page.InsertComboListBox<string>("OrientationComboListBox", (int)settings.Orientation, 20, new[] { "Portrait", "Landscape" });
            page.Stretch();
            page.InsertStretchedDivider();
            double[] margins = { settings.LeftMargin, settings.TopMargin, settings.RightMargin, settings.BottomMargin };
            for (int i = 0; i < marginNames.Length; i++)
            {
                page.InsertCaptionLabel(marginNames[i] + "Caption", marginCaptions[i]);
                page.SetWidthGroup("Captions");
                page.InsertTextBox(marginNames[i] + "TextBox", margins[i].ToString(CultureInfo.CurrentCulture), 8);
            }
            dialog.PageBox.Add(page);

            dialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
            dialog.Footer.ButtonClick += FooterButtonClick;
        }

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button != FooterButtonEnum.Ok) return;
            PaperSizeEnum paperSize = (PaperSizeEnum)Math.Max(0, page.GetSelectedIndex("PaperSizeComboListBox"));
            PageOrientationEnum orientation = (PageOrientationEnum)Math.Max(0, page.GetSelectedIndex("OrientationComboListBox"));
            double[] size = PageSettingsClass.PortraitSize(paperSize);
            // each margin must leave room for the page's content: less than a third of the shorter side
            double limit = Math.Floor(Math.Min(size[0], size[1]) / 3);
            double[] margins = new double[marginNames.Length];
            for (int i = 0; i < marginNames.Length; i++)
            {
                string name = marginNames[i] + "TextBox";
                bool ok = double.TryParse(page.GetText(name), NumberStyles.Float, CultureInfo.CurrentCulture, out margins[i])
                    && margins[i] >= 0 && margins[i] <= limit;
                page.SetError(name, marginCaptions[i], ok ? "" : string.Format(CultureInfo.CurrentCulture, "Enter a margin from 0 to {0} mm.", limit));
            }
            if (dialog.PageBox.HasError())
            {
                e.CloseDialog = false;
                dialog.PageBox.ShowErrorMessages();
                return;
            }
            settings.PaperSize = paperSize;
            settings.Orientation = orientation;
            settings.LeftMargin = margins[0];
            settings.TopMargin = margins[1];
            settings.RightMargin = margins[2];
            settings.BottomMargin = margins[3];
        }

        public MessageResultEnum ShowModal()
        {
            return dialog.ShowModal();
        }
    }
}
