/*
 * Runs one library dialog from the command line: it checks the dialog name, opens the named files
 * as recordings in a document manager, selects the first recording and its selected view, and
 * shows the chosen dialog on them. Afterwards it saves every recording that reports itself
 * modified. Import is handled apart, because it starts from a text file instead of an open
 * recording and saves the recording it builds. The exit code is 0 on success, 1 for a cancelled
 * import, a file that could not be opened or a failed save, and 2 for wrong arguments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MelriNo;
using MelriNo.Document;
using MelriNo.Forms;
using MelriNo.Io;
using MelriNo.Recording;
using MelriNo.Recording.Attachments.Forms;
using MelriNo.Recording.Export;
using MelriNo.Recording.Export.Forms;
using MelriNo.Recording.Forms;
using MelriNo.Recording.Import;
using MelriNo.Recording.Import.Forms;
using MelriNo.Recording.Pdf.Forms;
using MelriNo.Recording.Presentation;
using MelriNo.Recording.Reference;
using MelriNo.Recording.Reference.Forms;
using MelriNo.Recording.View;

/// <summary>
/// Plays the part of the main application, which opens the library dialogs:
/// example DIALOG RECORDING.herf4 [MORE.herf4 ...] opens the recordings (the first one selected),
/// shows the dialog and saves every recording that the dialog changed.
/// </summary>
public static class Example
{
    /// <summary>
    /// The accepted dialog names; Main rejects any other first argument before opening a file, so
    /// the switch below only meets these values, and "import" returns before it.
    /// </summary>
    static readonly string[] Names = { "attachments", "comment", "export", "favorites", "graphic", "import", "info", "pdf",
                                       "reference", "remark", "scale", "settings", "tableview" };

    /// <summary>
    /// Runs the main thread in a single-threaded COM apartment for the modal dialogs.
    /// </summary>
    [STAThread]
    public static int Main(string[] args)
    {
        // At least a dialog name and one file are needed; e.g. "example info a.herf4" passes,
        // while "example info" or "example foo a.herf4" prints the usage and returns 2.
        if (args.Length < 2 || Array.IndexOf(Names, args[0]) < 0)
        {
            Console.Error.WriteLine("usage: example DIALOG FILE [FILE ...] with DIALOG one of: " + string.Join(" ", Names));
            return 2;
        }
        if (args[0] == "import")
        {
            // Import reads args[1] as the text file; any further arguments are ignored and no
            // document manager is created.
            ImportRecordingDialogClass import = new ImportRecordingDialogClass("ImportRecordingDialog", new ImportRecordingClass((PathClass)args[1]));
            if (import.ShowModal() != MessageResultEnum.Ok)
            {
                return 1;
            }
            // The exit code is 0 only if the recording built by the dialog is saved successfully.
            return Save(import.Recording) ? 0 : 1;
        }

        DocumentManagerClass manager = new DocumentManagerClass();
        // Opens every file argument; for remark, i < 2 stops after args[1], because args[2] is the
        // record number, not a file.
        for (int i = 1; i < args.Length && (args[0] != "remark" || i < 2); i++)
        {
            RecordingClass opened = Program.Open((PathClass)args[i]);
            // A file that can't be opened ends the run with 1 before any dialog shows, and the
            // recordings opened so far are not saved.
            if (opened == null)
            {
                return 1;
            }
            manager.OpenDocuments.Add(opened);
        }
        // The first file named is the one the dialogs work on; its selected view feeds the
        // view-based dialogs.
        RecordingClass recording = (RecordingClass)manager.OpenDocuments[0];
        manager.SelectedDocument = recording;
        RecordingViewClass view = recording.ViewManager.SelectedView;

        switch (args[0])
        {
            case "attachments":
                new AttachmentsDialogClass("AttachmentsDialog", recording).ShowModal();
                break;
            case "comment":
                new CommentDialogClass(recording).ShowModal();
                break;
            case "export":
                // Export gets the whole manager, so it can reach the selected and all open
                // recordings; it starts from the default settings, not from saved ones.
                new ExportDialogClass(manager, new ExportSettingsClass()).ShowModal();
                break;
            case "favorites":
                FavoritesManagerDialogClass favorites = new FavoritesManagerDialogClass("FavoritesManagerDialog", recording);
                favorites.ShowModal();
                // Entry stays null when no favourite was chosen; otherwise the view state stored
                // in it is applied to the selected view.
                if (favorites.Entry != null)
                {
                    view.SetFromMemoryStream(favorites.Entry.GetMemoryStream());
                }
                break;
            case "graphic":
                new GraphicDialogClass("GraphicDialog", view).BaseDialog.ShowModal();
                break;
            case "info":
                new RecordingInformationDialog(recording).ShowModal();
                break;
            case "pdf":
                new CreatePdfDialogClass("CreatePdfDialog", recording, new TrackerClass()).ShowModal();
                break;
            case "reference":
                ReferenceRecordingManagerClass reference = new ReferenceRecordingManagerClass();
                new ReferenceRecordingSettingsDialog("ReferenceRecordingSettingsDialog", reference, manager, new GraphicClass(view)).ShowModal();
                // The choices are read back after the dialog closes and printed, since this run
                // keeps them nowhere else.
                ReferenceRecordingSettingsClass settings = reference.Settings;
                Console.WriteLine("reference: {0}", (string)settings.ReferenceRecordingPath);
                Console.WriteLine("time {0} axis {1} name {2} range {3} visibility {4} color {5} automatic {6}",
                                  settings.UseTimeSettings, settings.UseAxisSettings, settings.UseChannelName, settings.UseChannelCurrentRange,
                                  settings.UseChannelVisibility, settings.UseChannelColor, settings.ApplyReferenceRecordingAutomatic);
                break;
            case "remark":
                // An optional third argument picks the record, defaulting to 0; int.Parse throws
                // on text that isn't an integer.
                int record = args.Length > 2 ? int.Parse(args[2]) : 0;
                new RemarkDialogClass("RemarkDialog", record, record, view).ShowModal();
                break;
            case "scale":
                // A fresh configuration collects the dialog's choices, which are printed
                // afterwards.
                RecordingViewConfigurationClass configuration = new RecordingViewConfigurationClass();
                new ScaleSettingsDialogClass("ScaleSettingsDialog", view, configuration).ShowModal();
                Console.WriteLine("time scaling {0} value scaling {1} grid {2} common mode {3}",
                                  configuration.TimeScaling, configuration.ValueScaling, configuration.Grid, configuration.CommonMode);
                break;
            case "settings":
                new RecordingViewDialog(view, 0, 0).ShowModal();
                break;
            case "tableview":
                new TableViewDialogClass("TableViewDialog", view).ShowModal();
                break;
        }

        // Saving goes on after a failure, so every modified recording is tried; &= keeps the
        // result false once any save fails.
        bool saved = true;
        foreach (DocumentClass document in manager.OpenDocuments)
        {
            RecordingClass opened = (RecordingClass)document;
            if (opened.IsModified())
            {
                saved &= Save(opened);
            }
        }
        return saved ? 0 : 1;
    }

    /// <summary>
    /// Saves to the recording's own FilePath; the result converts to bool for success and carries
    /// ErrorMessage on failure.
    /// </summary>
    static bool Save(RecordingClass recording)
    {
        ResultClass result = recording.SaveToFile();
        if (result)
        {
            Console.WriteLine("saved {0}", (string)recording.FilePath);
        }
        else
        {
            Console.Error.WriteLine(result.ErrorMessage);
        }
        return result;
    }
}
