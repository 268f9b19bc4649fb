/*
 * Three log categories with fixed numeric values starting at zero.
 */
namespace taxi
{
    public enum LogType
    {
        General = 0,
        Error = 1,
        User = 2
    }
}
