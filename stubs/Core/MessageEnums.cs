// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
namespace MelriNo
{
    /// <summary>
    /// How a message box or dialog was closed.
    /// </summary>
    public enum MessageResultEnum
    {
        None = 0,
        Ok = 1,
        Cancel = 2,
        Yes = 3,
        No = 4,
    }

    /// <summary>
    /// The buttons a message box shows.
    /// </summary>
    public enum MessageButtonsEnum
    {
        Ok = 0,
        OkCancel = 1,
        YesNo = 2,
        YesNoCancel = 3,
    }

    /// <summary>
    /// The icon a message box shows.
    /// </summary>
    public enum MessageIconEnum
    {
        None = 0,
        Information = 1,
        Question = 2,
        Warning = 3,
        Error = 4,
    }
}
