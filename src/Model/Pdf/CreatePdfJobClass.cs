using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using MelriNo.Forms;
using MelriNo.Graphic.Forms;
using MelriNo.Io;
using MelriNo.Pdf;
using MelriNo.Recording.Data;
using MelriNo.Recording.View;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using Texts = MelriNo.Recording.Pdf.Forms.Texts;

namespace MelriNo.Recording.Presentation.Pdf.Jobs
{
    /// <summary>
    /// Writes a recording's PDF report: the chosen parts one after the other, each starting with
    /// its heading, the table on pages of its own (8 columns and 17 rows each, as the dialog
    /// estimates), then header and footer on every page. Sizes are in points.
    /// </summary>
    public class CreatePdfJobClass : AsyncJobClass
    {
        private const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        // Height of the header and of the footer band, between the margin and the content.
        private const double Band = 40;

        private PageSettingsClass pageSettings;
        private HeaderFooterSettingsClass headerFooterSettings;
        private RecordingClass recording;
        private TrackerClass tracker;
        private RecordingPdfPartEnum parts;
        private PathClass fileName;

        private PdfDocument document = new PdfDocument();
        // The graphics of each page, open until header and footer are drawn, and its caption: the
        // part it starts with.
        private List<XGraphics> pageGraphics = new List<XGraphics>();
        private List<string> pageCaptions = new List<string>();
        private string caption;
        private XGraphics gfx;
        private XFont font, bold, large;
        private double left, top, width, bottom, y, chartHeight;

        static CreatePdfJobClass()
        {
            // Mono has no platform fonts for PDFsharp: Debian's DejaVu fonts stand in for every family.
            if (Type.GetType("Mono.Runtime") != null && GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new DejaVuFontResolverClass();
            }
        }

        public CreatePdfJobClass(PageSettingsClass pageSettings, HeaderFooterSettingsClass headerFooterSettings, RecordingClass recording,
                                 RecordingPdfPartEnum parts, PathClass fileName, TrackerClass tracker)
        {
            this.pageSettings = pageSettings;
            this.headerFooterSettings = headerFooterSettings;
            this.recording = recording;
            this.parts = parts;
            this.fileName = fileName;
            this.tracker = tracker;
        }

        public override void Run()
        {
            font = new XFont("Arial", 10);
            bold = new XFont("Arial", 10, XFontStyleEx.Bold);
            large = new XFont("Arial", 14, XFontStyleEx.Bold);
            left = XUnit.FromMillimeter(pageSettings.LeftMargin).Point;
            width = XUnit.FromMillimeter(pageSettings.Width - pageSettings.LeftMargin - pageSettings.RightMargin).Point;
            top = XUnit.FromMillimeter(pageSettings.TopMargin).Point + Band;
            bottom = XUnit.FromMillimeter(pageSettings.Height - pageSettings.BottomMargin).Point - Band;
            chartHeight = Math.Min(width * 0.6, bottom - top - 3 * large.GetHeight());
            CommonMetaDataClass common = recording.MetaData.Common;

            if (Has(RecordingPdfPartEnum.Summary))
            {
                Heading(Texts.Summary, font.GetHeight());
                Text(Texts.FileName + ": " + recording.FilePath, font);
                Text(string.Format(Recording.Forms.Texts.RiStartedAt, StartTime()), font);
                List<string> channels = new List<string>();
                for (int i = 0; i < common.ChannelCount; i++)
                {
                    ChannelMetaDataClass channel = recording.MetaData.GetChannel(i);
                    channels.Add(channel.Caption + " [" + channel.Unit + "]");
                }
                Text(string.Format(common.ChannelCount == 1 ? Recording.Forms.Texts.RiChannelCountMask1 : Recording.Forms.Texts.RiChannelCountMask2,
                    common.ChannelCount) + ": " + string.Join(", ", channels), font);
                Text(string.Format("{0} records", recording.RecordCount), font);
            }
            if (Has(RecordingPdfPartEnum.RecordingInfo))
            {
                Heading(Texts.RecordingInfo, font.GetHeight());
                // The wiki text as plain lines: headings bold, bullets as dots.
                foreach (string line in (common.Info == "" ? common.CreateInfos() : common.Info).Replace("'''", "").Split('\n'))
                {
                    string trimmed = line.Trim();
                    if (trimmed.StartsWith("="))
                    {
                        Text(trimmed.Trim('=', ' '), bold);
                    }
                    else
                    {
                        Text(trimmed.StartsWith("*") ? "\u2022 " + trimmed.TrimStart('*', ' ') : trimmed, font);
                    }
                }
            }
            if (Has(RecordingPdfPartEnum.Comment))
            {
                Heading(Texts.Comment, font.GetHeight());
                Text(common.Comment, font);
            }
            if (Has(RecordingPdfPartEnum.Graphic))
            {
                Heading(Texts.CurrentView, chartHeight);
                Chart(recording.ViewManager.SelectedView, tracker);
            }
            if (Has(RecordingPdfPartEnum.Remarks))
            {
                Heading(Texts.Remarks, font.GetHeight());
                TimeMetaDataClass time = recording.MetaData.Time;
                for (int i = 0; i < recording.Remarks.Count; i++)
                {
                    RemarkClass remark = recording.Remarks[i];
                    string channel = remark.ChannelOption == ChannelOptionEnum.OneChannel ? recording.MetaData.GetChannel(remark.Channel).Caption + "   " : "";
                    Text((time.HasTimes ? time.Times[remark.RecordNumber1] + " s" : "#" + remark.RecordNumber1) + "   " + channel + remark.Text, font);
                }
            }
            if (Has(RecordingPdfPartEnum.Table))
            {
                Table();
            }
            if (Has(RecordingPdfPartEnum.Favorites))
            {
                Heading(Texts.FavoriteGraphicView, bold.GetHeight() + chartHeight);
                foreach (FavoritesClass.EntryClass entry in recording.Favorites.Entries)
                {
                    RecordingViewClass view = new RecordingViewClass(recording);
                    view.SetState(entry.ViewState);
                    Space(bold.GetHeight() + chartHeight);
                    Line(entry.Name, bold);
                    Chart(view, null);
                }
            }
            if (gfx == null)
            {
                NewPage();
            }
            string now = DateTime.Now.ToString(DateTimeFormat);
            for (int i = 0; i < document.PageCount; i++)
            {
                HeaderFooter(i, now);
            }
            document.Save(fileName);
        }

