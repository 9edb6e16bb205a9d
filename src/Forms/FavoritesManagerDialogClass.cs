/*
 * Lists a recording's favorites and lets the user add, show, rename or delete them through footer
 * buttons. The constructor builds the list box and the footer, and routes selection changes and
 * double clicks into the same handlers the buttons use. Refresh is the one place that stores the
 * recording, renumbers each entry's display name and reloads the list. Every action that changes
 * the favorites calls Refresh afterwards. Show only records the chosen entry in Entry, which the
 * caller reads after ShowModal returns.
 */
using MelriNo.Graphic;
using MelriNo.Io;
using MelriNo.Forms;
using System.Collections.Generic;

namespace MelriNo.Recording.Forms
{
  public class FavoritesManagerDialogClass : ManagedDialogClass
  {
    PageClass page;
    private RecordingClass recording;

    public FavoritesManagerDialogClass(string name, RecordingClass recording) :
      base(name)
    {
      page = new PageClass("FavoritesManagerPage", "", 1);

      BaseDialog.Header.Caption = Texts.FavoriteManagerCaption;
      BaseDialog.Header.Icon = Resources.Favorites_32;

      // The list is filled from the constructor parameter here, because the recording field is
      // assigned only when Refresh runs below.
      page.InsertListBox<FavoritesClass.EntryClass>("EntryListBox", 64, 15, recording.Favorites.Entries, true);
      page.AddSelectionChangedEvent(EntryListBoxSelectionChanged);
      page.AddDoubleClickEvent(EntryListBoxDoubleClicked);

      BaseDialog.PageBox.Add(page);

      // Footer slots map to actions: ApplicationSpecific4 adds, 1 shows, 3 renames and 2 deletes,
      // and FooterButtonsClick and EntryListBoxSelectionChanged both rely on this mapping.
      BaseDialog.Footer.InsertApplicationSpecificButton(Texts.FmdAdd, FooterButtonEnum.ApplicationSpecific4);
      BaseDialog.Footer.InsertApplicationSpecificButton(Texts.FavShow, FooterButtonEnum.ApplicationSpecific1);
      BaseDialog.Footer.InsertApplicationSpecificButton(Texts.FavRename, FooterButtonEnum.ApplicationSpecific3);
      BaseDialog.Footer.InsertApplicationSpecificButton(Texts.FavDelete, FooterButtonEnum.ApplicationSpecific2);
      BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Close);
      BaseDialog.Footer.ButtonClick += FooterButtonsClick;

      EntryListBoxSelectionChanged(page, new PageEventArgs("EntryListBox"));
      Refresh(recording);
    }


    // Double clicked - Ansicht wird entnommen
    void EntryListBoxDoubleClicked (PageClass sender, PageEventArgs e)
    {
      // A double click is handled exactly like pressing the show button.
      FooterButtonsClick(BaseDialog.Footer, new FooterEventArgs(BaseDialog, FooterButtonEnum.ApplicationSpecific1, false));
    }


    void EntryListBoxSelectionChanged (PageClass sender, PageEventArgs e)
    {
      // Delete works on any number of selected entries, while rename and show below need exactly
      // one, so with nothing selected all three are disabled.
      BaseDialog.Footer.SetEnabled (FooterButtonEnum.ApplicationSpecific2, page.GetSelectedItems<FavoritesClass.EntryClass> (e.Name).Count > 0);
      BaseDialog.Footer.SetEnabled (FooterButtonEnum.ApplicationSpecific3, page.GetSelectedItems<FavoritesClass.EntryClass> (e.Name).Count == 1);
      BaseDialog.Footer.SetEnabled (FooterButtonEnum.ApplicationSpecific1, page.GetSelectedItems<FavoritesClass.EntryClass> (e.Name).Count == 1);
    }


    // Button clicked handler
    void FooterButtonsClick (FooterClass sender, FooterEventArgs e)
    {
      // remove
      if (e.Button == FooterButtonEnum.ApplicationSpecific2)
      {
        // Deleting keeps the dialog open so the user can go on editing the list.
        e.CloseDialog = false;

        // get selected item
        IList<FavoritesClass.EntryClass> entries = page.GetSelectedItems<FavoritesClass.EntryClass> ("EntryListBox");

        foreach (FavoritesClass.EntryClass entry in entries)
        {
          recording.Favorites.Remove (entry.Number);
        } // foreach (entry)

        // Refresh renumbers the remaining entries and re-evaluates the button states for the new
        // selection.
        Refresh (recording);
      }

      // show
      else if (e.Button == FooterButtonEnum.ApplicationSpecific1)
      {
        // Unlike delete, this branch leaves CloseDialog untouched, and the chosen entry is exposed
        // through Entry.
        Entry = page.GetSelectedItem<FavoritesClass.EntryClass> ("EntryListBox");
      }

      // rename favourite
      else if (e.Button == FooterButtonEnum.ApplicationSpecific3)
      {
        // On Ok the rename dialog writes the new name straight into the selected entry, so Refresh
        // is needed to rebuild its numbered display name.
        RenameFavoritesDialogClass renameFavorites = new RenameFavoritesDialogClass (page.GetSelectedItem<FavoritesClass.EntryClass> ("EntryListBox"));
        if (renameFavorites.ShowModal() == MessageResultEnum.Ok)
        {
          Refresh (recording);
        }
      }

      // add view
      else if (e.Button == FooterButtonEnum.ApplicationSpecific4)
      {
        // New favorites are based on the view currently selected in the recording's view manager.
        AddFavoritesDialogClass addFavoritesDialog = new AddFavoritesDialogClass(recording, recording.ViewManager.SelectedView);
        if (addFavoritesDialog.ShowModal() == MessageResultEnum.Ok) 
        {
          Refresh(recording);
        }
      }
    } // void FooterButtonsClick (Sender, e)


    /// <summary>
    /// Set only by the show action or a double click, and stays null until one of them runs.
    /// </summary>
    public FavoritesClass.EntryClass Entry
    {
      get; set;
    }


    public MessageResultEnum ShowModal ()
    {
      return BaseDialog.ShowModal();
    }


    public void Refresh (RecordingClass recording)
    {
      this.recording = recording;

      for (int i = 0; i < recording.Favorites.Entries.Count; i++)
      {
        // Display names are numbered from 1 by list position, so the third entry named Home
        // becomes "3. Home".
        recording.Favorites.Entries[i].DisplayName = string.Format("{0}. {1}", i + 1, recording.Favorites.Entries[i].Name);
      }
      
      page.SetListItems<FavoritesClass.EntryClass> ("EntryListBox", recording.Favorites.Entries);
      EntryListBoxSelectionChanged (page, new PageEventArgs("EntryListBox"));
    }
  } // FavoritesManagerDialogClass : ManagedDialogClass
} // namespace MelriNo.Recording.Forms
