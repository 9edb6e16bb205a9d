// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
namespace MelriNo.Forms
{
    /// <summary>
    /// The buttons a footer can hold. The first name of each value is the canonical one (it becomes
    /// the button's Control.Name); the names below it are aliases the callers use for the same button.
    /// </summary>
    public enum FooterButtonEnum
    {
        Ok, Cancel, Yes, No, Close, Apply, SaveAs, View, Add, Delete, Set,
        ApplicationSpecific1, ApplicationSpecific2, ApplicationSpecific3, ApplicationSpecific4,

        OK = Ok, ButtonOk = Ok, ButtonCancel = Cancel, ButtonClose = Close,
        FooterApplicationSpecific1 = ApplicationSpecific1, FooterApplicationSpecific2 = ApplicationSpecific2,
        FooterApplicationSpecific3 = ApplicationSpecific3, FooterApplicationSpecific4 = ApplicationSpecific4,
    }

    /// <summary>
    /// How a scheduled job shows its progress in the maker's framework (at once, or only when it takes
    /// a while). The stand-in shows no progress window; the dialog is locked by its caller instead.
    /// </summary>
    public enum ProgressSequenceEnum { Default, Delayed }
}