        private bool Has(RecordingPdfPartEnum part)
        {
            return (parts & part) == part;
        }

        private string StartTime()
        {
            return recording.MetaData.Time.AbsolutFormatIsPossible ? recording.MetaData.Time.DateTimeAtZero.ToString(DateTimeFormat) : "-";
        }

        private void NewPage()
        {
            PdfPage page = document.AddPage();
            page.Width = XUnit.FromMillimeter(pageSettings.Width);
            page.Height = XUnit.FromMillimeter(pageSettings.Height);
            gfx = XGraphics.FromPdfPage(page);
            pageGraphics.Add(gfx);
            pageCaptions.Add(caption);
            y = top;
        }

        /// <summary>
        /// Starts a new page when there is none yet, or when the height does not fit below y on a
        /// page that holds something.
        /// </summary>
        private void Space(double height)
        {
            if (gfx == null || y + height > bottom && y > top)
            {
                NewPage();
            }
        }

        /// <summary>
        /// Starts a part: its caption, and its heading on the page where the part's first keep
        /// points fit below it.
        /// </summary>
        private void Heading(string text, double keep)
        {
            caption = text;
            y += y > top ? 12 : 0;
            Space(large.GetHeight() + 4 + keep);
            Line(text, large);
            y += 4;
        }

        /// <summary>
        /// Writes the text's lines, each wrapped at the content's width.
        /// </summary>
        private void Text(string text, XFont textFont)
        {
            foreach (string paragraph in text.Replace("\r", "").Split('\n'))
            {
                string line = "";
                foreach (string word in paragraph.Split(' '))
                {
                    string longer = line == "" ? word : line + " " + word;
                    if (line != "" && gfx.MeasureString(longer, textFont).Width > width)
                    {
                        Line(line, textFont);
                        longer = word;
                    }
                    line = longer;
                }
                Line(line, textFont);
            }
        }

        private void Line(string text, XFont textFont)
        {
            double height = textFont.GetHeight();
            Space(height);
            gfx.DrawString(text, textFont, XBrushes.Black, new XRect(left, y, width, height), XStringFormats.TopLeft);
            y += height;
        }

        /// <summary>
        /// Draws the view's chart as an image over the content's width: painted as on a screen of
        /// 96 dpi, at twice that resolution, with the ruler or caliper where a tracker is handed in.
        /// </summary>
        private void Chart(RecordingViewClass view, TrackerClass tracker)
        {
            Space(chartHeight);
            Size size = new Size((int)(width * 4 / 3), (int)(chartHeight * 4 / 3));
            using (Bitmap bitmap = new Bitmap(2 * size.Width, 2 * size.Height))
            {
                Graphics graphics = Graphics.FromImage(bitmap);
                graphics.Clear(Color.White);
                graphics.ScaleTransform(2, 2);
                GraphicClass chart = new GraphicClass(view);
                if (tracker != null)
                {
                    chart.Tracker = tracker;
                    chart.SetGraphicTool(tracker.Record2 >= 0 ? GraphicToolEnum.Caliper : GraphicToolEnum.Ruler);
                }
                chart.Paint(new FormsCanvasClass(graphics, null, size));
                graphics.Dispose();
                MemoryStream stream = new MemoryStream();
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                gfx.DrawImage(XImage.FromStream(stream), left, y, width, chartHeight);
            }
            y += chartHeight;
        }

