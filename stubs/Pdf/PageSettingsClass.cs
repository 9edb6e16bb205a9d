// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;

namespace MelriNo.Pdf
{
    /// <summary>Paper sizes; the order is the order of the page settings dialog's list.</summary>
    public enum PaperSizeEnum { A4, A3, A5, Letter, Legal }

    public enum PageOrientationEnum { Portrait, Landscape }

    /// <summary>
    /// The page layout of a PDF: paper size, orientation and margins in millimetres. Defaults: A4,
    /// portrait, 20 mm margins.
    /// </summary>
    public class PageSettingsClass
    {
        public PaperSizeEnum PaperSize { get; set; } = PaperSizeEnum.A4;
        public PageOrientationEnum Orientation { get; set; } = PageOrientationEnum.Portrait;
        public double LeftMargin { get; set; } = 20;
        public double TopMargin { get; set; } = 20;
        public double RightMargin { get; set; } = 20;
        public double BottomMargin { get; set; } = 20;

        /// <summary>The paper's width in millimetres, after the orientation.</summary>
        public double Width => Orientation == PageOrientationEnum.Portrait ? PortraitSize(PaperSize)[0] : PortraitSize(PaperSize)[1];

        /// <summary>The paper's height in millimetres, after the orientation.</summary>
        public double Height => Orientation == PageOrientationEnum.Portrait ? PortraitSize(PaperSize)[1] : PortraitSize(PaperSize)[0];

        /// <summary>Width and height of the paper in portrait, in millimetres.</summary>
        public static double[] PortraitSize(PaperSizeEnum paperSize)
        {
            switch (paperSize)
            {
                case PaperSizeEnum.A3: return new[] { 297.0, 420.0 };
                case PaperSizeEnum.A5: return new[] { 148.0, 210.0 };
                case PaperSizeEnum.Letter: return new[] { 215.9, 279.4 };
                case PaperSizeEnum.Legal: return new[] { 215.9, 355.6 };
                default: return new[] { 210.0, 297.0 };
            }
        }

        /// <summary>Reads the settings from the keys prefix + "Page…" of the section; missing keys keep the defaults.</summary>
        public void ReadFromApplicationSettings(string section, string prefix)
        {
            ApplicationSettings.Ini.SelectSection(section);
            PaperSize = ApplicationSettings.Ini.ReadEnum<PaperSizeEnum>(prefix + "PagePaperSize", PaperSize);
            Orientation = ApplicationSettings.Ini.ReadEnum<PageOrientationEnum>(prefix + "PageOrientation", Orientation);
            LeftMargin = Math.Max(0, ApplicationSettings.Ini.ReadDouble(prefix + "PageLeftMargin", LeftMargin));
            TopMargin = Math.Max(0, ApplicationSettings.Ini.ReadDouble(prefix + "PageTopMargin", TopMargin));
            RightMargin = Math.Max(0, ApplicationSettings.Ini.ReadDouble(prefix + "PageRightMargin", RightMargin));
            BottomMargin = Math.Max(0, ApplicationSettings.Ini.ReadDouble(prefix + "PageBottomMargin", BottomMargin));
        }

        public void WriteToApplicationSettings(string section, string prefix)
        {
            ApplicationSettings.Ini.SelectSection(section);
            ApplicationSettings.Ini.WriteEnum<PaperSizeEnum>(prefix + "PagePaperSize", PaperSize);
            ApplicationSettings.Ini.WriteEnum<PageOrientationEnum>(prefix + "PageOrientation", Orientation);
            ApplicationSettings.Ini.WriteDouble(prefix + "PageLeftMargin", LeftMargin);
            ApplicationSettings.Ini.WriteDouble(prefix + "PageTopMargin", TopMargin);
            ApplicationSettings.Ini.WriteDouble(prefix + "PageRightMargin", RightMargin);
            ApplicationSettings.Ini.WriteDouble(prefix + "PageBottomMargin", BottomMargin);
        }
    }
}
