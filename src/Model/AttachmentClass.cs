/*
 * Keeps the files attached to a recording as in-memory streams, checks whether new content fits
 * under a 10 MiB total, and writes and reads the list as part of a recording's binary stream. Add
 * and Delete mark the owning recording modified, while Read does not. Write and Read share one
 * layout: a count, then for each attachment its name, byte length and bytes.
 */
using System.Collections.Generic;
using System.IO;

namespace MelriNo.Recording.Attachments
{
    /// <summary>
    /// A file kept inside a recording.
    /// </summary>
    public class AttachmentClass
    {
        public AttachmentClass(string name, MemoryStream content)
        {
            Name = name;
            Content = content;
        }

        public string Name { get; private set; }

        public MemoryStream Content { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The attachments of a recording; together they may hold at most MaxSize bytes.
    /// </summary>
    public class AttachmentsClass
    {
        /// <summary>
        /// 10 * 1024 * 1024 = 10,485,760 bytes, counted over the contents of all attachments
        /// together.
        /// </summary>
        public const long MaxSize = 10 * 1024 * 1024;

        private RecordingClass recording;
        private List<AttachmentClass> attachments = new List<AttachmentClass>();

        public AttachmentsClass(RecordingClass recording)
        {
            this.recording = recording;
        }

        public IList<AttachmentClass> GetAttachmentList()
        {
            // Returns a copy, so changes to the list go through Add and Delete, which mark the
            // recording modified.
            return new List<AttachmentClass>(attachments);
        }

        /// <summary>
        /// True when a content of the given length still fits beside the attachments already held.
        /// </summary>
        public bool MaxSizeNotReached(long length)
        {
            // Adds the new length to every held content's Length; e.g. with 4 MiB and 5 MiB held,
            // a 1 MiB file reaches exactly MaxSize and still fits, while one more byte does not.
            long size = length;
            foreach (AttachmentClass attachment in attachments)
            {
                size += attachment.Content.Length;
            }
            return size <= MaxSize;
        }

        /// <summary>
        /// Neither the size limit nor the name is checked here; an equal name becomes a separate
        /// entry.
        /// </summary>
        public void Add(string name, MemoryStream content)
        {
            attachments.Add(new AttachmentClass(name, content));
            recording.SetModified();
        }

        public void Delete(AttachmentClass attachment)
        {
            // Removes by object reference, since AttachmentClass doesn't override Equals.
            attachments.Remove(attachment);
            recording.SetModified();
        }

        internal void Write(BinaryWriter writer)
        {
            writer.Write(attachments.Count);
            foreach (AttachmentClass attachment in attachments)
            {
                writer.Write(attachment.Name);
                // ToArray copies the whole stream whatever its Position.
                byte[] bytes = attachment.Content.ToArray();
                writer.Write(bytes.Length);
                writer.Write(bytes);
            }
        }

        internal void Read(BinaryReader reader)
        {
            // Clearing first makes reading replace the list instead of appending to it.
            attachments.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                // The length prefix is read before the bytes; at the end of the stream ReadBytes
                // returns fewer bytes instead of throwing.
                attachments.Add(new AttachmentClass(name, new MemoryStream(reader.ReadBytes(reader.ReadInt32()))));
            }
        }
    }
}