        /// <summary>
        /// The table of the selected view, in blocks of 8 columns by 17 rows, one block on a page
        /// under a row of captions: down the rows first, then on to the next columns.
        /// </summary>
        private void Table()
        {
            TableClass table = new TableClass(recording.ViewManager.SelectedView, false);
            caption = Texts.Table;
            double cellWidth = width / 8;
            for (int column = 0; column < table.ColumnCount; column += 8)
            {
                for (int row = 0; row < table.RowCount; row += 17)
                {
                    NewPage();
                    Heading(caption, 0);
                    double height = Math.Min(20, (bottom - y) / 18);
                    for (int r = row - 1; r < Math.Min(row + 17, table.RowCount); r++, y += height)
                    {
                        for (int c = column; c < Math.Min(column + 8, table.ColumnCount); c++)
                        {
                            XRect cell = new XRect(left + (c - column) * cellWidth, y, cellWidth, height);
                            gfx.DrawRectangle(XPens.Gray, cell);
                            Cell(r < row ? table.GetCaptionAndUnit(c) : table.GetCellAsText(r, c), r < row ? bold : font, cell);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the text in the middle of the cell, in a smaller font where it is too wide.
        /// </summary>
        private void Cell(string text, XFont textFont, XRect cell)
        {
            double scale = (cell.Width - 4) / gfx.MeasureString(text, textFont).Width;
            if (scale < 1)
            {
                textFont = new XFont(textFont.FontFamily.Name, textFont.Size * scale, textFont.Style);
            }
            gfx.DrawString(text, textFont, XBrushes.Black, cell, XStringFormats.Center);
        }

        /// <summary>
        /// Draws the six parts of header and footer on a page, each in its third of the band above
        /// or below the content, and ends the page's graphics. A user graphic that is missing is left
        /// out.
        /// </summary>
        private void HeaderFooter(int page, string now)
        {
            HeaderFooterPartClass[] hfParts = headerFooterSettings.Parts;
            string comment = recording.MetaData.Common.Comment.Replace("\r", "");
            XGraphics graphics = pageGraphics[page];
            for (int i = 0; i < hfParts.Length; i++)
            {
                HeaderFooterPartClass part = hfParts[i];
                XRect box = new XRect(left + i % 3 * width / 3, i < 3 ? top - Band : bottom + 8, width / 3, Band - 8);
                if (part.PartType == HeaderFooterPartTypeEnum.UserGraphic)
                {
                    if (!PathClass.IsNullOrEmpty(part.UserGraphic) && FileUtilities.Exists(part.UserGraphic))
                    {
                        XImage image = XImage.FromFile(part.UserGraphic);
                        double scale = Math.Min(1, Math.Min(box.Width / image.PointWidth, box.Height / image.PointHeight));
                        graphics.DrawImage(image, box.X + i % 3 * (box.Width - scale * image.PointWidth) / 2, box.Y, scale * image.PointWidth, scale * image.PointHeight);
                    }
                    continue;
                }
                // The texts of the part types, in the order of HeaderFooterPartTypeEnum.
                string[] texts = { "", "", part.UserText ?? "", pageCaptions[page], recording.FilePath.FileName, StartTime(), now,
                    string.Format("Page {0} of {1}", page + 1, document.PageCount), comment.Split('\n')[0] };
                XTextFormatter formatter = new XTextFormatter(graphics);
                formatter.Alignment = new[] { XParagraphAlignment.Left, XParagraphAlignment.Center, XParagraphAlignment.Right }[i % 3];
                formatter.DrawString(texts[(int)part.PartType], font, XBrushes.Black, box, XStringFormats.TopLeft);
            }
            graphics.Dispose();
        }

        /// <summary>
        /// Gives PDFsharp the DejaVu Sans fonts (regular and bold) of Debian's fonts-dejavu-core.
        /// </summary>
        private class DejaVuFontResolverClass : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                return new FontResolverInfo(isBold ? "DejaVuSans-Bold" : "DejaVuSans");
            }

            public byte[] GetFont(string faceName)
            {
                return File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/" + faceName + ".ttf");
            }
        }
    }
}
