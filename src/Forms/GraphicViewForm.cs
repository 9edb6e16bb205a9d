/*
 * Shows one recording in a window and routes toolbar, menu and keyboard input to it. The
 * constructor wraps the designer's picture box in a FormsGraphicViewClass bound to the recording's
 * first view. Tool buttons go through SetGraphicTool, and scale, history and bookmark buttons act
 * on that same view. Save writes to the recording's own path, and closing a modified recording
 * first asks whether to save.
 */
using System;
using System.Windows.Forms;
using MelriNo.Recording.Forms;
using MelriNo.Recording.Calculation;
using MelriNo.Recording.View;
using MelriNo.Recording.Presentation;
using MelriNo.Io;
using MelriNo.Forms;

namespace MelriNo.Recording.Forms {
	public partial class GraphicViewForm : Form {
		private RecordingClass recording;
		private RecordingViewClass recordingView;
		private FormsGraphicViewClass graphicView;
		/// <summary>
		/// Holds the active tool mode; the constructor hands its initial Mode to the graphic view
		/// so both start on the same tool.
		/// </summary>
		private GraphicToolClass graphicTool = new GraphicToolClass();

		public GraphicViewForm(RecordingClass recording) {
			InitializeComponent();
			this.recording = recording;
			// Only entry 0 of the view manager is used, and GetCurrentView returns this same
			// object for the life of the form.
			recordingView = recording.ViewManager[0];

			graphicView = new FormsGraphicViewClass(pictureBox, new PictureBox(), recordingView);
			graphicView.SetGraphicTool(graphicTool.Mode);

			UpdateFormText();
		}

		/// <summary>
		/// Uses the unnamed-recording text when the file path is null or empty, otherwise the full
		/// path.
		/// </summary>
		private void UpdateFormText() {
			Text = "";
			if (PathClass.IsNullOrEmpty(recording.FilePath)) {
				Text = Texts.GvfUnnamed;
			}
			else {
				Text = recording.FilePath;
			}
		}

		private void GraphicViewForm_Shown(object sender, EventArgs e) {
			// Draws the view once the window has been shown.
			graphicView.Refresh();
		}

		/// <summary>
		/// The close is cancelled up front, so Cancel or a dismissed dialog keeps the form open.
		/// No clears the cancel again, and so does Yes once the recording is saved.
		/// </summary>
		private void GraphicViewForm_FormClosing(object sender, FormClosingEventArgs e) {
			if (recording.IsModified()) {
				e.Cancel = true;
				MessageResultEnum res = StandardWindows.ShowMemoMessage(MessageIconEnum.Question, Texts.GvfRecordingChanged,
				                                                        string.Format(Texts.GvfSaveChanges, ""),
				                                                        MessageButtonsEnum.YesNoCancel);
				if (res == MessageResultEnum.Yes) {
					// Passes null EventArgs; the save handlers only forward e and never read it.
					toolSaveItem_Click(sender, null);
					e.Cancel = recording.IsModified();
				}
				else if (res == MessageResultEnum.No) {
					e.Cancel = false;
				}
			}
		}

		private void toolSaveAsItem_Click(object sender, EventArgs e) {
			PathClass path;
			ResultClass result = true;
			// With no path yet, the current directory seeds the save prompt; if that lookup fails,
			// the error is shown and no prompt opens.
			if (PathClass.IsNullOrEmpty(recording.FilePath)) {
				result = DirectoryUtilities.GetCurrentDirectory(out path);
				recording.FilePath = path;
			}

			if (result) {
				path = StandardWindows.PromptForSave(recording.FilePath, "herf4",
				                                     Texts.GvfFileFilter);
				// An empty path from the prompt leaves the recording and its path unchanged.
				if (!PathClass.IsNullOrEmpty(path)) {
					recording.FilePath = path;
					result = recording.SaveToFile();
					// The window title follows the new path only after a successful save.
					if (result) {
						UpdateFormText();
					}
					else {
						StandardWindows.ShowResultMessage(result);
					}
				}
			}
			else {
				StandardWindows.ShowResultMessage(result);
			}
		}

		private void toolSaveItem_Click(object sender, EventArgs e) {
			bool isHerforfive = false;
			// The extension is lowercased before the comparison, so "DATA.HERF4" counts as a match
			// and is saved in place; any other extension, or no path, goes through Save As.
			if (!PathClass.IsNullOrEmpty(recording.FilePath)) {
				string fileExt = recording.FilePath.Extension.ToLower();
				isHerforfive = fileExt == FileExtensions.WithDot("herf4");
			}

			if (isHerforfive) {
				ResultClass result = recording.SaveToFile();
				if (!result) {
					StandardWindows.ShowResultMessage(result);
				}
			}
			else {
				toolSaveAsItem_Click(sender, e);
			}
		}

		private void exitToolStripMenuItem_Click(object sender, EventArgs e) {
			Close();
		}

		/// <summary>
		/// Updates the stored mode and the graphic view together so they cannot drift apart; every
		/// tool button, menu item and shortcut goes through here.
		/// </summary>
		private void SetGraphicTool(GraphicToolEnum mode) {
			graphicTool.Mode = mode;
			graphicView.SetGraphicTool(mode);
		}

