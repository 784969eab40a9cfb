/*
 * Log levels; their numeric order is not severity order, so comparing values does not rank them.
 */
namespace AppComponents.Logging
{
    public enum LogLevel
    {
        Debug,
        Error,
        Info,
        Warning
    }
}
