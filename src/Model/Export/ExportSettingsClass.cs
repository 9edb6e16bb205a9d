using System;
using System.Globalization;
using MelriNo.Document;
using MelriNo.Io;

namespace MelriNo.Recording.Export
{
    /// <summary>
    /// Order fixed by the export dialog's mode list.
    /// </summary>
    public enum ModeEnum
    {
        CurrentDocument,
        AllOpenDocuments,
        FolderOfRecordings
    }

    /// <summary>
    /// Order fixed by the export dialog's range list.
    /// </summary>
    public enum ExportRangeEnum
    {
        CompleteRecording,
        OnlySelectedData
    }

    /// <summary>
    /// Order fixed by the export dialog's data format list.
    /// </summary>
    public enum DataFormatEnum
    {
        Text,
        Csv,
        FormattedText,
        Tdms,
        OwnFormatting
    }

    /// <summary>
    /// Order fixed by the export dialog's unit list.
    /// </summary>
    public enum UnitSettingsEnum
    {
        WithoutUnit,
        UnitBehindName,
        UnitInOwnRow
    }

    /// <summary>
    /// Order fixed by the export dialog's time list.
    /// </summary>
    public enum TimeSettingsEnum
    {
        OnlySeconds,
        TimeAsText,
        TimeInWindowsFormat
    }

    /// <summary>
    /// Order fixed by the export dialog's file name list.
    /// </summary>
    public enum FileNameEnum
    {
        NameFromRecording,
        AskForNewFilename
    }

    /// <summary>
    /// What an export writes, and where.
    /// </summary>
    public class ExportSettingsClass
    {
        /// <summary>
        /// The first run's settings: tab delimited text with the units behind the names, into the
        /// user's documents folder.
        /// </summary>
        public ExportSettingsClass()
        {
            UnitSettings = UnitSettingsEnum.UnitBehindName;
            Delimiter = "\t";
            DelimiterIndex = 1;
            Quotation = "";
            Path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\";
            Extension = "txt";
            ExportFolder = "";
        }

        public ModeEnum Mode { get; set; }

        public DocumentManagerClass DocumentManager { get; set; }

        public ExportRangeEnum ExportRange { get; set; }

        public DataFormatEnum DataFormat { get; set; }

        public string Delimiter { get; set; }

        public int DelimiterIndex { get; set; }

        public string Quotation { get; set; }

        public int QuotationIndex { get; set; }

        public int ColumnWidth { get; set; }

        public int ColumnWidthIndex { get; set; }

        public UnitSettingsEnum UnitSettings { get; set; }

        public TimeSettingsEnum TimeSettings { get; set; }

        public bool WithDate { get; set; }

        public int EncodingIndex { get; set; }

        public FileNameEnum FileNameSettings { get; set; }

        public PathClass Path { get; set; }

        public string Extension { get; set; }

        public PathClass ExportFolder { get; set; }

        /// <summary>
        /// Reads the settings from entries named key + property (e.g. "E01Mode") in the section;
        /// a missing entry keeps the current value.
        /// </summary>
        public void ReadFromApplicationSettings(string section, string key)
        {
            ApplicationSettings.IniFile ini = ApplicationSettings.Ini;
            ini.SelectSection(section);
            Mode = ini.ReadEnum(key + "Mode", Mode);
            ExportRange = ini.ReadEnum(key + "ExportRange", ExportRange);
            DataFormat = ini.ReadEnum(key + "DataFormat", DataFormat);
            Delimiter = ini.ReadString(key + "Delimiter", Delimiter);
            DelimiterIndex = ini.ReadInt32(key + "DelimiterIndex", DelimiterIndex);
            Quotation = ini.ReadString(key + "Quotation", Quotation);
            QuotationIndex = ini.ReadInt32(key + "QuotationIndex", QuotationIndex);
            ColumnWidth = ini.ReadInt32(key + "ColumnWidth", ColumnWidth);
            ColumnWidthIndex = ini.ReadInt32(key + "ColumnWidthIndex", ColumnWidthIndex);
            UnitSettings = ini.ReadEnum(key + "UnitSettings", UnitSettings);
            TimeSettings = ini.ReadEnum(key + "TimeSettings", TimeSettings);
            WithDate = ini.ReadBoolean(key + "WithDate", WithDate);
            EncodingIndex = ini.ReadInt32(key + "EncodingIndex", EncodingIndex);
            FileNameSettings = ini.ReadEnum(key + "FileNameSettings", FileNameSettings);
            Path = ini.ReadString(key + "Path", Path);
            Extension = ini.ReadString(key + "Extension", Extension);
            ExportFolder = ini.ReadString(key + "ExportFolder", ExportFolder);
        }

        public void WriteToApplicationSettings(string section, string key)
        {
            ApplicationSettings.IniFile ini = ApplicationSettings.Ini;
            ini.SelectSection(section);
            ini.WriteEnum(key + "Mode", Mode);
            ini.WriteEnum(key + "ExportRange", ExportRange);
            ini.WriteEnum(key + "DataFormat", DataFormat);
            ini.WriteString(key + "Delimiter", Delimiter);
            ini.WriteInt32(key + "DelimiterIndex", DelimiterIndex);
            ini.WriteString(key + "Quotation", Quotation);
            ini.WriteInt32(key + "QuotationIndex", QuotationIndex);
            ini.WriteInt32(key + "ColumnWidth", ColumnWidth);
            ini.WriteInt32(key + "ColumnWidthIndex", ColumnWidthIndex);
            ini.WriteEnum(key + "UnitSettings", UnitSettings);
            ini.WriteEnum(key + "TimeSettings", TimeSettings);
            ini.WriteBoolean(key + "WithDate", WithDate);
            ini.WriteInt32(key + "EncodingIndex", EncodingIndex);
            ini.WriteEnum(key + "FileNameSettings", FileNameSettings);
            ini.WriteString(key + "Path", Path);
            ini.WriteString(key + "Extension", Extension);
            ini.WriteString(key + "ExportFolder", ExportFolder);
        }

        /// <summary>
        /// The quotation of an entry of the dialog's list: none, ' or ".
        /// </summary>
        public static string GetQuotationFromIndex(int index)
        {
            return index == 1 ? "'" : index == 2 ? "\"" : "";
        }

        /// <summary>
        /// The delimiter of an entry of the dialog's list: none, tabulator, blank or the current
        /// culture's list separator.
        /// </summary>
        public static string GetDelimiterFromIndex(int index)
        {
            return index == 1 ? "\t" : index == 2 ? " " : index == 3 ? CultureInfo.CurrentCulture.TextInfo.ListSeparator : "";
        }
    }
}
