/*
 * Edits the recording's free-text comment in a modal dialog. The constructor fills a multiline box
 * from the current metadata comment. On OK the trimmed text is validated, and it is written back
 * inside a metadata BeginEdit/EndEdit pair only when the page has no errors.
 */
using System;

using MelriNo.Forms;

namespace MelriNo.Recording.Forms
{
	public class CommentDialogClass
	{
		private RecordingClass recording;
		private DialogClass baseDialog;
		private PageClass page;

		public CommentDialogClass(RecordingClass recording)
		{
			this.recording = recording;
			this.baseDialog = new DialogClass();

			this.baseDialog.Header.Caption = Texts.RvdComment;
			this.baseDialog.Header.Icon = Resources.Comment_32;

			this.page = CreateCommentPage();
			this.baseDialog.PageBox.Add(page);

			this.baseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
			this.baseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);
		}

		private PageClass CreateCommentPage()
		{
			PageClass page = new PageClass("CommentPage", "", 1);

			page.InsertMultilineTextBox("CommentTextBox", recording.MetaData.Common.Comment, 30, 5);
			page.Stretch();
			page.AnchorVertical();

			return page;
		}

		private void UpdateData()
		{
			recording.MetaData.BeginEdit();
			// Surrounding whitespace is dropped before saving, which is the same trimmed text that
			// ValidateData checked.
			recording.MetaData.Common.Comment = page.GetText("CommentTextBox").Trim();
			recording.MetaData.EndEdit();
		}

		private void ValidateData()
		{
			// The trimmed length may be 0 to 32767, so an empty comment is accepted and stores an
			// empty string.
			ResultClass result = Validator.ValidateInputLength(page.GetText("CommentTextBox").Trim(), 0, 32767);

			page.SetError("CommentTextBox", "", result.ErrorMessage);
		}

		private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
		{
			if (e.Button == FooterButtonEnum.Ok)
			{
				ValidateData();
				if (baseDialog.PageBox.HasError())
				{
					// On error the dialog stays open and the messages are shown; buttons other
					// than OK change nothing here.
					e.CloseDialog = false;
					baseDialog.PageBox.ShowErrorMessages();
				}
				else
				{
					UpdateData();
				}
			}
		}

		public MessageResultEnum ShowModal()
		{
			return baseDialog.ShowModal();
		}
	}
}
