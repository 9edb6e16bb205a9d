// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
    /// Tests: WaitIdle(timeout) pumps the UI messages until every scheduled job has run and reported.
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
        private int pending;
        private AsyncJobClass current;
        private Thread uiThread;

        public void Start()
        {
            lock (sync) started = true;
        }

        /// <summary>Takes no more jobs; those already scheduled still run to the end and report back.</summary>
        public void Stop()
        {
            lock (sync) started = false;
        }

        /// <summary>True from Schedule until the job's report has run on the UI thread.</summary>
        public bool IsBusy
        {
            get { lock (sync) return pending > 0; }
        }

        /// <summary>Asks the running and the queued jobs to cancel.</summary>
        public void Cancel()
        {
            lock (sync)
            {
                current?.Cancel();
                foreach (Entry entry in queue) entry.Job.Cancel();
            }
        }

        /// <summary>
        /// Waits until no job is queued, running or waiting to report, for at most that long; on the UI
        /// thread it processes window messages meanwhile (Application.DoEvents). False on timeout.
        /// </summary>
        public bool WaitIdle(int millisecondsTimeout)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (IsBusy)
            {
                if (watch.ElapsedMilliseconds > millisecondsTimeout) return false;
                if (Thread.CurrentThread == uiThread) Application.DoEvents();
                Thread.Sleep(5);
            }
            return true;
        }

        internal void Schedule(AsyncJobClass job, Control ui, Action<AsyncJobClass> completed)
        {
            lock (sync)
            {
                if (!started) throw new InvalidOperationException("The launcher is not started.");
                uiThread = Thread.CurrentThread;
                queue.Enqueue(new Entry { Job = job, Ui = ui, Completed = completed,
                    Context = SynchronizationContext.Current as WindowsFormsSynchronizationContext });
                pending++;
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
                    current = entry.Job;
                }
                try { entry.Job.Run(); }
                catch (Exception exception) { entry.Job.Error = exception; }
                lock (sync) current = null;
                Report(entry);
            }
        }

        /// <summary>
        /// Runs the report on the UI thread: through the form (Control.BeginInvoke), else through the
        /// UI thread's Windows Forms context; with neither (the form is gone) it runs here.
        /// </summary>
        private void Report(Entry entry)
        {
            Action report = () =>
            {
                try { entry.Completed(entry.Job); }
                finally { lock (sync) pending--; }
            };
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
