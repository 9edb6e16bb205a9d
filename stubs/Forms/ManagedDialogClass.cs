// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
namespace MelriNo.Forms
{
    /// <summary>A named dialog that owns its DialogClass (BaseDialog); the form is named after it.</summary>
    public class ManagedDialogClass
    {
        public ManagedDialogClass(string name)
        {
            Name = name;
            BaseDialog = new DialogClass();
            BaseDialog.Form.Name = name ?? "";
        }

        public string Name { get; }
        public DialogClass BaseDialog { get; }

        /// <summary>Shows the dialog without waiting (non-modal).</summary>
        public void Show()
        {
            BaseDialog.Show();
        }
    }

    /// <summary>
    /// A dialog that runs jobs in the background: Schedule hands a job to the dialog's Launcher,
    /// which runs it on a worker thread; then OnSuccess, OnCancel (the job saw IsCancelRequested)
    /// or OnError (the job threw; the error is shown first) runs on the UI thread.
    /// </summary>
    public abstract class AsyncDialogClass : ManagedDialogClass
    {
        private readonly bool closeOnSuccess;

        /// <param name="closeOnSuccess">Close the dialog with Ok after OnSuccess.</param>
        protected AsyncDialogClass(string name, bool closeOnSuccess) : base(name)
        {
            this.closeOnSuccess = closeOnSuccess;
        }

        public abstract AsyncLauncherClass Launcher { get; }

        /// <summary>Queues the job on Launcher (which must be started). The stand-in shows no progress window.</summary>
        protected void Schedule(AsyncJobClass job, ProgressSequenceEnum sequence)
        {
            Launcher.Schedule(job, BaseDialog.Form, Completed);
        }

        private void Completed(AsyncJobClass job)
        {
            if (job.Error != null)
            {
                StandardWindows.ShowResultMessage(new ResultClass(job.Error.Message, job.Error));
                OnError();
            }
            else if (job.IsCancelRequested)
            {
                OnCancel();
            }
            else
            {
                OnSuccess();
                if (closeOnSuccess) BaseDialog.CloseModal(MessageResultEnum.Ok);
            }
        }

        protected abstract void OnSuccess();
        protected abstract void OnCancel();
        protected abstract void OnError();
    }
}
