using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelriNo;
using MelriNo.Forms;
using MelriNo.Recording;
using MelriNo.Recording.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelriNo.Recording.Tests
{
    /// <summary>
    /// Works the program's windows as a user does: waits for a window that a call opens, sets its
    /// controls by name and clicks its buttons; answers message boxes and file prompts.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// No test opens a real message box or prompt: unanswered ones count as cancelled.
        /// </summary>
        static Ui()
        {
            Answer();
        }

        /// <summary>
        /// Runs show (which opens windows and blocks until they close) and works each window it
        /// opens, in turn, with the next of acts. An exception in an act closes the windows and is
        /// thrown here.
        /// </summary>
        public static T Drive<T>(Func<T> show, params Action<Form>[] acts)
        {
            HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            HashSet<Form> before = new HashSet<Form>(seen);
            Queue<Action<Form>> queue = new Queue<Action<Form>>(acts);
            Exception error = null;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !seen.Contains(f));
                if (form == null || queue.Count == 0)
                {
                    return;
                }
                seen.Add(form);
                Action<Form> act = queue.Dequeue();
                timer.Enabled = queue.Count > 0;
                try
                {
                    Application.DoEvents();
                    act(form);
                }
                catch (Exception exception)
                {
                    error = exception;
                    timer.Stop();
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => !before.Contains(f)).ToList())
                    {
                        open.Close();
                    }
                }
            };
            timer.Start();
            T result;
            try
            {
                result = show();
            }
            finally
            {
                timer.Dispose();
            }
            if (error != null)
            {
                throw new Exception("Driving the window failed", error);
            }
            Assert.True(queue.Count == 0, "a window to work did not open");
            return result;
        }

        public static void Drive(Action show, params Action<Form>[] acts)
        {
            Drive(() => { show(); return 0; }, acts);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            Control[] found = parent.Controls.Find(name, true);
            Assert.True(found.Length > 0, "no control named " + name);
            return (T)found[0];
        }

        public static void SetText(Control parent, string name, string text)
        {
            Find<Control>(parent, name).Text = text;
        }

        public static void Click(Control parent, string button)
        {
            Button control = Find<Button>(parent, button);
            Assert.True(control.Enabled, button + " is disabled");
            control.PerformClick();
            Application.DoEvents();
        }

        public static void ClickTool(Form form, string item)
        {
            ToolStripItem found = form.Controls.OfType<ToolStrip>().SelectMany(strip => strip.Items.Find(item, true)).First();
            found.PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Answers the message boxes and prompts from a queue, and records what they said.
        /// </summary>
        public static List<string> Answer(params object[] answers)
        {
            Queue<object> queue = new Queue<object>(answers);
            List<string> asked = new List<string>();
            StandardWindows.TestAnswer = (kind, text) =>
            {
                asked.Add(kind + ": " + text);
                return queue.Count > 0 ? queue.Dequeue() : null;
            };
            return asked;
        }

        public static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "melrino-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("MELRINO_SETTINGS", Path.Combine(folder, "settings.ini"));
            return folder;
        }

        /// <summary>
        /// A recording over the record times (seconds from 2026-01-02 03:04:05, which is known where
        /// absolute) with the channels, numbered from 1.
        /// </summary>
        public static RecordingClass Build(double[] times, bool absolute, params (string name, string unit, double lower, double upper, double[] values)[] channels)
        {
            RecordingClass recording = new RecordingClass();
            TimeMetaDataClass time = recording.MetaData.Time;
            time.HasTimes = true;
            time.AbsolutFormatIsPossible = absolute;
            time.DateTimeAtZero = new DateTime(2026, 1, 2, 3, 4, 5);
            time.RecordCount = times.Length;
            time.Times = times;
            for (int i = 0; i < channels.Length; i++)
            {
                recording.AddChannel(new ChannelMetaDataClass(i + 1, channels[i].name, channels[i].unit, new RangeStruct(channels[i].lower, channels[i].upper)),
                                     channels[i].values, null, null);
            }
            recording.ViewManager.Reset(1);
            return recording;
        }

        /// <summary>
        /// Writes a recording of two channels, U [V] and I [A], with five records half a second
        /// apart from 2026-01-02 03:04:05, and returns its path.
        /// </summary>
        public static string WriteRecording(string folder, string name = "rec.herf4")
        {
            RecordingClass recording = Build(new double[] { 0, 0.5, 1, 1.5, 2 }, true, ("U", "V", -10, 10, new double[] { 1, 2, 3, 4, 5 }),
                                             ("I", "A", 0, 1, new double[] { 0.1, 0.2, 0.3, 0.2, 0.1 }));
            recording.FilePath = Path.Combine(folder, name);
            Assert.True(recording.SaveToFile());
            return recording.FilePath;
        }

        public static RecordingClass Open(string path)
        {
            RecordingClass recording = new RecordingClass();
            Assert.True(recording.ImportBinary(new MemoryStream(File.ReadAllBytes(path))));
            return recording;
        }

        /// <summary>
        /// The control's picture as it is drawn on screen.
        /// </summary>
        public static Bitmap Draw(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
            return bitmap;
        }

        /// <summary>
        /// The lowest row of a control's picture that holds a dark pixel, or -1.
        /// </summary>
        public static int LowestInk(Control control)
        {
            using (Bitmap bitmap = Draw(control))
            {
                for (int y = bitmap.Height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < bitmap.Width; x++)
                    {
                        if (bitmap.GetPixel(x, y).GetBrightness() < 0.3f)
                        {
                            return y;
                        }
                    }
                }
            }
            return -1;
        }
    }
}
