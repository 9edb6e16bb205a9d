// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System.Collections.Generic;

namespace MelriNo.Document
{
    /// <summary>
    /// The documents an application holds open, and the one the user works on.
    /// </summary>
    public class DocumentManagerClass
    {
        private readonly List<DocumentClass> openDocuments = new List<DocumentClass>();

        public List<DocumentClass> OpenDocuments
        {
            get { return openDocuments; }
        }

        /// <summary>
        /// The document the user works on, or null.
        /// </summary>
        public DocumentClass SelectedDocument { get; set; }
    }
}
