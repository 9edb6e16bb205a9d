// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
namespace MelriNo.Forms
{
    /// <summary>
    /// The buttons a footer can hold. Each name becomes its button's Control.Name.
    /// </summary>
    public enum FooterButtonEnum
    {
        Ok, Cancel, Yes, No, Close, Apply, SaveAs, View, Add, Delete, Set,
        ApplicationSpecific1, ApplicationSpecific2, ApplicationSpecific3, ApplicationSpecific4
    }

    /// <summary>
    /// How a scheduled job shows its progress in the maker's framework (at once, or only when it takes
    /// a while). The stand-in shows no progress window; the dialog is locked by its caller instead.
    /// </summary>
    public enum ProgressSequenceEnum { Default, Delayed }
}
