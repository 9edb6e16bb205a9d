using System;
using MelriNo.Forms;
using MelriNo.Io;
using MelriNo.Pdf;

namespace MelriNo.Recording.Presentation.Pdf.Jobs
{
    /// <summary>
    /// Writes a recording's PDF report.
    /// </summary>
    public class CreatePdfJobClass : AsyncJobClass
    {
        public CreatePdfJobClass(PageSettingsClass pageSettings, HeaderFooterSettingsClass headerFooterSettings, RecordingClass recording,
                                 RecordingPdfPartEnum parts, PathClass fileName, TrackerClass tracker)
        {
        }

        public override void Run()
        {
            throw new NotImplementedException("Issue 8: PDF report: the create-PDF job, header and footer, page setup");
        }
    }
}
