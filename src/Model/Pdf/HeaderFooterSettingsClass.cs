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
        FirstCommentLine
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
        // The ini key of each part, in the order of Parts.
        private static readonly string[] PartNames = { "HeaderLeft", "HeaderMiddle", "HeaderRight", "FooterLeft", "FooterMiddle", "FooterRight" };

        public HeaderFooterSettingsClass()
        {
            Header = new HeaderFooterLineClass();
            Footer = new HeaderFooterLineClass();
        }

        public HeaderFooterLineClass Header { get; set; }

        public HeaderFooterLineClass Footer { get; set; }

        /// <summary>
        /// The six parts: header left, middle, right, then footer left, middle, right.
        /// </summary>
        public HeaderFooterPartClass[] Parts
        {
            get { return new[] { Header.Left, Header.Middle, Header.Right, Footer.Left, Footer.Middle, Footer.Right }; }
        }

        /// <summary>
        /// True when any of the six parts shows a user graphic.
        /// </summary>
        public bool WithGraphic
        {
            get { return Array.Exists(Parts, part => part.PartType == HeaderFooterPartTypeEnum.UserGraphic); }
        }

        public HeaderFooterSettingsClass DeepCopy()
        {
            HeaderFooterSettingsClass copy = new HeaderFooterSettingsClass();
            HeaderFooterPartClass[] parts = Parts, copies = copy.Parts;
            for (int i = 0; i < parts.Length; i++)
            {
                copies[i].PartType = parts[i].PartType;
                copies[i].UserGraphic = parts[i].UserGraphic;
                copies[i].UserText = parts[i].UserText;
            }
            return copy;
        }

        /// <summary>
        /// Reads the keys prefix + "HeaderLeftType", "...Graphic", "...Text" and so on for each part;
        /// missing keys keep the current values.
        /// </summary>
        public void ReadFromApplicationSettings(string section, string prefix)
        {
            ApplicationSettings.Ini.SelectSection(section);
            HeaderFooterPartClass[] parts = Parts;
            for (int i = 0; i < parts.Length; i++)
            {
                string key = prefix + PartNames[i];
                parts[i].PartType = ApplicationSettings.Ini.ReadEnum(key + "Type", parts[i].PartType);
                parts[i].UserGraphic = ApplicationSettings.Ini.ReadString(key + "Graphic", parts[i].UserGraphic);
                parts[i].UserText = ApplicationSettings.Ini.ReadString(key + "Text", parts[i].UserText);
            }
        }

        public void WriteToApplicationSettings(string section, string prefix)
        {
            ApplicationSettings.Ini.SelectSection(section);
            HeaderFooterPartClass[] parts = Parts;
            for (int i = 0; i < parts.Length; i++)
            {
                string key = prefix + PartNames[i];
                ApplicationSettings.Ini.WriteEnum(key + "Type", parts[i].PartType);
                ApplicationSettings.Ini.WriteString(key + "Graphic", parts[i].UserGraphic);
                ApplicationSettings.Ini.WriteString(key + "Text", parts[i].UserText);
            }
        }
    }
}
