// The maker's message type, with the values the program's calls name.
namespace EvlaViaCore.General.Message
{
    /// <summary>
    /// The callers write both spellings; ERROR means Error and QUESTION means YesNo.
    /// </summary>
    public enum MessageType
    {
        Alert = 1,
        Error = 2,
        ERROR = Error,
        YesNo = 3,
        QUESTION = YesNo
    }
}
