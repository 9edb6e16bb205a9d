// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
namespace MelriNo
{
    /// <summary>
    /// How a message box or dialog was closed. Names that mean the same button share one value.
    /// </summary>
    public enum MessageResultEnum
    {
        None = 0,
        Ok = 1,
        OK = Ok,
        ResultOk = Ok,
        Cancel = 2,
        ResultCancel = Cancel,
        Yes = 3,
        No = 4,
    }

    /// <summary>
    /// The buttons a message box shows.
    /// </summary>
    public enum MessageButtonsEnum
    {
        Ok = 0,
        OK = Ok,
        OkCancel = 1,
        OKCancel = OkCancel,
        YesNo = 2,
        YesNoCancel = 3,
        Cancel = 4,
    }

    /// <summary>
    /// The icon a message box shows.
    /// </summary>
    public enum MessageIconEnum
    {
        None = 0,
        Information = 1,
        InfoCircle = Information,
        Question = 2,
        QuestionCircle = Question,
        Warning = 3,
        Exclamation = Warning,
        ExclamationTriangle = Warning,
        Error = 4,
    }
}
