/*
 * Routes error and debug messages into the LogSubject singleton, which hands each one to the
 * subscribed observers. The format overloads build the text with string.Format first, so a format
 * string with more placeholders than arguments throws FormatException from the logging call. Only
 * the Error and Debug levels are produced here.
 */
namespace galsafen.fw.comm
{

  internal static class Logger
  {
    public static void Error(string message)
    {
      LogSubject.Instance.SubjectState = new LogItem(LogLevel.Error, message);
    }

    public static void ErrorFormat(string format, object arg0)
    {
      Error(string.Format(format, arg0));
    }

    public static void ErrorFormat(string format, object arg0, object arg1)
    {
      Error(string.Format(format, arg0, arg1));
    }

    public static void ErrorFormat(string format, object arg0, object arg1, object arg2)
    {
      Error(string.Format(format, arg0, arg1, arg2));
    }

    public static void Debug(string message)
    {
      LogSubject.Instance.SubjectState = new LogItem(LogLevel.Debug, message);
    }

    public static void DebugFormat(string format, object arg0)
    {
      Debug(string.Format(format, arg0));
    }

    public static void DebugFormat(string format, object arg0, object arg1)
    {
      Debug(string.Format(format, arg0, arg1));
    }

    public static void DebugFormat(string format, object arg0, object arg1, object arg2)
    {
      Debug(string.Format(format, arg0, arg1, arg2));
    }
  }

}
