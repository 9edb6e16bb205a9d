// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MelriNo.Graphic.Forms;

namespace MelriNo.Forms
{
    /// <summary>
    /// One page of a dialog. Insert… places a control in the next cell, left to right in the
    /// page's (or the open subpanel's) columns, wrapping into a new row when the row is full.
    /// Every later layout or event call (Stretch, Anchor, Span, Add…Event, ...) applies to the
    /// control inserted last. Each control carries its name as Control.Name and is found by it;
    /// captions may share the empty name. Hidden data rides in Control.Tag.
    /// </summary>
    public class PageClass
    {
        /// <summary>One grid: the page itself or a subpanel, with its insertion cursor.</summary>
        private class Grid
        {
            public GridPanel Panel;
            public int Columns => Panel.Columns;
            public int Row, Column;
        }

        private readonly Stack<Grid> grids = new Stack<Grid>();
        private readonly Dictionary<string, Control> controls = new Dictionary<string, Control>();
        private readonly Dictionary<string, string> errors = new Dictionary<string, string>();
        private readonly Dictionary<string, List<Control>> widthGroups = new Dictionary<string, List<Control>>();
        private readonly ErrorProvider errorProvider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
        private readonly ToolTip toolTip = new ToolTip();
        private readonly int charWidth;
        private Control last;
        private Grid lastGrid;
        private int lastColumn, lastRow;
        private Control coverPanel;
        private int coverDepth;
        private int minHeight;

        public PageClass(string name, string caption, int columns)
        {
            Name = name;
            Caption = caption;
            Grid root = new Grid { Panel = new GridPanel(columns) { Name = name } };
            Control = root.Panel;
            grids.Push(root);
            charWidth = (int)Math.Ceiling(TextRenderer.MeasureText(
                "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ", Control.DefaultFont).Width / 52.0);
        }

        public string Name { get; }
        public string Caption { get; }

        /// <summary>The page's own grid panel, placed by the page box.</summary>
        internal Control Control { get; }
        internal PageBoxClass Owner { get; set; }
        /// <summary>True when a row of the page grows with the dialog's height (AnchorVertical).</summary>
        internal bool GrowsVertically { get; private set; }

        /// <summary>The least height of the page; a larger one than the dialog offers scrolls.</summary>
        public int MinHeight
        {
            get { return minHeight; }
            set { minHeight = value; Owner?.LayoutPage(); }
        }

        #region Insert

        public Label InsertLabel(string name, string text)
        {
            return (Label)Insert(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left }, name);
        }

