// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
namespace MelriNo.Document
{
    /// <summary>
    /// The base of every document an application holds open (a recording is one).
    /// </summary>
    public abstract class DocumentClass
    {
    }
}
