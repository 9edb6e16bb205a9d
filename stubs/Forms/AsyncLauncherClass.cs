// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace MelriNo.Forms
{
    /// <summary>A background job: Run does the work on a worker thread, may throw for an error,
    /// and should end early when IsCancelRequested turns true.</summary>
    public abstract class AsyncJobClass
    {
        private volatile bool cancelRequested;

        public bool IsCancelRequested => cancelRequested;

        /// <summary>The exception Run threw, if any.</summary>
        public Exception Error { get; internal set; }

        public void Cancel()
        {
            cancelRequested = true;
        }

        public abstract void Run();
    }

    /// <summary>
    /// Runs scheduled jobs one after the other on a worker thread (a foreground thread, which exists
    /// only while jobs are queued) and reports each back on the UI thread through the dialog's form.
    /// </summary>
    public class AsyncLauncherClass
    {
        private class Entry
        {
            public AsyncJobClass Job;
            public Control Ui;
            public SynchronizationContext Context;
            public Action<AsyncJobClass> Completed;
        }

        private readonly object sync = new object();
        private readonly Queue<Entry> queue = new Queue<Entry>();
        private bool started, workerRunning;

        public void Start()
        {
            lock (sync) started = true;
        }

        /// <summary>Takes no more jobs; those already scheduled still run to the end and report back.</summary>
        public void Stop()
        {
            lock (sync) started = false;
        }

        internal void Schedule(AsyncJobClass job, Control ui, Action<AsyncJobClass> completed)
        {
            lock (sync)
            {
                if (!started) throw new InvalidOperationException("The launcher is not started.");
                queue.Enqueue(new Entry { Job = job, Ui = ui, Completed = completed,
                    Context = SynchronizationContext.Current as WindowsFormsSynchronizationContext });
                if (!workerRunning)
                {
                    workerRunning = true;
                    new Thread(Work) { Name = "AsyncLauncher", IsBackground = false }.Start();
                }
            }
        }

        private void Work()
        {
            while (true)
            {
                Entry entry;
                lock (sync)
                {
                    if (queue.Count == 0) { workerRunning = false; return; }
                    entry = queue.Dequeue();
                }
                try { entry.Job.Run(); }
                catch (Exception exception) { entry.Job.Error = exception; }
                Report(entry);
            }
        }

        /// <summary>
        /// Runs the report on the UI thread: through the form (Control.BeginInvoke), else through the
        /// UI thread's Windows Forms context; with neither (the form is gone) it runs here.
        /// </summary>
        private void Report(Entry entry)
        {
            Action report = () => entry.Completed(entry.Job);
            try
            {
                if (entry.Ui != null && entry.Ui.IsHandleCreated && !entry.Ui.IsDisposed)
                {
                    entry.Ui.BeginInvoke(report);
                    return;
                }
            }
            catch (InvalidOperationException) { }
            if (entry.Context != null)
            {
                entry.Context.Post(_ => report(), null);
                return;
            }
            try { report(); }
            catch (Exception exception) { Console.Error.WriteLine(exception); }
        }
    }
}
