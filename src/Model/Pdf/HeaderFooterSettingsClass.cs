using System;
using MelriNo.Io;

namespace MelriNo.Recording.Presentation.Pdf
{
    /// <summary>
    /// Order fixed by HeaderFooterDialog.displayComboListBoxItems.
    /// </summary>
    public enum HeaderFooterPartTypeEnum
    {
        None,
        UserGraphic,
        UserText,
        PageCaption,
        FileName,
        RecordingStartTime,
        CurrentDateTime,
        PageCount,
        FirstCommentLine,
        Graphic = UserGraphic,
        Text = UserText
    }

    /// <summary>
    /// The parts a PDF report holds.
    /// </summary>
    [Flags]
    public enum RecordingPdfPartEnum
    {
        None = 0,
        Summary = 1,
        RecordingInfo = 2,
        Comment = 4,
        Graphic = 8,
        Remarks = 16,
        Table = 32,
        Favorites = 64
    }

    /// <summary>
    /// What one of the six places of header and footer shows.
    /// </summary>
    public class HeaderFooterPartClass
    {
        public HeaderFooterPartTypeEnum PartType { get; set; }

        public PathClass UserGraphic { get; set; }

        public string UserText { get; set; }
    }

    /// <summary>
    /// Left, middle and right part of a header or footer.
    /// </summary>
    public class HeaderFooterLineClass
    {
        public HeaderFooterLineClass()
        {
            Left = new HeaderFooterPartClass();
            Middle = new HeaderFooterPartClass();
            Right = new HeaderFooterPartClass();
        }

        public HeaderFooterPartClass Left { get; set; }

        public HeaderFooterPartClass Middle { get; set; }

        public HeaderFooterPartClass Right { get; set; }
    }

    /// <summary>
    /// Header and footer of a PDF report.
    /// </summary>
    public class HeaderFooterSettingsClass
    {
        private const string Issue = "Issue 8: PDF report: the create-PDF job, header and footer, page setup";

        public HeaderFooterSettingsClass()
        {
            Header = new HeaderFooterLineClass();
            Footer = new HeaderFooterLineClass();
        }

        public HeaderFooterLineClass Header { get; set; }

        public HeaderFooterLineClass Footer { get; set; }

        public bool WithGraphic { get { throw new NotImplementedException(Issue); } }

        public HeaderFooterSettingsClass DeepCopy() { throw new NotImplementedException(Issue); }

        public void ReadFromApplicationSettings(string section, string prefix) { throw new NotImplementedException(Issue); }

        public void WriteToApplicationSettings(string section, string prefix) { throw new NotImplementedException(Issue); }
    }
}
