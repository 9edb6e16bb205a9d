/*
 * Collects a name for a new favorite and, on OK, adds it to the recording's favorites together
 * with the view's current memory stream. The constructor builds a single page and subscribes the
 * footer handler. ShowModal then runs the dialog, and only an OK that passes validation stores
 * anything.
 */
using MelriNo;
using MelriNo.Graphic;
using MelriNo.Forms;
using MelriNo.Recording.View;


namespace MelriNo.Recording.Forms
{
	public class AddFavoritesDialogClass : ManagedDialogClass
	{
		private PageClass page;
		private RecordingClass recording;
		private RecordingViewClass view;

		public AddFavoritesDialogClass(RecordingClass recording, RecordingViewClass view) 
			: base("AddFavoritesDialog")
		{
			this.recording = recording;
			this.view = view;
			this.page = new PageClass("AddFavoritesPage", "", 1);

			BaseDialog.Header.Caption = Texts.FavAddCaption;
			BaseDialog.Header.Icon = Resources.AddFavorites_32;

			page.InsertLabel("CaptionLabel", Texts.FavAddName);
			page.InsertTextBox("NameTextBox", Texts.DefaultFavName, 64, false);

			BaseDialog.PageBox.Add(page);

			BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
			BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonsClick);
		}

		private void FooterButtonsClick(FooterClass sender, FooterEventArgs e)
		{
			if (e.Button == FooterButtonEnum.Ok)
			{
				if (ValidateData())
				{
					// The entry is stored only after validation, so an empty name never reaches
					// the favorites list.
					recording.Favorites.Add(page.GetText("NameTextBox"), view.GetMemoryStream());

					e.Dialog.CloseModal(MessageResultEnum.Ok);
				}
				else
				{
					BaseDialog.PageBox.ShowErrorMessages();
					// Keeping the dialog open lets the user correct the name after the error
					// messages are shown.
					e.CloseDialog = false;
				}
			}
			else if (e.Button == FooterButtonEnum.Cancel)
			{
				e.Dialog.CloseModal(MessageResultEnum.Cancel);
			}
		}

		private bool ValidateData()
		{
			// Accepts 1 to 63 characters; an empty name sets an error that HasError then reports.
			ResultClass result = Validator.ValidateInputLength(page.GetText("NameTextBox"), 1, 63);

			page.SetError("NameTextBox", "", result.ErrorMessage);

			return page.HasError() == false;
		}

		public MessageResultEnum ShowModal()
		{
			return BaseDialog.ShowModal();
		}
	}
}
