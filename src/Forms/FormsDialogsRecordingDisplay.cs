/*
 * Two dialogs show a recording view as a table. TableDialogClass draws the table itself. Its
 * constructor builds a page with a picture box and a vertical scroll bar. Scrolling stores a row
 * offset and repaints, and the paint handler sizes the columns, then draws a header row and as
 * many data rows as fit, starting at that offset. TableViewDialogClass passes a table control's
 * picture box and scroll bars to FormsTableViewClass, and adds a settings button that refreshes
 * the view when the settings dialog returns Ok.
 */
namespace MelriNo.Recording.Forms
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using MelriNo.Forms;
  using MelriNo.Graphic;
  using MelriNo.Recording;
  using MelriNo.Recording.Presentation;
  using MelriNo.Recording.View;

  public class TableDialogClass : ManagedDialogClass
  {
    private PictureBox tablePictureBox;

    private TableClass tableView;
    /// <summary>
    /// Recomputed on every paint from the current picture box height.
    /// </summary>
    private int maxRowCount;
    /// <summary>
    /// Index of the first data row drawn; written by the scroll handler and read by PaintTable.
    /// </summary>
    private int rowOffset = 0;

    public TableDialogClass(string name, RecordingViewClass view) : base(name)
    {
      BaseDialog.Header.Caption = view.Common.MetaData.Caption;
      BaseDialog.Header.Icon = Resources.ViewTable_32;
      BaseDialog.Form.Text = view.Common.MetaData.Caption;

      tableView = new TableClass(view, false);

      PageClass page = new PageClass("", "", 2);

      tablePictureBox = page.InsertPictureBox("TablePictureBox", 350, 500);
      page.AddPaintEvent(PaintTable);
      page.Anchor();
      page.AnchorVertical();

      VScrollBar vScrollBar = new VScrollBar();
      page.AddControl(vScrollBar, "VScrollBar", "");
      // The scroll value is used directly as the first row index. At a value equal to RowCount,
      // PaintTable draws only the header.
      vScrollBar.Maximum = tableView.RowCount;
      vScrollBar.ValueChanged += VScrollBar_ValueChanged;
      vScrollBar.Height = 500;
      vScrollBar.Width = 18;
      page.Anchor();
      page.AnchorVertical();

      // A resize changes how many rows fit in the picture box, so the table is repainted.
      BaseDialog.Form.SizeChanged += Form_SizeChanged;
      BaseDialog.PageBox.Add(page);


      BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Close);
    }

    private void Form_SizeChanged(object sender, EventArgs e)
    {
      tablePictureBox.Refresh();
    }

    private void VScrollBar_ValueChanged(object sender, EventArgs e)
    {
      VScrollBar scrollBar = sender as VScrollBar;
      // The offset is stored before Refresh so the repaint reads the new value.
      rowOffset = scrollBar.Value;

      tablePictureBox.Refresh();
    }

    private void PaintTable(PageClass sender, PagePaintEventArgs e)
    {
      CanvasClass canvas = e.Canvas;

      float rowHeigth = canvas.GetTextHeight() + 4;

      float[] columnsWidth = new float[tableView.ColumnCount];

      // A column is as wide as the widest of its caption and every cell in it, measured over all
      // rows and not only visible ones, so widths do not change while scrolling. For example,
      // caption 40 with cells 25 and 55 gives 55.
      for (int columnIndex = 0; columnIndex < tableView.ColumnCount; columnIndex++)
      {
        columnsWidth[columnIndex] = canvas.GetTextWidth(tableView.GetCaptionAndUnit(columnIndex));

        for (int rowIndex = 0; rowIndex < tableView.RowCount; rowIndex++)
        {
          float columnWidth = canvas.GetTextWidth(tableView.GetCellAsText(rowIndex, columnIndex));
          if (columnWidth > columnsWidth[columnIndex])
          {
            columnsWidth[columnIndex] = columnWidth;
          }
        }
      }

      float x = 0;
      float y = 0;

      canvas.TextAlignment = AlignmentEnum.LeftTop | AlignmentEnum.WordWrap | AlignmentEnum.RightEvenBorder;

      for (int columnIndex = 0; columnIndex < tableView.ColumnCount; columnIndex++)
      {
        canvas.ForeGroundColor = 0x808080;
        // Cells start 3 pixels into their slot, and x advances by width plus 6. With widths 50 and
        // 30, the cells start at x=3 and x=59.
        canvas.DrawFilledRectangle(x + 3, y, columnsWidth[columnIndex] + 3, rowHeigth);
        canvas.ForeGroundColor = 0x000000;
        canvas.DrawText(x + 3, y, columnsWidth[columnIndex] + 3, rowHeigth, tableView.GetCaptionAndUnit(columnIndex));
        x += columnsWidth[columnIndex] + 6;
      }

      y += rowHeigth;

      // Counts the rows that fit below the header, truncated. A height of 500 with a row height of
      // 20 gives 24.
      maxRowCount = (int)((tablePictureBox.Height - rowHeigth) / rowHeigth);

      // Caps the count at the rows left after the offset. With 30 rows, an offset of 10 and 24
      // fitting, 20 rows are drawn.
      int rowMaximum = Math.Min(maxRowCount, tableView.RowCount - rowOffset);

      for (int rowIndex = 0; rowIndex < rowMaximum; rowIndex++)
      {
        x = 0;

        canvas.TextAlignment = AlignmentEnum.LeftTop | AlignmentEnum.WordWrap | AlignmentEnum.LeftEvenBorder;

        for (int columnIndex = 0; columnIndex < tableView.ColumnCount; columnIndex++)
        {
          canvas.ForeGroundColor = 0xE0E0E0;
          canvas.DrawFilledRectangle(x + 3, y, columnsWidth[columnIndex] + 3, rowHeigth);
          canvas.ForeGroundColor = 0x000000;
          // Maps the on-screen row to the table row by adding the scroll offset.
          canvas.DrawText(x + 3, y, columnsWidth[columnIndex] + 3, rowHeigth, tableView.GetCellAsText(rowIndex + rowOffset, columnIndex));
          x += columnsWidth[columnIndex] + 6;
        }

        y += rowHeigth;
      }
    }

    public MessageResultEnum ShowModal()
    {
      return BaseDialog.ShowModal();
    }
  }

  public class TableViewDialogClass : ManagedDialogClass
  {
    private RecordingViewClass recordingView;
    private PageClass page;
    private FormsTableViewClass tableView;
    
    public TableViewDialogClass(string name, RecordingViewClass recordingView) : base(name)
    {
      this.recordingView = recordingView;

      BaseDialog.Header.Caption = Texts.TvfCaption;
      BaseDialog.Header.Icon = Resources.ViewTable_32;
      // CreatePage also assigns tableView, so it must run before the Refresh call at the end of
      // the constructor.
      this.page = CreatePage();
      this.BaseDialog.PageBox.Add(this.page);

      this.BaseDialog.Footer.InsertApplicationSpecificButton(Texts.TableViewSettingsCaption, FooterButtonEnum.Set);
      this.BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Close);
      this.BaseDialog.Footer.ButtonClick += this.FooterButtonClick;

      // Scrolling goes through the table control's own scroll bars, which are passed to
      // FormsTableViewClass.
      this.BaseDialog.PageBox.AutoScroll = false;
      this.tableView.Refresh();
    }

    private PageClass CreatePage()
    {
      PageClass page = new PageClass("TableViewPage", "", 1);

      TableControl tableControl = page.InsertTableControl("TableControl");
      page.Anchor();
      page.AnchorVertical();

      this.tableView = new FormsTableViewClass(tableControl.TablePictureBox, tableControl.VerticalScrollBar, tableControl.HorizontalScrollBar, this.recordingView, false);

      return page;
    }

    /// <summary>
    /// Close sets CloseDialog. Set opens the settings dialog on the same tableView and refreshes
    /// only when it returns Ok. Other buttons are ignored.
    /// </summary>
    private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
    {
      if (e.Button == FooterButtonEnum.Close)
      {
        e.CloseDialog = true;
      }
      else if (e.Button == FooterButtonEnum.Set)
      {
        TableViewSettingsDialog dialog = new TableViewSettingsDialog(tableView);
        if (dialog.ShowModal() == MessageResultEnum.Ok)
        {
          tableView.Refresh();
        }
      }
    }

    public MessageResultEnum ShowModal()
    {
      return this.BaseDialog.ShowModal();
    }
  }
}
