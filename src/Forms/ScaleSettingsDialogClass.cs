/*
 * Edits the scale settings of a recording view configuration, which stores each choice as a plain
 * selection index. The constructor builds a single page, wires the Ok button, and then RefreshData
 * copies the stored indices into the combos. Ok writes them back through UpdateData without
 * validation. The time scaling combo exists only when the view is not an XY graphic, and
 * RefreshData and UpdateData both test the same flag before touching it. The value scaling choice
 * shows or hides the nested grid and common mode subpanels.
 */
using System.Collections;
using System.Collections.Generic;
using MelriNo;
using MelriNo.Forms;
using MelriNo.Recording.View;
using MelriNo.Io;

namespace MelriNo.Recording.Forms
{
    public class ScaleSettingsDialogClass : ManagedDialogClass
    {
        RecordingViewClass recordingView;
        RecordingViewConfigurationClass recordingViewConfiguration;
        
        /// <summary>
        /// Kept as a field because RefreshData and UpdateData read the same page after
        /// construction.
        /// </summary>
        PageClass page;
        
        public ScaleSettingsDialogClass(string name, RecordingViewClass recordingView,
            RecordingViewConfigurationClass recordingViewConfiguration): base(name)
        {
            this.recordingView = recordingView;
            this.recordingViewConfiguration = recordingViewConfiguration;
            
            this.BaseDialog.Header.Caption = Texts.ScdHeaderCaption;
            this.BaseDialog.Header.Icon = Resources.Scale_32;
            
            page = CreatePage();
            this.BaseDialog.PageBox.Add(page);

            this.BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.Ok);
            this.BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);
            
            // The combos are created with index -1 and receive their stored selection here, so
            // this must run after CreatePage.
            RefreshData();
        }
        
        PageClass CreatePage()
        {
            PageClass page = new PageClass("ScaleSettingsPage", "", 2);
            
            // The flag is read when the page is built, and the later reads in RefreshData and
            // UpdateData assume it still has the same value.
            if(!recordingView.Common.XyGraphic)
            {
                page.InsertCaptionLabel("TimeScalingCaptionLabel", Texts.ScdTimeScaling);
                page.SetWidthGroup("CaptionLabel");
                page.InsertComboListBox<string>("TimeScalingComboListBox", -1, 25, GetTimeScalingComboListBoxItems());
                page.Anchor();
            }
            
            page.InsertCaptionLabel("ValueScalingCaptionLabel", Texts.ScdValueScaling);
            page.SetWidthGroup("CaptionLabel");
            page.InsertComboListBox<string>("ValueScalingComboListBox", -1, 25, GetValueScalingComboListBoxItems());
            page.Anchor();
            page.AddIndexChangedEvent(new PageEventHandler(ValueScalingComboListBoxIndexChanged));
            
            // Common mode sits in a subpanel nested inside the grid subpanel; each BeginSubpanel
            // is paired with an EndSubPanel.
            page.BeginSubpanel("GridSubpanel", 2, 2);
                page.InsertCaptionLabel("GridCaptionLabel", Texts.ScdGrid);
                page.SetWidthGroup("CaptionLabel");
                page.InsertComboListBox<string>("GridComboListBox", -1, 25, GetGridComboListBoxItems());
                page.Anchor();
            
                page.BeginSubpanel("CommonModeSubpanel", 2, 2);
                    page.InsertCaptionLabel("CommonModeCaptionLabel", Texts.ScdCommonMode);
                    page.SetWidthGroup("CaptionLabel");
                    page.InsertComboListBox<string>("CommonModeComboListBox", -1, 25, GetCommonModeComboListBoxItems());
                    page.Anchor();
                page.EndSubPanel();
            
            page.EndSubPanel();
            
            return page;
        }
        
        void ValueScalingComboListBoxIndexChanged(PageClass sender, PageEventArgs e)
        {
            int selectedIndex = sender.GetSelectedIndex(e.Name);
            // Index 0 hides both subpanels, 1 shows only the grid, and 2 shows the grid and common
            // mode together.
            sender.SetVisibility("GridSubpanel", (selectedIndex > 0));
            sender.SetVisibility("CommonModeSubpanel", (selectedIndex == 2));
        }
        
        /// <summary>
        /// The item position is the stored ValueScaling value, so the order must match the checks
        /// on 1 and 2 in ValueScalingComboListBoxIndexChanged.
        /// </summary>
        IList<string> GetValueScalingComboListBoxItems()
        {
            List<string> comboListBoxItems = new List<string>();
            
            comboListBoxItems.Add(Texts.ScdValueScaling0);
            comboListBoxItems.Add(Texts.ScdValueScaling1);
            comboListBoxItems.Add(Texts.ScdValueScaling2);
            
            return comboListBoxItems;
        }
        
        IList<string> GetTimeScalingComboListBoxItems()
        {
            List<string> comboListBoxItems = new List<string>();
            
            comboListBoxItems.Add(Texts.ScdTimeScaling0);
            comboListBoxItems.Add(Texts.ScdTimeScaling1);
            
            return comboListBoxItems;
        }
        
        IList<string> GetGridComboListBoxItems()
        {
            List<string> comboListBoxItems = new List<string>();
            
            comboListBoxItems.Add(Texts.ScdGrid0);
            comboListBoxItems.Add(Texts.ScdGrid1);
            comboListBoxItems.Add(Texts.ScdGrid2);
            
            return comboListBoxItems;
        }
        
        /// <summary>
        /// Five entries, so CommonMode is stored as 0 to 4.
        /// </summary>
        IList<string> GetCommonModeComboListBoxItems()
        {
            List<string> comboListBoxItems = new List<string>();
            
            comboListBoxItems.Add(Texts.ScdCommonMode0);
            comboListBoxItems.Add(Texts.ScdCommonMode1);
            comboListBoxItems.Add(Texts.ScdCommonMode2);
            comboListBoxItems.Add(Texts.ScdCommonMode3);
            comboListBoxItems.Add(Texts.ScdCommonMode4);
            
            return comboListBoxItems;
        }
        
        void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if(e.Button == FooterButtonEnum.Ok)
            {
                UpdateData();
                // No validation runs; the dialog closes after the indices are stored.
                e.CloseDialog = true;
            }
        }
        
        void RefreshData()
        {
            if(!recordingView.Common.XyGraphic)
            {
                page.SetSelectedIndex("TimeScalingComboListBox", recordingViewConfiguration.TimeScaling);
            }
            page.SetSelectedIndex("ValueScalingComboListBox", recordingViewConfiguration.ValueScaling);
            page.SetSelectedIndex("GridComboListBox", recordingViewConfiguration.Grid);
            page.SetSelectedIndex("CommonModeComboListBox", recordingViewConfiguration.CommonMode);
        }
        
        void UpdateData()
        {
            if(!recordingView.Common.XyGraphic)
            {
                // Skipped for XY graphics because the combo was never created.
                recordingViewConfiguration.TimeScaling = page.GetSelectedIndex("TimeScalingComboListBox");
            }
            recordingViewConfiguration.ValueScaling = page.GetSelectedIndex("ValueScalingComboListBox");
            recordingViewConfiguration.Grid = page.GetSelectedIndex("GridComboListBox");
            recordingViewConfiguration.CommonMode = page.GetSelectedIndex("CommonModeComboListBox");
        }
        
        public MessageResultEnum ShowModal()
        {
            return this.BaseDialog.ShowModal();
        }
    }
}
