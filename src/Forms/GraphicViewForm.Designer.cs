using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelriNo.Io;
using MelriNo.Forms;

namespace MelriNo.Recording.Forms {
	partial class GraphicViewForm {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphicViewForm));
			this.maintoolStrip = new System.Windows.Forms.ToolStrip();
			this.toolSaveItem = new System.Windows.Forms.ToolStripButton();
			this.toolSaveAsItem = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.toolSettingsItem = new System.Windows.Forms.ToolStripButton();
			this.toolRecordingInformationsItem = new System.Windows.Forms.ToolStripButton();
			this.toolMeasurementValueTableItem = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.toolRulerItem = new System.Windows.Forms.ToolStripButton();
			this.toolCaliperItem = new System.Windows.Forms.ToolStripButton();
			this.toolZoomInItem = new System.Windows.Forms.ToolStripButton();
			this.toolShiftXyItem = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.toolFullScaleItem = new System.Windows.Forms.ToolStripButton();
			this.toolAutoScaleItem = new System.Windows.Forms.ToolStripButton();
			this.toolCompleteItem = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolBookmarkListItem = new System.Windows.Forms.ToolStripButton();
			this.toolBookmarkItem = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.toolBackItem = new System.Windows.Forms.ToolStripButton();
			this.toolForwardItem = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.moveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.zoomInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.trackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.trackDiffToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.maintoolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// maintoolStrip
			// 
			this.maintoolStrip.BackColor = System.Drawing.SystemColors.Control;
			this.maintoolStrip.Dock = System.Windows.Forms.DockStyle.Right;
			this.maintoolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.maintoolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolSaveItem,
            this.toolSaveAsItem,
            this.toolStripSeparator5,
            this.toolSettingsItem,
            this.toolRecordingInformationsItem,
            this.toolMeasurementValueTableItem,
            this.toolStripSeparator4,
            this.toolRulerItem,
            this.toolCaliperItem,
            this.toolZoomInItem,
            this.toolShiftXyItem,
            this.toolStripSeparator9,
            this.toolFullScaleItem,
            this.toolAutoScaleItem,
            this.toolCompleteItem,
            this.toolStripSeparator3,
            this.toolBookmarkListItem,
            this.toolBookmarkItem,
            this.toolStripSeparator7,
            this.toolBackItem,
            this.toolForwardItem,
            this.toolStripSeparator1,
            this.toolStripButton1});
			this.maintoolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
			this.maintoolStrip.Location = new System.Drawing.Point(811, 24);
			this.maintoolStrip.Name = "maintoolStrip";
			this.maintoolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.maintoolStrip.Size = new System.Drawing.Size(32, 535);
			this.maintoolStrip.TabIndex = 5;
			this.maintoolStrip.Text = "toolStrip1";
			// 
			// toolSaveItem
			// 
			this.toolSaveItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolSaveItem.Image = ((System.Drawing.Image)(resources.GetObject("toolSaveItem.Image")));
			this.toolSaveItem.ImageTransparentColor = System.Drawing.Color.White;
			this.toolSaveItem.Name = "toolSaveItem";
			this.toolSaveItem.Size = new System.Drawing.Size(29, 20);
			this.toolSaveItem.Text = "Datei speichern";
			this.toolSaveItem.ToolTipText = "Datei speichern";
			this.toolSaveItem.Click += new System.EventHandler(this.toolSaveItem_Click);
			// 
			// toolSaveAsItem
			// 
			this.toolSaveAsItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolSaveAsItem.Image = ((System.Drawing.Image)(resources.GetObject("toolSaveAsItem.Image")));
			this.toolSaveAsItem.ImageTransparentColor = System.Drawing.Color.White;
			this.toolSaveAsItem.Name = "toolSaveAsItem";
			this.toolSaveAsItem.Size = new System.Drawing.Size(29, 20);
			this.toolSaveAsItem.Text = "Datei speichern unter...";
			this.toolSaveAsItem.ToolTipText = "Datei speichern unter...";
			this.toolSaveAsItem.Click += new System.EventHandler(this.toolSaveAsItem_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(29, 6);
			// 
			// toolSettingsItem
			// 
			this.toolSettingsItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolSettingsItem.Image = ((System.Drawing.Image)(resources.GetObject("toolSettingsItem.Image")));
			this.toolSettingsItem.ImageTransparentColor = System.Drawing.Color.White;
			this.toolSettingsItem.Name = "toolSettingsItem";
			this.toolSettingsItem.Size = new System.Drawing.Size(29, 20);
			this.toolSettingsItem.Text = "Einstellungen ändern";
			this.toolSettingsItem.Click += new System.EventHandler(this.toolSettingsItem_Click);
			// 
			// toolRecordingInformationsItem
			// 
			this.toolRecordingInformationsItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolRecordingInformationsItem.Image = ((System.Drawing.Image)(resources.GetObject("toolRecordingInformationsItem.Image")));
			this.toolRecordingInformationsItem.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolRecordingInformationsItem.Name = "toolRecordingInformationsItem";
			this.toolRecordingInformationsItem.Size = new System.Drawing.Size(29, 20);
			this.toolRecordingInformationsItem.Text = "Aufnahmeinformationen anzeigen";
			this.toolRecordingInformationsItem.Click += new System.EventHandler(this.toolRecordingInformationsItem_Click);
			// 
			// toolMeasurementValueTableItem
			// 
			this.toolMeasurementValueTableItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolMeasurementValueTableItem.Image = ((System.Drawing.Image)(resources.GetObject("toolMeasurementValueTableItem.Image")));
			this.toolMeasurementValueTableItem.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolMeasurementValueTableItem.Name = "toolMeasurementValueTableItem";
			this.toolMeasurementValueTableItem.Size = new System.Drawing.Size(29, 20);
			this.toolMeasurementValueTableItem.Text = "Messwerttabelle";
			this.toolMeasurementValueTableItem.Click += new System.EventHandler(this.toolMeasurementValueTableItem_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(29, 6);
			// 
			// toolRulerItem
			// 
			this.toolRulerItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolRulerItem.Image = ((System.Drawing.Image)(resources.GetObject("toolRulerItem.Image")));
			this.toolRulerItem.ImageTransparentColor = System.Drawing.Color.White;
			this.toolRulerItem.Name = "toolRulerItem";
			this.toolRulerItem.Size = new System.Drawing.Size(29, 20);
			this.toolRulerItem.Text = "Messen";
			this.toolRulerItem.Click += new System.EventHandler(this.toolRulerItem_Click);
			// 
			// toolCaliperItem
			// 
			this.toolCaliperItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolCaliperItem.Image = ((System.Drawing.Image)(resources.GetObject("toolCaliperItem.Image")));
			this.toolCaliperItem.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolCaliperItem.Name = "toolCaliperItem";
			this.toolCaliperItem.Size = new System.Drawing.Size(29, 20);
			this.toolCaliperItem.Text = "Schieblehre";
			this.toolCaliperItem.Click += new System.EventHandler(this.toolCaliperItem_Click);
			// 
			// toolZoomInItem
			// 
			this.toolZoomInItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolZoomInItem.Image = ((System.Drawing.Image)(resources.GetObject("toolZoomInItem.Image")));
			this.toolZoomInItem.ImageTransparentColor = System.Drawing.Color.White;
			this.toolZoomInItem.Name = "toolZoomInItem";
			this.toolZoomInItem.Size = new System.Drawing.Size(29, 20);
			this.toolZoomInItem.Text = "Hineinzoomen";
			this.toolZoomInItem.Click += new System.EventHandler(this.toolZoomInItem_Click);
			// 
			// toolShiftXyItem
			// 
			this.toolShiftXyItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolShiftXyItem.Image = ((System.Drawing.Image)(resources.GetObject("toolShiftXyItem.Image")));
			this.toolShiftXyItem.ImageTransparentColor = System.Drawing.Color.White;
			this.toolShiftXyItem.Name = "toolShiftXyItem";
			this.toolShiftXyItem.Size = new System.Drawing.Size(29, 20);
			this.toolShiftXyItem.Text = "In X- und Y-Richtung verschieben";
			this.toolShiftXyItem.Click += new System.EventHandler(this.toolShiftXyItem_Click);
			// 
			// toolStripSeparator9
			// 
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			this.toolStripSeparator9.Size = new System.Drawing.Size(29, 6);
			// 
			// toolFullScaleItem
			// 
			this.toolFullScaleItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolFullScaleItem.Image = ((System.Drawing.Image)(resources.GetObject("toolFullScaleItem.Image")));
			this.toolFullScaleItem.ImageTransparentColor = System.Drawing.Color.White;
			this.toolFullScaleItem.Name = "toolFullScaleItem";
			this.toolFullScaleItem.Size = new System.Drawing.Size(29, 20);
			this.toolFullScaleItem.Text = "Auf vollen Messbereich zoomen";
			this.toolFullScaleItem.Click += new System.EventHandler(this.toolFullScaleItem_Click);
			// 
			// toolAutoScaleItem
			// 
			this.toolAutoScaleItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolAutoScaleItem.Image = ((System.Drawing.Image)(resources.GetObject("toolAutoScaleItem.Image")));
			this.toolAutoScaleItem.ImageTransparentColor = System.Drawing.Color.White;
			this.toolAutoScaleItem.Name = "toolAutoScaleItem";
			this.toolAutoScaleItem.Size = new System.Drawing.Size(29, 20);
			this.toolAutoScaleItem.Text = "Automatisch an vorhandene Werte anpassen";
			this.toolAutoScaleItem.Click += new System.EventHandler(this.toolOptimalScaleItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(29, 6);
			// 
			// toolBookmarkListItem
			// 
			this.toolBookmarkListItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolBookmarkListItem.Image = ((System.Drawing.Image)(resources.GetObject("toolBookmarkListItem.Image")));
			this.toolBookmarkListItem.ImageTransparentColor = System.Drawing.Color.White;
			this.toolBookmarkListItem.Name = "toolBookmarkListItem";
			this.toolBookmarkListItem.Size = new System.Drawing.Size(29, 20);
			this.toolBookmarkListItem.Text = "Gemerkte Ansicht auswählen";
			this.toolBookmarkListItem.Click += new System.EventHandler(this.toolBookmarkListItem_Click);
			// 
			// toolBookmarkItem
			// 
			this.toolBookmarkItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolBookmarkItem.Image = ((System.Drawing.Image)(resources.GetObject("toolBookmarkItem.Image")));
			this.toolBookmarkItem.ImageTransparentColor = System.Drawing.Color.White;
			this.toolBookmarkItem.Name = "toolBookmarkItem";
			this.toolBookmarkItem.Size = new System.Drawing.Size(29, 20);
			this.toolBookmarkItem.Text = "Ansicht merken";
			this.toolBookmarkItem.Click += new System.EventHandler(this.toolBookmarkItem_Click);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(29, 6);
			// 
			// toolBackItem
			// 
			this.toolBackItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolBackItem.Image = ((System.Drawing.Image)(resources.GetObject("toolBackItem.Image")));
			this.toolBackItem.ImageTransparentColor = System.Drawing.Color.White;
			this.toolBackItem.Name = "toolBackItem";
			this.toolBackItem.Size = new System.Drawing.Size(29, 20);
			this.toolBackItem.Text = "Rückwärts";
			this.toolBackItem.Click += new System.EventHandler(this.toolBackItem_Click);
			// 
			// toolForwardItem
			// 
			this.toolForwardItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolForwardItem.Image = ((System.Drawing.Image)(resources.GetObject("toolForwardItem.Image")));
			this.toolForwardItem.ImageTransparentColor = System.Drawing.Color.White;
			this.toolForwardItem.Name = "toolForwardItem";
			this.toolForwardItem.Size = new System.Drawing.Size(29, 20);
			this.toolForwardItem.Text = "Vorwärts";
			this.toolForwardItem.Click += new System.EventHandler(this.toolForwardItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(29, 6);
			// 
			// pictureBox
			// 
			this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox.Location = new System.Drawing.Point(0, 24);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(811, 535);
			this.pictureBox.TabIndex = 6;
			this.pictureBox.TabStop = false;
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(843, 24);
			this.menuStrip1.TabIndex = 7;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripMenuItem1,
            this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.fileToolStripMenuItem.Text = "File";
			// 
			// saveToolStripMenuItem
			// 
			this.saveToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripMenuItem.Image")));
			this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
			this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.saveToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
			this.saveToolStripMenuItem.Text = "Save";
			this.saveToolStripMenuItem.Click += new System.EventHandler(this.toolSaveItem_Click);
			// 
			// saveAsToolStripMenuItem
			// 
			this.saveAsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveAsToolStripMenuItem.Image")));
			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			this.saveAsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt)
						| System.Windows.Forms.Keys.S)));
			this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
			this.saveAsToolStripMenuItem.Text = "SaveAs";
			this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.toolSaveAsItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(173, 6);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Alt)));
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
			this.exitToolStripMenuItem.Text = "Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// toolsToolStripMenuItem
			// 
			this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.moveToolStripMenuItem,
            this.zoomInToolStripMenuItem,
            this.trackToolStripMenuItem,
            this.trackDiffToolStripMenuItem});
			this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
			this.toolsToolStripMenuItem.Text = "Tools";
			// 
			// moveToolStripMenuItem
			// 
			this.moveToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("moveToolStripMenuItem.Image")));
			this.moveToolStripMenuItem.Name = "moveToolStripMenuItem";
			this.moveToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
			this.moveToolStripMenuItem.Text = "Move";
			this.moveToolStripMenuItem.Click += new System.EventHandler(this.moveToolStripMenuItem_Click);
			// 
			// zoomInToolStripMenuItem
			// 
			this.zoomInToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("zoomInToolStripMenuItem.Image")));
			this.zoomInToolStripMenuItem.Name = "zoomInToolStripMenuItem";
			this.zoomInToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
			this.zoomInToolStripMenuItem.Text = "ZoomIn";
			this.zoomInToolStripMenuItem.Click += new System.EventHandler(this.zoomInToolStripMenuItem_Click);
			// 
			// trackToolStripMenuItem
			// 
			this.trackToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("trackToolStripMenuItem.Image")));
			this.trackToolStripMenuItem.Name = "trackToolStripMenuItem";
			this.trackToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
			this.trackToolStripMenuItem.Text = "Track";
			this.trackToolStripMenuItem.Click += new System.EventHandler(this.trackToolStripMenuItem_Click);
			// 
			// trackDiffToolStripMenuItem
			// 
			this.trackDiffToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("trackDiffToolStripMenuItem.Image")));
			this.trackDiffToolStripMenuItem.Name = "trackDiffToolStripMenuItem";
			this.trackDiffToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
			this.trackDiffToolStripMenuItem.Text = "TrackDiff";
			this.trackDiffToolStripMenuItem.Click += new System.EventHandler(this.trackDiffToolStripMenuItem_Click);
			// 
			// GraphicViewForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(843, 559);
			this.Controls.Add(this.pictureBox);
			this.Controls.Add(this.maintoolStrip);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "GraphicViewForm";
			this.Text = "GraphicViewForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GraphicViewForm_FormClosing);
			this.Shown += new System.EventHandler(this.GraphicViewForm_Shown);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GraphicViewForm_KeyDown);
			this.maintoolStrip.ResumeLayout(false);
			this.maintoolStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

        private ToolStrip maintoolStrip;
        private ToolStripButton toolSaveItem;
        private ToolStripButton toolSaveAsItem;
        private ToolStripButton toolRulerItem;
        private ToolStripButton toolCaliperItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton toolSettingsItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton toolZoomInItem;
        private ToolStripButton toolShiftXyItem;
        private ToolStripButton toolFullScaleItem;
        private ToolStripButton toolAutoScaleItem;
        private ToolStripButton toolCompleteItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolBookmarkListItem;
        private ToolStripButton toolBookmarkItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton toolBackItem;
        private ToolStripButton toolForwardItem;
        private ToolStripSeparator toolStripSeparator9;
        private PictureBox pictureBox;
        private ToolStripButton toolRecordingInformationsItem;
        private ToolStripButton toolMeasurementValueTableItem;
		private MenuStrip menuStrip1;
		private ToolStripMenuItem fileToolStripMenuItem;
		private ToolStripMenuItem saveToolStripMenuItem;
		private ToolStripMenuItem saveAsToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem exitToolStripMenuItem;
		private ToolStripMenuItem toolsToolStripMenuItem;
		private ToolStripMenuItem moveToolStripMenuItem;
		private ToolStripMenuItem zoomInToolStripMenuItem;
		private ToolStripMenuItem trackToolStripMenuItem;
		private ToolStripMenuItem trackDiffToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton toolStripButton1;
	}
}
