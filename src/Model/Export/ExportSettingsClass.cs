using System;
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

        public void ReadFromApplicationSettings(string section, string key)
        {
            throw new NotImplementedException("Issue 7: Export: ExportSettingsClass and the export job");
        }

        public void WriteToApplicationSettings(string section, string key)
        {
            throw new NotImplementedException("Issue 7: Export: ExportSettingsClass and the export job");
        }

        public static string GetQuotationFromIndex(int index)
        {
            throw new NotImplementedException("Issue 7: Export: ExportSettingsClass and the export job");
        }

        public static string GetDelimiterFromIndex(int index)
        {
            throw new NotImplementedException("Issue 7: Export: ExportSettingsClass and the export job");
        }
    }
}
