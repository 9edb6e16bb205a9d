/*
 * Shows a recording's descriptive information in a dialog by drawing wiki-formatted text onto a
 * page while it paints. The constructor builds the dialog and a single page holding a picture box,
 * whose width sets the width of the text layout. Each paint pass measures the drawn height and
 * feeds it back as the page's minimum height.
 */
using System.Drawing;
using MelriNo.Forms;
using System.Windows.Forms;
using MelriNo.Wiki.Forms;
using MelriNo.Graphic;

namespace MelriNo.Recording.Forms
{
  public class RecordingInformationDialog
  {
    DialogClass baseDialog;
    PictureBox pictureBox;
    PageClass page;
    RecordingClass recording;


    public RecordingInformationDialog(RecordingClass recording)
    {
      this.recording = recording;
      baseDialog = new DialogClass();
      baseDialog.StartSize = new Size(450, 550);
      baseDialog.Form.Text = Texts.RiRecordingInformation;
      baseDialog.Header.Caption = Texts.RiRecordingInformation;
      baseDialog.Header.Icon = Icons.Info_24;

      page = new PageClass("Page", "", 1);

      pictureBox = page.InsertPictureBox("RecordingInfoPictureBox", 400, 200);

      page.Stretch();
      page.AnchorVertical();

      // bind drawer
      page.AddPaintEvent(PagePaintEvent);

      baseDialog.PageBox.Add(page);
    }

    /// <summary>
    /// Paint Event
    /// </summary>
    /// <param name="sender">Page</param>
    /// <param name="e">Event args</param>
    public void PagePaintEvent(PageClass sender, PagePaintEventArgs e)
    {
      CanvasClass canvas = e.Canvas;

      WikiDrawerClass wikiDrawer;

      // An empty Info is replaced by text that CreateInfos generates from the metadata.
      if (recording.MetaData.Common.Info == "")
        wikiDrawer = new WikiDrawerClass(recording.MetaData.Common.CreateInfos(), pictureBox.Width);
      else
        wikiDrawer = new WikiDrawerClass(recording.MetaData.Common.Info, pictureBox.Width);

      PageHeight = wikiDrawer.DrawWikiText(canvas);

    }

    int PageHeight
    {
      set
      {
        // MinHeight is assigned only when the drawn height differs, so a repaint that produces the
        // same height leaves the page layout alone.
        if (page.MinHeight != value)
        {
          page.MinHeight = value;
        }
      }
    }
    
    /// <summary>
    /// Show non-modal
    /// </summary>
    public void Show()
    {
      baseDialog.Show();
    }

    /// <summary>
    /// Show modal
    /// </summary>
    public MessageResultEnum ShowModal()
    {
      return baseDialog.ShowModal();
    }

  }
}
