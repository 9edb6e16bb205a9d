// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MelriNo.Forms
{
    /// <summary>
    /// The pages of a dialog, one shown at a time. With several pages a list beside them picks the
    /// page (unless ListVisibility hides it).
    /// </summary>
    public class PageBoxClass
    {
        public enum ListVisibilityEnum { Automatic, Hidden }

        private readonly DialogClass dialog;
        private readonly List<PageClass> pages = new List<PageClass>();
        private readonly ListBox list = new ListBox { Dock = DockStyle.Left, Width = 150, IntegralHeight = false, Visible = false, Name = "PageList" };
        private readonly Panel host = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
        private ListVisibilityEnum listVisibility;
        private Size lastPreferred;

        internal PageBoxClass(DialogClass dialog)
        {
            this.dialog = dialog;
            Control = new Panel { Dock = DockStyle.Fill, Padding = new Padding(6) };
            Control.Controls.Add(host);
            Control.Controls.Add(list);
            host.Resize += (s, e) => LayoutPage();
            list.SelectedIndexChanged += (s, e) => { if (list.SelectedIndex >= 0) Select(pages[list.SelectedIndex].Name); };
        }

        internal Control Control { get; }

        public PageClass this[string name] => pages.FirstOrDefault(p => p.Name == name);

        public PageClass CurrentPage { get; private set; }

        /// <summary>The index of the page shown; an index out of range shows the first page.</summary>
        public int StartIndex
        {
            get { return pages.IndexOf(CurrentPage); }
            set { if (pages.Count > 0) Select(pages[value >= 0 && value < pages.Count ? value : 0].Name); }
        }

        public ListVisibilityEnum ListVisibility
        {
            get { return listVisibility; }
            set { listVisibility = value; UpdateList(); }
        }

        public bool AutoScroll
        {
            get { return host.AutoScroll; }
            set { host.AutoScroll = value; }
        }

        public void Add(PageClass page)
        {
            pages.Add(page);
            page.Owner = this;
            page.Control.Visible = false;
            host.Controls.Add(page.Control);
            list.Items.Add(string.IsNullOrEmpty(page.Caption) ? page.Name : page.Caption);
            if (CurrentPage == null) Select(page.Name);
            UpdateList();
        }

        /// <summary>Shows the page of that name.</summary>
        public void Select(string name)
        {
            PageClass page = this[name];
            if (page == null) return;
            CurrentPage = page;
            foreach (PageClass p in pages) p.Control.Visible = p == page;
            list.SelectedIndex = pages.IndexOf(page);
            LayoutPage();
        }

        public bool HasError()
        {
            return pages.Any(p => p.HasError());
        }

        /// <summary>Shows the errors of all pages in a message box, and the first page with an error.</summary>
        public void ShowErrorMessages()
        {
            PageClass first = pages.FirstOrDefault(p => p.HasError());
            if (first == null) return;
            Select(first.Name);
            string text = string.Join(Environment.NewLine, pages.SelectMany(p => p.ErrorMessages));
            StandardWindows.ShowMessage(MessageIconEnum.Error, dialog.Form.Text, text, MessageButtonsEnum.Ok);
        }

        /// <summary>The size the largest page wants, with the page list.</summary>
        internal Size PreferredSize
        {
            get
            {
                Size size = Size.Empty;
                foreach (PageClass p in pages)
                {
                    Size s = p.Control.GetPreferredSize(Size.Empty);
                    size = new Size(Math.Max(size.Width, s.Width), Math.Max(size.Height, Math.Max(s.Height, p.MinHeight)));
                }
                return new Size(size.Width + (ListShown ? list.Width : 0) + Control.Padding.Horizontal + SystemInformation.VerticalScrollBarWidth,
                    size.Height + Control.Padding.Vertical);
            }
        }

        /// <summary>The current page fills the visible area, or takes more and scrolls.</summary>
        internal void LayoutPage()
        {
            if (CurrentPage == null) return;
            Control c = CurrentPage.Control;
            Size preferred = c.GetPreferredSize(Size.Empty);
            int width = Math.Max(host.ClientSize.Width, preferred.Width);
            int height = Math.Max(preferred.Height, CurrentPage.MinHeight);
            if (CurrentPage.GrowsVertically) height = Math.Max(height, host.ClientSize.Height);
            c.Bounds = new Rectangle(host.AutoScrollPosition.X, host.AutoScrollPosition.Y, width, height);
            c.PerformLayout();
            // when content appears in a shown dialog, the dialog grows to fit it, as far as the screen allows
            Form form = dialog.Form;
            Size missing = new Size(Math.Max(0, preferred.Width - host.ClientSize.Width), Math.Max(0, preferred.Height - host.ClientSize.Height));
            bool changed = preferred != lastPreferred;
            lastPreferred = preferred;
            if (changed && form.Visible && (missing.Width > 0 || missing.Height > 0))
            {
                Rectangle screen = Screen.FromControl(form).WorkingArea;
                form.Size = new Size(Math.Min(form.Width + missing.Width, screen.Width), Math.Min(form.Height + missing.Height, screen.Height));
            }
        }

        private bool ListShown => pages.Count > 1 && listVisibility != ListVisibilityEnum.Hidden;

        private void UpdateList()
        {
            list.Visible = ListShown;
        }
    }
}
