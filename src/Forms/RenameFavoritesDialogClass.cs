/*
 * Lets the user edit the name of one favorites entry in a modal dialog with Ok and Cancel. The
 * text box starts with the entry's current name. On Ok the input is validated, and only valid
 * input is written into the passed entry before the dialog closes with Ok.
 */
using MelriNo.Forms;
using MelriNo.Graphic;
using MelriNo.Io;

namespace MelriNo.Recording.Forms
{
  public class RenameFavoritesDialogClass : ManagedDialogClass
  {
    PageClass page;
    private FavoritesClass.EntryClass entry;

    public RenameFavoritesDialogClass(FavoritesClass.EntryClass entry)
      : base("RenameFavoritesDialog")
    {
      page = new PageClass("AddFavoritesPage", "", 1);

      this.entry = entry;

      BaseDialog.Header.Caption = Texts.RfdCaption;
      BaseDialog.Header.Icon = Resources.Favorites_32;

      page.InsertLabel("CaptionLabel", Texts.RfdName);
      page.InsertTextBox("NameTextBox", entry.Name, 64, false);

      BaseDialog.PageBox.Add(page);

      BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
      BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonsClick);
    }

    // Button clicked handler
    void FooterButtonsClick(FooterClass sender, FooterEventArgs e)
    {
      // OK
      if (e.Button == FooterButtonEnum.Ok)
      {
        if (ValidateData())
        {
          // The entry object is changed in place, so the caller sees the new name without any copy
          // back.
          entry.Name = page.GetText("NameTextBox");
          e.Dialog.CloseModal(MessageResultEnum.Ok);
        }

        // error messages
        else
        {
          BaseDialog.PageBox.ShowErrorMessages();
          // Invalid input keeps the dialog open with the errors shown.
          e.CloseDialog = false;
        }
      }

      // cancel
      else if (e.Button == FooterButtonEnum.Cancel)
      {
        e.Dialog.CloseModal(MessageResultEnum.Cancel);
      }
    } // void FooterButtonsClick (Sender, e)


    // Validate data
    private bool ValidateData()
    {
      // The name is checked against a length range of 1 to 63, the resulting message is set as the
      // text box error, and HasError then decides the outcome.
      ResultClass result = Validator.ValidateInputLength(page.GetText("NameTextBox"), 1, 63);
      page.SetError("NameTextBox", "", result.ErrorMessage);

      return !page.HasError();
    }


    // Zeige dialog als modal an
    public MessageResultEnum ShowModal()
    {
      return BaseDialog.ShowModal();
    }
  }
}
