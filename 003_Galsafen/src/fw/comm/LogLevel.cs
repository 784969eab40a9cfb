/*
 * Log severities, numbered upward from Off through Fatal.
 */
namespace galsafen.fw.comm
{
  public enum LogLevel
  {
    Off = 0,
    All = 1,
    Trace = 2,
    Debug = 3,
    Success = 4,
    Info = 5,
    Warn = 6,
    Error = 7,
    Fatal = 8
  }
}
