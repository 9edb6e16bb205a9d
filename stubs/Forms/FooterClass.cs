// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MelriNo.Forms
{
    /// <summary>
    /// The button row of a dialog. Each button's Control.Name is the name of its
    /// FooterButtonEnum value ("Ok", "Cancel", "Close", "ApplicationSpecific1", ...). A click raises
    /// ButtonClick; afterwards, if e.CloseDialog is true, the dialog closes with the button's result.
    /// </summary>
    public class FooterClass
    {
        private readonly DialogClass dialog;
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6), WrapContents = false };
        private readonly Dictionary<FooterButtonEnum, Button> buttons = new Dictionary<FooterButtonEnum, Button>();
        private readonly Dictionary<FooterButtonEnum, bool> enabledStates = new Dictionary<FooterButtonEnum, bool>();

        internal FooterClass(DialogClass dialog)
        {
            this.dialog = dialog;
            Control = new Panel { Dock = DockStyle.Bottom, Height = 44 };
            Control.Controls.Add(panel);
            Control.Controls.Add(new Label { Dock = DockStyle.Top, Height = 2, BorderStyle = BorderStyle.Fixed3D });
        }

        internal Control Control { get; }

        private readonly HashSet<FooterButtonEnum> closing = new HashSet<FooterButtonEnum>();

        public event FooterEventHandler ButtonClick;

        /// <summary>Inserts the message buttons of the set, in the order Yes, No, Ok, Cancel.</summary>
        public void InsertMessageButtons(MessageButtonsEnum set)
        {
            MessageBoxButtons kind = StandardWindows.ToBoxButtons(set);
            bool yesNo = kind == MessageBoxButtons.YesNo || kind == MessageBoxButtons.YesNoCancel;
            if (yesNo) { InsertStandardButton(FooterButtonEnum.Yes); InsertStandardButton(FooterButtonEnum.No); }
            else InsertStandardButton(FooterButtonEnum.Ok);
            if (kind == MessageBoxButtons.OKCancel || kind == MessageBoxButtons.YesNoCancel) InsertStandardButton(FooterButtonEnum.Cancel);
        }

        /// <summary>Inserts a button with its standard text.</summary>
        public void InsertStandardButton(FooterButtonEnum button)
        {
            string text;
            switch (button)
            {
                case FooterButtonEnum.Ok: text = "OK"; break;
                case FooterButtonEnum.SaveAs: text = "Save as..."; break;
                default: text = button.ToString(); break;
            }
            InsertApplicationSpecificButton(text, button);
            if (ClosesByDefault(button)) closing.Add(button);
        }

        /// <summary>
        /// Inserts a button with the caller's text; buttons line up left to right in insertion order.
        /// Such a button closes the dialog only where a handler sets CloseDialog.
        /// </summary>
        public void InsertApplicationSpecificButton(string text, FooterButtonEnum button)
        {
            Button b = new Button { Text = text, Name = button.ToString(), AutoSize = true, MinimumSize = new Size(80, 26),
                Enabled = !enabledStates.TryGetValue(button, out bool enabled) || enabled };
            b.Click += (s, e) => OnClick(button);
            buttons[button] = b;
            panel.Controls.Add(b);
            panel.Controls.SetChildIndex(b, 0);
        }

        /// <summary>Enables or disables a button; for a button not yet inserted, it applies when it is.</summary>
        public void SetEnabled(FooterButtonEnum button, bool enabled)
        {
            enabledStates[button] = enabled;
            if (buttons.TryGetValue(button, out Button b)) b.Enabled = enabled;
        }

        /// <summary>Settles the footer after the last insert: all buttons take the width of the widest.</summary>
        public void Fix()
        {
            int width = buttons.Values.Select(b => b.GetPreferredSize(Size.Empty).Width).DefaultIfEmpty(0).Max();
            foreach (Button b in buttons.Values) b.MinimumSize = new Size(width, b.MinimumSize.Height);
        }

        internal bool HasButtons => buttons.Count > 0;

        internal int PreferredWidth => buttons.Values.Sum(b => b.GetPreferredSize(Size.Empty).Width + b.Margin.Horizontal) + panel.Padding.Horizontal;

        /// <summary>Raises ButtonClick for the button, as a click on it does, then closes the dialog if asked.</summary>
        private void OnClick(FooterButtonEnum button)
        {
            FooterEventArgs e = new FooterEventArgs(dialog, button, closing.Contains(button));
            ButtonClick?.Invoke(this, e);
            if (e.CloseDialog) dialog.CloseModal(ResultOf(button));
        }

        private static bool ClosesByDefault(FooterButtonEnum button)
        {
            return button == FooterButtonEnum.Ok || button == FooterButtonEnum.Cancel || button == FooterButtonEnum.Yes
                || button == FooterButtonEnum.No || button == FooterButtonEnum.Close;
        }

        private static MessageResultEnum ResultOf(FooterButtonEnum button)
        {
            switch (button)
            {
                case FooterButtonEnum.Ok: return MessageResultEnum.Ok;
                case FooterButtonEnum.Yes: return MessageResultEnum.Yes;
                case FooterButtonEnum.No: return MessageResultEnum.No;
                default: return MessageResultEnum.Cancel;
            }
        }
    }
}