        public Label InsertCaptionLabel(string name, string text)
        {
            return (Label)Insert(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left, TextAlign = ContentAlignment.MiddleLeft }, name);
        }

        public Label InsertHeadLabel(string name, string text)
        {
            Label label = new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(3, 8, 3, 3) };
            label.Font = new Font(label.Font, FontStyle.Bold);
            return (Label)Insert(label, name);
        }

        /// <summary>A horizontal line across the whole row, on a row of its own.</summary>
        public void InsertStretchedDivider()
        {
            NextRow();
            Insert(new Label { AutoSize = false, Height = 2, BorderStyle = BorderStyle.Fixed3D, Anchor = AnchorStyles.Left | AnchorStyles.Right, Margin = new Padding(3, 6, 3, 6) }, "");
            Span(grids.Peek().Columns);
        }

        public TextBox InsertTextBox(string name, string text, int widthInChars, bool readOnly = false)
        {
            return (TextBox)Insert(new TextBox { Text = text ?? "", Width = CharsToWidth(widthInChars), ReadOnly = readOnly, Anchor = AnchorStyles.Left }, name);
        }

        public TextBox InsertReadOnlyTextBox(string name, string text, int widthInChars)
        {
            return InsertTextBox(name, text, widthInChars, true);
        }

        public TextBox InsertMultilineTextBox(string name, string text, int widthInChars, int heightInLines, bool readOnly = false)
        {
            TextBox box = new TextBox
            {
                Multiline = true, AcceptsReturn = true, WordWrap = true, ScrollBars = ScrollBars.Vertical, ReadOnly = readOnly,
                Width = CharsToWidth(widthInChars), Anchor = AnchorStyles.Left | AnchorStyles.Top,
            };
            box.Height = heightInLines * box.Font.Height + 8;
            box.Text = text ?? "";
            return (TextBox)Insert(box, name);
        }

        public Button InsertButton(string name, string text)
        {
            return (Button)Insert(new Button { Text = text, AutoSize = true, MinimumSize = new Size(30, 0), Anchor = AnchorStyles.Left }, name);
        }

        public CheckBox InsertCheckBox(string name, string text, bool isChecked)
        {
            return (CheckBox)Insert(new CheckBox { Text = text, Checked = isChecked, AutoSize = true, Anchor = AnchorStyles.Left }, name);
        }

        /// <summary>Radio buttons of one page or subpanel form one group.</summary>
        public RadioButton InsertRadioButton(string name, string text, bool isChecked)
        {
            return (RadioButton)Insert(new RadioButton { Text = text, Checked = isChecked, AutoSize = true, Anchor = AnchorStyles.Left }, name);
        }

        /// <summary>A drop-down list: only the items can be chosen. An index out of range selects none.</summary>
        public ComboBox InsertComboListBox<T>(string name, int selectedIndex, int widthInChars, IEnumerable<T> items)
        {
            ComboBox box = NewComboBox(ComboBoxStyle.DropDownList, widthInChars, items);
            box.SelectedIndex = selectedIndex >= 0 && selectedIndex < box.Items.Count ? selectedIndex : -1;
            return (ComboBox)Insert(box, name);
        }

        /// <summary>A combo box that also takes typed text; GetSelectedIndex gives -1 for typed text.</summary>
        public ComboBox InsertComboBox<T>(string name, string text, int widthInChars, IEnumerable<T> items)
        {
            ComboBox box = NewComboBox(ComboBoxStyle.DropDown, widthInChars, items);
            box.Text = text ?? "";
            return (ComboBox)Insert(box, name);
        }

        /// <summary>A drop-down list of colours given as uint RGB (0xRRGGBB), drawn as swatches.</summary>
        public ComboBox InsertColorComboBox(string name, uint color, int widthInChars)
        {
            List<uint> colors = new List<uint> { 0x000000, 0xFF0000, 0x00A000, 0x0000FF, 0xFF00FF, 0x00C0C0, 0xC0C000, 0xFF8000,
                0x800000, 0x008000, 0x000080, 0x800080, 0x008080, 0x808000, 0x808080, 0xC0C0C0 };
            color &= 0xFFFFFF;
            if (!colors.Contains(color)) colors.Add(color);
            ComboBox box = NewComboBox(ComboBoxStyle.DropDownList, widthInChars, colors);
            box.DrawMode = DrawMode.OwnerDrawFixed;
            box.DrawItem += (s, e) =>
            {
                e.DrawBackground();
                if (e.Index >= 0)
                {
                    Rectangle r = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, e.Bounds.Width - 5, e.Bounds.Height - 5);
                    using (Brush brush = new SolidBrush(Color.FromArgb((int)(0xFF000000 | (uint)box.Items[e.Index])))) e.Graphics.FillRectangle(brush, r);
                    e.Graphics.DrawRectangle(Pens.Gray, r);
                }
                e.DrawFocusRectangle();
            };
            box.SelectedIndex = colors.IndexOf(color);
            return (ComboBox)Insert(box, name);
        }

        /// <summary>A list of items shown by ToString(); several may be selected when multiSelect is set.</summary>
        public ListBox InsertListBox<T>(string name, int widthInChars, int heightInLines, IEnumerable<T> items, bool multiSelect)
        {
            ListBox box = new ListBox { Width = CharsToWidth(widthInChars), IntegralHeight = false, Anchor = AnchorStyles.Left | AnchorStyles.Top,
                SelectionMode = multiSelect ? SelectionMode.MultiExtended : SelectionMode.One };
            box.Height = heightInLines * box.ItemHeight + 6;
            if (items != null) box.Items.AddRange(items.Cast<object>().ToArray());
            return (ListBox)Insert(box, name);
        }

        public CheckedListBox InsertCheckedListBox<T>(string name, int widthInChars, int heightInLines, IEnumerable<T> items)
        {
            CheckedListBox box = new CheckedListBox { Width = CharsToWidth(widthInChars), IntegralHeight = false, CheckOnClick = true, Anchor = AnchorStyles.Left | AnchorStyles.Top };
            box.Height = heightInLines * box.ItemHeight + 6;
            if (items != null) box.Items.AddRange(items.Cast<object>().ToArray());
            return (CheckedListBox)Insert(box, name);
        }

        public PictureBox InsertPictureBox(string name, int width, int height)
        {
            return (PictureBox)Insert(new PictureBox { Size = new Size(width, height), BackColor = Color.White, Anchor = AnchorStyles.Left | AnchorStyles.Top }, name);
        }

        public TableControl InsertTableControl(string name)
        {
            return (TableControl)Insert(new TableControl { Anchor = AnchorStyles.Left | AnchorStyles.Top }, name);
        }

        /// <summary>Adds a control made by the caller, after a caption label when caption is not empty.</summary>
        public void AddControl(Control control, string name, string caption)
        {
            if (!string.IsNullOrEmpty(caption)) InsertCaptionLabel("", caption);
            Insert(control, name);
        }

        #endregion

        #region Layout

        /// <summary>Starts a new row (nothing happens at the start of a row).</summary>
        public void NextRow()
        {
            Grid grid = grids.Peek();
            if (grid.Column > 0) { grid.Row++; grid.Column = 0; }
        }

        /// <summary>The last control spans the rest of its row and grows with the dialog's width.</summary>
        public void Stretch()
        {
            Fit();
            Anchor();
        }

        /// <summary>The last control spans the rest of its row.</summary>
        public void Fit()
        {
            Span(lastGrid.Columns - lastColumn);
        }

        /// <summary>The last control spans that many columns (at most up to the end of its row).</summary>
        public void Span(int columns)
        {
            columns = Math.Max(1, Math.Min(columns, lastGrid.Columns - lastColumn));
            lastGrid.Panel.SetSpan(last, columns);
            lastGrid.Column = Math.Max(lastGrid.Column, lastColumn + columns);
        }

        /// <summary>
        /// The last control grows with the dialog's width, and so does its column (of a spanning
        /// control, the last it spans, unless one already grows); a vertical scroll bar keeps its width.
        /// </summary>
        public void Anchor()
        {
            if (last is VScrollBar) return;
            last.Anchor |= AnchorStyles.Left | AnchorStyles.Right;
            int span = lastGrid.Panel.GetSpan(last);
            if (!Enumerable.Range(lastColumn, span).Any(lastGrid.Panel.GrowsColumn)) lastGrid.Panel.GrowColumn(lastColumn + span - 1);
        }

        /// <summary>The last control grows with the dialog's height, and so does its row.</summary>
        public void AnchorVertical()
        {
            if (last is HScrollBar) return;
            last.Anchor |= AnchorStyles.Top | AnchorStyles.Bottom;
            lastGrid.Panel.GrowRow(lastRow);
            if (lastGrid == grids.Last()) GrowsVertically = true;
        }

        /// <summary>All controls of one group get the width of the widest.</summary>
        public void SetWidthGroup(string group)
        {
            if (!widthGroups.TryGetValue(group, out List<Control> members)) widthGroups[group] = members = new List<Control>();
            members.Add(last);
            int width = members.Max(c => c.GetPreferredSize(Size.Empty).Width);
            foreach (Control c in members) c.MinimumSize = new Size(width, c.MinimumSize.Height);
        }

        public void SetTooltip(string name, string text)
        {
            toolTip.SetToolTip(GetControl(name), text);
        }

        /// <summary>
        /// Opens a nested panel that spans that many columns of the current grid and has its own
        /// columns; the following inserts go into it until EndSubPanel.
        /// </summary>
        public void BeginSubpanel(string name, int span, int columns)
        {
            Grid grid = new Grid { Panel = new GridPanel(columns) { Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top } };
            if (coverPanel != null && coverDepth == grids.Count)
            {
                // takes the place of the covered subpanel just before it
                GridPanel parent = (GridPanel)coverPanel.Parent;
                grid.Panel.Name = name;
                if (name != "") controls[name] = grid.Panel;
                parent.Add(grid.Panel, parent.GetRow(coverPanel), parent.GetColumn(coverPanel), parent.GetSpan(coverPanel));
                coverPanel = null;
            }
            else
            {
                Insert(grid.Panel, name);
                Span(span);
            }
            grids.Push(grid);
        }

        /// <summary>
        /// Opens a nested panel like BeginSubpanel; the next subpanel after it takes the same place,
        /// so that one of the two is shown at a time (SetVisibility).
        /// </summary>
        public void BeginCoveredSubpanel(string name, int span, int columns)
        {
            BeginSubpanel(name, span, columns);
            coverPanel = grids.Peek().Panel;
            coverDepth = grids.Count - 1;
        }

        public void EndSubPanel()
        {
            if (grids.Count > 1) grids.Pop();
        }

        #endregion

        #region Events

        public void AddClickEvent(PageEventHandler handler)
        {
            Control c = last;
            c.Click += (s, e) => handler(this, new PageEventArgs(c.Name));
        }

        public void AddDoubleClickEvent(PageEventHandler handler)
        {
            Control c = last;
            c.DoubleClick += (s, e) => handler(this, new PageEventArgs(c.Name));
        }

        public void AddTextChangedEvent(PageEventHandler handler)
        {
            Control c = last;
            c.TextChanged += (s, e) => handler(this, new PageEventArgs(c.Name));
        }

        public void AddCheckedChangedEvent(PageEventHandler handler)
        {
            Control c = last;
            EventHandler h = (s, e) => handler(this, new PageEventArgs(c.Name));
            if (c is CheckBox checkBox) checkBox.CheckedChanged += h;
            else if (c is RadioButton radio) radio.CheckedChanged += h;
        }

        /// <summary>The selected index of the last combo or list box changed.</summary>
        public void AddIndexChangedEvent(PageEventHandler handler)
        {
            Control c = last;
            EventHandler h = (s, e) => handler(this, new PageEventArgs(c.Name));
            if (c is ComboBox combo) combo.SelectedIndexChanged += h;
            else if (c is ListBox list) list.SelectedIndexChanged += h;
        }

        public void AddSelectionChangedEvent(PageEventHandler handler)
        {
            AddIndexChangedEvent(handler);
        }

        /// <summary>Paints the last control (a picture box) through a canvas.</summary>
        public void AddPaintEvent(PagePaintEventHandler handler)
        {
            Control c = last;
            c.Paint += (s, e) => handler(this, new PagePaintEventArgs(c.Name, new FormsCanvasClass(e.Graphics, c.Font, c.ClientSize)));
        }

        #endregion

        #region Values

        /// <summary>The control of that name (the last one inserted under it).</summary>
        public Control GetControl(string name)
        {
            if (controls.TryGetValue(name ?? "", out Control c)) return c;
            throw new ArgumentException("No control named \"" + name + "\" on page \"" + Name + "\".", nameof(name));
        }

        public string GetText(string name)
        {
            return GetControl(name).Text;
        }

        /// <summary>Sets the text; the control raises TextChanged as after typing.</summary>
        public void SetText(string name, string text)
        {
            GetControl(name).Text = text ?? "";
            Owner?.LayoutPage();
        }

        public bool GetChecked(string name)
        {
            Control c = GetControl(name);
            return c is RadioButton radio ? radio.Checked : ((CheckBox)c).Checked;
        }

        /// <summary>Sets the check; the control raises CheckedChanged as after a click.</summary>
        public void SetChecked(string name, bool value)
        {
            Control c = GetControl(name);
            if (c is RadioButton radio)
            {
                radio.Checked = value;
                if (value) // uncheck the group, as a click would
                    foreach (RadioButton other in radio.Parent?.Controls.OfType<RadioButton>() ?? Enumerable.Empty<RadioButton>())
                        if (other != radio) other.Checked = false;
            }
            else ((CheckBox)c).Checked = value;
        }

        public bool GetItemChecked(string name, int index)
        {
            return ((CheckedListBox)GetControl(name)).GetItemChecked(index);
        }

        public void SetItemChecked(string name, int index, bool value)
        {
            ((CheckedListBox)GetControl(name)).SetItemChecked(index, value);
        }

        /// <summary>The selected index; -1 for none, and for typed text in a combo box.</summary>
        public int GetSelectedIndex(string name)
        {
            Control c = GetControl(name);
            if (c is ComboBox combo)
            {
                if (combo.DropDownStyle != ComboBoxStyle.DropDownList && combo.SelectedIndex >= 0
                    && combo.Text != combo.GetItemText(combo.Items[combo.SelectedIndex])) return -1;
                return combo.SelectedIndex;
            }
            return ((ListBox)c).SelectedIndex;
        }

        /// <summary>Selects an item (out of range: none); the control raises SelectedIndexChanged as after a choice.</summary>
        public void SetSelectedIndex(string name, int index)
        {
            Control c = GetControl(name);
            if (c is ComboBox combo) combo.SelectedIndex = index >= 0 && index < combo.Items.Count ? index : -1;
            else if (c is ListBox list) list.SelectedIndex = index >= 0 && index < list.Items.Count ? index : -1;
        }

        public T GetSelectedItem<T>(string name)
        {
            Control c = GetControl(name);
            object item = c is ComboBox combo ? combo.SelectedItem : ((ListBox)c).SelectedItem;
            return item is T t ? t : default(T);
        }

        public IList<T> GetSelectedItems<T>(string name)
        {
            return ((ListBox)GetControl(name)).SelectedItems.OfType<T>().ToList();
        }

        /// <summary>Replaces the items of a list or combo box; the selection is cleared.</summary>
        public void SetListItems<T>(string name, IEnumerable<T> items)
        {
            Control c = GetControl(name);
            object[] array = items == null ? new object[0] : items.Cast<object>().ToArray();
            if (c is ListBox list) { list.Items.Clear(); list.Items.AddRange(array); }
            else { ComboBox combo = (ComboBox)c; combo.Items.Clear(); combo.Items.AddRange(array); }
        }

        /// <summary>The chosen colour of a colour combo box as uint RGB (0xRRGGBB).</summary>
        public uint GetSelectedColorAsUint32(string name)
        {
            object item = ((ComboBox)GetControl(name)).SelectedItem;
            return item is uint c ? c : 0;
        }

        public void SetHiddenData<T>(string name, T data)
        {
            GetControl(name).Tag = data;
        }

        public T GetHiddenData<T>(string name)
        {
            object data = GetControl(name).Tag;
            return data is T t ? t : default(T);
        }

        public void SetEnabled(string name, bool enabled)
        {
            GetControl(name).Enabled = enabled;
        }

        /// <summary>Shows or hides a control or subpanel; a hidden one takes no room.</summary>
        public void SetVisibility(string name, bool visible)
        {
            Control c = GetControl(name);
            if (c.Parent is GridPanel grid) grid.SetShown(c, visible);
            else c.Visible = visible;
            Owner?.LayoutPage();
        }

        #endregion

        #region Errors

        /// <summary>
        /// Marks the control with an error message; an empty message clears it. The caption, when
        /// given, leads the message in ShowErrorMessages. A label shows the message as its text.
        /// </summary>
        public void SetError(string name, string caption, string message)
        {
            Control c = GetControl(name);
            message = message ?? "";
            if (message == "") errors.Remove(name);
            else errors[name] = string.IsNullOrEmpty(caption) ? message : caption + ": " + message;
            errorProvider.SetError(c, message);
            if (c is Label label)
            {
                label.Text = message;
                label.ForeColor = Color.Red;
                Owner?.LayoutPage();
            }
        }

        public void ClearError(string name)
        {
            SetError(name, "", "");
        }

        public bool HasError()
        {
            return errors.Count > 0;
        }

        internal IEnumerable<string> ErrorMessages => errors.Values;

        #endregion

        private int CharsToWidth(int chars)
        {
            return chars * charWidth + 8;
        }

        private ComboBox NewComboBox<T>(ComboBoxStyle style, int widthInChars, IEnumerable<T> items)
        {
            ComboBox box = new ComboBox { DropDownStyle = style, Width = CharsToWidth(widthInChars), Anchor = AnchorStyles.Left, MaxDropDownItems = 12 };
            if (items != null) box.Items.AddRange(items.Cast<object>().ToArray());
            return box;
        }

        /// <summary>Places the control in the next free cell of the current grid.</summary>
        private Control Insert(Control control, string name)
        {
            Grid grid = grids.Peek();
            if (grids.Count == coverDepth) coverPanel = null;
            control.Name = name ?? "";
            if (!string.IsNullOrEmpty(name)) controls[name] = control;
            if (grid.Column >= grid.Columns) { grid.Row++; grid.Column = 0; }
            grid.Panel.Add(control, grid.Row, grid.Column);
            last = control;
            lastGrid = grid;
            lastColumn = grid.Column;
            lastRow = grid.Row;
            grid.Column++;
            return control;
        }
    }
}
