// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;
using System.ComponentModel;
using MelriNo.Graphic;

namespace MelriNo.Forms
{
    public delegate void PageEventHandler(PageClass sender, PageEventArgs e);
    public delegate void PagePaintEventHandler(PageClass sender, PagePaintEventArgs e);
    public delegate void FooterEventHandler(FooterClass sender, FooterEventArgs e);
    public delegate void DialogCancelEventHandler(DialogClass sender, DialogCancelEventArgs e);

    /// <summary>An event of a page control; Name is the control's name.</summary>
    public class PageEventArgs : EventArgs
    {
        public PageEventArgs(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>A paint event of a page control; Canvas draws on the control for this one event.</summary>
    public class PagePaintEventArgs : PageEventArgs
    {
        public PagePaintEventArgs(string name, CanvasClass canvas) : base(name) { Canvas = canvas; }
        public CanvasClass Canvas { get; }
    }

    /// <summary>
    /// A footer button click. After the handlers, the dialog closes with the button's result when
    /// CloseDialog is true (it starts true for Ok, Cancel, Yes, No and Close).
    /// </summary>
    public class FooterEventArgs : EventArgs
    {
        public FooterEventArgs(DialogClass dialog, FooterButtonEnum button, bool closeDialog)
        {
            Dialog = dialog; Button = button; CloseDialog = closeDialog;
        }
        public DialogClass Dialog { get; }
        public FooterButtonEnum Button { get; }
        public bool CloseDialog { get; set; }
    }

    /// <summary>The dialog is closing; Cancel keeps it open.</summary>
    public class DialogCancelEventArgs : CancelEventArgs { }
}
