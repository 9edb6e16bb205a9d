// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelriNo.Forms
{
    /// <summary>
    /// A dialog window (a real Form): header (caption and icon) on top, the page box in the middle,
    /// the footer buttons at the bottom. ShowModal returns the result it closed with; closing it
    /// by the window's X gives Cancel.
    /// </summary>
    public class DialogClass
    {
        private MessageResultEnum result = MessageResultEnum.Cancel;
        private bool closeRequested;

        public DialogClass()
        {
            Form = new Form
            {
                ShowInTaskbar = false, MinimizeBox = false,
                FormBorderStyle = FormBorderStyle.Sizable, AutoScaleMode = AutoScaleMode.None,
            };
            Header = new HeaderClass(this);
            PageBox = new PageBoxClass(this);
            Footer = new FooterClass(this);
            // docking runs from the last added control to the first: header and footer before the pages
            Form.Controls.Add(PageBox.Control);
            Form.Controls.Add(Footer.Control);
            Form.Controls.Add(Header.Control);
            Form.FormClosing += OnFormClosing;
        }

        public Form Form { get; }
        public HeaderClass Header { get; }
        public PageBoxClass PageBox { get; }
        public FooterClass Footer { get; }

        /// <summary>The window's size when shown; empty (the default) fits the window to its pages.</summary>
        public Size StartSize { get; set; }

        /// <summary>Raised whenever the dialog closes (footer, CloseModal or the window's X); Cancel keeps it open.</summary>
        public event DialogCancelEventHandler Closing;

        public MessageResultEnum ShowModal()
        {
            result = MessageResultEnum.Cancel;
            closeRequested = false;
            FitSize();
            Form.ShowDialog();
            return result;
        }

        /// <summary>Shows the dialog without waiting (non-modal).</summary>
        public void Show()
        {
            result = MessageResultEnum.Cancel;
            closeRequested = false;
            FitSize();
            Form.Show();
        }

        /// <summary>Closes the dialog with that result; a second call before it has closed does nothing.</summary>
        public void CloseModal(MessageResultEnum result)
        {
            if (closeRequested) return;
            closeRequested = true;
            this.result = result;
            if (Form.Visible) Form.Close();
        }

        /// <summary>Turns input off (pages and footer), for instance while a job runs.</summary>
        public void Lock()
        {
            SetLocked(true);
        }

        public void Unlock()
        {
            SetLocked(false);
        }

        private void SetLocked(bool locked)
        {
            PageBox.Control.Enabled = !locked;
            Footer.Control.Enabled = !locked;
            Form.UseWaitCursor = locked;
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            DialogCancelEventArgs args = new DialogCancelEventArgs();
            Closing?.Invoke(this, args);
            if (args.Cancel)
            {
                e.Cancel = true;
                closeRequested = false;
                result = MessageResultEnum.Cancel;
            }
        }

        /// <summary>Sizes the window to its header, largest page and footer, unless StartSize is set.</summary>
        private void FitSize()
        {
            Footer.Control.Visible = Footer.HasButtons;
            Rectangle screen = Screen.PrimaryScreen.WorkingArea;
            if (!StartSize.IsEmpty) Form.Size = StartSize;
            else
            {
                Size pages = PageBox.PreferredSize;
                int width = Math.Max(Math.Max(pages.Width, Footer.PreferredWidth), Math.Max(Header.PreferredWidth, 300));
                int height = Header.Control.Height + pages.Height + (Footer.HasButtons ? Footer.Control.Height : 0);
                Form.ClientSize = new Size(Math.Min(width, screen.Width - 40), Math.Min(height, screen.Height - 60));
            }
            Form.StartPosition = FormStartPosition.Manual;
            Form.Location = new Point(screen.X + Math.Max(0, (screen.Width - Form.Width) / 2), screen.Y + Math.Max(0, (screen.Height - Form.Height) / 2));
        }
    }

    /// <summary>The dialog's header: a caption (may hold a line break) and an icon.</summary>
    public class HeaderClass
    {
        private readonly DialogClass dialog;
        private readonly PictureBox icon = new PictureBox { Location = new Point(10, 10), Size = new Size(32, 32), SizeMode = PictureBoxSizeMode.CenterImage };
        private readonly Label caption = new Label { Location = new Point(52, 10), AutoSize = true, Name = "HeaderCaption" };

        internal HeaderClass(DialogClass dialog)
        {
            this.dialog = dialog;
            caption.Font = new Font(caption.Font.FontFamily, 10, FontStyle.Bold);
            Control = new Panel { Dock = DockStyle.Top, Height = 52, BackColor = Color.White };
            Control.Controls.Add(new Label { Dock = DockStyle.Bottom, Height = 2, BorderStyle = BorderStyle.Fixed3D });
            Control.Controls.Add(icon);
            Control.Controls.Add(caption);
        }

        internal Control Control { get; }

        internal int PreferredWidth => caption.Left + caption.GetPreferredSize(Size.Empty).Width + 10;

        /// <summary>The header text; it also becomes the window title (line breaks as spaces).</summary>
        public string Caption
        {
            get { return caption.Text; }
            set
            {
                caption.Text = value ?? "";
                dialog.Form.Text = caption.Text.Replace("\r\n", " ").Replace('\n', ' ');
                Control.Height = Math.Max(52, caption.GetPreferredSize(Size.Empty).Height + 20);
            }
        }

        public Image Icon
        {
            get { return icon.Image; }
            set { icon.Image = value; }
        }
    }
}
