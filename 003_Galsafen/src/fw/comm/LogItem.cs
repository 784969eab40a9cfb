/*
 * Immutable pair of a severity level and a message, which LogSubject passes to every log observer.
 */
namespace galsafen.fw.comm
{
  public class LogItem
  {
    private LogLevel level;
    private string message;

    public LogItem(LogLevel level, string message)
    {
      this.level = level;
      this.message = message;
    }

    public LogLevel Level
    {
      get { return level; }
    }

    public string Message
    {
      get { return message; }
    }
  }
}