		private RecordingViewClass GetCurrentView() {
			return recordingView;
		}

		private void toolSettingsItem_Click(object sender, EventArgs e) {
			RecordingViewDialog dlg = new RecordingViewDialog(recordingView, 0, -2);
			dlg.ShowModal();
		}

		private void toolRulerItem_Click(object sender, EventArgs e) {
			SetGraphicTool(GraphicToolEnum.Ruler);
		}

		private void toolCaliperItem_Click(object sender, EventArgs e) {
			SetGraphicTool(GraphicToolEnum.Caliper);
		}

		private void toolZoomInItem_Click(object sender, EventArgs e) {
			SetGraphicTool(GraphicToolEnum.ZoomIn);
		}

		private void toolZoomXItem_Click(object sender, EventArgs e) {
		}

		private void toolZoomYItem_Click(object sender, EventArgs e) {
		}

		private void toolZoomXyItem_Click(object sender, EventArgs e) {
		}

		private void toolShiftXItem_Click(object sender, EventArgs e) {
		}

		private void toolShiftYItem_Click(object sender, EventArgs e) {
		}

		private void toolShiftXyItem_Click(object sender, EventArgs e) {
			SetGraphicTool(GraphicToolEnum.Move);
		}

		/// <summary>
		/// Scaling and history actions first reset the tool to None, then act on the current view
		/// if there is one.
		/// </summary>
		private void toolOptimalScaleItem_Click(object sender, EventArgs e) {
			SetGraphicTool(GraphicToolEnum.None);
			RecordingViewClass recordingView = GetCurrentView();
			if (recordingView != null) {
				recordingView.OptimalScale();
			}
		}

		private void toolFullScaleItem_Click(object sender, EventArgs e) {
			SetGraphicTool(GraphicToolEnum.None);
			RecordingViewClass recordingView = GetCurrentView();
			if (recordingView != null) {
				recordingView.FullScale();
			}
		}

		private void toolBackItem_Click(object sender, EventArgs e) {
			SetGraphicTool(GraphicToolEnum.None);
			RecordingViewClass recordingView = GetCurrentView();
			if (recordingView != null) {
				recordingView.GoBack();
			}
		}

		private void toolForwardItem_Click(object sender, EventArgs e) {
			SetGraphicTool(GraphicToolEnum.None);
			RecordingViewClass recordingView = GetCurrentView();
			if (recordingView != null) {
				recordingView.GoForward();
			}
		}

		private void toolBookmarkItem_Click(object sender, EventArgs e) {
			new AddFavoritesDialogClass(recording, GetCurrentView()).ShowModal();
		}

		private void toolBookmarkListItem_Click(object sender, EventArgs e) {
			FavoritesManagerDialogClass dlg = new FavoritesManagerDialogClass("FavoritesManagerDialog", recording);
			dlg.ShowModal();
			// Entry stays null when no favorite was chosen; otherwise the view is restored from
			// the stored state in the entry's memory stream.
			if (dlg.Entry != null) {
				GetCurrentView().SetFromMemoryStream(dlg.Entry.GetMemoryStream());
			}
		}

		/// <summary>
		/// Opened without blocking, so the dialog can stay open beside the graph.
		/// </summary>
		private void toolRecordingInformationsItem_Click(object sender, EventArgs e) {
			RecordingInformationDialog dlg = new RecordingInformationDialog(recording);
			dlg.Show();
		}

		private void toolMeasurementValueTableItem_Click(object sender, EventArgs e) {
			TableDialogClass dlg = new TableDialogClass("", GetCurrentView());
			dlg.Show();
		}

		/// <summary>
		/// Ctrl+Shift is tested first because it would also pass the Control-only check; Ctrl gives
		/// Ruler, Shift gives ZoomIn, and other keys leave the tool as it is.
		/// </summary>
		private void GraphicViewForm_KeyDown(object sender, KeyEventArgs e) {
			if (e.Control && e.Shift) {
				SetGraphicTool(GraphicToolEnum.Caliper);
			}
			else if (e.Control) {
				SetGraphicTool(GraphicToolEnum.Ruler);
			}
			else if (e.Shift) {
				SetGraphicTool(GraphicToolEnum.ZoomIn);
			}
			else {
				
			}
		}

		private void moveToolStripMenuItem_Click(object sender, EventArgs e) {
			SetGraphicTool(GraphicToolEnum.Move);
		}

		private void zoomInToolStripMenuItem_Click(object sender, EventArgs e) {
			SetGraphicTool(GraphicToolEnum.ZoomIn);
		}

		/// <summary>
		/// The menu's Track item selects the same Ruler mode as the toolbar, and TrackDiff below
		/// selects Caliper.
		/// </summary>
		private void trackToolStripMenuItem_Click(object sender, EventArgs e) {
			SetGraphicTool(GraphicToolEnum.Ruler);
		}

		private void trackDiffToolStripMenuItem_Click(object sender, EventArgs e) {
			SetGraphicTool(GraphicToolEnum.Caliper);
		}
	}
}
