/*
 * Lets the user fill in a remark at a record position of a recording view. The constructor adds a
 * remark to the recording's remark list at once, builds the page and loads the new remark into it
 * through RefreshData. On OK the choices are validated and written back to the remark and to the
 * view's display setting. Any other button deletes the remark again, so a cancelled dialog leaves
 * none behind. The channel box is enabled only while the channel option is OneChannel.
 */
using System.Collections.Generic;
using MelriNo.Forms;
using MelriNo.Recording.Data;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Forms
{
	public class RemarkDialogClass : ManagedDialogClass
	{
		private PageClass page;
		private RecordingViewClass recordingView;
		private RemarkClass remark;

		public RemarkDialogClass(string name, int recordNumber, int currentRecordNumber, RecordingViewClass recordingView)
			: base(name)
		{
			this.recordingView = recordingView;

			// The remark exists from this point on; FooterButtonClick removes it again for every
			// button except OK.
			remark = recordingView.Recording.Remarks.Add(recordNumber, currentRecordNumber);

			base.BaseDialog.Header.Caption = Texts.RdCaption;

			page = CreatePage();
			base.BaseDialog.PageBox.Add(page);

			base.BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
			base.BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);

			RefreshData();
		}

		private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
		{
			if (e.Button == FooterButtonEnum.Ok)
			{
				if (ValidateData())
				{
					UpdateData();
				}
				else
				{
					base.BaseDialog.PageBox.ShowErrorMessages();
					e.CloseDialog = false;
				}
			}
			else
			{
				recordingView.Recording.Remarks.Delete(remark);
			}
		}

		private PageClass CreatePage()
		{
			PageClass page = new PageClass("RemarkPage", "", 2);

			page.InsertCaptionLabel("DisplayLabel", Texts.RdDisplay);
			page.SetWidthGroup("CaptionLabels");

			// UpdateData casts the selected index straight to RemarkDisplayEnum, so the order of
			// these two texts must match that enum.
			page.InsertComboListBox<string>("DisplayComboListBox", 0, 20, new string[] { Texts.RdMarker, Texts.RdText });

			page.InsertCaptionLabel("TimeLabel", Texts.RdTime1);
			page.SetWidthGroup("CaptionLabels");

			page.InsertReadOnlyTextBox("TimeTextBox", "", 20);

			page.InsertCaptionLabel("ChannelOptionLabel", Texts.RdChannelOption);
			page.SetWidthGroup("CaptionLabels");

			// The order of the three option texts must match ChannelOptionEnum, because the index
			// is cast to and from it.
			page.InsertComboListBox<string>("ChannelOptionComboListBox", -1, 20, new string[] { Texts.RdChannelNo, Texts.RdChannelOne, Texts.RdChannelAll });
			page.AddIndexChangedEvent(new PageEventHandler(ChannelOptionComboListBoxIndexChanged));

			page.InsertCaptionLabel("ChannelLabel", Texts.RdChannel);
			page.SetWidthGroup("CaptionLabels");

			page.InsertComboListBox<string>("ChannelComboListBox", 0, 20, GetChannelComboListBoxItems());

			page.InsertCaptionLabel("TextLabel", Texts.RdText);
			page.InsertMultilineTextBox("TextMultilineTextBox", "", 20, 8);

			return page;
		}

		private void ChannelOptionComboListBoxIndexChanged(PageClass sender, PageEventArgs e)
		{
			// Only OneChannel enables the channel picker; the other options leave it disabled.
			ChannelOptionEnum option = (ChannelOptionEnum)sender.GetSelectedIndex(e.Name);
			sender.SetEnabled("ChannelComboListBox", option == ChannelOptionEnum.OneChannel);
		}

		public IList<string> GetChannelComboListBoxItems()
		{
			// Captions are listed in channel order, so a list index is the channel number stored
			// in remark.Channel; with zero channels the list is empty.
			List<string> items = new List<string>();

			int channelCount = recordingView.Recording.MetaData.Common.ChannelCount;
			for (int i = 0; i < channelCount; i++)
			{
				ChannelMetaDataClass channel = recordingView.Recording.MetaData.GetChannel(i);
				items.Add(channel.Caption);
			}

			return items;
		}

		public MessageResultEnum ShowModal()
		{
			return base.BaseDialog.ShowModal();
		}

		private void RefreshData()
		{
			// A negative index means the remark is not in the list, and the page then keeps its
			// defaults.
			int index = recordingView.Recording.Remarks.GetIndex(remark);
			if (index >= 0)
			{
				page.SetSelectedIndex("DisplayComboListBox", (int)recordingView.Remarks.GetDisplay(index));


				// The remark's first record number is turned into a time value and formatted for
				// display.
				page.SetText("TimeTextBox", recordingView.Time.ValueToString(recordingView.Time.GetValue(remark.RecordNumber1), true));


				page.SetSelectedIndex("ChannelOptionComboListBox", (int)remark.ChannelOption);


				page.SetSelectedIndex("ChannelComboListBox", remark.Channel);


				page.SetText("TextMultilineTextBox", remark.Text);
			}
		}

		private void UpdateData()
		{
			int index = recordingView.Recording.Remarks.GetIndex(remark);
			if (index >= 0)
			{
				recordingView.Remarks.SetDisplay(index, (RemarkDisplayEnum)page.GetSelectedIndex("DisplayComboListBox"));

				remark.ChannelOption = (ChannelOptionEnum)page.GetSelectedIndex("ChannelOptionComboListBox");
				remark.Channel = page.GetSelectedIndex("ChannelComboListBox");
				remark.Text = page.GetText("TextMultilineTextBox");
			}
		}

		private bool ValidateData()
		{
			// Remark text may be 0 to 81 characters; longer text keeps the dialog open with an
			// error.
			ResultClass result = Validator.ValidateInputLength(page.GetText("TextMultilineTextBox"), 0, 81);

			page.SetError("TextMultilineTextBox", "", result.ErrorMessage);

			return page.HasError() == false;
		}
	}
}
