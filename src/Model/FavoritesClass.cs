/*
 * Stores named view states of a recording as byte arrays and writes them into and reads them from
 * the recording's binary stream. Add, Remove and renaming an entry mark the recording modified;
 * Read does not. Numbers are never written: Read numbers the entries 1, 2, 3 in stream order, and
 * Add takes one more than the highest number present, so numbers stay unique while gaps left by
 * Remove remain until the next read.
 */
using System.Collections.Generic;
using System.IO;

namespace MelriNo.Recording
{
    /// <summary>
    /// Named view states of a recording. Each entry keeps the Number it got when added, so
    /// entries can be removed by number while the list's display names are renumbered.
    /// </summary>
    public class FavoritesClass
    {
        private RecordingClass recording;

        public FavoritesClass(RecordingClass recording)
        {
            this.recording = recording;
            Entries = new List<EntryClass>();
        }

        public List<EntryClass> Entries { get; private set; }

        public EntryClass Add(string name, MemoryStream viewState)
        {
            // E.g. entries numbered 1 and 3 give 4; an empty list gives 1.
            int number = 1;
            foreach (EntryClass entry in Entries)
            {
                number = System.Math.Max(number, entry.Number + 1);
            }
            // ToArray copies the stream, so later changes to it don't reach the entry.
            EntryClass added = new EntryClass(this, number, name, viewState.ToArray());
            Entries.Add(added);
            recording.SetModified();
            return added;
        }

        public void Remove(int number)
        {
            // A number that isn't present removes nothing.
            Entries.RemoveAll(entry => entry.Number == number);
            recording.SetModified();
        }

        internal void Write(BinaryWriter writer)
        {
            writer.Write(Entries.Count);
            foreach (EntryClass entry in Entries)
            {
                writer.Write(entry.Name);
                writer.Write(entry.ViewState.Length);
                writer.Write(entry.ViewState);
            }
        }

        internal void Read(BinaryReader reader)
        {
            Entries.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                // Numbers restart at 1 on every read, whatever they were when written.
                Entries.Add(new EntryClass(this, i + 1, name, reader.ReadBytes(reader.ReadInt32())));
            }
        }

        /// <summary>
        /// One favourite: its name and the view state it holds.
        /// </summary>
        public class EntryClass
        {
            private FavoritesClass favorites;
            private string name;

            public EntryClass(FavoritesClass favorites, int number, string name, byte[] viewState)
            {
                this.favorites = favorites;
                this.name = name;
                Number = number;
                // DisplayName starts as the name but can be changed on its own without marking the
                // recording modified; ToString shows it.
                DisplayName = name;
                ViewState = viewState;
            }

            public int Number { get; private set; }

            /// <summary>
            /// A new name marks the recording modified.
            /// </summary>
            public string Name
            {
                get { return name; }
                set
                {
                    name = value;
                    favorites.recording.SetModified();
                }
            }

            public string DisplayName { get; set; }

            public byte[] ViewState { get; private set; }

            public MemoryStream GetMemoryStream()
            {
                // Every call gives a new stream starting at position 0, so each reader gets the
                // whole state.
                return new MemoryStream(ViewState);
            }

            public override string ToString()
            {
                return DisplayName;
            }
        }
    }
}
