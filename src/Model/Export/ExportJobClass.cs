using System;
using MelriNo.Forms;

namespace MelriNo.Recording.Export.Jobs
{
    /// <summary>
    /// Writes the export files that the settings describe.
    /// </summary>
    public class ExportJobClass : AsyncJobClass
    {
        private ExportSettingsClass settings;

        public ExportJobClass(ExportSettingsClass settings)
        {
            this.settings = settings;
        }

        public override void Run()
        {
            throw new NotImplementedException("Issue 7: Export: ExportSettingsClass and the export job");
        }
    }
}
